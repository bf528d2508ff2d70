using UnityEngine;

[System.Serializable]
public class RestartLevel : MonoBehaviour
{
	
	void Start()
	{

	}

	//this function could be hooked to any UIButton to reset the scene
	void OnClick ()
	{
		// The scene has to be named "game" and included in the build for this load to work.
		Application.LoadLevel("game"); //pass in name of level to really restart it
	}
}
