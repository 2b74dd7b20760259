/*
 * Holds the serializable per-monster data that MonsterLibrary keeps in its list, plus the need and
 * free-love-item records it refers to. Each MonsterVariety carries editor foldout flags, display
 * assets, five mood-specific need lists and save-state fields such as ownership, loyalty, mood and
 * true-want tracking. Init is meant to run once that state is set: it derives the cooldown flag
 * and last-want name from the stored values and builds a fresh preview material whose texture is
 * picked by IQ score.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[System.Serializable]
public class MonsterVariety
{
   public bool isDisplayingInEditor = false; 
   public string id = "NULL";

   public bool isDisplayingHappyNeedListInEditor = false; 
   public bool isDisplayingLoveNeedListInEditor = false; 
   public bool isDisplayingPartyNeedListInEditor = false; 
   public bool isDisplayingSadNeedListInEditor = false; 
   public bool isDisplayingAngryNeedListInEditor = false; 

   public GameObject activeMonsterPrefab = null;
   /// <summary>
   /// Five name slots are allocated, but none are filled here, so unset entries stay null.
   /// </summary>
   public string[] monsterPhasePrefabNames = new string[5];
   public string purchaseScreenCatchPhrase;

   public MonsterLibrary.monsterStyles monsterStyle; 	               
   public string varietyName = null;
   public string description = string.Empty;
   public Texture2D previewImageSprite; 
   public Texture2D previewImageSpritePhase1; 
   public Texture2D previewImageSpritePhase2; 
   public Texture2D previewImageSpritePhase3; 
   public Texture2D previewImageSpritePhase4; 
   public Material previewMaterial; 

   	public List<MonsterNeed> happyNeedsForMonster = new List<MonsterNeed>();
   	public List<MonsterNeed> loveNeedsForMonster = new List<MonsterNeed>();
   	public List<MonsterNeed> partyNeedsForMonster = new List<MonsterNeed>();
   	public List<MonsterNeed> sadNeedsForMonster = new List<MonsterNeed>();
   	public List<MonsterNeed> angryNeedsForMonster = new List<MonsterNeed>();


   public Color missEventColor = new Color();

   public int tokenCost;

   public bool owned = false;
   public bool downloaded = false;
   public int monsterIQScore = 0;
   public int loyalty;
   public int moodValue;
   public int starCount;

   public MonsterLibrary.moodTypes currentMood = MonsterLibrary.moodTypes.Happy;
   public MonsterNeed currentNeed = null;
   public string lastDateMonsterSatisfied = null;
   /// <summary>
   /// Holds either MonsterLibrary's no-need sentinel or a space-separated key. getNeedByIndex reads
   /// the first token as a mood number and the third token as a list position.
   /// </summary>
   public string indexOfCurrentNeed = null;
   

   public string currentTrueWantIconName;
   public string lastTrueWantName;
   public string currentTrueWantSongID;
   public string dayWantSelected;
   public bool trueWantIsCoolingDown = false;
   public DateTime dayCollectedTrueWant;

   public void Init()
   {
    // The whole date is compared, so only a collection made today counts as cooling down.
    if(dayCollectedTrueWant.Date != DateTime.Now.Date)
    {
      trueWantIsCoolingDown = false;
    }
    else
    {
      trueWantIsCoolingDown = true;
    }

    // A null icon name is recorded as the literal text NULL rather than left null.
    if(currentTrueWantIconName != null)
    {
      lastTrueWantName = currentTrueWantIconName;
    }
    else
    {
      lastTrueWantName = "NULL";
    }

     // Each call builds a new material and replaces whatever previewMaterial held.
     previewMaterial = new Material(Shader.Find("Unlit/Transparent"));

     // IQ picks the stage image. Below 1 uses the base sprite, 1 to 3 use the matching phase, and
     // 4 and above use phase 4. For example, a score of 2 shows previewImageSpritePhase2.
     if(monsterIQScore < 1)
     {
         previewMaterial.SetTexture("_MainTex", previewImageSprite);
     }
     else if(monsterIQScore == 1)
     {
         previewMaterial.SetTexture("_MainTex", previewImageSpritePhase1);
     }
     else if(monsterIQScore == 2)
     {
         previewMaterial.SetTexture("_MainTex", previewImageSpritePhase2);
     }
     else if(monsterIQScore == 3)
     {
         previewMaterial.SetTexture("_MainTex", previewImageSpritePhase3);
     }
     else if(monsterIQScore >= 4)
     {
         previewMaterial.SetTexture("_MainTex", previewImageSpritePhase4);
     }
   } 
}

[System.Serializable]
public class MonsterNeed
{
    public bool needOpenInEditor = false;
    public string needTitle = "NEW NEED";
    public string needDescription = "NEW NEED";
    public float needWeight = 0.1f;
    public int magnitude = 1;
}


[System.Serializable]
public class FreeLoveItem
{
    public string itemTitle = "NEW FREE LOVE ITEM";
    
}
