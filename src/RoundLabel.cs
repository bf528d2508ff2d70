using UnityEngine;

[System.Serializable]
public class RoundLabel : MonoBehaviour
{
	public GameManager GameManager;
	public UILabel UILabel;

	void Start()
	{
	}

	void Update ()
	{
		int DisplayRound = GameManager.Round;
		// Round 0 is shown as 1; every other round is shown unchanged.
		if (GameManager.Round == 0) DisplayRound = 1;
		UILabel.text = DisplayRound.ToString();
	}
}
