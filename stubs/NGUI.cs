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

/// <summary>Plays its factor from 0 to 1 (forward) or back over its duration, a frame at a time.</summary>
public class UITweener : MonoBehaviour
{
	public int tweenGroup;
	public float duration = 0.5f;
	public float tweenFactor;
	float direction = 1;

	public void Reset()
	{
		tweenFactor = direction > 0 ? 0 : 1;
	}

	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		enabled = true;
	}

	void Update()
	{
		tweenFactor = Mathf.Clamp01(tweenFactor + direction * Time.deltaTime / duration);
		if (tweenFactor == (direction > 0 ? 1 : 0)) enabled = false;
	}
}
