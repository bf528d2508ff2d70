// Small working replacement for the NGUI widgets that the game's scripts call; each widget is a
// MonoBehaviour of the engine stand-in, as in NGUI.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
	public UIAtlas atlas;
}

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>Its group is read; playing it changes nothing that a script reads.</summary>
public class UITweener : MonoBehaviour
{
	public int tweenGroup;

	public void Reset() { }

	public void Play(bool forward) { }
}
