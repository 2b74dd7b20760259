// Stand-in for NGUI's UILabel: keeps the text and colour that the game sets; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	// The label's text, kept as set (NGUI colour markup such as "[ffbf33]...[-]" included).
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
