/*
 * A test GUI that fills the asset bundle icon list from BundleManager and shows the first non-null
 * icon. Clicking that icon steps through the list in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class HandleAssetBundleTesting : MonoBehaviour
{
	Texture2D imageFromBundle;
	int count = 0;
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(4, 8, 150, 75), "Get File from Server or Cache"))
		{
			BundleManager instance = BundleManager.Instance;
			imageFromBundle = BundleManager.GetAllIconsInCurrentBundle().Find(icon => icon != null);
		}
		
		if(imageFromBundle != null)
		{
			if(GUI.Button(new Rect(215, 8, 150, 150), imageFromBundle))
			{
				List<Texture2D> thingList = BundleManager.GetAllIconsInCurrentBundle();
				imageFromBundle = thingList[count];
				
				// Wraps after the last index. With three icons, clicks show index 0, 1, 2, 0 and
				// so on.
				if(count >= thingList.Count - 1)
				{
					count = 0;
				}
				else
				{
					count++;
				}
			}
		}
	}
}
