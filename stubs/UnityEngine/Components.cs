// Stand-in for Unity's rendering, audio and UI components (Camera, Light, Renderer, Material,
// AudioClip, AudioSource, ParticleEmitter, Texture2D; UnityEngine.UI Image and Outline): not the
// engine, only what this game calls. Nothing is drawn or heard: they hold the values the code sets,
// the camera projects orthographically over the Screen, and a played sound is reported by a line.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An orthographic camera over the whole screen: camera-local x in [-size*aspect, size*aspect]
	/// maps to 0..Screen.width, local y in [-size, size] to 0..Screen.height, z is the local depth.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public bool orthographic = true;

		float Aspect
		{
			get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			// Rotation and position only: a camera's scale does not change its view.
			Vector3 local = transform.InverseTransformDirection(position - transform.position);
			float halfWidth = orthographicSize * Aspect;
			float halfHeight = orthographicSize;
			float x = (local.x / halfWidth + 1f) * 0.5f * Screen.width;
			float y = (local.y / halfHeight + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, local.z);
		}

		/// <summary>The given z is the depth in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfWidth = orthographicSize * Aspect;
			float halfHeight = orthographicSize;
			float x = (position.x / Screen.width * 2f - 1f) * halfWidth;
			float y = (position.y / Screen.height * 2f - 1f) * halfHeight;
			return transform.position + transform.TransformDirection(new Vector3(x, y, position.z));
		}

		/// <summary>Starts at the screen point on the camera plane and points along the camera's forward.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
			return new Ray(origin, transform.forward);
		}
	}

	public class Light : Behaviour
	{
	}

	public class Material
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material()
		{
			colors["_Color"] = new Color(1, 1, 1, 1);
		}

		/// <summary>The "_Color" entry.</summary>
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		/// <summary>An unset name reads as transparent black, as Unity's does.</summary>
		public Color GetColor(string propertyName)
		{
			Color value;
			if (colors.TryGetValue(propertyName, out value))
				return value;
			return new Color(0, 0, 0, 0);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		Material instance;

		/// <summary>This renderer's own material, made on first access.</summary>
		public Material material
		{
			get
			{
				if (instance == null)
					instance = new Material();
				return instance;
			}
		}
	}

	public class AudioClip
	{
		public string name = "";
		/// <summary>Seconds.</summary>
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;

		float _volume = 1;
		float _pitch = 1;
		bool playing;

		/// <summary>Clamped to [0, 1] as in Unity.</summary>
		public float volume
		{
			get { return _volume; }
			set { _volume = value < 0 ? 0 : (value > 1 ? 1 : value); }
		}

		/// <summary>Clamped to [-3, 3] as in Unity.</summary>
		public float pitch
		{
			get { return _pitch; }
			set { _pitch = value < -3 ? -3 : (value > 3 ? 3 : value); }
		}

		/// <summary>Stays true from Play until Stop (nothing is heard, so nothing ends by itself).</summary>
		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
			Engine.Print("sound " + gameObject.name + (mute ? " (muted)" : ""));
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class ParticleEmitter : Component
	{
		public float minEmission;
		public float maxEmission;
	}

	public class Texture2D
	{
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float _fillAmount = 1;

		/// <summary>Clamped to [0, 1] as in Unity.</summary>
		public float fillAmount
		{
			get { return _fillAmount; }
			set { _fillAmount = value < 0 ? 0 : (value > 1 ? 1 : value); }
		}
	}

	public class Outline : Behaviour
	{
		public Color effectColor = new Color(0, 0, 0, 0.5f);
	}
}
