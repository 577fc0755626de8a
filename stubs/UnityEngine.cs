// A plain stand-in for the Unity engine (UnityEngine): only what the scene's scripts and the
// example call. Engine is the host's side: it holds the scene and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 0 ? this / m : zero; } }
		public void Normalize() { this = normalized; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color Lerp(Color c, Color d, float t) {
			t = Mathf.Clamp01(t);
			return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
		}
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		internal static float Clamp01(float f) { return Math.Clamp(f, 0f, 1f); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>
		/// This never returns max itself, since NextDouble stays below 1; Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time {
		internal const float step = 1 / 60f;
		/// <summary>
		/// Game time advances a fixed 1/60 s per frame run, not with the wall clock as Unity's
		/// does.
		/// </summary>
		public static float time { get { return Engine.frame * step; } }
	}

	public static class Input {
		internal static bool down;
		public static Vector3 mousePosition;
		/// <summary>
		/// Only button 0 is ever reported down here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
	}

	public class Object {
		public string name;
		// Copies a component's whole object into the scene and returns the copy's component of that type.
		public static Object Instantiate(Object original) {
			// Only a component is accepted here, so passing a GameObject throws, unlike Unity's
			// Instantiate, which copies either.
			Component source = (Component)original;
			GameObject copy = new GameObject(source.gameObject.name);
			copy.components.Clear();
			foreach (Component c in source.gameObject.components) {
				Component clone = c.Clone();
				if (clone is Renderer r)
					r.material = new Material { color = r.material.color };
				copy.Add(clone);
			}
			return copy.GetComponent(source.GetType());
		}
		/// <summary>
		/// Only a GameObject is accepted: a component passed here throws InvalidCastException,
		/// whereas Unity removes just that component.
		/// </summary>
		public static void Destroy(Object obj) { ((GameObject)obj).destroyed = true; }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inScene = true, destroyed;
		internal float joined = Time.time;
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		internal Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }
		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (inScene && c is MonoBehaviour b)
				b.Join();
			return c;
		}
		public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		internal Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class Material { public Color color; }
	public class Renderer : Component { public Material material = new Material(); }
	public class BoxCollider : Component { }
	public class Light : Component { public float intensity; }
	public class AudioClip : Object { }

	// The speaker: it prints the name of each clip it plays.
	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("play " + clip.name); }
	}

	public class ParticleSystem : Component {
		public float startLifetime;
		public bool IsAlive() { return Time.time < gameObject.joined + startLifetime; }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit { public Transform transform; }

	// A perspective camera looking along +z, with a 60 degree vertical field of view on an 800 x 600 screen.
	public class Camera : Component {
		const float width = 800, height = 600;
		const float tan = 0.57735f;
		/// <summary>
		/// The first object holding a Camera counts as main here, while Unity picks an enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.objects.Find(o => o.GetComponent<Camera>() != null)?.GetComponent<Camera>(); } }
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = p.z * tan;
			return transform.position + new Vector3((p.x / width * 2 - 1) * h * width / height, (p.y / height * 2 - 1) * h, p.z);
		}
		public Ray ScreenPointToRay(Vector3 p) {
			p.z = 1;
			return new Ray(transform.position, (ScreenToWorldPoint(p) - transform.position).normalized);
		}
	}

	public static class Physics {
		// The nearest of the scene's box colliders, each an axis-aligned box of its position and scale.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject o in Engine.objects) {
				if (o.GetComponent<BoxCollider>() == null)
					continue;
				Vector3 p = o.transform.position, h = o.transform.localScale / 2;
				// Because near starts at 0, a box that contains the ray's origin is hit at
				// distance 0, unlike Unity, which skips colliders the ray starts inside.
				float near = 0, far = float.MaxValue;
				Slab(ray.origin.x, ray.direction.x, p.x, h.x, ref near, ref far);
				Slab(ray.origin.y, ray.direction.y, p.y, h.y, ref near, ref far);
				Slab(ray.origin.z, ray.direction.z, p.z, h.z, ref near, ref far);
				if (near <= far && near < nearest) {
					nearest = near;
					hit.transform = o.transform;
				}
			}
			return hit.transform != null;
		}
		static void Slab(float origin, float direction, float centre, float half, ref float near, ref float far) {
			float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	class Coroutine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float until;
		internal bool done;
		// Runs to the next yield; null waits a frame, WaitForSeconds its seconds of game time.
		internal void Step() {
			done = !routine.MoveNext();
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			until = Time.time + Math.Max(wait == null ? 0 : wait.seconds, Time.step);
		}
	}

	public class MonoBehaviour : Component {
		internal Action start, update, mouseOver, mouseExit;
		internal bool started;
		// The engine binds the script's own Start, Update, OnMouseOver and OnMouseExit once, as it joins the scene.
		internal void Join() {
			start = Bind("Start");
			update = Bind("Update");
			mouseOver = Bind("OnMouseOver");
			mouseExit = Bind("OnMouseExit");
			Engine.behaviours.Add(this);
		}
		Action Bind(string method) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			return m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), this, m);
		}
		public void StartCoroutine(IEnumerator routine) { StartCoroutine(routine, null); }
		public void StartCoroutine(string method) {
			StartCoroutine((IEnumerator)GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null), method);
		}
		void StartCoroutine(IEnumerator routine, string method) {
			Coroutine c = new Coroutine { owner = this, name = method, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
		}
		public void StopCoroutine(string method) {
			foreach (Coroutine c in Engine.coroutines)
				if (c.owner == this && c.name == method)
					c.done = true;
		}
		public static void print(object message) { Console.WriteLine(message); }
	}

	// The host's side: a fresh scene, clicks, and frames in Unity's order, 60 to a second of game time.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		static GameObject hover;

		public static void NewScene() {
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			frame = 0;
			hover = null;
			Input.down = false;
		}

		// An object kept out of the scene, to be copied by Instantiate.
		public static GameObject Prefab(string name) {
			GameObject prefab = new GameObject(name);
			objects.Remove(prefab);
			prefab.inScene = false;
			return prefab;
		}

		// Puts the mouse at a screen point and presses it: the button is down for the next frame.
		public static void Click(float x, float y) {
			Input.mousePosition = new Vector3(x, y, 0);
			Input.down = true;
		}

		public static void Run(float seconds) {
			for (int i = 0; i < Math.Round(seconds / Time.step); i++)
				Frame();
		}

		static void Frame() {
			for (int i = 0; i < behaviours.Count; i++)
				if (!behaviours[i].started) {
					behaviours[i].started = true;
					behaviours[i].start?.Invoke();
				}
			RaycastHit hit;
			GameObject under = Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) ? hit.transform.gameObject : null;
			if (hover != null && hover != under)
				Send(hover, b => b.mouseExit);
			if (under != null)
				Send(under, b => b.mouseOver);
			hover = under;
			for (int i = 0; i < behaviours.Count; i++)
				if (behaviours[i].started)
					behaviours[i].update?.Invoke();
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Time.time + 0.001f >= c.until)
					c.Step();
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.gameObject.destroyed);
			coroutines.RemoveAll(c => c.done || c.owner.gameObject.destroyed);
			frame++;
			Input.down = false;
		}

		static void Send(GameObject target, Func<MonoBehaviour, Action> message) {
			foreach (Component c in target.components)
				if (c is MonoBehaviour b && message(b) != null)
					message(b)();
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
		public Color color;
	}
}
