using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Controller script for game objects (hexagons)
/// </summary>
[System.Serializable]
public class ObjectController : MonoBehaviour
{
	/// <summary>
	/// Drives the tiles: places them at one of three stage layouts, cycles them between layouts,
	/// removes them and spawns cluster bombs.
	/// </summary>
	public GameManager GameManager;
	/// <summary>
	/// Every tile loop runs to this count, so Objects, Stage1, Stage2 and Stage3 need at least this
	/// many entries.
	/// </summary>
	public int ThisNumber = 4;
	public int CurrentStage = 1; // Location state of objects 1 = stage1 2 = stage2 etc...

	public float ObjectSize = 1; // Scale of each tile after they are created
	public float BombSize = .2f; // Scale of a cluster bomb explosion 


	public Transform Bomb; //prefab to instantiate
	/// <summary>
	/// The removal loops index slots 0 to 2, so this array needs at least three entries even though
	/// spawning only fills slot 0 or 1.
	/// </summary>
	public Transform[] newBomb; //temporary object only possible 3 max on screen due to the # of bombs
	private float MoveDelay;
	private float MoveLength;

	//main object container
	public Transform[] Objects; // 4 Tween-enabled objects

	// Cluster bomb killer!
	public Transform[] Bombs;

	//patterns where tiles will be as they move throughout the level
	public Transform[] Stage1;
	public Transform[] Stage2;
	public Transform[] Stage3;
	
	private int i;	

	private TweenParms parms;

	void Start()
	{
		//Enable HOTween and let it manage the overwriting of objects. 
		HOTween.Init();
		// With overwriting on, a new tween on a property replaces a running tween on that property
		// of the same tile, so a move or shrink can start before the last one ends.
		HOTween.EnableOverwriteManager(true);
	}


	/// <summary>
	/// Picks a stage at random, activates every tile at that stage's points and tweens it up from
	/// zero scale; bombed rounds also add one cluster bomb.
	/// </summary>
	public virtual void PlaceObjects()
	{
		//This function puts objects into their starting location
		float Pick = Random.Range(0.0f, 1.0f);

		if(Pick < 0.33F)
		{
			CurrentStage = 1;
		}
		if (Pick < 0.66F && (Pick > 0.33F)) {
			CurrentStage = 2;
		}
		if (Pick > 0.66F) {
			CurrentStage = 3;
		}

		for (i = 0; i < ThisNumber; i += 1) { //main object loop
			//remove collision before creation
			Objects[i].rigidbody.isKinematic = true; 
			Objects[i].collider.enabled = false;

			Objects[i].gameObject.SetActive(true); //activate the object
			
			if(CurrentStage == 1) Objects[i].position = Stage1[i].position; //place object to stage transform
			if(CurrentStage == 2) Objects[i].position = Stage2[i].position;
			if(CurrentStage == 3) Objects[i].position = Stage3[i].position;
			
			Objects[i].localScale = new Vector3(0,0,0); //origin scale to enable HOTween to animate
			
			Objects[i].SendMessage("RandomizeObject"); //Send message to all objects

			//Chaos restart avoidance on game restart
			//Reset velocity and activate collision, Finally reset velocity again, because a tile could come with
			//movement from the previous round which would end up in that tile ricocheting around the game area.
			if (GameManager.Bombed || GameManager.Round >= GameManager.ChaosStartRound) {
				// Physics only comes back in bombed or chaos rounds; otherwise tiles stay
				// kinematic with colliders off, as set above.
				Objects[i].rigidbody.isKinematic = false;
				Objects[i].collider.enabled = true;
				Objects[i].rigidbody.velocity = new Vector3(0f,0f,0f);
				Objects[i].rigidbody.angularVelocity = new Vector3(0f,0f,0f);
			}
			
			// Game type 3 pops tiles to 80% of ObjectSize, e.g. 0.8 with the default size of 1.
			if (GameManager.GameType == 1 || GameManager.GameType == 2)
			parms = new TweenParms().Prop("localScale", new Vector3(ObjectSize,ObjectSize,ObjectSize)).Ease( EaseType.EaseOutSine).Delay( Random.Range(0.2f, 0.4f) );
			if (GameManager.GameType == 3)
			parms = new TweenParms().Prop("localScale", new Vector3(ObjectSize * 0.8f,ObjectSize * 0.8f,ObjectSize * 0.8f)).Ease( EaseType.EaseOutSine).Delay( Random.Range(0.2f, 0.4f) );
						
			// Each tile grows over 0.5 seconds after its own 0.2 to 0.4 second delay, so tiles
			// appear staggered.
			HOTween.To(Objects[i], 0.5f,  parms );
		}
		
		
		if (GameManager.Bombed) { //spawn a cluster bomb
			// Integer Random.Range excludes the upper bound, so the bomb only ever uses corner 0
			// or 1.
			int BombCorner = Random.Range(0, 2);
			newBomb[BombCorner] = (Transform)Instantiate(Bomb, new Vector3(Bombs[BombCorner].position.x,Bombs[BombCorner].position.y, -0.1f), Quaternion.EulerAngles(0,0,0) );
			newBomb[BombCorner].localScale = new Vector3(0,0,0);
			newBomb[BombCorner].parent = gameObject.transform; // Setting the parent of the bomb to the OC so when bombs explode, they will be destroyed too
			parms = new TweenParms().Prop("localScale", new Vector3(BombSize,BombSize,BombSize)).Ease( EaseType.EaseOutSine).Delay( Random.Range(0.2f, 0.4f) );
			HOTween.To(newBomb[BombCorner], 0.5f,  parms );
			GameManager.Sound_BombExplode.Play();
		}
		
		
	}
	
	/// <summary>
	/// Shrinks the tiles and any spawned bombs to zero over 0.5 seconds, then deactivates them once
	/// that time has passed.
	/// </summary>
	public virtual void RemoveObjects()
	{
		//we scale all objects back to zero using HOTween
		for (i = 0; i < ThisNumber; i += 1) { 
			
			parms = new TweenParms().Prop("localScale", new Vector3(0,0,0)).Ease( EaseType.EaseInBounce);
			HOTween.To(Objects[i], 0.5f, parms );
			
			
		}
		for (i = 0; i < 3; i += 1) { 
			if (newBomb[i] != null) {
				parms = new TweenParms().Prop("localScale", new Vector3(0,0,0)).Ease( EaseType.EaseInBounce);
				HOTween.To(newBomb[i], 0.5f, parms );
				// DontRequireReceiver stops an error being logged when nothing on the bomb handles
				// KillFuse.
				newBomb[i].SendMessage("KillFuse", SendMessageOptions.DontRequireReceiver);
				
			}
		}
		
		//with the objects scaled we can disable them
		StartCoroutine(DisableObjects());
	}
	
	
	public virtual IEnumerator DisableObjects()
	{
		// Matches the 0.5 second shrink tween, so objects are deactivated only after reaching zero
		// scale.
		yield return new WaitForSeconds (0.5f);
		
		for (i = 0; i < ThisNumber; i += 1) { 
			Objects[i].gameObject.SetActive(false);
		}
		
		for (i = 0; i < 3; i += 1) { 
			if (newBomb[i] != null) newBomb[i].gameObject.SetActive(false);
		}
		
	}	
	
	/// <summary>
	/// Each call advances the tiles one step in the cycle 1 to 2 to 3 to 1 and sets CurrentStage to
	/// the new stage.
	/// </summary>
	public virtual void MoveObjects()
	{
		//here's our "stage" system, we use this to position our objects in their proper transforms moving them around usually in a clockwise fashion
		if (CurrentStage == 1) {
			
			for (i = 0; i < ThisNumber; i += 1) { 
				// The delay is at most half of MoveObjectsFreq and the length at most what is
				// left, so while that remainder exceeds 0.3 each tile arrives within one
				// MoveObjectsFreq; e.g. frequency 2 and delay 0.8 give a length between 0.3 and
				// 1.2.
				MoveDelay = Random.Range(0, GameManager.MoveObjectsFreq / 2);
				MoveLength = Random.Range(0.3f, GameManager.MoveObjectsFreq - MoveDelay);
				
				parms = new TweenParms().Prop("position", Stage2[i].position).Ease( EaseType.EaseInOutSine ).Delay( MoveDelay );
				HOTween.To(Objects[i], MoveLength, parms );
				
			}
			CurrentStage = 2;
			return;
		}
		
		if (CurrentStage == 2) {
			
			for (i = 0; i < ThisNumber; i += 1) { 
				MoveDelay = Random.Range(0, GameManager.MoveObjectsFreq / 2);
				MoveLength = Random.Range(0.3f, GameManager.MoveObjectsFreq - MoveDelay);
				
				parms = new TweenParms().Prop("position", Stage3[i].position).Ease( EaseType.EaseInOutSine ).Delay( MoveDelay );
				HOTween.To(Objects[i], MoveLength, parms );
				
			}
			CurrentStage = 3;
			return;
		}
		
		
		if (CurrentStage == 3) {
			
			for (i = 0; i < ThisNumber; i += 1) { 
				MoveDelay = Random.Range(0, GameManager.MoveObjectsFreq / 2);
				MoveLength = Random.Range(0.3f, GameManager.MoveObjectsFreq - MoveDelay);
				
				parms = new TweenParms().Prop("position", Stage1[i].position).Ease( EaseType.EaseInOutSine ).Delay( MoveDelay );
				HOTween.To(Objects[i], MoveLength, parms );
				
			}
			CurrentStage = 1;
			return;
		}
		
	}
	
	/// <summary>
	/// Editor guide: green, blue and yellow lines show each tile's path from stage 1 to 2, 2 to 3
	/// and 3 back to 1.
	/// </summary>
	public virtual void OnDrawGizmos()
	{
		for (i = 0; i < ThisNumber; i += 1) { 
			Gizmos.color = Color.green;
			Gizmos.DrawLine(Stage1[i].position, Stage2[i].position);
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(Stage2[i].position, Stage3[i].position);
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(Stage3[i].position, Stage1[i].position);
		}
	}
}
