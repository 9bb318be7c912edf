/*
 * Handles the runner's input, jumping, firing and death. Update turns touches in the lower half of
 * the screen into request flags: a left-half tap jumps and a left-half release cuts a jump short,
 * while a right-half tap fires. FixedUpdate consumes those flags, applies jump forces, clamps
 * upward speed for a cut-off, spawns bullets and drives the animator. Trigger contacts send enemy,
 * intensifier and death events to the game controller, with Immunity absorbing enemy hits. After a
 * shot, canFire stays false until Recharged is called.
 */
using UnityEngine;

public class PlayerController:Singleton<PlayerController>
{
	[HideInInspector]
	public bool jump;
	public bool jumping;
	public bool wantJumpCutOff;
	public bool cutOff;
	public AudioClip[] jumpClips;
	public AudioClip barkClip;
	public AudioClip deathClip;
	public float JumpSpeed;
	public float JumpSpeedCutOff;

	public float DoubleJump = 0;
	private bool DoubleJumped;

	[HideInInspector]
	public bool wantFire;
	private bool fire;
	private bool canFire = true;	
	public float bulletSpeed = 20.0f;
	public Rigidbody2D bullet;

	//Grounded
	private Transform groundCheck;
	private bool grounded = true;
	private bool groundedAnimation = true;

	private Animator anim;
	private SharedSettings sharedSettings;
	private GameController gameController;
	private Vector3 startPosition;
	private bool HasJumped;
	private bool IsFlying;

	public int Immunity = 0;


	void Awake ()
	{
		groundCheck = transform.Find ("groundCheck");
		anim = GetComponent<Animator> ();
		sharedSettings = Singleton<SharedSettings>.Instance;
		gameController = Singleton<GameController>.Instance;
		startPosition = transform.position;
	}

	void Update ()
	{
		if (gameController.UserInputActivated) {
			// Grounded when a line to groundCheck hits the Ground or Enemy layer, so obstacles
			// also count as footing.
			grounded = Physics2D.Linecast (transform.position, groundCheck.position, 1 << LayerMask.NameToLayer ("Ground"));
			grounded = grounded || Physics2D.Linecast (transform.position, groundCheck.position, 1 << LayerMask.NameToLayer ("Enemy"));

			
			groundedAnimation = Physics2D.Linecast (transform.position, groundCheck.position, 1 << LayerMask.NameToLayer ("Ground"));
			groundedAnimation = groundedAnimation || Physics2D.Linecast (transform.position, groundCheck.position, 1 << LayerMask.NameToLayer ("Enemy"));

		
			bool wantJump = false;
			if (Input.touchCount > 0) {
				foreach (Touch touch in Input.touches) {
					Vector3 pos = Camera.main.ScreenToViewportPoint(touch.position);
					// Viewport y runs from 0 at the bottom to 1 at the top, so touches in the
					// upper half are ignored.
					if(pos.y >= 0.5f){
						continue;
					}
					if (touch.phase == TouchPhase.Began) {
						if(pos.x <= 0.5f){
							wantJump=true;
						}else if(pos.x > 0.5f){
							wantFire = true;
						}
					} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						// Releasing a left-half touch during a jump requests a cut-off.
						if (pos.x <= 0.5f && jumping) {
							wantJumpCutOff = true;
						} 
					}
				}
			}
			
			
			if (wantJump && grounded) {
				jump = true;
			}
			
			if (wantFire && canFire) {
				fire = true;
			}
			
			if (wantJumpCutOff && jumping) {
				cutOff = true;
			}

			// A second tap in the air after a jump sets jump again when DoubleJump is above zero;
			// FixedUpdate then takes the double-jump branch.
			if(wantJump && DoubleJump>0 && HasJumped && !DoubleJumped){
				jump = true;
			}
			
			//Resetto il DoubleJumped qui perche non me ne frega
			if (grounded && DoubleJumped) {
				DoubleJumped = false;
			}
		} 
		


		// Left of its start x the player is pushed right at 1 unit per second. At or past it,
		// horizontal speed is zeroed while the game is Running.
		if (startPosition.x>transform.position.x) {
			rigidbody2D.velocity = new Vector2(1, rigidbody2D.velocity.y);

		} else if (rigidbody2D.velocity.x != 0 && gameController.gameState==GameController.State.Running) {
			rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
		}
	}
	
	
	void FixedUpdate ()
	{				
		anim.SetFloat ("Speed", Mathf.Abs(gameController.PlatformSpeed));
		bool isRunning = anim.GetCurrentAnimatorStateInfo (0).IsName ("Run");
		if (isRunning) {
		
		}

		anim.SetFloat ("SpeedY", rigidbody2D.velocity.y);
		anim.SetBool ("Grounded", grounded || groundedAnimation);

		if (!IsFlying) {
			// Latches true on leaving the ground and is cleared only on landing below.
			IsFlying = !grounded;
		}
		if (groundedAnimation) {
			if (HasJumped || IsFlying) {
				// Landing counts only when not rising, so the first frames of a jump are not taken
				// as a landing.
				if (rigidbody2D.velocity.y <= 0) {
					anim.SetBool ("Jump", false);
					HasJumped = false;
					IsFlying = false;
					anim.Play ("JumpDesc");


				}
			}

		}

		if (jump && !HasJumped) {
				
			anim.SetBool ("Jump", true);	
			// A force divided by fixedDeltaTime for one step changes velocity by JumpSpeed/mass;
			// JumpSpeed 10 with mass 1 adds 10.
			rigidbody2D.AddForce (new Vector2 (0, JumpSpeed / Time.fixedDeltaTime));
			jump = false;
			jumping = true;
			HasJumped = true;
			cutOff = false;
			wantJumpCutOff = false;
						
		}
		
		if (cutOff) {
			if (rigidbody2D.velocity.y > 0) {
				// Upward speed above JumpSpeedCutOff is clamped and x is zeroed. If the player is
				// already falling, the cut-off stays pending.
				if (rigidbody2D.velocity.y > JumpSpeedCutOff) {
					rigidbody2D.velocity = new Vector2 (0, JumpSpeedCutOff);
				}			
		
				cutOff = false;
				jumping = false;
			}
		}

		// This applies DoubleJump times the normal jump force, once per airborne period until the
		// player is grounded again.
		if (jump && HasJumped && !DoubleJumped && DoubleJump > 0)  {
			
			jump = false;
			jumping = true;
			HasJumped = true;
			cutOff = false;
			wantJumpCutOff = false;
			DoubleJumped = true;
			rigidbody2D.AddForce (new Vector2 (0, DoubleJump*JumpSpeed / Time.fixedDeltaTime));

		}
		
		if (fire) {
			if (sharedSettings.sfx) {
				audio.clip = barkClip;
				audio.Play ();
			}
			
			if (bullet != null) {
				Vector3 currPosition = transform.position;
				currPosition = new Vector3(currPosition.x+2f, currPosition.y, currPosition.z);
				// The bullet spawns 2 units ahead and moves right at bulletSpeed.
				Rigidbody2D newBullet = Instantiate (bullet, currPosition, Quaternion.identity) as Rigidbody2D;
				newBullet.velocity = new Vector2 (bulletSpeed, 0);
			}
			
			wantFire = false;
			canFire = false;
			fire = false;
		}
		
		// Leftward velocity is always cancelled.
		if (rigidbody2D.velocity.x < 0) {
			rigidbody2D.velocity = new Vector2 (0, rigidbody2D.velocity.y);
		}
		
	}
	

	public void RollingUp ()
	{
		anim.SetTrigger ("RollingUp");
		anim.SetBool ("Dead", false);
	}
	
	private void Walking ()
	{
		gameController.StartWalking ();
	}
	
	private void Running ()
	{
		anim.SetBool ("Idle", false);
		gameController.StartRunning ();
	}
	
	public void ResetPlayer ()
	{
		anim.SetBool ("Idle", true);
		anim.Play("idle");
		rigidbody2D.velocity = new Vector2 ();
		transform.position = startPosition;
	}
	
	private void Dead ()
	{
		// The guard makes the death sound and PlayerDead happen once per run.
		if (gameController.gameState != GameController.State.Dead) {
			if (Singleton<SharedSettings>.Instance.sfx) {
				audio.clip = deathClip;
				audio.Play ();
			}
			gameController.PlayerDead ();
			anim.SetBool ("Dead", true);
		}

		
	}
	
	void OnTriggerEnter2D(Collider2D coll){
		if (coll.tag == "enemy" ){
			Singleton<HUDManager>.Instance.ShowText("So immunity "+Immunity);
			// Each hit with Immunity above zero spends one charge, disables the enemy's and its
			// parent's colliders and makes the parent's ObstacleController flash; with no charges
			// left the player dies.
			if(Immunity > 0){
				Immunity--;
				coll.gameObject.collider2D.enabled=false;
				coll.gameObject.transform.parent.collider2D.enabled=false;
			   coll.gameObject.transform.parent.GetComponent<ObstacleController>().StartFlashing();
			}else{
				Dead();
			}
			
		}else if(coll.tag == "intensifier"){
					gameController.DogeIntensifier(true);
		}else if(coll.tag == "deathTrigger"){
					Dead();		
		}
		Debug.Log(coll.tag);
	}

	void OnTriggerExit2D(Collider2D coll){
		// Leaving the intensifier zone turns its effect off.
		if(coll.tag == "intensifier"){
			gameController.DogeIntensifier(false);
		}
	}
	
	public void Recharged ()
	{
		canFire = true;
	}
	
	public void StartFlashing(){
		if(Immunity > 0){
		Singleton<HUDManager>.Instance.ShowText("So immunity "+Immunity);
		}else{
			Singleton<HUDManager>.Instance.ShowText("OMG, Much feels");	
		}
	}
}
