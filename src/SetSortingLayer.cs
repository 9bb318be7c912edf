/*
 * At start, applies the inspector sorting layer name to the particle system's renderer, or else to
 * the plain renderer.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {

	public string sortingLayerName;
	void Start () {
		if (this.particleSystem != null) {
			this.particleSystem.renderer.sortingLayerName = sortingLayerName;
		} else if (this.renderer != null) {
			this.renderer.sortingLayerName = sortingLayerName;
		}
	}
}
