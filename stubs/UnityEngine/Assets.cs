// Stand-in for the Unity engine (not Unity's code): UI, animator, assets, audio and pointer clicks.
// Missing art and sound are blank placeholders; the audio device only says what plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Vector2 size = new Vector2(100, 100);
		public Sprite(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			// Every type but Sprite and AudioClip gives null here, TextAsset included, even for a
			// path where Unity would load an asset.
			Object asset = typeof(T) == typeof(Sprite) ? new Sprite(path) : typeof(T) == typeof(AudioClip) ? new AudioClip { name = path } : null;
			return asset as T;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float endsAt = float.MinValue;

		public bool isPlaying { get { return clip != null && (loop ? endsAt == float.MaxValue : Time.unscaledTime < endsAt); } }

		public void Play()
		{
			if (clip == null) return;
			endsAt = loop ? float.MaxValue : Time.unscaledTime + clip.length;
			Debug.Log("audio: " + (loop ? "music " : "") + clip.name);
		}

		public void Stop() { endsAt = float.MinValue; }

		public void PlayOneShot(AudioClip one)
		{
			if (one != null) Debug.Log("audio: " + one.name);
		}
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public List<string> triggers = new List<string>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetTrigger(string name) { triggers.Add(name); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
		float fill = 1f;

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

		public void SetNativeSize()
		{
			Sprite shown = overrideSprite ?? sprite;
			if (shown != null) ((RectTransform)transform).sizeDelta = shown.size;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
