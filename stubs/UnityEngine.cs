// Stand-in for the Unity engine (UnityEngine): the members that the game's scripts call, with just
// enough engine behind them to run. No renderer, no audio output, no collision detection; what a
// player would see or hear of the engine is written to standard output, a line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;

		public virtual string name { get; set; }

		internal virtual bool alive => !destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;

		public override bool Equals(object o) => base.Equals(o);

		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);

		/// <summary>
		/// A component passed here throws InvalidCastException, while Unity's Destroy removes just
		/// that component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal float activatedAt = Time.time;

		public string tag = "Untagged";

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GUITexture guiTexture => GetComponent<GUITexture>();

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			// Deactivating calls no OnDisable here, unlike Unity.
			if (!value) return;
			activatedAt = Time.time;
			Engine.Wake(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(string className) => AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + className));

		internal Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.owner = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.behaviours.Add(behaviour);
				Engine.Wake(this);
			}
			return component;
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A method that no behaviour has is skipped silently here, while Unity's SendMessage
			// logs an error by default when no receiver is found.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(behaviour, methodName, value);
		}

		/// <summary>
		/// Only an exact object name matches here; Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject => owner;

		public Transform transform => owner.transform;

		public override string name { get => owner.name; set => owner.name = value; }

		public string tag { get => owner.tag; set => owner.tag = value; }

		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		internal override bool alive => owner.alive;

		public T GetComponent<T>() => owner.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float resumeAt;
	}

	public class Transform : Component
	{
		public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		// Parents' rotation and scale are left out.
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Quaternion rotation { get => new Quaternion { eulerAngles = eulerAngles }; set => eulerAngles = value.eulerAngles; }

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
			}
		}

		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

		public void Translate(Vector3 translation) => localPosition += translation;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public float mass = 1f;
		public Vector3 velocity;

		public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
	}

	public class Collider : Component
	{
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f;

		public bool IsAlive(bool withChildren) => Time.time < gameObject.activatedAt + duration;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1f;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("Sound: " + clip.name);
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
	}

	public enum TextureFormat { DXT1 }

	public class Texture2D : Texture
	{
		public byte[] bytes;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
		}

		public void Apply()
		{
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;

		// The object's position is in screen fractions, the inset in pixels.
		public bool HitTest(Vector3 screenPosition)
		{
			float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= x && screenPosition.x < x + pixelInset.width && screenPosition.y >= y && screenPosition.y < y + pixelInset.height;
		}
	}

	public class WWW
	{
		readonly Task<byte[]> load;

		// An http(s) url asks that server; a file:// url or a plain path reads that file.
		public WWW(string url)
		{
			if (url.StartsWith("http")) load = new HttpClient().GetByteArrayAsync(url);
			else
			{
				load = new Task<byte[]>(() => File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url));
				load.RunSynchronously();
			}
		}

		public bool isDone => load.IsCompleted;

		public string error => load.IsFaulted ? load.Exception.GetBaseException().Message : load.IsCanceled ? "canceled" : null;

		public void LoadImageIntoTexture(Texture2D texture)
		{
			if (load.IsCompletedSuccessfully) texture.bytes = load.Result;
		}

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3();

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2();
	}

	// Holds Euler angles only: nothing here turns vectors.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity => new Quaternion();
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Time is derived from frame count at a fixed 60 frames a second, so 120 frames read as 2
		/// seconds here; Unity measures real elapsed time, and its deltaTime varies from frame to
		/// frame.
		/// </summary>
		public static float time => Engine.frameCount / 60f;

		public static float deltaTime => 1 / 60f;
	}

	/// <summary>
	/// Only these two keys exist here, unlike Unity's full KeyCode list.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static bool mouseDown;
		internal static KeyCode key;

		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button) => mouseDown && button == 0;

		public static bool GetKey(KeyCode k) => key == k;
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void Quit()
		{
			Console.WriteLine("Quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		public static void LoadLevel(string name)
		{
			Console.WriteLine("LoadLevel: " + name);
			Engine.nextLevel = name;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value) => ints[key] = value;

		public static void DeleteAll() => ints.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// Both ends included.
		public static float Range(float min, float max) => min + (max - min) * (random.Next(0x1000001) / (float)0x1000000);

		// The upper end left out.
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Mathf
	{
		public static float LerpAngle(float a, float b, float t) => a + (((b - a) % 360 + 540) % 360 - 180) * Math.Clamp(t, 0, 1);

		public static float Sin(float f) => (float)Math.Sin(f);

		public static int Max(int a, int b) => Math.Max(a, b);
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 640 by 960 here, while Unity reports the actual display size.
		/// </summary>
		public static int width = 640, height = 960;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		/// <summary>
		/// Only objects registered through Engine.Prefab can be found here; Unity loads assets from
		/// Resources folders.
		/// </summary>
		public static Object Load(string path) => prefabs.TryGetValue(path, out Object prefab) ? prefab : null;
	}
}
