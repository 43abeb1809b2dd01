// Stand-in for the Unity engine's objects and its frame loop, written from what src/ calls. It is
// not Unity: the host (example/) builds a scene of GameObjects, then Engine.Frame runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Clones a GameObject with its components and children; fields that point into the
		/// original point into the clone. The clone is awake at once.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			GameObject clone = Clone ((GameObject)original, map);
			foreach (KeyValuePair<object, object> pair in map)
				foreach (FieldInfo f in pair.Key.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
					object v = f.GetValue (pair.Key);
					f.SetValue (pair.Value, v != null && map.ContainsKey (v) ? map [v] : v);
				}
			clone.name = original.name + "(Clone)";
			// The rotation argument is ignored in this stub, unlike Unity, which gives the clone
			// that rotation.
			clone.transform.position = position;
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour> ())
				Engine.Awake (b);
			return clone;
		}

		static GameObject Clone (GameObject o, Dictionary<object, object> map) {
			var c = new GameObject (o.name);
			map [o] = c;
			map [o.transform] = c.transform;
			foreach (Component k in o.components.Skip (1)) {
				var n = (Component)Activator.CreateInstance (k.GetType ());
				c.components.Add (n);
				map [k] = n;
			}
			foreach (Transform child in o.transform.children)
				Clone (child.gameObject, map).transform.parent = c.transform;
			return c;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		/// <summary>
		/// Calls the method of that name on each behaviour whose parameter fits the value.
		/// </summary>
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				received |= Engine.Call (b, methodName, value == null ? new object[0] : new[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine ("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage (string methodName, SendMessageOptions options) {
			SendMessage (methodName, null, options);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			// This stub also finds inactive objects, unlike Unity, which returns only an active
			// GameObject with the tag.
			return Engine.objects.FirstOrDefault (o => o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage (methodName, value, options);
		}

		public void SendMessage (string methodName, SendMessageOptions options) {
			gameObject.SendMessage (methodName, options);
		}
	}

	/// <summary>
	/// Positions are world positions; a child keeps its offset from its parent.
	/// </summary>
	public class Transform : Component {
		public Vector3 localPosition;
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 position {
			// A world position here is the parent's position plus the local offset, with no
			// rotation or scale, unlike Unity, where the parent's rotation and scale also apply.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;
		internal List<KeyValuePair<IEnumerator, float>> coroutines = new List<KeyValuePair<IEnumerator, float>> ();

		/// <summary>
		/// Runs to the first yield at once; a WaitForSeconds counts game time.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ())
				coroutines.Add (new KeyValuePair<IEnumerator, float> (routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? Time.deltaTime)));
		}

		public void StopAllCoroutines () {
			coroutines.Clear ();
		}

		public static void print (object message) {
			Console.WriteLine (message);
		}
	}

	/// <summary>
	/// The frame loop. The scene is every GameObject created; a prefab is taken out of it.
	/// </summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		/// <summary>
		/// Runs one frame; false once the application has quit.
		/// </summary>
		public static bool Frame () {
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours ())
				Awake (b);
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.enabled && !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			Triggers ();
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.enabled && b.started))
				Call (b, "Update");
			foreach (MonoBehaviour b in Behaviours ())
				foreach (var c in b.coroutines.Where (c => Time.time + 0.001f >= c.Value).ToList ()) {
					b.coroutines.Remove (c);
					b.StartCoroutine (c.Key);
				}
			Camera camera = Camera.main;
			foreach (MonoBehaviour b in Behaviours ().Where (b => camera.Sees (b.transform.position)))
				Call (b, "OnWillRenderObject");
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.enabled))
				Call (b, "OnGUI");
			GUI.drag = null;
			Input.down.Clear ();
			if (!Application.quitting)
				return true;
			foreach (MonoBehaviour b in Behaviours ())
				Call (b, "OnDestroy");
			return false;
		}

		static List<MonoBehaviour> Behaviours () {
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
		}

		internal static void Awake (MonoBehaviour b) {
			if (!b.awake) {
				b.awake = true;
				Call (b, "Awake");
			}
		}

		/// <summary>
		/// OnTriggerEnter on both objects when two colliders begin to overlap.
		/// </summary>
		static void Triggers () {
			List<Collider> all = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<Collider> ()).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all [i], b = all [j];
					Vector3 d = a.transform.position - b.transform.position;
					if (Math.Abs (d.x) * 2 >= a.size.x + b.size.x || Math.Abs (d.y) * 2 >= a.size.y + b.size.y)
						continue;
					now.Add ((a, b));
					if (touching.Contains ((a, b)))
						continue;
					a.SendMessage ("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.SendMessage ("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			touching = now;
		}

		/// <summary>
		/// Calls a script's method, private or not, whose parameters fit the arguments.
		/// </summary>
		internal static bool Call (object target, string methodName, params object[] args) {
			foreach (MethodInfo m in target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				ParameterInfo[] p = m.GetParameters ();
				if (m.Name == methodName && p.Length == args.Length && p.Select ((q, i) => q.ParameterType.IsInstanceOfType (args [i])).All (fits => fits)) {
					m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
					return true;
				}
			}
			return false;
		}
	}
}
