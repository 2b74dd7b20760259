/*
 * Stores the monster varieties and free love items on a MonoBehaviour and resolves, clears and
 * pays for each monster's current need. A need is addressed by a text key on the variety, which
 * getNeedByIndex splits and routes through getNeedListForMood to one of five mood lists. A
 * reserved key instead maps to one shared placeholder need. Both purchase methods take 5 tokens
 * from PersistentGameplayData, raise loyalty up to a cap of 5, reset the need to the placeholder,
 * stamp today's date and save.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class MonsterLibrary : MonoBehaviour
{
    public bool isDisplayingFreeLoveItemListInEditor = false;
	public List<MonsterVariety> monsterVarietyList = new List<MonsterVariety>();
    public List<FreeLoveItem> freeLoveItemList = new List<FreeLoveItem>();

    public enum monsterStyles
    {
         purpleBlob, 
         blueBlob, 
         greenBlob, 
         redBlob,
         dinosaur,
         troll
    }

    public  enum moodTypes
    {
        Happy,
        Sad,
        Romantic,
        Wild,
        Angry,
        NoChange
    }
    /// <summary>
    /// One instance is shared by every variety whose need is cleared, so changing it changes what
    /// they all show; initLibrary renames it.
    /// </summary>
    public MonsterNeed noCurrentNeedObject = new MonsterNeed(); 
    public string noNeedAssignedString = "NONEED";

    public static event Action<string, string, string> guessingGameUpdated; 

    public string lastSongIDWantWasFrom = string.Empty;
    

    public void initLibrary()
    {
          noCurrentNeedObject.needTitle = "Nothing";
    }
    

 public void addNewMonsterVariety()
 {
    MonsterVariety newEntry = new MonsterVariety();
    newEntry.varietyName = "UNNAMED";
    // Starting from the sentinel lets getNeedByIndex return the placeholder instead of splitting a
    // missing key.
    newEntry.indexOfCurrentNeed = noNeedAssignedString;

    monsterVarietyList.Add(newEntry);
 }

 public void removeMonsterVarietyAtIndex(int index)
 {
    // The name is read before RemoveAt, while the entry still exists.
    Debug.LogWarning(monsterVarietyList[index].varietyName + " has been removed from the Monster Library.");
    monsterVarietyList.RemoveAt(index);
 }

 public int getMonsterVarietyCount()
 {
    return monsterVarietyList.Count;
 }

 public MonsterVariety getMonsterVarietyDataByEntryNum(int entryNum)
 {
    return monsterVarietyList[entryNum];
 }

 public MonsterNeed getNeedByIndex(string needIndex, MonsterVariety monVarObj)
 {
    MonsterNeed result = null;

    if(needIndex == noNeedAssignedString)
    {
        return noCurrentNeedObject;
    }

        // Example: the key "2 x 1" gives mood 2, which is Romantic, and position 1 in
        // loveNeedsForMonster. The second token is never read, and a non-numeric token makes
        // Convert throw.
        string[] needIndexSplit = needIndex.Split(' ');

        moodTypes moodType = (moodTypes)Convert.ToInt16(needIndexSplit[0]);
        int needListIndex = Convert.ToInt16(needIndexSplit[2]);

        List<MonsterNeed> needList = getNeedListForMood(monVarObj, moodType);
        result = needList[needListIndex];

    return result;
 }

 private List<MonsterNeed> getNeedListForMood(MonsterVariety monVarObj, moodTypes targetMood)
 {
     // NoChange matches no case, so it yields this empty list and any index into it is out of
     // range.
     List<MonsterNeed> result = new List<MonsterNeed>();
     switch(targetMood)
     {
         case MonsterLibrary.moodTypes.Happy: result = monVarObj.happyNeedsForMonster; break;
         case MonsterLibrary.moodTypes.Romantic: result = monVarObj.loveNeedsForMonster; break;
         case MonsterLibrary.moodTypes.Angry: result = monVarObj.angryNeedsForMonster; break;
         case MonsterLibrary.moodTypes.Wild: result = monVarObj.partyNeedsForMonster; break;
         case MonsterLibrary.moodTypes.Sad: result = monVarObj.sadNeedsForMonster; break;
     }

     return result;
 }
 


 public void purchaseNeedForMonster(MonsterVariety monVarObj)
 {
    PersistentGameplayData.playerTokenCount = PersistentGameplayData.playerTokenCount - 5;
    monVarObj.loyalty = monVarObj.loyalty + 1; 
     
     // Mood is only clamped into the range 1 to 4 here, not otherwise changed.
     if(monVarObj.moodValue > 4)
     {
        monVarObj.moodValue = 4;
     }
     if(monVarObj.moodValue < 1)
     {
        monVarObj.moodValue = 1;
     }

    // This adds to the earlier +1, so loyalty rises by 3 before the cap; starting from 3, it
    // reaches 6 and is clamped to 5.
    monVarObj.loyalty = monVarObj.loyalty + 2;
    if(monVarObj.loyalty > 5)
    {
        monVarObj.loyalty = 5;
    }

    monVarObj.indexOfCurrentNeed = noNeedAssignedString;
    monVarObj.currentNeed = noCurrentNeedObject;
    DateTime myDateTime = DateTime.Today;
    // ToShortDateString uses the current culture's short date pattern, so the stored text depends
    // on device settings.
    string sqlFormattedDate = myDateTime.ToShortDateString();

    monVarObj.lastDateMonsterSatisfied = sqlFormattedDate;
    PersistentGameplayData.saveMonsterDataToDevice();
 }

 public void purchaseFreeLoveItemForMonster(MonsterVariety monVarObj)
 {
    PersistentGameplayData.playerTokenCount = PersistentGameplayData.playerTokenCount - 5;
    monVarObj.loyalty = monVarObj.loyalty + 1;
    
    if(monVarObj.loyalty > 5)
    {
        monVarObj.loyalty = 5;
    }
    
    monVarObj.indexOfCurrentNeed = noNeedAssignedString;
    monVarObj.currentNeed = noCurrentNeedObject;
    DateTime myDateTime = DateTime.Today;
    string sqlFormattedDate = myDateTime.ToShortDateString();

    monVarObj.lastDateMonsterSatisfied = sqlFormattedDate;
    PersistentGameplayData.saveMonsterDataToDevice();
 }
}
