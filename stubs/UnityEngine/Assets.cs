// Stand-in for Unity's assets and the components that play them: sprites, textures, materials,
// curves, animators (state names only; clips are missing art, their events and their times come
// from the prefab), particle systems (play for their duration), audio sources (no sound comes out:
// they keep the clip and its volume), renderers, canvases, WWW (no network: every request ends in
// an error; a post goes to the receipt server's stand-in) and Resources (text files from the
// Resources folder beside the game, else blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A texture's size and pixels; images are not decoded (no renderer here), only a PNG's size is read.</summary>
	public class Texture2D : Object
	{
		Color[] mPixels = new Color[0];
		public Texture2D() { }
		public Texture2D(int width, int height) { Resize(width, height); }
		public int width { get; private set; }
		public int height { get; private set; }

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			mPixels = new Color[w * h];
		}

		public Color GetPixel(int x, int y) { return mPixels[y * width + x]; }

		public bool LoadImage(byte[] data)
		{
			byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(png)) return false;
			Resize(BigEndian(data, 16), BigEndian(data, 20));
			return true;
		}

		static int BigEndian(byte[] d, int at) { return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3]; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : string.Empty };
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	/// <summary>Only the type of fields a script declares; no script reads a curve.</summary>
	public class AnimationCurve { }

	public class Renderer : Component
	{
		public Material[] sharedMaterials { get; set; } = new Material[0];
		public bool enabled { get; set; } = true;
	}

	public class Canvas : Behaviour
	{
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
	}

	public class ParticleSystem : Component
	{
		float mStopAt = float.NegativeInfinity;
		/// <summary>How long one play lasts; a blank system has nothing to play.</summary>
		public float duration { get; set; }
		public bool isPlaying { get { return Time.time < mStopAt; } }
		public void Play() { mStopAt = Time.time + duration; }
		public void Stop() { mStopAt = float.NegativeInfinity; }
	}

	/// <summary>A sound; its samples are missing art.</summary>
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public void Play() { }
		public void Stop() { }
	}

	public struct AnimatorStateInfo
	{
		public float length { get; internal set; }
		public float normalizedTime { get; internal set; }
	}

	/// <summary>Keeps the parameters and the state played; clips are missing art, only their events are played.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> mBools = new Dictionary<string, bool>();
		readonly HashSet<string> mTriggers = new HashSet<string>();
		string mState = string.Empty;

		/// <summary>The events of the controller's clips, as the prefab gives them: a bool set to a new value
		/// ("bShow=true") or a trigger ("Jump") plays a clip that sends these methods (comma-separated, each at once or
		/// "Method@seconds" later) to the object.</summary>
		public Dictionary<string, string> clipEvents = new Dictionary<string, string>();

		public void Play(string stateName) { mState = stateName; }
		/// <summary>Play takes effect at once here, so an update by hand changes nothing.</summary>
		public void Update(float deltaTime) { }
		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			mBools[name] = value;
			if (was != value) PlayClip(name + "=" + (value ? "true" : "false"));
		}
		public bool GetBool(string name) { return mBools.TryGetValue(name, out bool v) && v; }
		public void SetTrigger(string name) { mTriggers.Add(name); PlayClip(name); }

		/// <summary>The clip's events are sent at the frame's timers, at once or at the time the prefab gives ("Method@seconds"),
		/// and never before the animator's first frame (as in Unity, Start runs first).</summary>
		void PlayClip(string key)
		{
			if (clipEvents.TryGetValue(key, out string methods))
				foreach (string[] m in methods.Split(',').Select(e => e.Split('@')))
					Engine.After(m.Length > 1 ? float.Parse(m[1], System.Globalization.CultureInfo.InvariantCulture) : 0f, () => Send(m[0]), this);
		}
		void Send(string method)
		{
			if (started) gameObject.SendMessage(method);
			else Engine.After(0f, () => Send(method), this);
		}
		public void ResetTrigger(string name) { mTriggers.Remove(name); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { length = 0f, normalizedTime = 1f }; }
	}

	/// <summary>Scripts an animator state would call on entering and leaving it.</summary>
	public class StateMachineBehaviour
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

	/// <summary>No physics runs here: a force moves nothing.</summary>
	public class Rigidbody : Component
	{
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { }
	}

	/// <summary>A web request on a machine with no network: it is done at once, with an error; a post
	/// (the game posts only its receipt checks) is answered by the receipt server's stand-in.</summary>
	public class WWW : YieldInstruction
	{
		public WWW(string url) { Debug.Log("WWW " + url + ": no connection"); error = "Cannot connect to destination host"; }
		public WWW(string url, byte[] postData) { text = ReceiptServer.Check(url, postData); }
		public bool isDone { get { return true; } }
		public string error { get; }
		public string text { get; } = string.Empty;
		public Texture2D texture { get { return new Texture2D(); } }
	}

	/// <summary>Text files from the Resources folder beside the game; anything else is a blank placeholder named after its path.</summary>
	public static class Resources
	{
		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
				{
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
				return null;
			}
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				GameObject go = Engine.Placeholder(Path.GetFileName(path), null, true);
				Prefabs.Build(path, go);
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
				return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}
}
