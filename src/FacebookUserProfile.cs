/*
 * Holds UI references for a profile window: labels and an image for the player's own name, score
 * and level. It also holds three-slot arrays of labels, textures and materials for friends.
 */
using UnityEngine;
using Prime31;

public class FacebookUserProfile : MonoBehaviour{
	
	public GameObject windowPanel;
	
	public UILabel myName;
	public UILabel myScore;
	public UILabel myLevel;
	public UITexture myImage;
	private bool gotScores = false;
	private bool triedGettingScores = false;
	
	public UILabel friendCount;
	
	public Texture2D emptySprite;
	
	private int lastCheckedFriendCount = 0;
	
	public UILabel[] friendDisplayName = new UILabel[3];
	public UILabel[] friendScore = new UILabel[3];
	public UILabel[] friendLevel = new UILabel[3];
	public UITexture[] friendImages = new UITexture[3];
	
	public Material[] friendMaterials = new Material[3];
	public Texture2D[] friendTextures = new Texture2D[3];
}
