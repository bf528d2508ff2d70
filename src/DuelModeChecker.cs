/*
 * Every frame in which the "DualUnlocked" preference key exists, starts GameManager's KillDualBuy
 * coroutine and calls its ShowTitle and ShowDifficulty methods.
 */
using UnityEngine;

[System.Serializable]
public class DuelModeChecker : MonoBehaviour {
	public GameManager GameManager;

	public DuelModeChecker () {
	}

	public virtual void Update () {
		if (PlayerPrefs.HasKey("DualUnlocked")) {
			StartCoroutine_Auto(GameManager.KillDualBuy());
			GameManager.ShowTitle();
			GameManager.ShowDifficulty();
		}
	}

	public virtual void Main () {
	}
}
