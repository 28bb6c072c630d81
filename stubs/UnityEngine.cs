// A plain stand-in for the Unity engine, the scripts' host, which can't be had here: only the members
// the scripts call, and a Host.Step() of one fixed frame with gravity and contacts between unit cubes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool dead;
		public static implicit operator bool(Object o) => o != null && !o.dead;
		/// <summary>
		/// Unlike Unity, which destroys after the current frame's updates, this marks the object
		/// dead and removes a GameObject from the scene at once.
		/// </summary>
		public static void Destroy(Object o) {
			o.dead = true;
			Host.all.Remove(o as GameObject);
		}
		public static T[] FindObjectsOfType<T>() where T : Object => Host.all.SelectMany(g => g.comps).OfType<T>().ToArray();
	}

	public enum PrimitiveType { Cube }
	public enum Space { World }
	public enum RigidbodyConstraints { None, FreezeAll }

	public class GameObject : Object {
		internal List<Component> comps = new();
		public Transform transform = new Transform();
		public GameObject(string name = "GameObject") {
			this.name = name;
			Host.all.Add(this);
		}
		public static GameObject Find(string name) => Host.all.Find(g => g.name == name);
		public static GameObject CreatePrimitive(PrimitiveType type) {
			// Unity's primitive also gets a mesh filter and a box collider; here it gets only a
			// Renderer, and contacts come from Host.Step.
			GameObject cube = new GameObject(type.ToString());
			cube.AddComponent<Renderer>();
			return cube;
		}
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
		Component Add(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!comps.Any(r.type.IsInstanceOfType)) Add(r.type);
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			comps.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		bool started;
		/// <summary>
		/// Unity counts the delay in seconds of game time; here it is rounded to whole fixed
		/// frames, so 0.5 s runs 25 steps later.
		/// </summary>
		public void Invoke(string method, float time) => Host.invokes.Add((Host.frame + (int)Math.Round(time / Time.fixedDeltaTime), this, method));
		// Starts the behaviour first if it is new; the scripts' methods are private, so they are found by name.
		internal void Send(string method, params object[] args) {
			if (!started) {
				started = true;
				Send("Start");
			}
			if (method != null) GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}
	}

	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
		internal float speed;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		/// <summary>
		/// Sets the position at once, unlike Unity, which applies it in the next physics step; the
		/// next Host.Step then zeroes the fall speed.
		/// </summary>
		public void MovePosition(Vector3 position) => this.position = position;
	}

	public class Renderer : Component { public Material material = new(); }
	public class Material { public Texture mainTexture; }
	public class Texture : Object { }
	public class Collision { public GameObject gameObject; }

	public class Transform {
		internal Vector3 pos;
		internal bool placed;
		Quaternion rot = Quaternion.identity;
		public Vector3 position { get => pos; set { pos = value; placed = true; } }
		public Quaternion rotation {
			get => rot;
			set {
				float n = Mathf.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
				rot = new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n);
			}
		}
		// Degrees, turned about z, then x, then y; at x = +-90 z is 0.
		public Vector3 eulerAngles {
			// Angles come out from -180 to 180, with x from -90 to 90, unlike Unity's 0 to 360.
			get {
				Quaternion q = rot;
				double m12 = 2 * (q.y * q.z - q.w * q.x), x = Math.Asin(Math.Clamp(-m12, -1, 1)), y, z = 0;
				if (Math.Abs(m12) > 0.9999) y = Math.Atan2(2 * (q.w * q.y - q.x * q.z), 1 - 2 * (q.y * q.y + q.z * q.z));
				else {
					y = Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y));
					z = Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z));
				}
				return new Vector3((float)x, (float)y, (float)z) * (180 / Mathf.PI);
			}
			set {
				rot = Quaternion.identity;
				Rotate(value.x, value.y, value.z, Space.World);
			}
		}
		public void Rotate(float x, float y, float z, Space space) => rotation = Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1) * rotation;
		static Quaternion Axis(float degrees, float x, float y, float z) {
			float s = Mathf.Sin(degrees * Mathf.PI / 360);
			return new Quaternion(x * s, y * s, z * s, Mathf.Cos(degrees * Mathf.PI / 360));
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		// Transform.rotation normalises the result.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) =>
			new Quaternion(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t), Mathf.Lerp(a.w, b.w, t));
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random {
		static System.Random random = new();
		/// <summary>
		/// Never 1, unlike Unity's value, which may be 1.
		/// </summary>
		public static float value => (float)random.NextDouble();
	}

	public static class Input {
		// Set by the host, like arrow keys held: -1, 0 or 1.
		public static Dictionary<string, float> axes = new();
		/// <summary>
		/// An unknown axis gives 0 here, unlike Unity, which throws.
		/// </summary>
		public static float GetAxisRaw(string axis) => axes.GetValueOrDefault(axis);
	}

	public static class Time {
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Host {
		internal static List<GameObject> all = new();
		internal static List<(int frame, MonoBehaviour behaviour, string method)> invokes = new();
		internal static int frame;
		static HashSet<(GameObject, GameObject)> touching = new();

		public static void Reset() {
			all.Clear();
			invokes.Clear();
			touching.Clear();
			Input.axes.Clear();
		}

		// One frame: Start for new behaviours, FixedUpdate, gravity, contacts, Update, then the Invokes due.
		public static void Step() {
			// Unlike Unity, where FixedUpdate may run several times or not at all per frame, each
			// step runs it exactly once.
			frame++;
			Send(null);
			Send("FixedUpdate");
			GameObject[] bodies = all.Where(g => g.GetComponent<Rigidbody>()).ToArray();
			foreach (GameObject g in bodies) {
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body.constraints != RigidbodyConstraints.None) continue;
				Transform t = g.transform;
				if (t.placed) {
					t.placed = false;
					body.speed = 0;
					continue;
				}
				body.speed -= 9.81f * Time.fixedDeltaTime;
				float y = t.pos.y + body.speed * Time.fixedDeltaTime;
				foreach (GameObject o in bodies) {
					float top = o.transform.pos.y + 1;
					if (o != g && Overlap(g, o) && top <= t.pos.y + 0.01f && top > y) {
						y = top;
						body.speed = 0;
					}
				}
				t.pos.y = y;
			}
			var now = new HashSet<(GameObject, GameObject)>();
			for (int i = 0; i < bodies.Length; i++) {
				for (int j = i + 1; j < bodies.Length; j++) {
					if (Overlap(bodies[i], bodies[j]) && Math.Abs(Math.Abs(bodies[i].transform.pos.y - bodies[j].transform.pos.y) - 1) < 0.01f) now.Add((bodies[i], bodies[j]));
				}
			}
			foreach (var (a, b) in touching.Except(now)) Contact(a, b, "OnCollisionExit");
			foreach (var (a, b) in now.Except(touching)) Contact(a, b, "OnCollisionEnter");
			foreach (var (a, b) in now) Contact(a, b, "OnCollisionStay");
			touching = now;
			Send("Update");
			var due = invokes.FindAll(i => i.frame <= frame);
			invokes.RemoveAll(i => i.frame <= frame);
			foreach (var i in due) {
				if (i.behaviour.gameObject) i.behaviour.Send(i.method);
			}
		}

		// Cubes that only share an edge do not overlap.
		static bool Overlap(GameObject a, GameObject b) => Math.Abs(a.transform.pos.x - b.transform.pos.x) < 0.9f && Math.Abs(a.transform.pos.z - b.transform.pos.z) < 0.9f;

		static void Send(string method) {
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (b.gameObject) b.Send(method);
			}
		}

		// A touch whose object was destroyed is dropped with no call.
		static void Contact(GameObject a, GameObject b, string method) {
			foreach (var (self, other) in new[] { (a, b), (b, a) }) {
				foreach (MonoBehaviour s in self.comps.OfType<MonoBehaviour>().ToArray()) {
					if (a && b) s.Send(method, new Collision { gameObject = other });
				}
			}
		}
	}
}
