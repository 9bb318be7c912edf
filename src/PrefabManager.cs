/*
 * Loads prefab sets from the Resources folders PlatformPrefabs, BonusPrefabs, ObstaclePrefabs and
 * StrangePlatform in Start. It picks out the coin, video card and intensifier by asset name and
 * instantiates copies on request. Random platforms and obstacles are drawn uniformly, and those
 * getters and GetDogeIntensifier return null when nothing is loaded.
 */
using UnityEngine;

public class PrefabManager : Singleton<PrefabManager>
{
	private UnityEngine.Object[] PlatformPrefabs;
	private UnityEngine.Object[] BonusPrefabs;
	private UnityEngine.Object[] ObstaclePrefabs;
	private UnityEngine.Object dogeCoin;
	private UnityEngine.Object videoCard;
	private UnityEngine.Object[] StrangePlatform;
	private UnityEngine.Object DogeIntensifier;
	

	
	// Use this for initialization
	void Start ()
	{
		PlatformPrefabs = Resources.LoadAll ("PlatformPrefabs");
		BonusPrefabs = Resources.LoadAll ("BonusPrefabs");
		ObstaclePrefabs = Resources.LoadAll ("ObstaclePrefabs");
		StrangePlatform = Resources.LoadAll ("StrangePlatform");

		foreach (Object obj in BonusPrefabs) {
			// Names must match exactly; if several assets share a name, the last one wins.
			if (obj.name == "dogeCoin") {
				dogeCoin = obj;
			} else if(obj.name == "videoCard"){
				videoCard = obj;					   
			}
		}


		foreach (Object obj in StrangePlatform) {
			if (obj.name == "dogeIntensifies") {
				DogeIntensifier = obj;
			} 
		}
	}
	
	public GameObject GetRandomPlatform(){
		if (PlatformPrefabs.Length > 0) {
			// An int Random.Range(0, Length) gives 0 to Length-1, always a valid index.
			return (GameObject)Instantiate (PlatformPrefabs[UnityEngine.Random.Range(0,PlatformPrefabs.Length)], Vector3.zero, Quaternion.identity);
		}
		return null;
	}

	public GameObject GetDogeCoin(Vector3 position){
		return (GameObject)Instantiate(dogeCoin,position,Quaternion.identity);
	}


	public GameObject GetVideoCard(Vector3 position){
		return (GameObject)Instantiate(videoCard,position,Quaternion.identity);
	}
	public GameObject getRandomObstacle(Vector3 pos){
		if (ObstaclePrefabs.Length > 0) {
			return (GameObject)Instantiate (ObstaclePrefabs[UnityEngine.Random.Range(0,ObstaclePrefabs.Length)], pos, Quaternion.identity);
		} 
		return null;
	}

	public GameObject GetDogeIntensifier(){
		if (DogeIntensifier != null) {
				return (GameObject)Instantiate (DogeIntensifier, Vector3.zero, Quaternion.identity);
		}
		return null;
	}
}
