/*
 * Copies DualScore1 or DualScore2 onto the label every frame, chosen by Player; any other Player
 * value leaves the label untouched.
 */
using UnityEngine;

[System.Serializable]
public class DualScoreLabels : MonoBehaviour {
	public GameManager GameManager;
	public int Player;
	public UILabel UILabel;

	public DualScoreLabels () {
	}

	public virtual void Update () {
		if (Player == 1) {
			UILabel.text = GameManager.DualScore1.ToString();
		}
		if (Player == 2) {
			UILabel.text = GameManager.DualScore2.ToString();
		}
	}

	public virtual void Main () {
	}
}
