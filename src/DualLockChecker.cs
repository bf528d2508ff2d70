/*
 * Deactivates its own GameObject as soon as the "DualUnlocked" preference key exists.
 */
using UnityEngine;

[System.Serializable]
public class DualLockChecker : MonoBehaviour {

	public DualLockChecker () {
	}

	public virtual void Update () {
		if (PlayerPrefs.HasKey("DualUnlocked")) {
			gameObject.SetActive(false);
		}
	}

	public virtual void Main () {
	}
}
