// Stand-in for NGUI's UISlicedSprite: a UISprite drawn as a nine-slice; here it only keeps the
// sprite's values like any UISprite.
using UnityEngine;

public class UISlicedSprite : UISprite
{
}
