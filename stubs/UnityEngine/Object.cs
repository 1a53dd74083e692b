// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		internal virtual bool alive => !destroyed;
		static bool Alive(Object o) => !ReferenceEquals(o, null) && o.alive;
		// A destroyed object, or a component that was never attached, is equal to null.
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !alive;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
		public static void DestroyObject(Object obj, float t = 0) => Engine.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// Only a Component or GameObject can be kept here, any other Object fails the cast; Unity
		/// accepts any Object.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;
		/// <summary>
		/// Only a GameObject can be cloned here, a component makes the cast throw; Unity clones the
		/// component's GameObject and returns the copy's component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, null);
		/// <summary>
		/// The rotation is ignored here; Unity gives it to the clone.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, position);
		public static Object[] FindObjectsOfType(Type type) =>
			Engine.Hierarchy().SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, kept, asset;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "GameObject") {
			this.name = name;
			asset = Engine.assetBuild;
			transform = AddComponent<Transform>();
			if (!asset) {
				Engine.roots.Add(this);
			}
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy && !Engine.building && !asset) {
				if (value) {
					Engine.Wake(this);
				} else {
					Engine.Sleep(this);
				}
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && !Engine.building && !asset && activeInHierarchy) {
				Engine.Wake(mb);
			}
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Engine.Subtree(this).SelectMany(g => g.components.OfType<T>()).ToArray();
		public void SendMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Engine.Message(new[] { this }, method, options);
		public void BroadcastMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Engine.Message(Engine.Subtree(this), method, options);

		public static GameObject Find(string name) => Engine.Hierarchy().FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Hierarchy().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool alive => !destroyed && !ReferenceEquals(gameObject, null) && !gameObject.destroyed;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	/// <summary>Position only, no rotation; a child's world position is its parent's plus its local one.</summary>
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		/// <summary>
		/// position here never scales a child's local position by it, as Unity does.
		/// </summary>
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				} else {
					Engine.roots.Remove(gameObject);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				} else if (!gameObject.asset) {
					Engine.roots.Add(gameObject);
				}
				position = world;
			}
		}
		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}
		public void Translate(Vector3 v) => position += v;
		/// <summary>
		/// Matches only a direct child's exact name; Unity also takes a path such as a/b down
		/// through grandchildren.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field, so setting it runs no OnEnable or OnDisable, which Unity's enabled
		/// property does for a MonoBehaviour.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, enabledCalled, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null) =>
			Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);
		public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal double until;
		internal int frame;
		internal AsyncOperation operation;
		internal bool done;
	}
}
