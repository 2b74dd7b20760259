// Stand-in for ex2D's exLayerMng: the root layer that a camera carries; the game inserts layers
// under it and switches it off at game over. Draws nothing.
using UnityEngine;

public class exLayerMng : exLayer
{
}
