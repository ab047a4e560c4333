using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared scene and cleared prefs, and builds what the Unity scene would hold.
public abstract class SceneTest
{
	protected SceneTest()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		// A fixed seed makes every random choice repeat between runs.
		UnityEngine.Random.InitState(7);
	}

	protected static T Add<T>(string name = "GameObject") where T : Component => new GameObject(name).AddComponent<T>();

	// Holds the key for one frame, then lets it go for one.
	protected static void Press(KeyCode key)
	{
		Input.held.Add(key);
		Engine.Frame();
		Input.held.Remove(key);
		// Letting go lets the next Press count as a fresh key-down.
		Engine.Frame();
	}
}
