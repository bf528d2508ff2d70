/*
 * Draws a translucent editor cube of side GizmoSize at this object's position, tinted green, blue
 * or red when the parent is named Stage1, Stage2 or Stage3.
 */
using UnityEngine;

[System.Serializable]
public class DrawGizmo : MonoBehaviour {
	public float GizmoSize;

	public DrawGizmo () {
	}

	public virtual void OnDrawGizmos () {
		if (transform.parent.name == "Stage1") {
			Gizmos.color = new Color(0, 1, 0, 0.3f);
		}
		if (transform.parent.name == "Stage2") {
			Gizmos.color = new Color(0, 0, 1, 0.3f);
		}
		if (transform.parent.name == "Stage3") {
			Gizmos.color = new Color(1, 0, 0, 0.3f);
		}
		Gizmos.DrawCube(transform.position, new Vector3(GizmoSize, GizmoSize, GizmoSize));
	}

	public virtual void Main () {
	}
}
