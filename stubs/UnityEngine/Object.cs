// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, coroutines): not the engine, only what this game and its host call, with Unity's
// lifecycle order and its "destroyed object equals null" rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			return (other == null || o != null) && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Unity writes the full type name with its namespace, such as "Cube
			// (UnityEngine.GameObject)"; this stub writes the short name only, "Cube
			// (GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.DestroyLater(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// This stub marks the root of the hierarchy even when target sits under a parent,
			// whereas Unity accepts only root GameObjects (or components on them) here and logs a
			// warning for any other.
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.kept = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components are gathered, so asking for GameObject gives an empty array in this
			// stub, unlike Unity, which returns the active GameObjects.
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
					if (c is T && !c.destroyed)
						found.Add((T)(object)c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		internal bool activeSelfValue = true;
		internal Action<GameObject> prefabBuild;
		private Transform _transform;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			Engine.Register(this);
		}

		internal GameObject(string name, Action<GameObject> build)
		{
			this.name = name;
			prefabBuild = build;
			_transform = new Transform();
			Attach(_transform);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || prefabBuild != null)
					return false;
				for (Transform t = _transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfValue)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
				return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			Engine.ActiveChanged(this, was);
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					found.Add((T)(object)c);
			return found.ToArray();
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found)
		{
			if (!t.gameObject.activeInHierarchy && t.gameObject.prefabBuild == null)
				return;
			foreach (Component c in t.gameObject.components)
				if (c is T && !c.destroyed)
					found.Add((T)(object)c);
			foreach (Transform child in t.children)
				Collect(child, found);
		}

		// Calls a message such as OnTriggerEnter on every MonoBehaviour of this object, as the
		// engine's physics does.
		internal void SendMessageToBehaviours(string method, object arg)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
					b.CallMessage(method, arg);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && !destroyed && gameObject.activeInHierarchy)
				{
					if (value)
						b.CallEnable();
					else
						b.CallDisable();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableNotified;

		static Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo FindMethod(Type type, string method)
		{
			Dictionary<string, MethodInfo> cache;
			if (!methodCache.TryGetValue(type, out cache))
				methodCache[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (!cache.TryGetValue(method, out found))
			{
				for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length <= 1)
						{
							found = m;
							break;
						}
				cache[method] = found;
			}
			return found;
		}

		internal bool HasMessage(string method)
		{
			return FindMethod(GetType(), method) != null;
		}

		// Calls a magic method by name; an exception is logged and play goes on, as in Unity.
		internal void CallMessage(string method, object arg = null)
		{
			MethodInfo m = FindMethod(GetType(), method);
			if (m == null || destroyed)
				return;
			try
			{
				object result = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { arg } : null);
				if (result is IEnumerator)
					StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Engine.LogException(e.InnerException ?? e);
			}
		}

		internal void CallEnable()
		{
			if (enableNotified)
				return;
			enableNotified = true;
			CallMessage("OnEnable");
		}

		internal void CallDisable()
		{
			if (!enableNotified)
				return;
			enableNotified = false;
			CallMessage("OnDisable");
		}

		public void Invoke(string methodName, float time)
		{
			if (FindMethod(GetType(), methodName) == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Engine.Schedule(this, methodName, time);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			Engine.StartRoutine(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			Engine.StopRoutines(this);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		internal bool additive;
		internal int frames;

		public float progress { get; internal set; }

		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeAt;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentValue)
				return;
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (parentValue != null)
				parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			Engine.ActiveChanged(gameObject, was);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentValue != null)
					t = t.parentValue;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, where
			// Unity throws a UnityException saying the transform child is out of bounds.
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part && !c.destroyed)
					{
						next = c;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentValue == null ? p : parentValue.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentValue == null ? point : parentValue.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}
}
