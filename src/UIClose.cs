/*
 * Deactivates the assigned UI object when the button handler runs.
 */
using UnityEngine;

public class UIClose : MonoBehaviour {

	public GameObject UI;
	public void ButtonClicked () {
		NGUITools.SetActive(UI, false);
	}

}
