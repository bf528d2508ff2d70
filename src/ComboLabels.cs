/*
 * Colours one combo-multiplier label green while the matching combo level is active and grey
 * otherwise, checked every frame. The X flags pick which level the label tracks: X2 through X10
 * map to levels 1 through 5. Game types 1 and 2 read the shared level, while type 3 reads the
 * level of the player set in Player.
 */
using UnityEngine;

[System.Serializable]
public class ComboLabels : MonoBehaviour {
	public GameManager GameManager;
	public UILabel UILabel;
	/// <summary>
	/// If several flags are set, the last matching block in Update wins, because each block
	/// overwrites the colour.
	/// </summary>
	public bool X2;
	public bool X3;
	public bool X4;
	public bool X6;
	public bool X10;
	public int Player;

	public ComboLabels () {
	}

	public virtual void Update () {
		if ((GameManager.GameType == 1) || (GameManager.GameType == 2)) {
			if (X2) {
				if (GameManager.ComboLevel == 1) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
			if (X3) {
				if (GameManager.ComboLevel == 2) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
			if (X4) {
				if (GameManager.ComboLevel == 3) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
			if (X6) {
				if (GameManager.ComboLevel == 4) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
			if (X10) {
				if (GameManager.ComboLevel == 5) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
		}
		if (GameManager.GameType == 3) {
			if (X2) {
				// With Player set to neither 1 nor 2, every condition fails and the label stays
				// grey; for example, Player 2 with ComboLevel2 at 1 lights the X2 label.
				if (((GameManager.ComboLevel1 == 1) && (Player == 1)) || ((GameManager.ComboLevel2 == 1) && (Player == 2))) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
			if (X3) {
				if (((GameManager.ComboLevel1 == 2) && (Player == 1)) || ((GameManager.ComboLevel2 == 2) && (Player == 2))) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
			if (X4) {
				if (((GameManager.ComboLevel1 == 3) && (Player == 1)) || ((GameManager.ComboLevel2 == 3) && (Player == 2))) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
			if (X6) {
				if (((GameManager.ComboLevel1 == 4) && (Player == 1)) || ((GameManager.ComboLevel2 == 4) && (Player == 2))) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
			if (X10) {
				if (((GameManager.ComboLevel1 == 5) && (Player == 1)) || ((GameManager.ComboLevel2 == 5) && (Player == 2))) {
					UILabel.color = Color.green;
				} else {
					UILabel.color = Color.grey;
				}
			}
		}
	}

	public virtual void Main () {
	}
}
