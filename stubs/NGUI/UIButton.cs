// Stand-in for NGUI's UIButton: runs its onClick delegates when the host sends it
// SendMessage("OnClick"), unless it is disabled (isEnabled false).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool buttonEnabled = true;
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { return buttonEnabled; }
		set { buttonEnabled = value; }
	}

	void OnClick()
	{
		if (!isEnabled)
			return;
		foreach (EventDelegate del in onClick.ToArray())
			del.Execute();
	}
}
