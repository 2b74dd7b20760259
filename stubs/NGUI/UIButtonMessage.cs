// Stand-in for NGUI's UIButtonMessage: when its object gets the event named by `trigger` (a tap
// sends OnClick, as NGUI's camera does), it sends functionName to target (its own object when
// target is null). The message
// carries `arguments` (a string, as this game's copy of NGUI added) when it is not empty, and
// the button's own object otherwise, as NGUI does.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	// The event that fires the button; a tap (OnClick) is the only one the game uses.
	public enum Trigger
	{
		OnClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public string arguments = string.Empty;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		object value = string.IsNullOrEmpty(arguments) ? (object)gameObject : arguments;

		receiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
	}
}
