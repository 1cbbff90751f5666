// A plain stand-in for the Unity engine, which these machines lack: only the types and members that the
// scripts use, and Host, the frame loop that plays Unity's part. No renderer and no physics engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		// Copies a GameObject (or a Transform's GameObject) with its components and their field values.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The copy keeps the original's name unchanged and the default tag, and no child
			// objects are copied; Unity adds "(Clone)" to the name and copies the tag and the
			// children.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name);
			copy.transform.position = position;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is MonoBehaviour b) b.started = false;
				copy.components.Add(k);
			}
			foreach (Component k in copy.components) Host.Send(k, "Awake");
			return original is GameObject ? copy : copy.transform;
		}

		/// <summary>
		/// Given a component, this stub removes that component's whole GameObject, whereas Unity
		/// removes only the component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) => Host.doomed.Add((obj, Time.time + t));
	}

	public class GameObject : Object
	{
		public List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public bool isPrefab;

		// A prefab stays out of the scene: Find, the messages and raycasts skip it.
		public GameObject(string name, bool prefab = false)
		{
			this.name = name;
			isPrefab = prefab;
			if (!prefab) Host.scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			Host.Send(c, "Awake");
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => Host.scene.Find(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component { }
	public class MonoBehaviour : Behaviour { public bool started; }
	public class Renderer : Component { public bool enabled = true; }
	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class Sprite : Object { }
	public class Texture2D : Object { }
	// A box centred on its object's position, size in world units.
	public class Collider : Component { public Vector2 size; }

	// Orthographic, orthographicSize 768, looking along +z at the origin.
	public class Camera : Behaviour
	{
		public float orthographicSize = 768;
		public static Camera main => Host.Live<Camera>().FirstOrDefault();
		float Scale => Screen.height / (2 * orthographicSize);
		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(Screen.width / 2 + p.x * Scale, Screen.height / 2 + p.y * Scale, p.z);
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2) / Scale, (p.y - Screen.height / 2) / Scale, p.z);
		public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = ScreenToWorldPoint(p), direction = new Vector3(0, 0, 1) };
	}

	public struct Ray { public Vector3 origin, direction; }
	public struct RaycastHit { public Collider collider; public Vector3 point; }

	public static class Physics
	{
		// Hits the live collider whose box holds the ray's x and y; where several do, the one made last.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			foreach (Collider c in Host.Live<Collider>())
			{
				Vector3 p = c.transform.position;
				if (Math.Abs(ray.origin.x - p.x) <= c.size.x / 2 && Math.Abs(ray.origin.y - p.y) <= c.size.y / 2)
					hit = new RaycastHit { collider = c, point = new Vector3(ray.origin.x, ray.origin.y, p.z) };
			}
			return hit.collider != null;
		}
	}

	// Mouse state of the present frame, origin at the bottom left; the host sets it.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool down, held, up;
		/// <summary>
		/// Only button 0 is ever reported here; Unity reports the other mouse buttons as well.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
	}

	/// <summary>
	/// Fixed at 1024 by 768 in this stub, unlike Unity, which reports the real window size.
	/// </summary>
	public static class Screen { public static int width = 1024, height = 768; }
	/// <summary>
	/// deltaTime stays 0.02 on every frame here, whereas Unity measures it frame by frame.
	/// </summary>
	public static class Time { public static float deltaTime = 0.02f, time; }

	public static class Debug
	{
		public static List<string> logged = new List<string>();
		public static void Log(object message) { logged.Add(message + ""); Console.WriteLine(message); }
		public static void LogError(object message) => Log("ERROR " + message);
	}

	public static class Application
	{
		public static int loadedLevel = -1;
		/// <summary>
		/// This stub only records the level; Unity loads that scene.
		/// </summary>
		public static void LoadLevel(int level) { loadedLevel = level; Debug.Log("LoadLevel " + level); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
	}

	public struct Quaternion { public static Quaternion identity; }

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		// Centre in screen points, origin at the bottom left as the mouse has it; GUI rects start at the top left.
		public string Centre => $"({x + width / 2}, {Screen.height - y - height / 2})";
	}

	public struct Color { public float r, g, b, a; public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 }; }
	public enum TextAnchor { MiddleCenter }
	public enum FontStyle { Normal }
	public class RectOffset { }
	public class GUIStyleState { public Color textColor; }

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public FontStyle fontStyle;
		public RectOffset padding;
		public Vector2 contentOffset;
		public GUIStyle(string styleName = null) { }
	}

	public class GUISkin
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string styleName) => styles.TryGetValue(styleName, out GUIStyle s) ? s : styles[styleName] = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		// What OnGUI drew in the last frame.
		public static List<string> drawn = new List<string>();
		public static void Label(Rect r, string text) => drawn.Add("label " + text + " " + r.Centre);

		// True in the frame the mouse button goes up inside the rect.
		public static bool Button(Rect r, Texture2D image, GUIStyle style)
		{
			drawn.Add("button " + image?.name + " " + r.Centre);
			float top = Screen.height - Input.mousePosition.y;
			return Input.up && Input.mousePosition.x >= r.x && Input.mousePosition.x < r.x + r.width && top >= r.y && top < r.y + r.height;
		}
	}

	// Plays Unity's part: the scene's objects and one frame in Unity's order.
	public static class Host
	{
		public static List<GameObject> scene = new List<GameObject>();
		public static List<(Object obj, float time)> doomed = new List<(Object, float)>();
		static GameObject pressed;

		public static void Reset()
		{
			scene.Clear();
			doomed.Clear();
			GUI.drawn.Clear();
			Debug.logged.Clear();
			Time.time = 0;
			Application.loadedLevel = -1;
			Input.down = Input.held = Input.up = false;
			pressed = null;
		}

		public static List<T> Live<T>() => scene.SelectMany(g => g.components).OfType<T>().ToList();

		// Calls a message by name, public or private; an exception is logged and the frame goes on.
		public static void Send(Component c, string message)
		{
			if (c.gameObject.isPrefab) return;
			try { c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		static void SendAll(GameObject g, string message) => g.components.ForEach(c => Send(c, message));

		static GameObject UnderMouse() => Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;

		public static void Frame()
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			if (Input.down)
			{
				pressed = UnderMouse();
				if (pressed != null) SendAll(pressed, "OnMouseDown");
			}
			else if (Input.held && pressed != null && scene.Contains(pressed)) SendAll(pressed, "OnMouseDrag");
			if (Input.up)
			{
				// Only OnMouseUpAsButton is sent; Unity also sends OnMouseUp on release, even off
				// the object.
				if (pressed != null && UnderMouse() == pressed) SendAll(pressed, "OnMouseUpAsButton");
				pressed = null;
			}
			Live<MonoBehaviour>().ForEach(b => Send(b, "Update"));
			GUI.drawn.Clear();
			Live<MonoBehaviour>().ForEach(b => Send(b, "OnGUI"));
			Time.time += Time.deltaTime;
			foreach (var d in doomed.Where(d => d.time <= Time.time + 0.001f).ToList())
			{
				doomed.Remove(d);
				Remove((d.obj as Component)?.gameObject ?? (GameObject)d.obj);
			}
		}

		static void Remove(GameObject g)
		{
			scene.Remove(g);
			g.transform.children.ToList().ForEach(c => Remove(c.gameObject));
			g.transform.parent = null;
		}
	}
}
