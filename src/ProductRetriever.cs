/*
 * Holds a retrieval delay, a song ID list, a static billing-support flag and a static event for
 * unpurchaseable IDs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ProductRetriever : MonoBehaviour
{
    public float productRetrievalDelay = 2f;
    public List<string> songIDList = new List<string> ();

    public static bool googleBillingSupported = false;
    public static event Action<List<string>> foundUnpurchaseableIDs;
}
