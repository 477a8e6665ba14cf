// Stand-in for the Unity engine: objects, components and the hierarchy, with copies and destroys.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		// Copies the whole hierarchy; references inside it point into the copy, which enters the running scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Clone((GameObject)original, null, map);
			foreach(KeyValuePair<object, object> pair in map)
			{
				if(!(pair.Key is Component) || pair.Key is Transform)
					continue;
				for(Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(pair.Key);
						object mapped;
						if(value != null && map.TryGetValue(value, out mapped))
							value = mapped;
						f.SetValue(pair.Value, value);
					}
				}
			}
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Enter(copy);
			return copy;
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.rotation = source.transform.rotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach(Component c in source.components)
			{
				if(c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				copy.Add(n);
				map[c] = n;
			}
			foreach(Transform child in source.transform.children)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		// The object and its children go at the end of the frame; nothing is sent to them after.
		public static void Destroy(Object obj)
		{
			// Destroying a component does nothing here; Unity removes that component.
			GameObject go = obj as GameObject;
			if(go != null)
				go.MarkDestroyed();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.objects)
			{
				if(!go.destroyed)
					found.AddRange(go.Find(type, false));
			}
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			return found.Length > 0 ? (T)found[0] : null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		public string tag = "Untagged";
		public Transform transform;
		public override string name { get; set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = Add(new Transform());
			Engine.objects.Add(this);
		}

		internal T Add<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return Add(new T());
		}

		internal List<Component> Find(Type type, bool children)
		{
			List<Component> found = new List<Component>();
			foreach(Component c in components)
			{
				if(type.IsAssignableFrom(c.GetType()))
					found.Add(c);
			}
			if(children)
			{
				foreach(Transform child in transform.children)
					found.AddRange(child.gameObject.Find(type, true));
			}
			return found;
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach(Transform child in transform.children)
				child.gameObject.MarkDestroyed();
		}

		public Component GetComponent(Type type)
		{
			List<Component> found = Find(type, false);
			return found.Count > 0 ? found[0] : null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return Find(type, true).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		// Matches the component's type name, as for "Halo".
		public Component GetComponent(string type)
		{
			return gameObject.components.Find(c => c.GetType().Name == type);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return gameObject.GetComponentsInChildren(type);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public enum Space
	{
		World,
		Self
	}

	// A child's position follows its parent; rotations are kept per object.
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Quaternion rot = new Quaternion(0, 0, 0, 1);
		public Vector3 localPosition;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if(parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null)
					value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// Parent rotation is ignored here, unlike Unity's world position.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// A zero quaternion, as new Quaternion() gives, stands for no rotation.
		public Quaternion rotation
		{
			get { return rot; }
			set { rot = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? new Quaternion(0, 0, 0, 1) : value; }
		}

		public void Rotate(Vector3 eulerAngles)
		{
			rotation = rot * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			rotation = rot * Quaternion.AngleAxis(angle, axis);
		}

		// The scripts translate in world space only.
		public void Translate(Vector3 translation, Space relativeTo)
		{
			// relativeTo is ignored; Unity moves along local axes for Space.Self.
			position = position + translation;
		}

		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			float yaw = (float)Math.Atan2(d.x, d.z) * 180 / Mathf.PI;
			float pitch = -(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Mathf.PI;
			rotation = Quaternion.Euler(pitch, yaw, 0);
		}
	}
}
