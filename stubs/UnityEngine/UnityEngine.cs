// A stand-in for the Unity engine, not the engine: only the members the game's scripts call,
// plus a plain scene and frame loop (Scene) that the host steps.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed, kept;

		/// <summary>
		/// Only a GameObject can be cloned here, with its components copied field by field; Unity
		/// also accepts a component, cloning its object and returning the copied component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject from = original as GameObject;
			GameObject copy = new GameObject(from.name + "(Clone)");
			copy.components.Clear();
			foreach(Component c in from.components){
				copy.components.Add(c.CopyTo(copy));
			}
			copy.SetActive(from.activeSelf);
			return copy as T;
		}

		/// <summary>
		/// Destroys at once and only whole objects; Unity waits until the end of the frame and can
		/// also destroy a single component.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = (GameObject)obj;
			Scene.objects.Remove(go);
			go.destroyed = true;
			foreach(Component c in go.components){
				c.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			target.kept = true;
		}

		/// <summary>
		/// Inactive objects are searched too, while Unity's default search skips them.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object {
			return Scene.objects.SelectMany(go => go.components).OfType<T>().FirstOrDefault();
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return base.Equals(other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name = "New Game Object") {
			this.name = name;
			AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			if(c is Transform && components.Count > 0){
				components[0] = c;
			}else{
				components.Add(c);
			}
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Only sets the flag: there are no OnEnable or OnDisable calls, and running coroutines go
		/// on, while Unity stops them when an object is deactivated.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal Component CopyTo(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}

		internal virtual void Step() {
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;
		public Transform parent;

		public void SetParent(Transform p) {
			parent = p;
		}

		public void Translate(float x, float y, float z) {
			localPosition = new Vector3(localPosition.x + x, localPosition.y + y, localPosition.z + z);
		}
	}

	public class RectTransform : Transform {
	}

	public class MonoBehaviour : Component {
		bool started;

		public void StartCoroutine(IEnumerator routine) {
			Scene.Run(this, routine);
		}

		/// <summary>
		/// Awake is never called, and FixedUpdate runs once per frame rather than on Unity's fixed
		/// timestep.
		/// </summary>
		internal override void Step() {
			if(!started){
				started = true;
				Call("Start");
			}
			Call("FixedUpdate");
			Call("Update");
		}

		internal void Call(string method) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// Plays a state; the scene names the method that a state's animation event calls, as a clip's event would.
	public class Animator : Component {
		public float speed = 1f;
		public string state;
		public Dictionary<string, string> events = new Dictionary<string, string>();
		bool fresh;

		public void Play(string stateName) {
			state = stateName;
			fresh = true;
		}

		internal override void Step() {
			string method;
			if(fresh && events.TryGetValue(state, out method)){
				foreach(MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray()){
					script.Call(method);
				}
			}
			fresh = false;
		}
	}

	public class AudioClip : Object {
	}

	// Plays by saying what it plays.
	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;

		public void PlayOneShot(AudioClip c) {
			Debug.Log("sound: " + c.name);
		}

		public void Play() {
			Debug.Log((loop ? "music: " : "sound: ") + clip.name);
		}
	}

	// The art is missing: a blank placeholder named after its path.
	public static class Resources {
		/// <summary>
		/// Never fails: any path gives a new blank object, where Unity gives null for a missing
		/// asset.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new() {
			return new T { name = path };
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	}

	public static class Mathf {
		public static float Abs(float f) {
			return System.Math.Abs(f);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.WriteLine(message);
		}

		public static void LogError(object message) {
			System.Console.WriteLine("error: " + message);
		}
	}

	// The scene and its frames, as the engine runs them.
	public static class Scene {
		public static List<GameObject> objects = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator body, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		// Loads an empty scene: all but the objects kept on load are destroyed.
		public static void Load() {
			foreach(GameObject go in objects.ToArray()){
				if(!go.kept){
					Object.Destroy(go);
				}
			}
		}

		public static void Step(float dt) {
			Time.deltaTime = dt;
			Time.time += dt;
			foreach(GameObject go in objects.ToArray()){
				foreach(Component c in go.components.ToArray()){
					if(go.activeSelf && go != null){
						c.Step();
					}
				}
			}
			var due = routines.Where(r => r.wake <= Time.time).ToList();
			routines.RemoveAll(r => r.wake <= Time.time);
			foreach(var r in due){
				if(r.owner != null){
					Run(r.owner, r.body);
				}
			}
		}

		internal static void Run(MonoBehaviour owner, IEnumerator body) {
			if(body.MoveNext()){
				WaitForSeconds wait = body.Current as WaitForSeconds;
				routines.Add((owner, body, Time.time + (wait == null ? 0 : wait.seconds)));
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
