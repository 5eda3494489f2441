// Stand-in for what the Unity host program owns: time, input, the camera and screen, saved prefs,
// and the renderer and sound device (GUI, Gizmos, audio, Animator, meshes and materials). Unity is
// not rebuilt here: drawing draws nothing, sound plays nothing, and the host (the example or a test)
// sets the input, the camera and the screen before each Engine.Step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode { None, M, N }

	public static partial class Input
	{
		internal static HashSet<KeyCode> released = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> pending = new HashSet<KeyCode>();
		/// <summary>The host releases a key; GetKeyUp answers true for it in the next step.</summary>
		public static void ReleaseKey(KeyCode key) { pending.Add(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
	}

	public partial class Event
	{
		public static Event current = new Event();
		public Vector2 mousePosition;
	}

	public static partial class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public partial class Camera : Behaviour
	{
		public static Camera current;
		public float fieldOfView = 60;

		/// <summary>A perspective camera at its transform; screen y grows upwards.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			float x = (2 * position.x / Screen.width - 1) * tan * aspect;
			float y = (2 * position.y / Screen.height - 1) * tan;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1)));
		}
	}

	public static partial class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static partial class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public partial class GUIStyleState { public Color textColor; }
	public partial class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }

	public static partial class GUI
	{
		public static Color color = Color.white;
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static partial class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public partial class AudioClip : Object
	{
		/// <summary>Seconds the clip lasts; set by the host, as the engine reads it from the sound file.</summary>
		public float length;
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>As in Unity: a "One shot audio" object at position plays the clip and goes when it ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			if (clip == null) return;
			GameObject g = new GameObject("One shot audio");
			g.transform.position = position;
			AudioSource source = g.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Object.Destroy(g, clip.length);
		}
	}

	public partial class Animator : Behaviour
	{
		Dictionary<string, int> integers = new Dictionary<string, int>();
		public void SetInteger(string name, int value) { integers[name] = value; }
		public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
	}

	public partial class Material : Object
	{
		public Material() { }
		public Material(string name) { this.name = name; }
	}

	public partial class Mesh : Object
	{
		List<int[]> sub_meshes = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] s in sub_meshes) all.AddRange(s); return all.ToArray(); }
			set { sub_meshes = new List<int[]> { value ?? new int[0] }; }
		}
		public int subMeshCount
		{
			get { return sub_meshes.Count; }
			set { while (sub_meshes.Count < value) sub_meshes.Add(new int[0]); if (sub_meshes.Count > value) sub_meshes.RemoveRange(value, sub_meshes.Count - value); }
		}
		public int[] GetTriangles(int submesh) { return (int[])sub_meshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh) { sub_meshes[submesh] = (int[])triangles.Clone(); }
	}

	public partial class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>As in Unity, reading mesh gives this filter its own copy of a shared mesh.</summary>
		public Mesh mesh
		{
			get
			{
				if (sharedMesh != null && !own_mesh)
				{
					Mesh copy = new Mesh { name = sharedMesh.name, vertices = (Vector3[])sharedMesh.vertices.Clone(), subMeshCount = sharedMesh.subMeshCount };
					for (int i = 0; i < sharedMesh.subMeshCount; i++) copy.SetTriangles(sharedMesh.GetTriangles(i), i);
					sharedMesh = copy;
					own_mesh = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; own_mesh = true; }
		}
		bool own_mesh;
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material material
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
	}

	public partial class MeshRenderer : Renderer { }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
