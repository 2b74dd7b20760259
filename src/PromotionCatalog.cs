/*
 * Keeps the promotion list in a static list and mirrors each entry into PlayerPrefs under keys of
 * the form "PromoEntry-<songID>-<field>". GetVersion and SetVersion read and write the catalog's
 * version string. UpdateCatalogue replaces both the stored entries and the in-memory list with
 * copies of the ones passed in.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromotionCatalog : MonoBehaviour
{
    /// <summary>
    /// This cache is refreshed from PlayerPrefs on each GetVersion call. SetVersion writes only to
    /// PlayerPrefs, so the cache lags until the next GetVersion.
    /// </summary>
    private static string catalogueVersion = "0";
    public static List<ArtistPromoListEntry> promotions = new List<ArtistPromoListEntry> ();

    public static string GetVersion ()
    {
        // The current serial number
        catalogueVersion = PlayerPrefs.GetString ( "Promotion Catalog Version", "0" );

        // Return it
        return catalogueVersion;
    }

    public static void SetVersion ( string newVersionNumber )
    {
        PlayerPrefs.SetString ( "Promotion Catalog Version", newVersionNumber );
    }

    public static void UpdateCatalogue ( List<ArtistPromoListEntry> newPromotions )
    {
        // Delete any data that exists
        foreach ( ArtistPromoListEntry entry in promotions )
        {
            // Only entries in the in-memory list have their keys removed; stored entries not in
            // that list are left as they are.
            PlayerPrefs.DeleteKey ( "PromoEntry-" + entry.songID + "-promotionID" );
            PlayerPrefs.DeleteKey ( "PromoEntry-" + entry.songID + "-doesDisplayOnMainMenu" );
            PlayerPrefs.DeleteKey ( "PromoEntry-" + entry.songID + "-activeIconType" );
            PlayerPrefs.DeleteKey ( "PromoEntry-" + entry.songID + "-artistName" );
            PlayerPrefs.DeleteKey ( "PromoEntry-" + entry.songID + "-songName" );
            PlayerPrefs.DeleteKey ( "PromoEntry-" + entry.songID + "-promoImageURL" );
        }

        // Drop anything in the current list
        promotions.Clear ();

        // List of song IDs that we'll save for quick recall
        string songIDListData = string.Empty;

        // Loop through and save what is new
        foreach ( ArtistPromoListEntry newPromotion in newPromotions )
        {
            // Add a little delineator in songIDListData
            songIDListData += "-";

            // Add it to preferences
            PlayerPrefs.SetString ( "PromoEntry-" + newPromotion.songID + "-promotionID", newPromotion.promotionID );
            PlayerPrefs.SetString ( "PromoEntry-" + newPromotion.songID + "-orderNumber", newPromotion.orderNumber.ToString () );
            PlayerPrefs.SetString ( "PromoEntry-" + newPromotion.songID + "-doesDisplayOnMainMenu", newPromotion.doesDisplayOnMainMenu.ToString () );
            // The icon type is stored as its enum int, and the artist ID goes under the
            // "-artistName" key.
            PlayerPrefs.SetInt ( "PromoEntry-" + newPromotion.songID + "-activeIconType", (int) newPromotion.activeIconType );
            PlayerPrefs.SetString ( "PromoEntry-" + newPromotion.songID + "-artistName", newPromotion.artistID );
            PlayerPrefs.SetString ( "PromoEntry-" + newPromotion.songID + "-songName", newPromotion.songName );
            PlayerPrefs.SetString ( "PromoEntry-" + newPromotion.songID + "-promoImageURL", newPromotion.promoImageURL );

            // Add it to our promotional list
            ArtistPromoListEntry tempPromo = (ArtistPromoListEntry) ScriptableObject.CreateInstance ( typeof ( ArtistPromoListEntry ) );
            // Each entry is copied into a new instance so the list does not hold the caller's
            // objects. The texture and material fields still point at the same objects.
            tempPromo.activeIconType = newPromotion.activeIconType;
            tempPromo.artistID = newPromotion.artistID;
            tempPromo.artistPromoImage = newPromotion.artistPromoImage;
            tempPromo.artistPromoMaterial = newPromotion.artistPromoMaterial;
            tempPromo.doesDisplayOnMainMenu = newPromotion.doesDisplayOnMainMenu;
            tempPromo.orderNumber = newPromotion.orderNumber;
            tempPromo.promoImageURL = newPromotion.promoImageURL;
            tempPromo.promotionID = newPromotion.promotionID;
            tempPromo.promotionVersion = newPromotion.promotionVersion;
            tempPromo.songID = newPromotion.songID;
            tempPromo.songName = newPromotion.songName;

            promotions.Add ( tempPromo );

            // The ID list puts a hyphen before each ID, so IDs "a" and "b" give "-a-b". An empty
            // input stores an empty string.
            songIDListData += newPromotion.songID;
        }

        PlayerPrefs.SetString ( "SongID List", songIDListData );
    }
}
