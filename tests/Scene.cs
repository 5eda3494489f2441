using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the pieces of a test scene that several tests share.</summary>
static class Scene
{
	/// <summary>An active object with the named components, under parent when one is given.</summary>
	public static GameObject Make(string name, Vector3 position, Transform parent = null, params System.Type[] components)
	{
		GameObject g = new GameObject(name);
		if (parent) g.transform.parent = parent;
		g.transform.position = position;
		foreach (System.Type t in components) g.AddComponent(t);
		return g;
	}

	public static void Steps(int count, float seconds = 0.1f)
	{
		for (int i = 0; i < count; i++) Engine.Step(seconds);
	}
}
