// A stand-in for Unity's objects and player loop, written from what the scripts call; it is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));

		/// <summary>
		/// Scripts taken away here get no OnDestroy, which Unity sends to each one.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			obj.destroyed = true;
			if (obj is Component component)
				component.gameObject.components.Remove(component);
			else if (obj is GameObject go)
			{
				foreach (var c in go.components)
					c.destroyed = true;
				foreach (var child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				go.transform.parent?.children.Remove(go.transform);
				Engine.objects.Remove(go);
			}
		}

		/// <summary>
		/// Only a GameObject can be copied, as other Objects fail the cast, though Unity copies a
		/// lone component; private [SerializeField] fields, which Unity copies, are left out.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Copy(((GameObject)original).transform, null, map);
			foreach (var pair in map)
				if (pair.Key is Component c)
					CopyFields(c, (Component)pair.Value, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(Transform original, Transform parent, Dictionary<Object, Object> map)
		{
			var from = original.gameObject;
			var go = new GameObject(from.name) { tag = from.tag, layer = from.layer, activeSelf = from.activeSelf };
			go.transform.parent = parent;
			map[from] = go;
			foreach (var c in from.components)
				map[c] = c is Transform ? go.transform : go.AddComponent(c.GetType());
			foreach (var child in original.children)
				Copy(child, go.transform, map);
			return go;
		}

		// As Unity's serializer copies a component: its public fields, with references into the copied object pointed at the copy.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (var field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.IsDefined(typeof(NonSerializedAttribute)))
					continue;
				var value = field.GetValue(from);
				if (value is Object o && map.TryGetValue(o, out var mapped))
					value = mapped;
				else if (value is IList)
				{
					var copy = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
					for (int i = 0; i < copy.Count; i++)
						if (copy[i] is Object item && map.TryGetValue(item, out var mappedItem))
							copy[i] = mappedItem;
					value = copy;
				}
				field.SetValue(to, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine, frame = Engine.frameCount };
			coroutine.Step();
			if (!coroutine.done)
				Engine.coroutines.Add(coroutine);
			return coroutine;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal List<Component> components = new List<Component>();

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>
		/// Awake waits for the next Frame here, while Unity runs it inside AddComponent on an
		/// active object.
		/// </summary>
		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (field.GetValue(component) == null && typeof(IList).IsAssignableFrom(field.FieldType))
					field.SetValue(component, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType));
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// An undefined tag gives an empty array, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>
		/// There is no scale: only a parent's position and rotation reach world space.
		/// </summary>
		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				var p = position;
				var r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 right => rotation * Vector3.right;

		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal bool done;
		object waitingFor;
		float secondsLeft;

		internal void Step()
		{
			// Only a destroyed owner ends a coroutine; Unity also stops it when the owner's object
			// is deactivated.
			if (!owner)
			{
				done = true;
				return;
			}
			if (waitingFor is WaitForSeconds && (secondsLeft -= Time.deltaTime) > 0 || waitingFor is Coroutine c && !c.done)
				return;
			done = !routine.MoveNext();
			waitingFor = routine.Current;
			if (waitingFor is WaitForSeconds wait)
				secondsLeft = wait.seconds;
		}
	}

	// The host loop: it plays Unity's part, one frame of frameTime seconds at a time.
	public static class Engine
	{
		public static float frameTime = 0.02f;
		public static int frameCount;
		public static bool quit;
		public static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Reset()
		{
			Clear();
			levels.Clear();
			quit = false;
			frameCount = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Input.Clear();
			Cursor.visible = true;
			Application.loadedLevel = 0;
		}

		internal static void Clear()
		{
			foreach (var go in objects.ToArray())
				Object.DestroyNow(go);
			coroutines.Clear();
			destroys.Clear();
			Physics.contacts.Clear();
		}

		// Takes an object and its children out of the scene, as a prefab that Instantiate copies.
		public static void Prefab(GameObject go)
		{
			objects.Remove(go);
			foreach (var child in go.transform.children)
				Prefab(child.gameObject);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !quit; i++)
				Frame();
		}

		public static void Frame()
		{
			frameCount++;
			var live = Components<MonoBehaviour>().Where(b => b.enabled).ToArray();
			// Disabled scripts are not woken here, though Unity runs Awake on them.
			foreach (var b in live.Where(b => !b.awoken))
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (var b in live.Where(b => !b.started && !b.destroyed))
			{
				b.started = true;
				Call(b, "Start");
			}
			Time.deltaTime = frameTime * Time.timeScale;
			Time.unscaledDeltaTime = frameTime;
			Time.time += Time.deltaTime;
			// FixedUpdate and the physics step run once a frame with deltaTime as their step;
			// Unity uses a separate fixed clock, so at timeScale 0.5 they would run about every
			// other frame.
			if (Time.timeScale > 0)
			{
				Send("FixedUpdate");
				Physics.Step();
			}
			Input.NextFrame();
			Send("Update");
			foreach (var agent in Components<NavMeshAgent>())
				agent.Move();
			foreach (var c in coroutines.ToArray())
				if (c.frame < frameCount)
				{
					c.Step();
					if (c.done)
						coroutines.Remove(c);
				}
			Send("LateUpdate");
			// Sent after LateUpdate to every enabled Animator's object, with null becoming layer 0
			// through reflection; Unity calls it before LateUpdate, only for layers whose IK pass
			// is on.
			foreach (var animator in Components<Animator>())
				if (animator.enabled)
					Send(animator.gameObject, "OnAnimatorIK");
			Gizmos.drawn.Clear();
			Send("OnDrawGizmos");
			foreach (var due in destroys.Where(d => d.time <= Time.time).ToArray())
			{
				destroys.Remove(due);
				Object.DestroyNow(due.obj);
			}
		}

		internal static T[] Components<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

		static void Send(string message)
		{
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					Send(go, message);
		}

		// A message goes to every enabled, started script on the object that declares the method.
		internal static void Send(GameObject go, string message, object arg = null)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
				if (b.started && b.enabled && !b.destroyed)
					Call(b, message, arg);
		}

		static void Call(MonoBehaviour b, string message, object arg = null)
		{
			var key = (b.GetType(), message);
			if (!methods.TryGetValue(key, out var method))
				methods[key] = method = b.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method == null)
				return;
			var result = method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
			if (result is IEnumerator routine)
				b.StartCoroutine(routine);
		}
	}
}
