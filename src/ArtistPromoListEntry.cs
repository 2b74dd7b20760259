/*
 * Holds one promotion's data as a ScriptableObject. Init builds an unlit transparent material that
 * shows artistPromoImage, so it must run after that texture is set.
 */
using UnityEngine;

public class ArtistPromoListEntry : ScriptableObject
{
    public string promotionVersion;
    public string promotionID;
    public string songID;
    public int orderNumber;
    public bool doesDisplayOnMainMenu;
    public Texture2D artistPromoImage;
    public iconTypes activeIconType;
    public Material artistPromoMaterial;
    public string artistID;
    public string songName;
    public string promoImageURL;

    /// <summary>
    /// PromotionCatalog stores this as its int value.
    /// </summary>
    public enum iconTypes
    {
        Featuring,
        NumberOne
    }

    public void Init ()
    {
        artistPromoMaterial = new Material ( Shader.Find ( "Unlit/Transparent" ) );
        artistPromoMaterial.SetTexture ( "_MainTex", artistPromoImage );
    }
}
