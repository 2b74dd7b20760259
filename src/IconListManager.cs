/*
 * Keeps a list of icon names that can be replaced as a whole and searched by exact name.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconListManager : MonoBehaviour
{
	public List<string> iconList = new List<string>();

	public IconListManager ()
	{

	}

	/// <summary>
	/// Returns the name itself when it is present and an empty string otherwise, so it works as a
	/// membership test.
	/// </summary>
	public string GetIconDataByName(string iconName)
	{
		string icon = string.Empty;

		for(int i = 0; i < iconList.Count; i++)
		{
			if(iconList[i] == iconName)
			{
				icon = iconList[i];
				break;
			}

		}

		return icon;
	}

	public List<string> GetAllWantIcons()
	{
		// Returns the live list rather than a copy, so callers' changes alter it.
		return iconList;
	}

	public void UpdateIconList(List<string> iconDataList)
	{
		// An empty incoming list leaves the current list as it is instead of clearing it.
		if(iconDataList.Count > 0)
		{
			iconList.Clear();
			for(int i = 0; i < iconDataList.Count; i++)
			{
				iconList.Add(iconDataList[i]);
			}
		}
	}
}
