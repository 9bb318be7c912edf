/*
 * Removes an obstacle with a visual effect. A trigger contact tagged "dash" hides the first child,
 * turns off the collider and starts a fade-and-grow in Update that destroys the object after
 * ExplosionTime. StartFlashing makes Update toggle the renderer every FlashingTime seconds.
 * StartExplosion reaches the same destroy through an iTween fade instead.
 */
using UnityEngine;
using System.Collections;

public class ObstacleController : MonoBehaviour
{
	private float elapsedTime;
	private bool explode;
	private SpriteRenderer spriteRender;
	public float ExplosionTime = 0.5f;
	public float FlashingTime = 0.2f;
	private bool flashing;


	// Use this for initialization
	void Start ()
	{
		spriteRender = (SpriteRenderer)renderer;
	}

	public void StartExplosion(){
		Debug.Log("StartExplosion");
		iTween.ScaleTo(gameObject,new Vector3(1.1f,1.1f,1f),ExplosionTime);
		Hashtable args = new Hashtable ();
		args.Add ("alpha", 0);
		args.Add ("time", ExplosionTime);
		// iTween calls finishAnimation by name on this object when the fade ends, so renaming that
		// method stops the destroy.
		args.Add ("oncomplete", "finishAnimation");
		iTween.FadeTo (gameObject, args);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (explode) {
			elapsedTime += Time.deltaTime;
			Color c = spriteRender.color;
			// Alpha falls linearly from 1 to 0; with ExplosionTime 0.5 and 0.1 s elapsed, alpha is
			// 0.8.
			c.a = (ExplosionTime - elapsedTime) / ExplosionTime;
			spriteRender.color = c;

			// Growth is per frame: at 60 fps over 0.5 s that is about 30 steps, or +1.5 on x and
			// y.
			transform.localScale = new Vector3(transform.localScale.x+0.05f,transform.localScale.y+0.05f,transform.localScale.z);

			if (elapsedTime >= ExplosionTime) {
				finishAnimation ();
			}
		}

		if (flashing) {
			elapsedTime+=Time.deltaTime;
			if(elapsedTime >= FlashingTime){
				renderer.enabled = !renderer.enabled;
				elapsedTime = 0f;
			}
		}
	}

	public void finishAnimation ()
	{
		Debug.Log("Animation finished");
		Destroy (this.gameObject);
	}

	public void OnTriggerEnter2D(Collider2D coll){
		Debug.Log(coll.tag);
		if(coll.tag=="dash"){
			transform.GetChild(0).gameObject.SetActive(false);
			// With the collider off, later contacts cannot restart the explosion.
			collider2D.enabled = false;
			explode = true;
		
		}
	}

	public void StartFlashing(){
		flashing = true;
	}
}
