/*
 * Sets a per-player result label to "YOU WIN!", "YOU LOSE!" or empty each frame. WinOrLose marks
 * whether this label is the win or the lose slot, and Player picks whose view it shows. Once
 * GameTime passes 90, the higher of Points1 and Points2 decides. The lives checks run afterwards
 * and can override that result in the same frame.
 */
using UnityEngine;

[System.Serializable]
public class DualOutcomeLabels : MonoBehaviour {
	public GameManager GameManager;
	public int Player;
	public string WinOrLose;
	public UILabel UILabel;

	public DualOutcomeLabels () {
	}

	public virtual void Update () {
		// Equal scores match none of these branches and leave the label unchanged; for example,
		// Points1 at 120 against Points2 at 80 gives Player 2's lose label "YOU LOSE!".
		if (GameManager.GameTime > 90) {
			if (Player == 1) {
				if ((GameManager.Points1 > GameManager.Points2) && (WinOrLose == "win")) {
					UILabel.text = "YOU WIN!";
				}
				if ((GameManager.Points1 > GameManager.Points2) && (WinOrLose == "lose")) {
					UILabel.text = "";
				}
				if ((GameManager.Points1 < GameManager.Points2) && (WinOrLose == "win")) {
					UILabel.text = "";
				}
				if ((GameManager.Points1 < GameManager.Points2) && (WinOrLose == "lose")) {
					UILabel.text = "YOU LOSE!";
				}
			}
			if (Player == 2) {
				if ((GameManager.Points1 > GameManager.Points2) && (WinOrLose == "win")) {
					UILabel.text = "";
				}
				if ((GameManager.Points1 > GameManager.Points2) && (WinOrLose == "lose")) {
					UILabel.text = "YOU LOSE!";
				}
				if ((GameManager.Points1 < GameManager.Points2) && (WinOrLose == "win")) {
					UILabel.text = "YOU WIN!";
				}
				if ((GameManager.Points1 < GameManager.Points2) && (WinOrLose == "lose")) {
					UILabel.text = "";
				}
			}
		}
		// Once a player has no lives left, the other one wins. While both have lives, these checks
		// leave the label as it is.
		if (GameManager.Lives1 > 0 && GameManager.Lives2 == 0) {
			if (Player == 1) {
				// Here any WinOrLose other than "win" acts as the lose label, unlike the time
				// checks above, which need the exact string.
				if (WinOrLose == "win") {
					UILabel.text = "YOU WIN!";
				} else {
					UILabel.text = "";
				}
			}
			if (Player == 2) {
				if (WinOrLose == "win") {
					UILabel.text = "";
				} else {
					UILabel.text = "YOU LOSE!";
				}
			}
		}
		if (GameManager.Lives2 > 0 && GameManager.Lives1 == 0) {
			if (Player == 1) {
				if (WinOrLose == "win") {
					UILabel.text = "";
				} else {
					UILabel.text = "YOU LOSE!";
				}
			}
			if (Player == 2) {
				if (WinOrLose == "win") {
					UILabel.text = "YOU WIN!";
				} else {
					UILabel.text = "";
				}
			}
		}
	}

	public virtual void Main () {
	}
}
