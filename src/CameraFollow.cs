using UnityEngine;

/// <summary>
/// Keeps the camera on the player within minXAndY and maxXAndY, and shakes it while IsShaking.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public Vector2 minXAndY;
	public Vector2 maxXAndY;
	public float shakeAmount = 0.3f;

	public static bool IsShaking = false;

	void Update () {
		Vector3 player = Singleton<PlayerController>.Instance.transform.position;
		float x = Mathf.Clamp(player.x, minXAndY.x, maxXAndY.x);
		float y = Mathf.Clamp(player.y, minXAndY.y, maxXAndY.y);
		if (IsShaking) {
			x += Random.Range(-shakeAmount, shakeAmount);
			y += Random.Range(-shakeAmount, shakeAmount);
		}
		transform.position = new Vector3(x, y, transform.position.z);
	}
}
