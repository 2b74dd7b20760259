/*
 * Keeps a single VersionControl and, at start, compares the version in its three string fields
 * with the one saved under the App Version preference. When any part is newer, the new version is
 * saved, high scores are capped and asset bundle files are removed, and a move up from major 1
 * also deletes XML files and sets purchase and token preferences. UpdateOperationsComplete becomes
 * true after the check.
 */
using UnityEngine;
using System.Collections;

public class VersionControl : MonoBehaviour
{
	public string MajorVersion = "2";
	public string MinorVersion = "1";
	public string RevisionNumber = "17";
	
	public static bool UpdateOperationsComplete = false;
	
	private static VersionControl instance = null;
	
	public static VersionControl Instance{
        get
		{
			// A missing instance is looked up in the scene and otherwise created; AddComponent
			// runs Awake, which also assigns instance.
			if (instance == null)
			{
	            instance = (VersionControl) FindObjectOfType(typeof(VersionControl));
	         
	             if (instance == null)
	             {
	                 GameObject controller = new GameObject("VersionControl Singleton");
	                 instance = controller.AddComponent<VersionControl>();
	             }
	        }
			
			// Logs the version on every access, not only on creation.
			Debug.Log("Version " + instance.MajorVersion + "." + instance.MinorVersion + "." + instance.RevisionNumber);
			
	        return instance;
	    }
	}
	
	void Awake()
	{
	  instance = this;
	}
	
	void Start()
	{
		StartCoroutine(CheckIfAppWasUpdated());
	}
		
	public IEnumerator CheckIfAppWasUpdated()
	{
        //Default to Lefty
        PersistentGameplayData.playScreenLefty = true;
		
		// The stored value must hold three dash-separated integers; otherwise indexing or
		// Convert.ToInt32 throws and UpdateOperationsComplete stays false.
		string lastStoredVersion = PlayerPrefs.GetString("App Version", "2-0-2");
		
		string[] splitStoredVersion = lastStoredVersion.Split('-');
		string storedMajor = splitStoredVersion[0];
		string storedMinor = splitStoredVersion[1];
		string storedRevision = splitStoredVersion[2];
		
		bool appWASUpdated = false, majorUpdate = false, minorUpdate = false, revisionUpdate = false;
		
		// Parts are compared separately, not as one number: stored 2-0-5 against 2-1-3 counts as a
		// minor update, and stored 2-3-0 against 2-1-5 as a revision update.
		if(System.Convert.ToInt32(instance.MajorVersion) > System.Convert.ToInt32(storedMajor))
		{
			Debug.Log("Major Version number changed. Performing App Update cleanup protocols");
			appWASUpdated = true;
			majorUpdate = true;
		}
		
		if(System.Convert.ToInt32(instance.MinorVersion) > System.Convert.ToInt32(storedMinor))
		{
			Debug.Log("Minor Version number changed. Performing App Update cleanup protocols");
			appWASUpdated = true;
			minorUpdate = true;
		}
		
		if(System.Convert.ToInt32(instance.RevisionNumber) > System.Convert.ToInt32(storedRevision))
		{
			Debug.Log("Revision Version number changed. Performing App Update cleanup protocols");
			appWASUpdated = true;
			revisionUpdate = true;
		}
		
		if(appWASUpdated)
		{
			PlayerPrefs.SetString("App Version", instance.MajorVersion + "-" + instance.MinorVersion + "-" + instance.RevisionNumber);

            if (majorUpdate || minorUpdate || revisionUpdate)
            {
                for (int i = 0; i < 50; i++)
                {
                    // Levels 0 to 49 with a high score above 100000 are lowered to 50000; lower
                    // scores are kept.
                    if (PlayerPrefs.GetInt("Level-" + i + "-HighScore-", 0) > 100000)
                    {
                        PlayerPrefs.SetInt("Level-" + i + "-HighScore-", 50000);
                    }
                }

                DeleteLegacyFiles();
            }
            
			if(revisionUpdate && !minorUpdate && !majorUpdate)
			{
			}
			
			if(majorUpdate)
			{
                if (System.Convert.ToInt32(storedMajor) == 1 && System.Convert.ToInt32(instance.MajorVersion) >= 2)
                {
                    string path = BundleManager.GetiPhoneDocumentsPath();
                    string[] bundles = System.IO.Directory.GetFiles(path, "*.assetbundle");

                    foreach( string file in bundles ) 
                    {
                        Debug.LogError("DELETING FILE: " + file);
                        System.IO.File.Delete(file);
                    }

                    string[] xmlFiles = System.IO.Directory.GetFiles(path, "*.xml");

                    foreach (string file in xmlFiles) 
                    {
                        Debug.LogError("DELETING FILE: " + file);
                        System.IO.File.Delete(file);
                    }

                    PlayerPrefs.SetString("Blob Purchased", "true");
                    PlayerPrefs.SetString("BOUGHT FIRST MONSTER", "true");

                    // -2222 marks a missing key, so any saved token count is kept and only an
                    // absent one becomes 0.
                    if( PlayerPrefs.GetInt("Player Tokens", -2222) == -2222 )
                    {
                        PlayerPrefs.SetInt("Player Tokens", 0);
                    }
                }

                // Runs for every major update, not only one from major 1.
                Caching.CleanCache();
            }
		}
		else if(!bool.Parse(PlayerPrefs.GetString("LoggedInstall", "false")))
		{
			// LoggedInstall is only written on runs without an update, and its stored value must
			// parse as a bool.
			PlayerPrefs.SetString("LoggedInstall", "true");
		}
		
        UpdateOperationsComplete = true;

        yield return new WaitForEndOfFrame();
	}

    private void DeleteLegacyFiles()
    {
        string folderName = BundleManager.GetiPhoneDocumentsPath();
        string[] bundles = System.IO.Directory.GetFiles(folderName, "*.assetbundle");

        foreach (string file in bundles)
        {
            Debug.LogError("DELETING FILE: " + file);
            System.IO.File.Delete(file);
        }
    }
}
