// Stand-in for the Unity engine, which can't be had here: only the types and members that the game's
// scripts call. The screen, speakers, store links, quitting and the ad banner of the Android activity
// are printed as lines; the prefabs are blank placeholders holding a particle system.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r; this.g = g; this.b = b; this.a = a;
		}

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin; this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public enum KeyCode { Escape }

	public class Object
	{
		public string name;

		/// <summary>
		/// Unlike Unity, which copies the original's transform and component fields, this builds
		/// fresh components of the same types. A clone therefore starts at the origin with default
		/// fields, and an original that is not a GameObject throws.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject prefab = (GameObject)original;
			GameObject copy = new GameObject(prefab.name + "(Clone)");
			copy.mPrefab = prefab.name;
			foreach (Component c in prefab.mComponents) {
				copy.AddComponent(c.GetType());
			}
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Removes the object at once, whereas Unity delays destruction until after the current
			// Update loop. A component passed here throws instead of being removed.
			Engine.mObjects.Remove((GameObject)obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Components().FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class GameObject : Object
	{
		public string tag;
		public string mPrefab;
		public Transform transform = new Transform();
		public List<Component> mComponents = new List<Component>();

		public GameObject(string name, bool inScene = true)
		{
			this.name = name;
			if (inScene) Engine.mObjects.Add(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			mComponents.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			return mComponents.Find(c => c.GetType().Name == type);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.mObjects.Find(g => g.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
	}

	public class MonoBehaviour : Component
	{
		public bool mStarted;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(routine);
		}

		public void Call(string method)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class WaitForSeconds
	{
		public float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}

	public class Collider : Component
	{
		public Vector3 size;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Component
	{
		public float time;

		public void Play()
		{
			Console.WriteLine("sound " + name + " plays from " + time + " s");
		}

		public void Stop()
		{
			Console.WriteLine("sound " + name + " stops");
		}
	}

	public class ParticleSystem : Component
	{
		private const int cSPARKS_PER_FRAME = 5;
		private const int cLIFE_FRAMES = 60;

		public struct Particle
		{
			public Color color;
			public int mBorn;
		}

		public Color startColor;
		private List<Particle> mParticles = new List<Particle>();

		public int particleCount { get { return mParticles.Count; } }

		public int GetParticles(Particle[] particles)
		{
			int count = Math.Min(particles.Length, mParticles.Count);
			mParticles.CopyTo(0, particles, 0, count);
			return count;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			mParticles = particles.Take(size).ToList();
		}

		public void Simulate()
		{
			mParticles.RemoveAll(p => Engine.mFrame - p.mBorn >= cLIFE_FRAMES);
			for (int i = 0; i < cSPARKS_PER_FRAME; ++i) {
				mParticles.Add(new Particle { color = startColor, mBorn = Engine.mFrame });
			}
		}
	}

	public static class Random
	{
		private static System.Random mRandom = new System.Random();

		public static int Range(int min, int max)
		{
			return mRandom.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * mRandom.Next(0x1000001) / 0x1000000f;
		}
	}

	public static class Resources
	{
		// The prefabs are art that can't be had: each is a blank placeholder holding a particle system.
		public static Object Load(string path)
		{
			GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
			prefab.AddComponent<ParticleSystem>();
			return prefab;
		}
	}

	public class Camera : Component
	{
		// An orthographic camera: its position is the screen's lower left corner.
		public const float cPIXELS_PER_UNIT = 100;

		public static Camera[] allCameras { get { return Engine.Components().OfType<Camera>().ToArray(); } }

		public Ray ScreenPointToRay(Vector3 pixel)
		{
			Vector3 eye = transform.position;
			return new Ray(new Vector3(eye.x + pixel.x / cPIXELS_PER_UNIT, eye.y + pixel.y / cPIXELS_PER_UNIT, eye.z), new Vector3(0, 0, 1));
		}
	}

	public static class Physics
	{
		// The camera's rays run straight along z: a box is met where the ray's x and y fall inside it.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			foreach (Collider box in Engine.Components().OfType<Collider>()) {
				Vector3 centre = box.transform.position;
				float distance = centre.z - box.size.z / 2 - ray.origin.z;
				if (Math.Abs(ray.origin.x - centre.x) <= box.size.x / 2 && Math.Abs(ray.origin.y - centre.y) <= box.size.y / 2
					&& distance >= 0 && distance <= maxDistance) {
					maxDistance = distance;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mDown, mHeld, mUp;
		public static KeyCode? mKeyDown;

		/// <summary>
		/// Every button number reads the same flags, and only Escape exists, unlike Unity, which
		/// tells mouse buttons and keys apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return mDown; }
		public static bool GetMouseButton(int button) { return mHeld; }
		public static bool GetMouseButtonUp(int button) { return mUp; }
		public static bool GetKeyDown(KeyCode key) { return mKeyDown == key; }
	}

	public static class Screen
	{
		/// <summary>
		/// These stay fixed at 480 by 800, unlike Unity, where they give the display's size.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	public static class Application
	{
		public static bool mQuit;

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}

		/// <summary>
		/// Only sets a flag that Player's read loop checks, so the current frame runs on; Unity
		/// ends the application.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("quit");
			mQuit = true;
		}
	}

	public class AndroidJavaClass
	{
		private string mClassName;

		public AndroidJavaClass(string className)
		{
			mClassName = className;
		}

		public void CallStatic(string method, params object[] args)
		{
			Console.WriteLine("android " + mClassName + "." + method + "(" + string.Join(", ", args) + ")");
		}
	}

	public static class PlayerPrefs
	{
		private const string cFILE = "PlayerPrefs.txt";

		private static Dictionary<string, int> Read()
		{
			return File.Exists(cFILE) ? File.ReadAllLines(cFILE).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static int GetInt(string key)
		{
			Read().TryGetValue(key, out int value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(cFILE, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	// The frame loop, as Unity's player runs it.
	public static class Engine
	{
		private const int cFRAMES_PER_SECOND = 60;
		public static int mFrame;
		public static List<GameObject> mObjects = new List<GameObject>();
		private static List<(IEnumerator routine, int frame)> mRoutines = new List<(IEnumerator, int)>();

		public static List<Component> Components()
		{
			return mObjects.SelectMany(g => g.mComponents).ToList();
		}

		public static void Reset()
		{
			mObjects.Clear();
			mRoutines.Clear();
			mFrame = 0;
		}

		public static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				// Waits are rounded to whole frames at a fixed 60 a second: 1.5 s resumes 90
				// frames later. Unity measures the wait in game time.
				mRoutines.Add((routine, mFrame + (wait == null ? 1 : (int)Math.Round(wait.mSeconds * cFRAMES_PER_SECOND))));
			}
		}

		public static void Step()
		{
			foreach (MonoBehaviour script in Components().OfType<MonoBehaviour>().Where(s => !s.mStarted).ToList()) {
				script.mStarted = true;
				script.Call("Start");
			}
			foreach (MonoBehaviour script in Components().OfType<MonoBehaviour>().Where(s => s.mStarted)) {
				script.Call("Update");
			}
			foreach (var due in mRoutines.Where(r => r.frame <= mFrame).ToList()) {
				mRoutines.Remove(due);
				Resume(due.routine);
			}
			foreach (ParticleSystem particles in Components().OfType<ParticleSystem>()) {
				particles.Simulate();
			}
			++mFrame;
		}
	}
}
