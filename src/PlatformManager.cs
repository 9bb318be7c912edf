/*
 * Keeps a scrolling chain of platforms. Each FixedUpdate, while the game allows movement, it
 * shifts every platform left by speed times step and passes that shift to the parallax background
 * and the score. It then removes the leftmost platform once it is past the screen's left edge, and
 * appends a new one when the last platform nears the right edge. Placement comes from the
 * reachable jump span, and countdown fields choose which platforms get coins, video cards,
 * obstacles and intensifiers. BuildStartup must fill the list before movement starts, since the
 * list is read at its first and last index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlatformManager:Singleton<PlatformManager>
{
	public UnityEngine.Object basePlatform;
	public UnityEngine.Object basePlatform2;
	public UnityEngine.Object basePlatform3;

	private GameController gameController;
	private ScreenManager screenManager;
	private PlayerController playerController;
	private PrefabManager prefabManager;
	private List<GameObject> allPlatform;
	public ParallaxBackground parallaxBackground;
	private float maxScreenY;
	private float minScreenY;
	private float cameraHeight;
	public int DogeCoinOnJumpCadence = 5;
	public int NextDogeCoinOnJump = 0;
	public int ObstacleCadence = 5;
	private int NextObstacle;
	public int MultiplierCadence = 10;
	private int NextMultiplier;
	public int CoinCadence = 3;
	private int NextCoin;
	public int IntensifierCadence = 10;
	private int NextIntensifier = -1;


	
	/// <summary>
	/// Indexing an empty list throws, so this needs at least one platform present.
	/// </summary>
	private GameObject LastPlatform { get { return allPlatform[allPlatform.Count - 1]; } }
	
	// Use this for initialization
	void Awake()
	{
		gameController = Singleton<GameController>.Instance;
		screenManager = Singleton<ScreenManager>.Instance;
		playerController = Singleton<PlayerController>.Instance;
		prefabManager = Singleton<PrefabManager>.Instance;
		allPlatform = new List<GameObject> ();
	}
	
	void Start(){
		CameraFollow cameraFollow  = Camera.main.gameObject.GetComponent<CameraFollow>();
		maxScreenY = cameraFollow.maxXAndY.y;
		minScreenY = cameraFollow.minXAndY.y;
		cameraHeight = maxScreenY-minScreenY;
	}
	
	void FixedUpdate()
	{
		if (gameController.PlatformCanMove) {
			MovePlatforms ();
			DestroyPlatform ();
		
			CheckForNewPlatform ();

		}
	}
	
	private void MovePlatforms(){
		// With PlatformSpeed 10 and fixedDeltaTime 0.02, dx is -0.2 and distanceFromBeginning
		// grows by 0.2.
		float dx = -gameController.PlatformSpeed * Time.fixedDeltaTime;
		gameController.distanceFromBeginning -= dx;
		
		foreach (GameObject go in allPlatform) {		
			go.transform.Translate (dx, 0, 0);
		}

		parallaxBackground.MoveX (dx);
		ScoreManager.AddPoint(dx, gameController.velocityForPoint);
	}
	
	
	private void DestroyPlatform(){
		GameObject firstPlatform = allPlatform [0];
		// A platform at x 5 with width 10 is removed only once 15 lies left of the screen's left
		// x; at most one platform goes per call.
		if (firstPlatform.transform.position.x + firstPlatform.renderer.bounds.size.x < screenManager.bottomLeft.x) {
			allPlatform.RemoveAt (0);
			Destroy (firstPlatform);
		}

		CheckForNewPlatform ();
	}
	
	private void CheckForNewPlatform(){
		GameObject lastPlatform = LastPlatform;
		// Subtracts the width from the pivot x; a new platform is added while that value is left
		// of the screen's right x.
		float lastX = lastPlatform.transform.position.x - lastPlatform.renderer.bounds.size.x;
		
		if (lastX < screenManager.topRight.x) {
			newPlatformV2();
		}
		
	}
	
		// OLD OLD OLD
	private void newPlatform(){
		Vector2 calcolaGittata = Utility.calcolaGittata (new Vector2 (gameController.PlatformSpeed, playerController.JumpSpeed));
		float newY = UnityEngine.Random.Range (calcolaGittata.y * 0.5f, calcolaGittata.y);
		newY = Mathf.Clamp (newY, 0, cameraHeight - 1.0f);
		newY = UnityEngine.Random.value >= 0 ? newY : -newY;
			
		UnityEngine.Object rndPlatform;
		if (AddIntensifier ()) {
			rndPlatform = prefabManager.GetDogeIntensifier ();
		} else {
			rndPlatform = prefabManager.GetRandomPlatform ();
		}
		
		GameObject lastPlatform = LastPlatform;
		Vector3 lastPosition = lastPlatform.transform.position;
		float newX = lastPosition.x + lastPlatform.renderer.bounds.size.x + (calcolaGittata.x * 0.66f);
		float y = lastPosition.y + newY;
		float platformYsize = ((BoxCollider2D)playerController.gameObject.collider2D).size.y;
		
		float maxY = screenManager.topRight.y;
		float minY = screenManager.bottomLeft.y;
		
		if (y > (maxY - platformYsize)) {
			y=maxY-platformYsize;
		}
		if(y < minY){
			y=minY+1;
		}
		
		lastPlatform = (GameObject)rndPlatform;
		lastPlatform.transform.position = new Vector3 (newX, y, lastPosition.z);
		
		allPlatform.Add (lastPlatform);

	}

	/// NEW
	private void newPlatformV2() {
		Vector2 jumpDistance = Utility.calcolaGittata (new Vector2 (gameController.PlatformSpeed, playerController.JumpSpeed));
		
		// Vertical step from the previous platform's endY marker, anywhere within plus or minus
		// the jump height.
		float diffY = UnityEngine.Random.Range (-jumpDistance.y, jumpDistance.y);
		float diffX = UnityEngine.Random.Range (jumpDistance.x * 0.5f, jumpDistance.x * 0.8f);
		
		// Any nonzero diffX strictly between -2 and 2 becomes 2, so the horizontal gap is at least
		// 2 units.
		if (diffX < 0 && diffX > -2) {
			diffX = 2;
		} else if (diffX > 0 && diffX < 2) {
			diffX = 2;
		}
		
		
		GameObject lastPlatform = LastPlatform;
		GameObject rndPlatform;
		if (AddIntensifier ()) {
			rndPlatform = prefabManager.GetDogeIntensifier ();
		} else {
			rndPlatform = prefabManager.GetRandomPlatform ();
		}

		// Every platform prefab needs endY and startY children for these lookups to give a
		// position.
		Vector3 lastEndY = lastPlatform.transform.FindChild("endY").position;
		Vector3 rndStartY = rndPlatform.transform.FindChild("startY").position;

		
		// Offset from the new prefab's startY marker to its pivot. Adding it puts startY, not the
		// pivot, at the computed spot; pivot y 0 with startY at 1.5 gives -1.5.
		float yRndPrefab = rndPlatform.transform.position.y - rndStartY.y;
		float xRndPrefab = rndPlatform.transform.position.x - rndStartY.x;

		float y = lastEndY.y + diffY + yRndPrefab;

		// Below the floor the platform sits 0.5 above it. Above the top it is pulled down by its
		// own height plus 2.
		if (y < minScreenY) {
			y = minScreenY + 0.5f;
		} else if (y > maxScreenY) {
			y = maxScreenY-rndPlatform.renderer.bounds.size.y-2.0f;
		}

		float lastEndX = lastEndY.x;

		float x = lastEndX + diffX + xRndPrefab;
		
		
		rndPlatform.transform.position = new Vector3 (x, y, lastPlatform.transform.position.z);
		
		allPlatform.Add (rndPlatform);

		AddCoin (rndPlatform);
		AddVideoCard (rndPlatform);
		AddObstacle (rndPlatform);
		// Passes the new platform's height change measured from the last platform's pivot.
		DropCoinBetweenTwoPlatforms (lastPlatform, rndPlatform, jumpDistance.y, diffX, y-lastPlatform.transform.position.y, lastEndY);
	}

	private void DropCoinBetweenTwoPlatforms(GameObject p1, GameObject p2, float maxDiffY, float maxDiffx, float offsetY,Vector3 positionStartJump){
		// When the countdown is 0 it resets to DogeCoinOnJumpCadence-1 or DogeCoinOnJumpCadence.
		// Two coins are then placed at one third and five sixths of diffX along the gap, half the
		// jump height up.
		if (NextDogeCoinOnJump == 0) {
			NextDogeCoinOnJump = UnityEngine.Random.Range(DogeCoinOnJumpCadence-1, DogeCoinOnJumpCadence+1);
			//FARLO SPAWNARE TRA LE DUE
			Vector3 position = positionStartJump + new Vector3(maxDiffx/3f,maxDiffY/2.0f,0);
			GameObject dCoin = prefabManager.GetDogeCoin(position);
			// As children of the new platform, the coins scroll with it and are destroyed along
			// with it.
			dCoin.transform.parent = p2.transform;

			Debug.LogWarning("Offset "+offsetY);

			// The second coin adds half the height change, so it sits nearer the landing level.
			position = positionStartJump + new Vector3(maxDiffx*5/6f,maxDiffY/2.0f+offsetY*0.5f,0);
			dCoin = prefabManager.GetDogeCoin(position);
			dCoin.transform.parent = p2.transform;

		} else {
			NextDogeCoinOnJump--;
		}
	}

	private void AddCoin(GameObject platform){ 
		// NextCoin starts at 0, so the first new platform qualifies, then every CoinCadence+1
		// platforms; platforms without a "coin" marker get nothing.
		if (NextCoin == 0) {
			NextCoin = CoinCadence;
			Transform coin = platform.transform.Find("coin");
			if(coin!=null){
				GameObject dCoin = prefabManager.GetDogeCoin(coin.position);
				dCoin.transform.parent = coin;
			}
		} else {
			NextCoin--;
		}
	}

	private void AddVideoCard(GameObject platform){
	
		// A reset places nothing; the card goes on the platform where the countdown next reaches
		// zero, at its endY marker.
		if (NextMultiplier == 0) {
			// Random.Range with int bounds leaves out the upper one, so this is MultiplierCadence - 1
			// or MultiplierCadence.
			NextMultiplier = UnityEngine.Random.Range(MultiplierCadence-1, MultiplierCadence+1);
		} else {
			NextMultiplier--;
			
			Transform endY = platform.transform.Find("endY");

			if (NextMultiplier == 0) {
				GameObject vcard = prefabManager.GetVideoCard(endY.position);
				vcard.transform.parent = endY;
			}
		}
	}

	private void AddObstacle(GameObject platform){
		// This follows the same countdown as the video card, but skips platforms without an
		// "obstacle" marker and a null prefab result.
		if (NextObstacle == 0) {
			NextObstacle = UnityEngine.Random.Range(ObstacleCadence-1, ObstacleCadence+1);
		} else {
			NextObstacle--;

			Transform end = platform.transform.Find("obstacle");

			if(end!=null&&NextObstacle==0){
				GameObject obstacle = prefabManager.getRandomObstacle(end.position);
				if(obstacle!=null){
					obstacle.transform.parent = end;
				}
			}
		}
	}

	/// <summary>
	/// NextIntensifier starts at -1, so the first call only arms the countdown and returns false.
	/// Later calls return true only when it is exactly 0, and then rearm it.
	/// </summary>
	private bool AddIntensifier(){
		if (NextIntensifier <= 0) {
			bool ret = NextIntensifier==0;
			NextIntensifier = UnityEngine.Random.Range(IntensifierCadence-1, IntensifierCadence+1);
			return ret;
		}

		--NextIntensifier;
		return false;
	}

	/// <summary>
	/// This leaves the list empty, so BuildStartup must run again before platforms move.
	/// </summary>
	public void DestroyAll(){
		foreach (GameObject go in allPlatform) {
			Destroy(go);
		}
		allPlatform.Clear ();		
	}
	
	
	public void BuildStartup(){
		// Seeds three fixed starting platforms at hard-coded positions.
		allPlatform.Add((GameObject)Instantiate (basePlatform,new Vector3(0,-16f),Quaternion.identity));
		allPlatform.Add((GameObject)Instantiate (basePlatform2,new Vector3(30f,-12.8f),Quaternion.identity));
		allPlatform.Add((GameObject)Instantiate (basePlatform3,new Vector3(55f,-15f),Quaternion.identity));
	}	
	
	
}
