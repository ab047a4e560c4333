// A stand-in for Unity's UI, events, event system and UnityScript runtime, written from what the scripts call; it is not Unity.
using System;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class Toggle : Behaviour
	{
		/// <summary>
		/// Setting isOn fires no event here, unlike Unity's Toggle.
		/// </summary>
		public bool isOn;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		Action calls;

		public void AddListener(Action call) => calls += call;

		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static System.Collections.IEnumerator EmptyEnumerator => Array.Empty<object>().GetEnumerator();
	}
}
