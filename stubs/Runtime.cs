// A stand-in for Unity's time, input, settings, application and media parts, written from what the scripts call; it is not Unity.
// Nothing is drawn or heard: each part keeps what was set, played or drawn, for the host to read.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time, timeScale = 1;
	}

	// The host holds keys and sets axes; the edges are taken once a frame.
	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> before = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		internal static void NextFrame()
		{
			held.Remove(KeyCode.None);
			down = new HashSet<KeyCode>(held.Except(before));
			up = new HashSet<KeyCode>(before.Except(held));
			before = new HashSet<KeyCode>(held);
		}

		internal static void Clear()
		{
			held.Clear();
			axes.Clear();
			NextFrame();
		}

		public static bool GetKey(KeyCode key) => held.Contains(key);

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		/// <summary>
		/// An axis not set reads 0 and a set value applies at once; Unity throws for an axis
		/// missing from its input settings and eases key-driven axes.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

		public static bool anyKeyDown => down.Count > 0;
	}

	// Kept as key=value lines in a file, read at first use.
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs => prefs ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

		public static int GetInt(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;

		public static void SetInt(string key, int value) => Prefs[key] = value;

		public static void Save() => File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}
	}

	public static class Application
	{
		public static int loadedLevel;
		const int screenWidth = 160, screenHeight = 90;

		/// <summary>
		/// No builder for the index leaves an empty scene; Unity reports an error and keeps the
		/// current level.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Engine.Clear();
			loadedLevel = index;
			if (Engine.levels.TryGetValue(index, out var build))
				build();
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.quit = true;
		}

		// The renderer is not rebuilt: the picture is a blank (black) PNG of the screen's size times superSize.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int width = screenWidth * superSize, height = screenHeight * superSize;
			var pixels = new MemoryStream();
			using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
				zlib.Write(new byte[(width * 3 + 1) * height]);
			var png = new List<byte> { 137, 80, 78, 71, 13, 10, 26, 10 };
			void Chunk(string type, byte[] body)
			{
				var typed = Encoding.ASCII.GetBytes(type).Concat(body).ToArray();
				png.AddRange(BigEndian(body.Length));
				png.AddRange(typed);
				png.AddRange(BigEndian((int)Crc32.HashToUInt32(typed)));
			}
			Chunk("IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			Chunk("IDAT", pixels.ToArray());
			Chunk("IEND", new byte[0]);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
			File.WriteAllBytes(filename, png.ToArray());
		}

		static byte[] BigEndian(int value)
		{
			var bytes = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(bytes, value);
			return bytes;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
	}

	public static class Gizmos
	{
		public static Color color;
		public static List<(Color color, Vector3 from, Vector3 to, float radius)> drawn = new List<(Color, Vector3, Vector3, float)>();

		public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add((color, from, to, 0));

		public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add((color, center, center, radius));
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		[NonSerialized] public Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] public List<string> triggers = new List<string>();
		[NonSerialized] public float lookAtWeight;
		[NonSerialized] public Vector3 lookAtPosition;
		[NonSerialized] public Dictionary<AvatarIKGoal, float> ikPositionWeight = new Dictionary<AvatarIKGoal, float>(), ikRotationWeight = new Dictionary<AvatarIKGoal, float>();
		[NonSerialized] public Dictionary<AvatarIKGoal, Vector3> ikPosition = new Dictionary<AvatarIKGoal, Vector3>();
		[NonSerialized] public Dictionary<AvatarIKGoal, Quaternion> ikRotation = new Dictionary<AvatarIKGoal, Quaternion>();

		public void SetFloat(string name, float value) => floats[name] = value;

		/// <summary>
		/// Triggers pile up by name and are never cleared; Unity resets one when a transition uses
		/// it.
		/// </summary>
		public void SetTrigger(string name) => triggers.Add(name);

		public void SetLookAtWeight(float weight) => lookAtWeight = weight;

		public void SetLookAtPosition(Vector3 lookAtPosition) => this.lookAtPosition = lookAtPosition;

		public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ikPositionWeight[goal] = value;

		public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ikRotationWeight[goal] = value;

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPosition[goal] = goalPosition;

		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotation[goal] = goalRotation;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true from here on; Unity clears it when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class MeshRenderer : Behaviour
	{
	}

	// Walks straight toward its destination; there is no navigation mesh.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool isStopped;
		Vector3? target;

		public Vector3 destination
		{
			get => target ?? transform.position;
			set => target = value;
		}

		public void Stop() => isStopped = true;

		public void Resume() => isStopped = false;

		/// <summary>
		/// The agent moves at full speed from the first frame and stops exactly on the target;
		/// Unity's accelerates and slows near its destination.
		/// </summary>
		internal void Move()
		{
			if (target == null || isStopped || !enabled)
				return;
			var way = target.Value - transform.position;
			var step = speed * Time.deltaTime;
			transform.position = way.magnitude <= step ? target.Value : transform.position + way * (step / way.magnitude);
		}
	}
}
