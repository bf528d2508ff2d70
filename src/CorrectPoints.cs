/*
 * Empty component: its Start, Update and Main methods do nothing.
 */
using UnityEngine;

[System.Serializable]
public class CorrectPoints : MonoBehaviour {

	public CorrectPoints () {
	}

	public virtual void Start () {
	}

	public virtual void Update () {
	}

	public virtual void Main () {
	}
}
