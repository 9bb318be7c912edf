/*
 * Moves one background layer. Vertical offset is scaled by parallaxFactor and clamped between the
 * start height and maxY. Horizontal scroll is scaled by parallaxFactorX and wrapped by layer
 * width.
 */
using UnityEngine;
 
public class ParallaxLayer : MonoBehaviour {

	public float parallaxFactor;
	public float parallaxFactorX;
	public float maxY;
	private float startY;

	void Start(){
		startY = transform.localPosition.y;
	}
 
	public void Move(float distance) {
		Vector3 pos = transform.localPosition;
		pos.y = startY + distance * parallaxFactor;
		if (pos.y > maxY){
			pos.y = maxY;
		} else if (pos.y < startY) {
			pos.y = startY;
		}
		transform.localPosition = pos;
	}

	public void MoveX(float dx, float layerSize){
		Vector3 pos = transform.localPosition;
		pos.x += dx*parallaxFactorX;
		if(pos.x > -layerSize){
			transform.localPosition = pos;
		}else{
			// C# % keeps the sign, so with layerSize 20 a pos.x of -21 becomes -1.
			pos.x = pos.x%layerSize;
			transform.localPosition = pos;
		}
	}
}
