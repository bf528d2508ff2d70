/*
 * Fills one profile label each frame from PlayerPrefs, with the boolean fields choosing which
 * value it shows. Each read uses the Guest-prefixed key when the integer flag checked at the start
 * of each branch is 0, and the matching key with the other prefix otherwise.
 */
using UnityEngine;

[System.Serializable]
public class FillProfile : MonoBehaviour {
	public GameManager GameManager;
	public bool UserName = false;
	public bool NormalPlayed = false;
	public bool NormalScore = false;
	public bool SprintPlayed = false;
	public bool SprintScore = false;
	public UILabel Label;

	public FillProfile () {
	}

	public virtual void Update () {
		if (UserName) {
			// GetInt returns 0 for a missing key, so a profile with no flag saved reads the Guest
			// keys.
			if (PlayerPrefs.GetInt("Facebooked") == 0) {
				Label.text = PlayerPrefs.GetString("GuestName");
			} else {
				Label.text = PlayerPrefs.GetString("FacebookName");
			}
			Label.text = GameManager.FixString(Label.text);
		}
		// If several flags are true, each block overwrites the text and the last one wins; for
		// example, NormalPlayed plus SprintScore shows the sprint best score.
		if (NormalPlayed) {
			if (PlayerPrefs.GetInt("Facebooked") == 0) {
				Label.text = ("Normal games played: " + PlayerPrefs.GetInt("GuestNormalPlayed").ToString());
			} else {
				Label.text = ("Normal games played: " + PlayerPrefs.GetInt("FacebookNormalPlayed").ToString());
			}
		}
		if (NormalScore) {
			if (PlayerPrefs.GetInt("Facebooked") == 0) {
				Label.text = ("Normal best score: " + PlayerPrefs.GetInt("GuestNormalScore").ToString());
			} else {
				Label.text = ("Normal best score: " + PlayerPrefs.GetInt("FacebookNormalScore").ToString());
			}
		}
		if (SprintPlayed) {
			if (PlayerPrefs.GetInt("Facebooked") == 0) {
				Label.text = ("Sprint games played: " + PlayerPrefs.GetInt("GuestSprintPlayed").ToString());
			} else {
				Label.text = ("Sprint games played: " + PlayerPrefs.GetInt("FacebookSprintPlayed").ToString());
			}
		}
		if (SprintScore) {
			if (PlayerPrefs.GetInt("Facebooked") == 0) {
				Label.text = ("Sprint best score: " + PlayerPrefs.GetInt("GuestSprintScore").ToString());
			} else {
				Label.text = ("Sprint best score: " + PlayerPrefs.GetInt("FacebookSprintScore").ToString());
			}
		}
	}

	public virtual void Main () {
	}
}
