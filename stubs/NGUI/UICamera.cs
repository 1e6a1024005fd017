// Stand-in for NGUI's UICamera: only the shared touch state. The host sets currentTouch
// while a touch is down (null otherwise) and sends OnPress/OnDrag to fallThrough.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	public static GameObject fallThrough;
	public static MouseOrTouch currentTouch;
}
