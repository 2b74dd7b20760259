/*
 * Builds one shared texture atlas from the icons in the current bundle and maps single icons onto
 * quad meshes from it. SetupIconSpritesForSong creates a fresh songIconAtlas, packs the bundle
 * icons into its texture, stores the lookup names next to the packed rects, and hands the texture
 * to MusicEventHandler. It then broadcasts the atlas material to subscribers of
 * populateAtlasMaterialOnIcons. assignIconTextureToObject reads the arrays that this rebuild
 * fills, so it must run only after SetupIconSpritesForSong has completed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class songIconAtlas
{
	/// <summary>
	/// imageLocations and imageLookupNames are parallel: index i of each describes the same icon.
	/// </summary>
	public Rect[] imageLocations;
	public string[] imageLookupNames;
	public Material atlasMaterial;
	public Texture2D atlasImage;
	
	public void assignIconTextureToObject(MeshFilter rectFilter, string targetIcon)
	{
		// If no name matches, lookupLocation stays 0, so the first packed icon is shown.
		int lookupLocation = 0;
		for(int i = 0; i < imageLookupNames.Length; i ++)
		{
			if(imageLookupNames[i] == targetIcon)
			{
				lookupLocation = i;
				break;
			}
		}
		// PackTextures returns rects in normalised 0..1 texture coordinates, so they can be used
		// directly as UVs.
		Rect imageLocationInAtlas = imageLocations[lookupLocation];
		// Reading MeshFilter.mesh gives this filter its own mesh instance, so other objects that
		// share the original mesh keep their UVs.
		Mesh rectMesh = rectFilter.mesh;
		Vector2[] uv = new Vector2[4];
		uv[0] = new Vector2(imageLocationInAtlas.xMin, imageLocationInAtlas.yMin);
		uv[1] = new Vector2(imageLocationInAtlas.xMax, imageLocationInAtlas.yMin);
		// Vertex 2 gets the rect's top-left corner and vertex 3 its top-right, so the mesh must be
		// a four-vertex quad with its vertices in that order.
		uv[3] = new Vector2(imageLocationInAtlas.xMax, imageLocationInAtlas.yMax);
		uv[2] = new Vector2(imageLocationInAtlas.xMin, imageLocationInAtlas.yMax);
		rectMesh.uv = uv;
	}
}

public static class DynamicAtlasGenerator
{
	/// <summary>
	/// Holds the most recent atlas; each rebuild replaces it.
	/// </summary>
	public static songIconAtlas targetAtlas;

	public delegate void iconAtlasGenerated(Material iconAtlasMaterial);
	/// <summary>
	/// Subscribers receive the new atlas material once packing has finished.
	/// </summary>
	public static event iconAtlasGenerated populateAtlasMaterialOnIcons;
	
	/// <summary>
	/// Rebuilds the atlas from every icon in the current bundle and replaces targetAtlas, whose
	/// texture and material are destroyed; songData is never read.
	/// </summary>
	public static songIconAtlas SetupIconSpritesForSong (SongData songData)
	{
		Debug.Log ("first atlas debug");
		// The previous atlas texture and material are destroyed before being replaced, so only one
		// atlas is held in memory at a time.
		if(targetAtlas != null)
		{
			UnityEngine.Object.Destroy(targetAtlas.atlasImage);
			UnityEngine.Object.Destroy(targetAtlas.atlasMaterial);
		}
		targetAtlas = new songIconAtlas();
		Debug.Log ("second atlas debug");
		targetAtlas.atlasImage = new Texture2D(1024,1024,TextureFormat.RGBA32,false);
		targetAtlas.atlasImage.name = "Song Sprite Atlas Image";
		Debug.Log ("third atlas debug");
		targetAtlas.atlasMaterial = new Material(Shader.Find ("ex2D/Alpha Blended"));
		targetAtlas.atlasMaterial.name = "Song Sprite Atlas Material";
		// The texture is bound before packing; PackTextures then writes into this same texture
		// object, so the material shows the packed result.
		targetAtlas.atlasMaterial.SetTexture("_MainTex", targetAtlas.atlasImage);
		Debug.Log ("fourth atlas debug");

		Debug.Log ("fifth atlas debug");

		List<Texture2D> iconList = BundleManager.GetAllIconsInCurrentBundle();
		Debug.LogWarning("BUILDING ATLAS FROM BUNDLE ICONS.");
		// Names are copied in the same order as the textures, and PackTextures returns its rects
		// in input order, which keeps the two arrays aligned.
		string[] tempIconLookupNames = new string[iconList.Count];
		Texture2D[] tempIcons = new Texture2D[iconList.Count];
		for(int i = 0; i < iconList.Count; i ++)
		{
			Debug.Log("Adding " + iconList[i].name + " to the song icon atlas.");
			tempIcons[i] = iconList[i];
			tempIconLookupNames[i] = iconList[i].name;
		}

		Debug.Log ("sixth atlas debug");
		targetAtlas.imageLookupNames = tempIconLookupNames;
		// Padding is 0 and the maximum size is 1024; passing true makes the texture unreadable
		// from the CPU after packing.
		targetAtlas.imageLocations = targetAtlas.atlasImage.PackTextures(tempIcons, 0, 1024, true);
		Debug.Log ("seventh atlas debug");

		// Throws if no object named EventHandler with a MusicEventHandler exists in the scene.
		GameObject.Find("EventHandler").GetComponent<MusicEventHandler>().iconAtlasImage = targetAtlas.atlasImage;
		Debug.Log ("eighth atlas debug");

		if(populateAtlasMaterialOnIcons != null)
			populateAtlasMaterialOnIcons(targetAtlas.atlasMaterial);

		return targetAtlas;


	}

	public static void unloadIconsFromScene()
	{
	}
}
