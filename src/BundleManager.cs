using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Loads a song's asset bundle (Bundles/[song file name].unity3d under SongLibrary.SERVER_URL), from the
/// cache when it has the same version, and hands on what it holds: the song's clip and its icons. A
/// monster's prefab is loaded by the name of its current phase.
/// </summary>
public class BundleManager : MonoBehaviour {
	
	private static BundleManager instance;
	private static AssetBundle currentBundle;
	
	public int bundleVersion = 1;
	public AudioClip bundleSongFile;
	
	public static BundleManager Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType(typeof(BundleManager)) as BundleManager;
			}
			if(instance == null) {
				GameObject managerObj = new GameObject("BundleManager");
				DontDestroyOnLoad(managerObj);
				instance = managerObj.AddComponent<BundleManager>();
			}
			return instance;
		}
	}
	
	public IEnumerator DownloadOrCache(string songFileName, UILabel status) {
		string url = SongLibrary.SERVER_URL + "Bundles/" + songFileName + ".unity3d";
		Debug.Log("Loading bundle from: " + url);
		
		WWW bundleQuery = WWW.LoadFromCacheOrDownload(url, bundleVersion);
		while(!bundleQuery.isDone) {
			status.text = "Loading song " + Mathf.RoundToInt(bundleQuery.progress * 100) + "%";
			yield return null;
		}
		
		if(bundleQuery.error != null) {
			Debug.LogError("Bundle " + songFileName + " could not be loaded: " + bundleQuery.error);
			status.text = "Song could not be loaded";
			yield break;
		}
		
		if(currentBundle != null) {
			currentBundle.Unload(false);
		}
		currentBundle = bundleQuery.assetBundle;
		bundleSongFile = currentBundle.Load(songFileName, typeof(AudioClip)) as AudioClip;
		status.text = "Song loaded";
	}
	
	public static List<Texture2D> GetAllIconsInCurrentBundle() {
		List<Texture2D> icons = new List<Texture2D>();
		if(currentBundle != null) {
			foreach(Object icon in currentBundle.LoadAll(typeof(Texture2D))) {
				icons.Add(icon as Texture2D);
			}
		}
		return icons;
	}
	
	// The phase follows the monster's IQ as its preview does: 0 below 1, then 1 to 3, and 4 from 4 up.
	public IEnumerator GetMonsterData(MonsterVariety variety) {
		string prefabName = variety.monsterPhasePrefabNames[Mathf.Clamp(variety.monsterIQScore, 0, 4)];
		if(string.IsNullOrEmpty(prefabName)) {
			prefabName = variety.monsterPhasePrefabNames[0];
		}
		variety.activeMonsterPrefab = Resources.Load(prefabName) as GameObject;
		if(variety.activeMonsterPrefab == null) {
			Debug.LogError("Monster prefab " + prefabName + " could not be loaded.");
		}
		yield break;
	}
	
	public static string GetiPhoneDocumentsPath() {
		Directory.CreateDirectory(Application.persistentDataPath);
		return Application.persistentDataPath;
	}
}
