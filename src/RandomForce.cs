/*
 * Pushes a rigidbody every physics step once the round passes a threshold for its game type. It
 * steers along the normal of its latest collision and adds spin whenever rotation slows.
 */
using UnityEngine;

/// <summary>
/// Random force.
/// </summary>
[System.Serializable]
public class RandomForce : MonoBehaviour
{
	public GameManager GameManager;
	public float Velo = 0f;
	public Vector3 Direction;
	public float Torq = 0f;

	public float ChaosSpeed = 1f;

	//used to spawn an explosion on game restart
	public Transform Explosion;

	void FixedUpdate ()
	{
		//used for explosion, must ignore fixed update and do nothing
		if (transform.localPosition.y == 500) return;
		
		// && binds tighter than ||, so this reads: type 1 past round 60, or type 2 past round 25.
		if (GameManager.Round > 60 && GameManager.GameType == 1 || GameManager.Round > 25 && GameManager.GameType == 2)
		{
			ChaosSpeed = 5;
			
			if (GameManager.GameType == 1) {

				// Later, lower thresholds overwrite earlier ones: round 75 steps through speeds 2,
				// 1.5, then 1, ending with drag 0.05. From round 100 the speed stays 5 and drag is
				// left unchanged.
				if(GameManager.Round < 100) {
					ChaosSpeed = 2;
					rigidbody.drag = 0;
				}
				if(GameManager.Round < 90) {
					ChaosSpeed = 1.5f;
					rigidbody.drag = 0.01f;
				}
				if(GameManager.Round < 80) {
					ChaosSpeed = 1;
					rigidbody.drag = 0.05f;
				}
				if(GameManager.Round < 70) {
					ChaosSpeed = 0.5f;
					rigidbody.drag = 0.1f;
				}
				
				
			}
			
			if (GameManager.GameType == 2) {
				
				if(GameManager.Round < 40) {
					ChaosSpeed = 1.5f;
					rigidbody.drag = 0.01f;
				}
			
				
				if(GameManager.Round < 34) {
					ChaosSpeed = 0.5f;
					rigidbody.drag = 0.1f;
				}
				
			}
			
			
			rigidbody.AddForce(Direction * ChaosSpeed, ForceMode.Force);
			if (rigidbody.angularVelocity.magnitude < 2) rigidbody.AddRelativeTorque(0.1f, 0.1f, 0.1f, ForceMode.Impulse);
			
		}
		
	}
	
	
	void OnCollisionEnter(Collision other)
	{
		Direction = other.contacts[0].normal;
	}
}
