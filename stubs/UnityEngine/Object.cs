// Stand-in of the engine's object model: Object (destroyed objects compare equal to null),
// GameObject with Unity 3.x activation (active belongs to one object), Component, Behaviour,
// MonoBehaviour (coroutines) and ScriptableObject, with Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string sName;
		internal bool bDestroyed;

		public virtual string name { get { return sName; } set { sName = value; } }
		/// <summary>
		/// RuntimeHelpers.GetHashCode is not guaranteed to differ between live objects, unlike
		/// Unity's instance IDs.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Uses the short type name, where Unity shows the namespace-qualified one, as in "Cube
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.bDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && bDestroyed; }
		public override int GetHashCode() { return GetInstanceID(); }

		// Destroy takes effect at the end of the frame; Destroy(null) does nothing
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.bDontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

		// what the object copies beyond its serialized fields when instantiated
		internal virtual void CopyFrom(Object src, Dictionary<Object, Object> map) { }
	}

	public class ScriptableObject : Object { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool bActive = true;
		internal bool bTemplate;
		internal bool bDontDestroy;
		string sTag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string _name) : this(_name, false) { }
		internal GameObject(string _name, bool _bTemplate)
		{
			name = _name;
			bTemplate = _bTemplate;
			components.Add(new Transform { go = this });
			if (!bTemplate) Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag
		{
			get { return sTag; }
			set { if (!Tags.IsKnown(value)) throw new UnityException("Tag: " + value + " is not defined!"); sTag = value; }
		}

		// Unity 3.x: active belongs to this object alone; its children keep their own flag
		public bool active
		{
			get { return bActive; }
			set
			{
				if (bActive == value) return;
				bActive = value;
				if (value) Engine.OnActivated(this); else Engine.OnDeactivated(this);
			}
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform t in transform.ChildrenSnapshot()) t.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = AddComponentNoAwake(type);
			Engine.OnActivated(this);
			return c;
		}
		internal Component AddComponentNoAwake(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.bDestroyed) return c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			if (bActive)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform t in transform.ChildrenSnapshot())
			{
				Component c = t.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		// calls the method on every script of the object
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour && !c.bDestroyed) Engine.Call(c, methodName, value);
		}

		/// <summary>
		/// Only an exact name matches here, while Unity also accepts a slash-separated path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string _name)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.bActive && go.name == _name) return go;
			return null;
		}
		/// <summary>
		/// An undefined tag just finds nothing and gives null in this stub, whereas Unity throws a
		/// UnityException.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string _tag)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.bActive && go.sTag == _tag) return go;
			return null;
		}

		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			GameObject o = (GameObject)src;
			sTag = o.sTag; layer = o.layer; bActive = o.bActive;
		}
	}

	public class UnityException : Exception { public UnityException(string s) : base(s) { } }

	// the tags a project defines; the host adds its own
	public static class Tags
	{
		static readonly HashSet<string> known = new HashSet<string> { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
		public static void Define(params string[] t) { foreach (string s in t) known.Add(s); }
		internal static bool IsKnown(string t) { return known.Contains(t); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public GUIText guiText { get { return go.guiText; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Camera camera { get { return go.camera; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public Light light { get { return go.light; } }
		internal bool bAwoken, bStarted;
	}

	public class Behaviour : Component
	{
		bool bEnabled = true;
		/// <summary>
		/// The setter only stores the flag, while Unity also calls OnEnable or OnDisable on a
		/// MonoBehaviour when the value changes.
		/// </summary>
		public bool enabled { get { return bEnabled; } set { bEnabled = value; } }
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map) { bEnabled = ((Behaviour)src).bEnabled; }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float fSeconds;
		public WaitForSeconds(float seconds) { fSeconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string sName;
		internal float fWakeTime;
		internal int iFrame;
		internal Coroutine waitFor;
		internal bool bDone;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		Coroutine Begin(IEnumerator routine, string sName)
		{
			Coroutine co = new Coroutine { owner = this, sName = sName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Engine.Step(co);
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }), methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.sName == methodName) { co.bDone = true; coroutines.Remove(co); }
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines) co.bDone = true;
			coroutines.Clear();
		}
	}
}
