/*
 * Counts a two-second fuse down from Start. It then spawns an explosion, but only if the
 * "CanExplode" preference is 1; the Exploded flag stops this from happening twice. Half a second
 * later it hides the sprite, and it destroys the bomb after two seconds.
 */
using UnityEngine;

[System.Serializable]
public class Bomber : MonoBehaviour {
	public Transform Explosion;
	public bool Exploded = false;
	public UISprite UISprite;
	public float StartTimer;
	public float Timer;
	public ParticleSystem Fuse;

	public Bomber () {
	}

	public virtual void Start () {
		StartTimer = 2;
		Timer = StartTimer;
	}

	public virtual void Update () {
		if ((Timer < 0) && (!Exploded)) {
			if (PlayerPrefs.GetInt("CanExplode") == 1) {
				Explode();
			}
			Exploded = true;
			Invoke("KillBomb",0.5f);
			Destroy(gameObject, 2);
		} else {
			Timer -= Time.deltaTime;
		}
	}

	public virtual void Explode () {
		Transform explosionInstance = (Transform)Instantiate(Explosion, new Vector3(transform.position.x, transform.position.y, -0.1f), Quaternion.EulerAngles(0, 0, 0));
		// Parenting to the bomb's parent rather than to the bomb keeps the explosion alive when
		// the bomb is destroyed.
		explosionInstance.parent = transform.parent;
		Fuse.emissionRate = 0;
	}

	public virtual void KillBomb () {
		UISprite.enabled = false;
	}

	public virtual void KillFuse () {
		Fuse.emissionRate = 0;
	}

	public virtual void Main () {
	}
}
