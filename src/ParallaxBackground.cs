using UnityEngine;
using System.Collections.Generic;
 
// this lets us run this script in the Editor
[ExecuteInEditMode()]
public class ParallaxBackground : MonoBehaviour {
 
	/// <summary>
	/// Drives all child ParallaxLayers: vertical offset from the camera height, horizontal scroll
	/// from the platform movement.
	/// </summary>
	private CameraFollow cameraFollow;
	private float minimumY;
	private List<ParallaxLayer> parallaxLayers = new List<ParallaxLayer>();

	private float layerSize;
	private Camera camera;
 
	void Start()
	{
		camera = Camera.main;
		cameraFollow  = camera.GetComponent<CameraFollow>();
		minimumY = cameraFollow.minXAndY.y;

		// Width of the first child sprite, used by every layer as the wrap length for horizontal
		// scrolling.
		layerSize = transform.GetComponentInChildren<SpriteRenderer>().bounds.size.x;

		SetLayers();
	}
 
	// collect the transforms with their ParallaxLayers (if any)
	void SetLayers()
	{
		parallaxLayers.Clear();
		
		// Only direct children carrying a ParallaxLayer take part; other children are ignored.
		for (int i = 0; i < transform.childCount; i++) {
			ParallaxLayer layer = transform.GetChild(i).GetComponent<ParallaxLayer>();
			
			if (layer != null){
				parallaxLayers.Add(layer);
			}
		}
	}
 
	// set each layer's position according to the camera Y position
	void FixedUpdate() {
		Vector3 cameraPosition = camera.transform.position;

		// Distance is measured from the camera's lowest allowed Y, so at the bottom of the range
		// every layer sits at its start height.
		MoveY(cameraPosition.y - minimumY);
	}
 
	void MoveY(float distance) {
		foreach (ParallaxLayer layer in parallaxLayers) {
			layer.Move(distance);
		}
	}

	public void MoveX(float dx){
		foreach (ParallaxLayer layer in parallaxLayers) {
			layer.MoveX(dx,layerSize);
		}
	
	}
}
