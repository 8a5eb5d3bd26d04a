// Scene-building helpers of the host: small shortcuts to make the objects a scene holds
// (the Unity editor's part). Art and sound are blank placeholders.
using UnityEngine;

public static class Build
{
	// one shared sprite collection for every placeholder sprite
	public static tk2dSpriteCollectionData Sprites = MakeSprites();

	/// <summary>
	/// The collection is held by a prefab object, set up by an empty delegate. The static
	/// initializer of Sprites calls this once, so every placeholder sprite shares it. A name's
	/// index in spriteNames is the sprite id that SpriteId returns; for example, "button_up" is 15.
	/// </summary>
	static tk2dSpriteCollectionData MakeSprites()
	{
		// an asset, as tk2d keeps it: held by a prefab object that is in no scene
		tk2dSpriteCollectionData data = Engine.Prefab("SpriteCollection", delegate(GameObject go) { }).AddComponent<tk2dSpriteCollectionData>();
		data.spriteNames = new string[] {
			"num0", "num1", "num2", "num3", "num4", "num5", "num6", "num7", "num8", "num9",
			"lock", "star_light", "star_dark", "dot_light", "dot_dark", "button_up", "button_down", "blank"
		};
		return data;
	}

	/// <summary>
	/// Linear search that returns the first matching index. An unknown name logs an error and
	/// returns 0, the id of "num0", so a misspelt name shows that sprite instead of throwing.
	/// </summary>
	public static int SpriteId(string name)
	{
		for (int i = 0; i < Sprites.spriteNames.Length; i++)
		{
			if (Sprites.spriteNames[i] == name)
				return i;
		}
		Debug.LogError("no sprite named " + name);
		return 0;
	}

	public static GameObject Obj(string name, Transform parent)
	{
		return Obj(name, parent, Vector3.zero);
	}

	/// <summary>
	/// A null parent leaves the object at the scene root. SetParent with false keeps local values,
	/// so localPosition is relative to the parent.
	/// </summary>
	public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static T Add<T>(string name, Transform parent, Vector3 localPosition) where T : Component
	{
		return Obj(name, parent, localPosition).AddComponent<T>();
	}

	/// <summary>
	/// The button starts on the "button_up" sprite; ButtonDownControl in the level scenes swaps
	/// between it and "button_down".
	/// </summary>
	public static tk2dUIItem Button(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent, localPosition);
		go.AddComponent<BoxCollider>();
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.Collection = Sprites;
		sprite.SetSprite(SpriteId("button_up"));
		return go.AddComponent<tk2dUIItem>();
	}

	public static tk2dSprite Sprite(string name, Transform parent, Vector3 localPosition)
	{
		tk2dSprite sprite = Add<tk2dSprite>(name, parent, localPosition);
		sprite.Collection = Sprites;
		sprite.SetSprite(SpriteId("blank"));
		return sprite;
	}

	public static tk2dTextMesh Text(string name, Transform parent, Vector3 localPosition, string text)
	{
		tk2dTextMesh mesh = Add<tk2dTextMesh>(name, parent, localPosition);
		mesh.text = text;
		// Commit pushes the new text into the mesh; without it the mesh would not show the text.
		mesh.Commit();
		return mesh;
	}

	public static AudioSource Sound(string name, Transform parent)
	{
		AudioSource source = Add<AudioSource>(name, parent, Vector3.zero);
		AudioClip clip = new AudioClip();	// blank
		clip.name = name;
		// Gives the blank clip a one-second length.
		clip.length = 1f;
		source.clip = clip;
		return source;
	}

	public static Camera Camera(string name, Transform parent, Vector3 localPosition)
	{
		Camera camera = Add<Camera>(name, parent, localPosition);
		// An orthographic size is half the visible height, so the view spans 3.6 units above and
		// below the camera.
		camera.orthographicSize = 3.6f;
		return camera;
	}
}
