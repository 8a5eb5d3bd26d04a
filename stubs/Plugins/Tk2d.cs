// Stand-in for the 2D Toolkit asset (tk2d sprites, text meshes, animators and UI items): only what
// this game and the host call. A stand-in, not the real 2D Toolkit; nothing is drawn.
using System;
using UnityEngine;

/// <summary>Sprite collection asset: only the names of its sprites (the sprite id is the index).</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string[] spriteNames = new string[0];
}

public class tk2dSprite : MonoBehaviour
{
	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId;
	[SerializeField] Color _color = new Color(1f, 1f, 1f, 1f);
	[SerializeField] Vector3 _scale = new Vector3(1f, 1f, 1f);

	public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }
	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	public void SetSprite(int newSpriteId)
	{
		_spriteId = newSpriteId;
	}

	/// <summary>Index of the name in the collection; unknown names log an error and give 0.</summary>
	public int GetSpriteIdByName(string name)
	{
		if (collection != null && collection.spriteNames != null)
		{
			int id = Array.IndexOf(collection.spriteNames, name);
			if (id >= 0)
				return id;
		}
		Debug.LogError("tk2dSprite " + gameObject.name + ": sprite not found in collection: " + name);
		return 0;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	[SerializeField] Color _color = new Color(1f, 1f, 1f, 1f);

	public string text { get { return _text; } set { _text = value; } }
	public Color color { get { return _color; } set { _color = value; } }

	/// <summary>The real one rebuilds the mesh; the stand-in has none.</summary>
	public void Commit()
	{
	}
}

/// <summary>Sprite animation library asset: only the names of its clips.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
	public string[] clipNames = new string[0];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField] tk2dSpriteAnimation library;

	public tk2dSpriteAnimation Library { get { return library; } set { library = value; } }
	public string CurrentClipName { get; private set; }

	/// <summary>Plays a clip of the library (reported); an unknown clip is an error, as in tk2d.</summary>
	public void Play(string name)
	{
		if (library == null || library.clipNames == null || Array.IndexOf(library.clipNames, name) < 0)
		{
			Debug.LogError("Unable to find clip named '" + name + "' in library");
			return;
		}
		CurrentClipName = name;
		Engine.Print("animation " + gameObject.name + " plays " + name);
	}
}

/// <summary>
/// A UI button. The host presses, releases and clicks it; a disabled item or an inactive object
/// ignores all three.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action OnRelease;
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnUpUIItem;
	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	bool isPressed;

	public bool IsPressed { get { return isPressed; } }

	bool Usable { get { return enabled && gameObject.activeInHierarchy; } }

	/// <summary>Touch down on the item: OnDown.</summary>
	public void Press()
	{
		if (!Usable || isPressed)
			return;
		isPressed = true;
		if (OnDown != null) OnDown();
		if (OnDownUIItem != null) OnDownUIItem(this);
	}

	/// <summary>Touch up over the pressed item: OnUp, OnClick, then OnRelease.</summary>
	public void Release()
	{
		if (!Usable || !isPressed)
			return;
		isPressed = false;
		if (OnUp != null) OnUp();
		if (OnUpUIItem != null) OnUpUIItem(this);
		if (OnClick != null) OnClick();
		if (OnClickUIItem != null) OnClickUIItem(this);
		if (OnRelease != null) OnRelease();
		if (OnReleaseUIItem != null) OnReleaseUIItem(this);
	}

	public void Click()
	{
		Press();
		Release();
	}
}

/// <summary>A toggle on a UI item: each click flips IsOn, and a change raises OnToggle.</summary>
public class tk2dUIToggleButton : MonoBehaviour
{
	public tk2dUIItem uiItem;
	[SerializeField] bool isOn = true;

	public event Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (isOn == value)
				return;
			isOn = value;
			if (OnToggle != null)
				OnToggle(this);
		}
	}

	void OnEnable()
	{
		if (uiItem == null)
			uiItem = GetComponent<tk2dUIItem>();
		if (uiItem != null)
			uiItem.OnClick += ButtonClick;
	}

	void OnDisable()
	{
		if (uiItem != null)
			uiItem.OnClick -= ButtonClick;
	}

	void ButtonClick()
	{
		IsOn = !IsOn;
	}
}

/// <summary>UI sound switch; Instance is the one in the loaded scene (set in its Awake).</summary>
public class tk2dUIAudioManager : MonoBehaviour
{
	public static tk2dUIAudioManager Instance { get; private set; }

	public bool soundOn = true;

	void Awake()
	{
		Instance = this;
	}

	public void SetSound(bool isOn)
	{
		soundOn = isOn;
		Engine.Print("ui sound: " + (isOn ? "on" : "off"));
	}
}
