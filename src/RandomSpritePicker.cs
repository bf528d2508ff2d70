using UnityEngine;

[System.Serializable]
public class RandomSpritePicker : MonoBehaviour
{
	public UIAtlas[] UIAtlas; //this refers to our sprite atlas
	
	public int Randomer = 0; // used to determine the sprite while randomizing
	
	public string Prefix = ""; //the prefix part of the sprite
	
	
	void Start()
	{	
		//we determine the sprite at the beginning thru code, but here we disable it for specific cases
		
		gameObject.SetActive (false);
		
	}
	
	//this function is sent from the object controller into each child of these objects to randomize sprites
	
	[ContextMenu("RandomizeObject")]
	public virtual void RandomizeObject()
	{
		// Flooring a value from 1.0 to 5.99 gives 1 to 5; this also indexes UIAtlas, which needs
		// at least six entries.
		Randomer = Mathf.FloorToInt( Random.Range(1.0f, 5.99f) ); //rand1-5 first pick
		
		UISpriteAnimation Anim = gameObject.GetComponent("UISpriteAnimation") as UISpriteAnimation;
		
		Prefix = "";
		
		UISprite TileSprite = gameObject.GetComponent("UISprite") as UISprite;	
		Prefix += Randomer;		
		TileSprite.atlas = UIAtlas[Randomer]; // initial design standard is yellow hexagons (UIAtlas[1] is yellow hexagon)
		
		if (Randomer==1) Prefix += "_yellow"; // only do this when the first rand is yellow (1)
		
		// The first pick sets the atlas and the number prefix, the second only the colour; e.g.
		// picks 3 then 4 give "3_red" from UIAtlas[3].
		if (Randomer > 1) { //it's not yellow, pick another one
		
			Randomer = Mathf.FloorToInt( Random.Range(1.0f, 5.99f) ); // rand1-5 second pick
		
			if (Randomer==1) Prefix += "_blue"; //this if block adds the color sprite name
			if (Randomer==2) Prefix += "_green";
			if (Randomer==3) Prefix += "_purple";
			if (Randomer==4) Prefix += "_red";
			if (Randomer==5) Prefix += "_yellow";
		
		}
		
		Anim.namePrefix = Prefix; //send prefix to the UISpriteAnimation component
		
	}
}
