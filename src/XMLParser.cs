/*
 * At Start, a coroutine downloads the XML at VideoXMLURL, selects each body element under
 * message/catalog, and logs that element's promotion, song, order, main-page flag and image
 * attributes. Download errors and an empty result are only logged, and nothing is stored.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class XMLParser : MonoBehaviour {
	
	public string VideoXMLURL;

	// Use this for initialization
	void Start () {
		StartCoroutine(xmlParser_xmlTest());
	}
	
	IEnumerator xmlParser_xmlTest() {
		WWW wwwQuery = new WWW(VideoXMLURL);
		// Suspends until the download finishes, so error and text are final when read.
		yield return wwwQuery;

		if(wwwQuery.error == null) {
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, the downloaded text cannot make the parser fetch external DTDs or
			// entities.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(new StringReader(wwwQuery.text));
			XmlNodeList xmlContent = xmlDoc.SelectNodes("message/catalog/body");

			if(xmlContent.Count == 0) {
				Debug.Log("Song List Contains No Entries!");
			}
			else {
				Vector3 currEntryPosition = Vector3.zero;

				foreach(XmlNode xmlNode in xmlContent) {
					XmlElement xmlElement = xmlNode as XmlElement;
					if(xmlElement != null) {
						string promotionVersion = xmlElement.GetAttribute("PromotionVersion");
						string promotionID = xmlElement.GetAttribute("PromotionId");
						string songId = xmlElement.GetAttribute("SongId");
						string orderNumber = xmlElement.GetAttribute("Order");
						// The attribute must be an integer string: 0 gives false and any other
						// number true. A missing or non-numeric value makes Convert.ToInt32 throw,
						// which ends the coroutine.
						bool doesDisplayonMainPage = Convert.ToBoolean(Convert.ToInt32(xmlElement.GetAttribute("DisplayOnMainPage")));
						string imageURL = xmlElement.GetAttribute("HighResGraphicFileName");

						Debug.Log("Data: " + promotionVersion + " / " + promotionID + " / " + songId + " / " + orderNumber + " / " + doesDisplayonMainPage + " / " + imageURL);
					}
				}
			}
		}
		else {
			Debug.Log("Song List Load Error = " + wwwQuery.error);
		}
		
	}
}
