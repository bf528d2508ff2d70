/*
 * Shows the round's available points on a label each frame, reading the shared total for game
 * types 1 and 2 and the per-player total chosen by Player for type 3.
 */
using UnityEngine;

[System.Serializable]
public class AvailablePoints : MonoBehaviour {
	public GameManager GameManager;
	public UILabel UILabel;
	public int Player;

	public AvailablePoints () {
	}

	public virtual void Update () {
		if ((GameManager.GameType == 1) || (GameManager.GameType == 2)) {
			UILabel.text = GameManager.PointsThisRound.ToString("0");
		}
		if ((GameManager.GameType == 3) && (Player == 1)) {
			UILabel.text = GameManager.PointsThisRound1.ToString("0");
		}
		if ((GameManager.GameType == 3) && (Player == 2)) {
			UILabel.text = GameManager.PointsThisRound2.ToString("0");
		}
	}

	public virtual void Main () {
	}
}
