using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Pops its object up and back down: the right and wrong marks, the score and combo labels.
/// </summary>
[System.Serializable]
public class TweenHelper : MonoBehaviour
{
	public UILabel UILabel;
	private Vector3 ShownScale;

	void Start()
	{
		//keep the scale the object is shown at, then hide it until it is needed
		ShownScale = transform.localScale;
		transform.localScale = new Vector3(0,0,0);
	}

	public virtual void Show()
	{
		HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", ShownScale).Ease( EaseType.EaseOutSine));
		HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(0,0,0)).Ease( EaseType.EaseInCirc).Delay(1.2f));
	}

	public virtual void ShowScore()
	{
		Show();
	}

	public virtual void ShowPersonalBest(string Colour, string Text)
	{
		UILabel.text = Text;
		if (Colour == "green") UILabel.color = Color.green;
		Show();
	}
}
