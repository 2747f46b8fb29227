// Stand-in for the NGUI widgets, which no registry serves: only the members that the game's scripts
// call.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	// NGUI's camera delivers a click as an OnClick message to the object under the touch.
	void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}
}

public class UICamera : MonoBehaviour
{
	// Set by whatever delivers touches.
	public static Vector2 lastTouchPosition;
}
