/*
 * Drives a combo progress slider and advances the combo level stored on GameManager. Each frame it
 * sets a target fill as the combo counter divided by the threshold for the next level. It eases
 * the shown value toward that target, and on reaching the top it bumps the level and clears the
 * counter.
 */
using UnityEngine;

[System.Serializable]
public class Combometer : MonoBehaviour {
	public UISlider UISlider;
	public GameManager GameManager;
	public float WantedValue;
	public float CurrentValue = 0;
	public int Player;

	public Combometer () {
	}

	public virtual void Update () {
		if (GameManager.GameType == 1) {
			WantedValue = (float)GameManager.ComboCounter / GameManager.ComboLevels[GameManager.ComboLevel + 1];
		}
		if (GameManager.GameType == 2) {
			WantedValue = (float)GameManager.ComboCounter / GameManager.ComboLevelsSprint[GameManager.ComboLevel + 1];
		}
		if ((GameManager.GameType == 3) && (Player == 1)) {
			WantedValue = (float)GameManager.ComboCounter1 / GameManager.ComboLevels[GameManager.ComboLevel1 + 1];
		}
		if ((GameManager.GameType == 3) && (Player == 2)) {
			WantedValue = (float)GameManager.ComboCounter2 / GameManager.ComboLevels[GameManager.ComboLevel2 + 1];
		}
		// Moves at a third of a unit per second, so an empty bar needs about three seconds to
		// fill; a counter of 4 against a threshold of 8 targets 0.5, about a second and a half
		// from empty.
		if (CurrentValue < WantedValue) {
			CurrentValue += (Time.deltaTime/3);
		} else if (CurrentValue > WantedValue) {
			CurrentValue -= (Time.deltaTime/3);
		}
		UISlider.value = CurrentValue;
		if ((GameManager.GameType == 1) || (GameManager.GameType == 2)) {
			if ((CurrentValue > 0.99f) && (GameManager.ComboCounter != 0)) {
				if (GameManager.ComboLevel < 5) {
					CurrentValue = 0;
					GameManager.ComboLevel = (GameManager.ComboLevel + 1);
					GameManager.ComboCounter = 0;
				} else {
					// At level 5 the bar is pinned full instead of wrapping, so this component
					// never raises the level past 5.
					CurrentValue = 1;
				}
			}
		}
		if ((GameManager.GameType == 3) && (Player == 1)) {
			if ((CurrentValue > 0.99f) && (GameManager.ComboCounter1 != 0)) {
				if (GameManager.ComboLevel1 < 5) {
					CurrentValue = 0;
					GameManager.ComboLevel1 = (GameManager.ComboLevel1 + 1);
					GameManager.ComboCounter1 = 0;
				} else {
					CurrentValue = 1;
				}
			}
		}
		if ((GameManager.GameType == 3) && (Player == 2)) {
			if ((CurrentValue > 0.99f) && (GameManager.ComboCounter2 != 0)) {
				if (GameManager.ComboLevel2 < 5) {
					CurrentValue = 0;
					GameManager.ComboLevel2 = (GameManager.ComboLevel2 + 1);
					GameManager.ComboCounter2 = 0;
				} else {
					CurrentValue = 1;
				}
			}
		}
	}

	public virtual void Main () {
	}
}
