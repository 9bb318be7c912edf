/*
 * On each contact with the player, stops camera shake; Message goes to the HUD only on the first
 * contact.
 */
using UnityEngine;

public class PlatformTriggerMessage : MonoBehaviour
{
	private bool Triggered;
	public string Message = string.Empty;
	
	void OnTriggerEnter2D(Collider2D coll) 
	{							
		if (coll.tag == "Player")
		{		
			CameraFollow.IsShaking = false;
			if (!Triggered)
			{
				Triggered = true;				
				Singleton<HUDManager>.Instance.ShowText(Message);
			}
		} 
	}
	
}
