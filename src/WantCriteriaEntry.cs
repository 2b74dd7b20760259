/*
 * Serializable record of a song's name, IDs and file name with a list of icon names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class WantCriteriaEntry 
{
	public string songName;
	public string songID;
    public string premiumPackID;
	public string songFileName;
    public List<string> wantIconNames;
}
