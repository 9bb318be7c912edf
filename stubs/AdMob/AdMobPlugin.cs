// Stand-in for the AdMob banner plug-in: no ad is fetched; showing and hiding the banner print.
using UnityEngine;

public enum AdSize { BANNER, IAB_BANNER }

public class AdMobPlugin : MonoBehaviour
{
	public AdSize size;

	public void Load() { }
	public void Show() { Debug.Log("[ads] banner " + size + " shown"); }
	public void Hide() { Debug.Log("[ads] banner hidden"); }
}
