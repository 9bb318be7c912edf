// Stand-in for the PlayHaven full-screen ad service: a request gets a new id and no content ever
// arrives, so none of the events fire.
using UnityEngine;

namespace PlayHaven
{
	public enum DismissType { PHPublisherContentUnitTriggeredDismiss, CloseButtonTriggeredDismiss }

	public class Error
	{
		public string description;
	}

	public delegate void DismissHandler(int requestId, DismissType dismissType);
	public delegate void ErrorHandler(int requestId, Error error);
	public delegate void ContentHandler(int requestId);

	public class PlayHavenManager : MonoBehaviour
	{
		public static PlayHavenManager Instance { get { return (PlayHavenManager)FindObjectOfType(typeof(PlayHavenManager)); } }

		public event DismissHandler OnDismissContent;
		public event ErrorHandler OnErrorContentRequest;
		public event ErrorHandler OnErrorOpenRequest;
		public event ContentHandler OnWillDisplayContent;

		int lastRequest;

		public int ContentRequest(string placement, bool showsOverlayImmediately)
		{
			Debug.Log("[ads] full-screen request " + placement);
			return ++lastRequest;
		}

		public void CancelRequest(int requestId) { }
	}
}
