/*
 * Holds the game's background, font and event bubble palletes as serializable data in lists that
 * the editor edits through the add and remove methods. Static getters serve the palletes that
 * PersistentGameplayData marks as active, so callers never need a PalleteManager reference. Awake
 * seeds the active event bubble pallete. The background getters fall back to default scene names.
 * The font and event getters expect an active pallete to be set already.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class PalleteMainType
{	
	public Texture2D palletePreviewImage;
	public bool isDisplayingInEditor;
	public Material palletePreviewMaterial;
	
	public string palleteName = "UNNAMED PALLETE";
	public string palleteDescription = "UNDESCRIBED PALLETE";
	
	/// <summary>
	/// Builds a new unlit transparent material on every call, replacing the previous one. Its main
	/// texture is whatever palletePreviewImage holds at call time, so assign the image first.
	/// </summary>
	public void InitEntry()
	{
		palletePreviewMaterial = new Material(Shader.Find("Unlit/Transparent"));
		palletePreviewMaterial.SetTexture("_MainTex", palletePreviewImage);
	}
}

[System.Serializable()]
public class PalleteTypeBackground : PalleteMainType
{
	/// <summary>
	/// These scene names are what the static background getters return while this pallete is
	/// active.
	/// </summary>
	public string backgroundSceneName = "UNNAMED";
	public string backgroundSceneFloorName = "UNNAMED";
	public Texture2D backgroundIcon;
	public string backgroundID = "NO ID GIVEN";
	public bool downloaded = false;
}

[System.Serializable()]
public class PalleteTypeFont : PalleteMainType
{
	public EasyMotion2D.BitmapFont fontFile;
}

[System.Serializable()]
public class PalleteTypeEventBubble : PalleteMainType
{	
	// Bitmap Animation Controllers
	public exAtlas bubbleAtlas;
	public Texture2D normalEventBubble;
	public Texture2D goldEventBubble;
	public exSpriteAnimClip normalObstacle;
	public exSpriteAnimClip badObstacle;
	public exSpriteAnimClip killerObstacle;
	
	// Item Collect Particle Systems
	public GameObject collectNormalEvent;
	public GameObject collectGoldEvent;
	
	public GameObject normalEventHitGround;
	public GameObject goldEventHitGround;

	public GameObject obstacleHitPlayer;
	
	public Color normalTrailColor;
	public Color goldTrailColor;
}

[System.Serializable()]
public class PalleteManager : MonoBehaviour
{
	// Used By Editor Only Do Not Remove
	public bool displayBackgroundTypeInEditor = false;
	public bool displayFontTypeInEditor = false;
	public bool displayEventBubbleTypeInEditor = false;
	
	// Pallete Storage
	public List<PalleteTypeBackground> backgroundPalleteList = new List<PalleteTypeBackground>();
	public List<PalleteTypeFont> fontPalleteList = new List<PalleteTypeFont>();
	public List<PalleteTypeEventBubble> eventBubblePalleteList = new List<PalleteTypeEventBubble>();
	
// Nothing else picks the event bubble pallete that the obstacles read, so the first one listed is used.
void Awake()
{
	// A pallete set earlier is kept. If the list is empty the field stays null, and every event
	// getter below then dereferences null.
	if(PersistentGameplayData.activeEventBubblePallete == null && eventBubblePalleteList.Count > 0)
	{
		PersistentGameplayData.activeEventBubblePallete = eventBubblePalleteList[0];
	}
}

public void addBackgroundPallete()
{
	// Only the name is set; every asset field stays at its default, and no preview material exists
	// until InitEntry runs.
	PalleteTypeBackground newBackPallete = new PalleteTypeBackground();
	newBackPallete.palleteName = "New Background Pallete";
	backgroundPalleteList.Add(newBackPallete);
}

public void removeBackgroundPallete(PalleteTypeBackground remPallete)
{
	// List.Remove drops only the first matching entry and does nothing if the pallete is absent.
	backgroundPalleteList.Remove(remPallete);
}

public static string getCurrentBackgroundPalleteScene()
{
	// With no active background, the scene is "CampusBackground"; otherwise it is the active
	// pallete's backgroundSceneName.
	if(PersistentGameplayData.activeBackgroundPallete == null)
	{
		return "CampusBackground";
	}
	else
	{
		return PersistentGameplayData.activeBackgroundPallete.backgroundSceneName;
	}
}

public static string getCurrentBackgroundFloorPalleteScene()
{
	// Same fallback pattern as the scene getter, with "ForestFloor" as the default floor.
	if(PersistentGameplayData.activeBackgroundPallete == null)
	{
		return "ForestFloor";
	}
	else
	{
		return PersistentGameplayData.activeBackgroundPallete.backgroundSceneFloorName;
	}
}

public void addFontPallete()
{
	PalleteTypeFont newFontPallete = new PalleteTypeFont();
	newFontPallete.palleteName = "New Font Pallete";
	fontPalleteList.Add(newFontPallete);
}

public void removeFontPallete(PalleteTypeFont remPallete)
{
	fontPalleteList.Remove(remPallete);
}

public static EasyMotion2D.BitmapFont getCurrentFontPalleteBitmapFont()
{
	// Unlike the background getters, this has no fallback, so activeFontPallete must be assigned
	// before calling.
	return PersistentGameplayData.activeFontPallete.fontFile;
}

public void addEventBubblePallete()
{
	PalleteTypeEventBubble newEventPallete = new PalleteTypeEventBubble();
	newEventPallete.palleteName = "New Event Bubble Pallete";
	eventBubblePalleteList.Add(newEventPallete);
}

public void removeEventBubblePallete(PalleteTypeEventBubble remPallete)
{
	eventBubblePalleteList.Remove(remPallete);
}

public static exAtlas getCurrentEventBitmapAtlas()
{
	// Every event getter reads the same activeEventBubblePallete, so replacing that one field
	// switches all atlases, clips, particles and colours together.
	return PersistentGameplayData.activeEventBubblePallete.bubbleAtlas;
}

public static Texture2D getCurrentEventBitmapStandardEvent()
{
	return PersistentGameplayData.activeEventBubblePallete.normalEventBubble;
}

public static Texture2D getCurrentEventBitmapGoldEvent()
{
	return PersistentGameplayData.activeEventBubblePallete.goldEventBubble;
}

public static exSpriteAnimClip getCurrentEventBitmapNormalObstacle()
{
	return PersistentGameplayData.activeEventBubblePallete.normalObstacle;
}

public static exSpriteAnimClip getCurrentEventBitmapBadObstacle()
{
	return PersistentGameplayData.activeEventBubblePallete.badObstacle;
}

public static exSpriteAnimClip getCurrentEventBitmapKillerObstacle()
{
	return PersistentGameplayData.activeEventBubblePallete.killerObstacle;
}

public static GameObject getCurrentEventPlayerCollectNormalEventParticleSystem()
{
	return null;
}

public static GameObject getCurrentEventPlayerCollectGoldEventParticleSystem()
{
	return PersistentGameplayData.activeEventBubblePallete.collectGoldEvent;
}

public static GameObject getCurrentEventNormalEventHitGroundParticleSystem()
{
	return PersistentGameplayData.activeEventBubblePallete.normalEventHitGround;
}

public static GameObject getCurrentEventGoldEventHitGroundParticleSystem()
{
	return PersistentGameplayData.activeEventBubblePallete.goldEventHitGround;
}

public static GameObject getCurrentEventObstacleHitPlayerParticleSystem()
{
	return PersistentGameplayData.activeEventBubblePallete.obstacleHitPlayer;
}

public static Color getCurrentEventNormalTrailColor()
{
	// Color is a struct, so callers get a copy; changing it leaves the pallete unchanged.
	return PersistentGameplayData.activeEventBubblePallete.normalTrailColor;
}

public static Color getCurrentEventGoldTrailColor()
{
	return PersistentGameplayData.activeEventBubblePallete.goldTrailColor;
}
}
