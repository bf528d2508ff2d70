using UnityEngine;

[System.Serializable]
public class ResizeObjectPlaceholders : MonoBehaviour
{
	public GameManager GameManager;
	
	public Transform[] Objects;
	
	public Vector3 LocPos = new Vector3(0,0,0);
	public Vector3 LocScl = new Vector3(1,1,1);
	
	//this update keeps tracks of our object placeholders. They will animate when timed mode is being played, otherwise they stay still
	
	void Update ()
	{
		// The transform is rewritten every frame, so local position or scale changes made
		// elsewhere do not last.
		if (GameManager.GameType == 1 || GameManager.GameType == 2) {
						transform.localPosition = new Vector3(0,0,0);
						transform.localScale = new Vector3(1,1,1); 
		}

		if (GameManager.GameType == 3) {
			transform.localPosition = LocPos;
			transform.localScale = LocScl;
			
			for (int i = 0; i < Objects.Length; i += 1) { 
					// Spins each placeholder 50 degrees per second about its local z axis,
					// whatever the frame rate.
					Objects[i].Rotate ( new Vector3 (0, 0, Time.deltaTime * 50));
			}
		}
		
	}
}
