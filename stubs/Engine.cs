// Stand-in for the Unity engine: its frame loop, and the plainest calls by which a host (the start
// and the tests) builds levels, runs frames and gives a player's input. Nothing in src/ calls these.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<GameObject> doomed = new List<GameObject>();
		internal static int frameCount;
		internal static string nextLevel;
		static bool building;

		public static bool quit;

		// Unloads every object of the level and builds the named one; Awake waits until it stands.
		public static void Load(string level)
		{
			foreach (GameObject o in objects.ToArray()) Kill(o);
			building = true;
			levels[level]();
			building = false;
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) if (behaviour.gameObject.activeInHierarchy) Awake(behaviour);
		}

		// Keeps an object out of the level, as a prefab that only Instantiate copies.
		public static void Prefab(GameObject prefab, string resourceName = null)
		{
			foreach (GameObject o in Tree(prefab))
			{
				objects.Remove(o);
				behaviours.RemoveAll(b => b.gameObject == o);
			}
			if (resourceName != null) Resources.prefabs[resourceName] = prefab;
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 60); i > 0 && !quit; i--) Frame();
		}

		public static void Tap(Vector3 screenPosition)
		{
			Input.mousePosition = screenPosition;
			Input.mouseDown = true;
			Frame();
		}

		public static void Hold(KeyCode key)
		{
			Input.key = key;
			Frame();
		}

		// What physics would report when two objects touch (enter) or part.
		public static void Touch(GameObject a, GameObject b, bool enter)
		{
			string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
			a.SendMessage(message, b.GetComponent<Collider>());
			b.SendMessage(message, a.GetComponent<Collider>());
		}

		public static void Frame()
		{
			frameCount++;
			foreach (MonoBehaviour behaviour in Live(false))
			{
				behaviour.started = true;
				if (Call(behaviour, "Start") is IEnumerator routine) StartCoroutine(behaviour, routine);
			}
			// FixedUpdate runs exactly once per frame here, before the physics step; Unity runs it
			// on its own fixed timestep, zero or more times per rendered frame.
			foreach (MonoBehaviour behaviour in Live(true)) Call(behaviour, "FixedUpdate");
			// Only gravity and velocity are integrated here; Unity's physics would also resolve
			// contacts and send trigger messages, which here come only from Touch.
			foreach (Rigidbody body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).Where(r => !r.isKinematic).ToArray())
			{
				if (body.useGravity) body.velocity += Physics.gravity * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			foreach (MonoBehaviour behaviour in Live(true)) Call(behaviour, "Update");
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutines.Contains(coroutine)) continue;
				if (!coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
				else if (coroutine.frame < frameCount && (coroutine.routine.Current is WWW www ? www.isDone : Time.time >= coroutine.resumeAt)) Step(coroutine);
			}
			Input.mouseDown = false;
			Input.key = KeyCode.None;
			foreach (GameObject o in doomed.ToArray()) Kill(o);
			doomed.Clear();
			if (nextLevel == null) return;
			string level = nextLevel;
			nextLevel = null;
			Load(level);
		}

		static MonoBehaviour[] Live(bool started) => behaviours.Where(b => b.awoken && b.started == started && b.gameObject.activeInHierarchy).ToArray();

		// Calls a message by name, private ones included; an exception is written out, as Unity logs it.
		internal static object Call(MonoBehaviour behaviour, string message, params object[] args)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return null;
			try
			{
				return method.Invoke(behaviour, args.Take(method.GetParameters().Length).ToArray());
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static void Step(Coroutine coroutine)
		{
			bool more;
			try
			{
				more = coroutine.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				more = false;
			}
			if (!more)
			{
				coroutines.Remove(coroutine);
				return;
			}
			coroutine.frame = frameCount;
			coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}

		internal static void Wake(GameObject gameObject)
		{
			if (building) return;
			foreach (GameObject o in Tree(gameObject).Where(o => o.activeInHierarchy).ToArray())
				foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray()) Awake(behaviour);
		}

		static void Awake(MonoBehaviour behaviour)
		{
			// A behaviour gets Awake and OnEnable once in its life here, whereas Unity calls
			// OnEnable again each time its object becomes active.
			if (behaviour.awoken) return;
			behaviour.awoken = true;
			Call(behaviour, "Awake");
			Call(behaviour, "OnEnable");
		}

		static IEnumerable<GameObject> Tree(GameObject root) => new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));

		internal static void Destroy(GameObject gameObject) => doomed.Add(gameObject);

		// An object already killed with its parent, or destroyed twice, is left alone.
		static void Kill(GameObject gameObject)
		{
			if (gameObject.destroyed) return;
			foreach (GameObject o in Tree(gameObject).ToArray())
			{
				o.destroyed = true;
				objects.Remove(o);
				foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().Where(b => b.awoken))
				{
					Call(behaviour, "OnDisable");
					Call(behaviour, "OnDestroy");
				}
				behaviours.RemoveAll(b => b.gameObject == o);
				coroutines.RemoveAll(c => c.owner.gameObject == o);
			}
			gameObject.transform.parent?.children.Remove(gameObject.transform);
		}

		// Copies the object with its children and their components' fields, pointing the references
		// that led inside the original at the copy, and wakes the copy at once.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> copies = new Dictionary<object, object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy = Copy(original as GameObject ?? ((Component)original).gameObject, null, copies);
			building = wasBuilding;
			foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is Component))
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsNotSerialized))
					{
						object value = field.GetValue(pair.Key);
						field.SetValue(pair.Value, value != null && copies.TryGetValue(value, out object inside) ? inside : value);
					}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Wake(copy);
			return (Object)copies[original];
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.parent = parent;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component component in original.components.Where(c => !(c is Transform))) copies[component] = copy.AddComponent(component.GetType());
			foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
			return copy;
		}
	}
}
