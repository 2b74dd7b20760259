/*
 * Loads the song catalog XML from the app's packaged assets and holds it in memory as lists of
 * artists, songs, genres and bundle packs that other code queries through lookup methods and
 * comparers. LoadCatalog is a coroutine that merges each catalog into the existing lists: artists
 * and albums are updated by id, songs by lowercased songID, and new songs are also filed into
 * GenreTable and their artist's song list. GetSongEventData separately fetches one song's timed
 * events into loadedSongEvents. Each frame, Update sends queued metrics when they are ready and
 * the network is reachable.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Text;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using System.IO;
using System.Globalization;

#region Singleton
// Lets Start and Update run in the editor as well as in play mode, which LoadCatalogFromEditor
// relies on to start its coroutine outside play.
[ExecuteInEditMode]
#endregion
public class SongLibrary : MonoBehaviour 
{
    #region Events and Delegates

    public static event Action UpdatedSuccessfully;

    #endregion Events and Delegates


    #region Classes
    /// <summary>
    /// One album of an artist, filled from an album child element of an artist entry; looked up by
    /// id through GetAlbumArt and GetAlbumArtBundleID.
    /// </summary>
    [System.Serializable]
	public class AlbumInfo
	{
		public string id;
		public string artBundleID;
		public string albumArtFilename;
	}
	/// <summary>
	/// Groups songs by their exact genre string; entries are created on demand by AddSongToGenre.
	/// </summary>
	[System.Serializable]
	public class GenreSongList
	{
		public string name;
		public List<SongInfo> songs;
	}
	/// <summary>
	/// Artist record merged from ARTISTLIST entries; songs is filled by AddSongToArtist as new
	/// songs are loaded, and albums is created lazily when the first album element is read.
	/// </summary>
	[System.Serializable]
	public class ArtistData
	{
        public string artistName;
        public string id;
        public string facebookURL;
        public string bitlyShareLink;
        public string twitterName;
        public string merchandiseLink;
        public List<AlbumInfo> albums;
        public List<SongInfo> songs;
	}
	/// <summary>
	/// One catalog song; songID is stored lowercased, so every lookup against it must use a
	/// lowercase ID.
	/// </summary>
	[System.Serializable]
	public class SongInfo
	{
		public string songID;
		public string displayName;
		public string artistID;
		public string albumID;
		public string sortBy;
		public string songLength;
		public string iTunesURL;
		public string mood;
		public string genre;
		public string mp3Filename;
		public string promoArtFilename;
		public bool isPremium;
		public string premiumPackID;
		public string shareLink;
		public string credits;
        public string purchaseDate;
        public bool facebookSongOnly;
        public bool hideFromCatalog;
        public string iTunesSongTitle;
        public string iTunesArtistName;
	}
	[System.Serializable]
	public class Featured
	{
		public string artistID;
		public string imageName;
	}
    /// <summary>
    /// Rebuilt at the end of each successful LoadCatalog from the bundlePackID values found on
    /// songs.
    /// </summary>
    [System.Serializable]
    public class SongBundleData
    {
        public string bundlePackID;  //bundle ID
        public List<string> songIDsInPack; //songs IDs to included in the bundle
    }
	#endregion
	#region Vars
	/// <summary>
	/// Highest catalog version attribute seen so far across all loads.
	/// </summary>
	public int version = 0;
    public List<SongBundleData> bundlePacks = new List<SongBundleData>();
	public List<string> StarterSongs = new List<string>();
	public List<ArtistData> Artists = new List<ArtistData>(); 
	public List<SongInfo> Songs = new List<SongInfo>();
	public List<GenreSongList> GenreTable = new List<GenreSongList>();
	public List<string> MostPopularSongIDs = new List<string>();
	public List<string> NewReleaseSongIDs = new List<string>();
	public List<Featured> FeaturedList = new List<Featured>();
	List<SongEvents> loadedSongEvents = new List<SongEvents>();
    #region fb things
    //catalog things
    private bool processingFacebookArtistSelection;
    private bool loadedCatalog;
    #endregion fb things
    private bool gettingSongEvents;
	#endregion
    #region Properties
    /// <summary>
    /// Points at the SHIPPEDCALRAVAN folder inside the application's packaged assets, using the
    /// jar:file scheme so WWW can read files from inside the archive.
    /// </summary>
    public static string SERVER_URL
    {
        get
        {
            return "jar:file://" + Application.dataPath + "!/assets/" + "SHIPPEDCALRAVAN/";
        }

    }
    #endregion Properties
    #region Awake & Start

	void Start ()
    {
        // Stored metrics are restored once at startup so Update can send them later.
        Metrics.RetrieveStoredMetrics();
	}
    #endregion

    #region Private Methods

    private void Update()
    {
        // Checked every frame; the isSending guard stops a second send coroutine from starting
        // while one is still running.
        if (Metrics.IsReadyToSend() && !Metrics.isSending && Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(Metrics.SendMetrics(Metrics.GetMetricsAsString()));
        }
	}

    #endregion Private Methods



    #region Public Methods
    /// <summary>
    /// Returns the literal text "NULL" when the artist has no album with this id; the first
    /// matching album wins.
    /// </summary>
    public string GetAlbumArt(string artistID, string albumID)
	{
		string albumArt="NULL";
		// Get artist
		var AD = GetArtist(artistID);
		// Which album of the artist?
		for(int i=0; i<AD.albums.Count; i++)
		{
			if(AD.albums[i].id == albumID)
			{
				albumArt = AD.albums[i].albumArtFilename;
				break;
			}
		}
		return albumArt;
	}
	/// <summary>
	/// Same lookup as GetAlbumArt, returning the album's art bundle id, or "NULL" when no album
	/// matches.
	/// </summary>
	public string GetAlbumArtBundleID(string artistID, string albumID)
	{
		string albumArtBundleID="NULL";
		// Get artist
		ArtistData AD = GetArtist(artistID);
		// Which album of the artist?
		for(int i=0; i<AD.albums.Count; i++)
		{
			if(AD.albums[i].id == albumID)
			{
				albumArtBundleID = AD.albums[i].artBundleID;
				break;
			}
		}
		return albumArtBundleID;
	}

    /// <summary>
    /// Linear search over Artists for an exact, case-sensitive id match; returns the first match,
    /// or null when none is found.
    /// </summary>
    public ArtistData GetArtist(string artistID)
    {
        ArtistData ad = new ArtistData();

        bool artistFound = false;
        for (int i = 0; i < this.Artists.Count; i++)
        {
            if (Artists[i].id == artistID)
            {
                artistFound = true;
                ad = Artists[i];
                break;
            }
        }

        if (artistFound)
        {
            return ad;
        }
        else
        {
            return null;
        }
    }

	/// <summary>
	/// Exact string match against MostPopularSongIDs, so the ID must have the same case as the
	/// stored entry.
	/// </summary>
	public bool IsSongPopular(string songID)
	{
		bool songIsPopular = false;
		
		for(int i=0; i<MostPopularSongIDs.Count; i++)
		{
			if(MostPopularSongIDs[i] == songID)
			{
				songIsPopular=true;
				break;
			}
		}
		
		return songIsPopular;
	}
	/// <summary>
	/// Exact string match against NewReleaseSongIDs, with the same case rule as IsSongPopular.
	/// </summary>
	public bool IsNewRelease(string songID)
	{
		bool songIsNew = false;
		
		for(int i=0; i<NewReleaseSongIDs.Count; i++)
		{
			if(NewReleaseSongIDs[i] == songID)
			{
				songIsNew=true;
				break;
			}
		}
		
		return songIsNew;
	}
	/// <summary>
	/// Appends the song to the GenreTable entry whose name equals its genre exactly, creating that
	/// entry with a one-song list on first use; calling it twice for one song lists the song twice.
	/// </summary>
	public void AddSongToGenre(SongInfo thisSongInfo)
	{
		// Does the genre exist already? If not, add it
		bool genreFound = false;
		int GenreTableEntry=0;
		for(int i=0; i<GenreTable.Count; i++)
		{
			if(GenreTable[i].name == thisSongInfo.genre)
			{
				genreFound=true;
				GenreTableEntry=i;
				break;
			}
		}
		
		if(!genreFound)
		{
			GenreSongList GSL = new GenreSongList();
			GSL.name = thisSongInfo.genre;
			GSL.songs = new List<SongInfo>();
			GSL.songs.Add(thisSongInfo);
			GenreTable.Add(GSL);
		}
		else
		{
			GenreTable[GenreTableEntry].songs.Add(thisSongInfo);
		}
	}

    /// <summary>
    /// Appends the song to the songs list of the artist whose id matches, creating the list if it
    /// is null. When no artist matches, it only logs an error and the song stays off every artist's
    /// list.
    /// </summary>
    public void AddSongToArtist(SongInfo thisSongInfo)
    {
        bool artistFound = false;

        int artistIndex = 0;

        // Get Artist data
        for (int i = 0; i < this.Artists.Count; i++)
        {
            if (Artists[i].id == thisSongInfo.artistID)
            {
                artistFound = true;
                artistIndex = i;
                break;
            }
        }

        if (artistFound)
        {
            // add the song to the data
            if (this.Artists[artistIndex].songs == null)
            {
                this.Artists[artistIndex].songs = new List<SongInfo>();
            }

            Artists[artistIndex].songs.Add(thisSongInfo);
        }
        else
        {
            Debug.LogError("ARTIST NOT FOUND: Could not find artist with ID of " + thisSongInfo.artistID + " when trying to Add " + thisSongInfo.songID + " to the artist's song list.");
        }
    }

    /// <summary>
    /// Finds the first song with this exact songID, then resolves its artist through GetArtist.
    /// Loaded IDs are lowercased, so passing "ABC" finds nothing when the song is stored as "abc";
    /// returns null when either the song or its artist is missing.
    /// </summary>
    public ArtistData GetArtistBySongID(string SongID)
    {
        ArtistData thisArtistData = null;

        for (int j = 0; j < Songs.Count; j++)
        {
            if (Songs[j].songID == SongID)
            {
                thisArtistData = GetArtist(Songs[j].artistID);
                break;
            }
        }


        return thisArtistData;
    }
	#region LoadCatalog

    /// <summary>
    /// Test function intended for use within the Unity3d editor
    /// </summary>
    public void LoadCatalogFromEditor()
    {
        // Runs the catalog coroutine on this component; the component must be active for
        // StartCoroutine to work.
        Debug.Log("Loading Catalog From Editor");
        StartCoroutine(LoadCatalog());
    }

    /// <summary>
    /// Coroutine that loads the complete song database from the server
    /// </summary>
    /// <returns> <seealso cref="IEnumerator"/></returns>
    public IEnumerator LoadCatalog()
    {
        // Fetches songCatalog.xml from SERVER_URL, waits for the download, and merges every
        // CATALOG/SONGCATALOG element into the in-memory lists. Child nodes are handled in
        // document order, so ARTISTLIST has to come before SONGLIST for new songs to find their
        // artists. bundlePacks is rebuilt and loadedCatalog is set only after a download with no
        // error.
        string url = SERVER_URL + "songCatalog.xml";

        WWW wwwQuery = new WWW(url);

        Debug.Log("Loading SongCatalog From: " + url);

        yield return wwwQuery;

        if (wwwQuery.error == null)
        {
            List<string> discoveredBundlePackIDs = new List<string>();
            StringReader stringReader = new System.IO.StringReader(wwwQuery.text);
            stringReader.Read();
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities that the
            // document refers to.
            xmlDoc.XmlResolver = null;

            try
            {
				
                // A parse error is logged and processing continues; the document is left empty, so
                // SelectNodes then finds nothing and the no-data message is logged.
                xmlDoc.Load(stringReader);
            }
            catch (XmlException e)
            {
                Debug.LogError(e);
            }
			
            XmlNodeList catalogNodes = xmlDoc.SelectNodes("CATALOG/SONGCATALOG");
			
            if (catalogNodes.Count == 0)
            {
                Debug.Log("There is no catalog data to load.");
            }
            else
            {
            foreach (XmlNode catalog in catalogNodes)
            {
				
                XmlElement elem = catalog as XmlElement;
				
                if (elem != null)				// On some devices we can get null elements
                {					
                    #region Versioning
                    // Keeps the largest version seen: version only rises, for example from 3 to 5,
                    // and a catalog marked 2 leaves it at 5.
                    if (Convert.ToInt16(elem.GetAttribute("version")) >= version)
                    {
                        version = Convert.ToInt16(elem.GetAttribute("version"));
                    }
                    #endregion						// end versioning

                    XmlNodeList catalogContent = catalog.ChildNodes;
						
                    if (catalogContent.Count == 0)
                    {
                        Debug.Log("Catalog is empty...");
                    }
                    else
                    {
						
                        foreach (XmlNode node in catalogContent)
                        {

                            // Artist entries are merged by id: an existing ArtistData is updated
                            // in place and keeps its songs list, while an unknown id creates a new
                            // record that is appended at the end.
                            if (node.Name == "ARTISTLIST")
                            {
								
                                XmlNodeList artistContent = node.ChildNodes;
								
                                foreach (XmlNode artistNode in artistContent)
                                {
                                    // Whitespace, comment and text nodes between elements are
                                    // skipped so that the cast to XmlElement below always gets an
                                    // element.
                                    if (artistNode.NodeType != XmlNodeType.Element)
                                        continue;
									
                                    XmlElement artistElement = artistNode as XmlElement;
									
                                    ArtistData thisArtistData = null;
                                    bool artistExists = false;

                                    #region Does artist Exist?
                                    for (int i = 0; i < Artists.Count; i++)
                                    {
                                        if (artistElement.GetAttribute("id") == Artists[i].id)
                                        {
                                            artistExists = true;
                                            thisArtistData = Artists[i];
                                        }
                                    }
									#endregion

                                    // If not, create it... 
                                    if (!artistExists)
                                    {
                                        thisArtistData = new ArtistData();
                                    }
									
                                    thisArtistData.id = artistElement.GetAttribute("id");
                                    thisArtistData.artistName = (ConvertSpecialCharacters(artistElement.GetAttribute("name")));
                                    thisArtistData.facebookURL = artistElement.GetAttribute("facebookURL");

                                    if (artistElement.HasAttribute("merchandiseLink"))
                                    {
                                        thisArtistData.merchandiseLink = artistElement.GetAttribute("merchandiseLink");

                                    }
                                    else
                                    {
                                        thisArtistData.merchandiseLink = string.Empty;
                                    }

                                    thisArtistData.bitlyShareLink = artistElement.GetAttribute("landingPage");
                                    // A missing twitterName attribute makes GetAttribute return an
                                    // empty string, which leaves just "@".
                                    thisArtistData.twitterName = "@" + artistElement.GetAttribute("twitterName");
									
                                    // Each element child of the artist element is read as an
                                    // album.
                                    XmlNodeList albumContent = artistNode.ChildNodes;
									
                                    foreach (XmlNode albumNode in albumContent)
                                    {
                                        if (albumNode.NodeType != XmlNodeType.Element)
                                            continue;

                                        XmlElement albumElement = albumNode as XmlElement;
										
                                        AlbumInfo albumInfo = new AlbumInfo();
                                        albumInfo.id = albumElement.GetAttribute("albumID");
                                        albumInfo.artBundleID = albumElement.GetAttribute("artBundleID");
                                        albumInfo.albumArtFilename = albumElement.GetAttribute("albumArtFilename");
										
                                        // An album with an id the artist already has replaces that
                                        // entry in its list position; any other album is appended.
                                        bool albumExists = false;
                                        if (thisArtistData.albums != null)
                                        {
                                            for (int i = 0; i < thisArtistData.albums.Count; i++)
                                            {
                                                if (thisArtistData.albums[i].id == albumInfo.id)
                                                {
                                                    albumExists = true;
                                                    thisArtistData.albums[i] = albumInfo;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            thisArtistData.albums = new List<AlbumInfo>();
                                        }
										
                                        if (!albumExists)
                                        {
                                            thisArtistData.albums.Add(albumInfo);
                                        }
                                    }
									
                                    if (!artistExists)
                                    {
                                        Artists.Add(thisArtistData);
                                    }
                                    else
                                    {

                                        // Writes the merged record back into its slot in Artists
                                        // by id.
                                        for (int i = 0; i < Artists.Count; i++)
                                        {
                                            if (Artists[i].id == thisArtistData.id)
                                            {
                                                Artists[i] = thisArtistData;
                                                break;
                                            }
                                        }
                                    }

                                }
                                // Done iterating through artists
                            }
                            else if (node.Name == "SONGLIST")
                            {
								
                                // Songs are merged by lowercased songID. Existing entries are
                                // updated field by field and keep their genre and artist list
                                // entries, while new songs are appended and registered with
                                // AddSongToGenre and AddSongToArtist.
                                XmlNodeList songContent = node.ChildNodes;
								
                                foreach (XmlNode songNode in songContent)
                                {
                                    if (songNode.NodeType != XmlNodeType.Element)
                                        continue;

                                    XmlElement songElement = songNode as XmlElement;
                                    SongInfo thisSongInfo = new SongInfo();

                                    bool songExists = false;

                                    for (int i = 0; i < Songs.Count; i++)
                                    {
                                        if (songElement.GetAttribute("songID").ToLower() == Songs[i].songID)
                                        {
                                            songExists = true;
                                            thisSongInfo = Songs[i];
                                        }
                                    }

                                   

                                    // If not, create it... 
                                    if (!songExists)
                                    {
                                        thisSongInfo = new SongInfo();
                                    }


                                    thisSongInfo.songID = songElement.GetAttribute("songID").ToLower();
                                    thisSongInfo.displayName = (ConvertSpecialCharacters(songElement.GetAttribute("displayName")));
                                    thisSongInfo.artistID = songElement.GetAttribute("artistID");

                                    if (songElement.HasAttribute("iTunesSongTitle"))
                                    {
                                        thisSongInfo.iTunesSongTitle = songElement.GetAttribute("iTunesSongTitle");
                                    }
                                    else
                                    {
                                        thisSongInfo.iTunesSongTitle = string.Empty;
                                    }

                                    if (songElement.HasAttribute("iTunesArtistName"))
                                    {
                                        thisSongInfo.iTunesArtistName = songElement.GetAttribute("iTunesArtistName");
                                    }
                                    else
                                    {
                                        thisSongInfo.iTunesArtistName = string.Empty;
                                    }

                                    thisSongInfo.albumID = songElement.GetAttribute("albumID");
                                    // songLength is not read from the catalog and is always reset
                                    // to empty.
                                    thisSongInfo.songLength = string.Empty;
                                    thisSongInfo.mood = songElement.GetAttribute("mood");
                                    thisSongInfo.genre = songElement.GetAttribute("genre");
                                    thisSongInfo.mp3Filename = songElement.GetAttribute("mp3FileName");
                                    thisSongInfo.promoArtFilename = songElement.GetAttribute("promoArtFileName");
                                    thisSongInfo.iTunesURL = songElement.GetAttribute("iTunes");
                                    // The purchase date comes from PlayerPrefs under the song's
                                    // own key, for example "abc-DatePurchased" for songID "abc",
                                    // with a fixed default text when nothing is stored.
                                    thisSongInfo.purchaseDate = PlayerPrefs.GetString(thisSongInfo.songID + "-DatePurchased", "9/29/1986 12:00:00 AM");
                                    // Only the presence of the attribute counts, so hidden="false"
                                    // still hides the song.
                                    thisSongInfo.hideFromCatalog = songElement.HasAttribute("hidden");
                                    if (songElement.HasAttribute("shareLink"))
                                    {
                                        thisSongInfo.shareLink = songElement.GetAttribute("shareLink");
                                    }
                                    else
                                    {
                                        thisSongInfo.shareLink = "http://bit.ly/X2NzC2";
                                    }


                                    // Pack IDs are lowercased and collected once each, and for
                                    // songs in a pack the date stored under the pack's key, such
                                    // as "pack1-DatePurchased", replaces the song's own date.
                                    if (songElement.HasAttribute("bundlePackID"))
                                    {
                                        thisSongInfo.premiumPackID = songElement.GetAttribute("bundlePackID").ToLower();

                                        if (!discoveredBundlePackIDs.Contains(thisSongInfo.premiumPackID))
                                        {
                                            discoveredBundlePackIDs.Add(thisSongInfo.premiumPackID);
                                        }
                                        thisSongInfo.purchaseDate = PlayerPrefs.GetString(thisSongInfo.premiumPackID + "-DatePurchased", "9/29/1986 12:00:00 AM");

                                    }
                                    else
                                    {
                                        thisSongInfo.premiumPackID = string.Empty;
                                    }

                                    if (songElement.HasAttribute("credits"))
                                    {
                                        thisSongInfo.credits = songElement.GetAttribute("credits");
                                    }


                                    else
                                    {
                                        thisSongInfo.credits = string.Empty;
                                    }

                                    if (songElement.HasAttribute("isPremium"))
                                    {
                                        // bool.Parse accepts "true" or "false" in any case; any
                                        // premium song sets the shared flag that premium data was
                                        // found in the catalog.
                                        thisSongInfo.isPremium = bool.Parse(songElement.GetAttribute("isPremium"));

                                        if (thisSongInfo.isPremium)
                                        {
                                            PersistentGameplayData.DidFindPremiumDataInCatalog = true;
                                        }
                                    }
                                    else
                                    {
                                        thisSongInfo.isPremium = false;
                                    }



                                    if (!songExists)
                                    {
                                        Songs.Add(thisSongInfo);
                                        AddSongToGenre(thisSongInfo);
                                        AddSongToArtist(thisSongInfo);
                                    }
                                    else
                                    {

                                        for (int i = 0; i < Songs.Count; i++)
                                        {
                                            if (Songs[i].songID == thisSongInfo.songID)
                                            {
                                                Songs[i] = thisSongInfo;
                                                break;
                                            }
                                        }
                                    }


                                }
                                // Done iterating through songs
                            }
                        }
                    }
                }
            }
            }

            // Each pack is rebuilt from all of Songs, including songs kept from earlier loads, so
            // every song whose premiumPackID equals the pack ID is listed.
            bundlePacks.Clear();

            for (int i = 0; i < discoveredBundlePackIDs.Count; i++)
            {
                SongBundleData newSBD = new SongBundleData();
                newSBD.bundlePackID = discoveredBundlePackIDs[i];
                newSBD.songIDsInPack = new List<string>();

                for (int j = 0; j < Songs.Count; j++)
                {
                    if (Songs[j].premiumPackID == discoveredBundlePackIDs[i])
                    {
                        newSBD.songIDsInPack.Add(Songs[j].songID);
                    }
                }

                

                bundlePacks.Add(newSBD);
            }




            loadedCatalog = true;

        }
        else
        {
			
            Debug.LogError("Song List Load Error = " + wwwQuery.error + " FROM URL: " + url);
        }
    }

    /// <summary>
    /// Decodes a fixed set of escapes in a fixed order, for example "AC%20&amp;amp;%20DC" becomes
    /// "AC &amp; DC". Because &amp;amp; is handled before &amp;lt; and &amp;gt;, "&amp;amp;lt;"
    /// ends up as "&lt;". The input must be non-null, since Contains is called on it directly.
    /// </summary>
    public static string ConvertSpecialCharacters(string input)
    {
        string returnString = input;

        if (returnString.Contains("%20"))
        {
            returnString = returnString.Replace("%20", " ");
        }

        if (returnString.Contains("&#45;"))
        {
            returnString = returnString.Replace("&#45;", "-");
        }

        if (returnString.Contains("&amp;"))
        {
            returnString = returnString.Replace("&amp;", "&");
        }

        if (returnString.Contains("&lt;"))
        {
            returnString = returnString.Replace("&lt;", "<");
        }

        if (returnString.Contains("&gt;"))
        {
            returnString = returnString.Replace("&gt;", ">");
        }

        if (returnString.Contains("&apos;") || returnString.Contains("&#039;") || returnString.Contains("&#39;"))
        {
            returnString = returnString.Replace("&apos;", "'");
            returnString = returnString.Replace("&#039;", "'");
            returnString = returnString.Replace("&#39;", "'");
        }

        if (returnString.Contains("&quot;"))
        {
            returnString = returnString.Replace("&quot;", "\"");
        }

        return returnString;
    }

    /// <summary>
    /// Each read returns the stored count and saves count + 1 to PlayerPrefs, so the first read
    /// returns 0 and stores 1, and the next returns 1.
    /// </summary>
    int serverCallNumber
    {
        get
        {
            int count = PlayerPrefs.GetInt("SongLibraryServerCallNumber", 0);

            int newCount = count + 1;

            PlayerPrefs.SetInt("SongLibraryServerCallNumber", newCount);

            return count;
        }
    }
    #endregion
    #region GetSongEventData
    /// <summary>
    /// Returns the live list itself, so a later GetSongEventData call clears and refills what the
    /// caller holds.
    /// </summary>
    public List<SongEvents> GetLoadedSongEvents()
    {
        return loadedSongEvents;
    }

    /// <summary>
    /// Downloads SongScripts/&lt;SONGID&gt;.xml, with the ID uppercased, and replaces
    /// loadedSongEvents with its EventData/Event entries. A failed download logs an error and
    /// leaves the previous events untouched.
    /// </summary>
    public IEnumerator GetSongEventData(string songID)
    {
        string secondaryServerURL = SERVER_URL + "SongScripts/" + songID.ToUpper() + ".xml";
        Debug.Log("Song Event Data URL = " + secondaryServerURL + "   Line:1324 SongLibrary.cs");
        WWW QUERY = new WWW(secondaryServerURL);
        yield return QUERY;

        if (QUERY.error == null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            StringReader strRdr = new System.IO.StringReader(QUERY.text);
            strRdr.Read();
            xmlDoc.Load(strRdr);
            XmlNodeList nodeList = xmlDoc.SelectNodes("EventData/Event");
            loadedSongEvents.Clear();
            foreach (XmlNode node in nodeList)
            {
                XmlElement elem = node as XmlElement;

                SongEvents newEvent = new SongEvents();
                // InvariantCulture makes "12.5" parse with a dot as the decimal point whatever the
                // device locale is.
                newEvent.time = Convert.ToSingle(elem.GetAttribute("syncTime"), CultureInfo.InvariantCulture);
                newEvent.lyric = elem.GetAttribute("textData");
                // Enum.Parse is case-sensitive here and throws if eventType names no objectTypes
                // member.
                newEvent.objectType = (SongEvents.objectTypes)Enum.Parse(typeof(SongEvents.objectTypes), elem.GetAttribute("eventType"));
                newEvent.heldEventTime = Convert.ToSingle(elem.GetAttribute("holdableTime"), CultureInfo.InvariantCulture);

                // Events at 87 seconds or later are kept only if they are PlayMonsterMood, and
                // those are moved to exactly 90. For example, 88.5 becomes 90, while any other
                // event type at 88.5 is dropped; events before 87 are kept as they are.
                if (newEvent.time >= 87 && newEvent.objectType == SongEvents.objectTypes.PlayMonsterMood)
                {
                    newEvent.time = 90;
                    loadedSongEvents.Add(newEvent);
                }
                else if (newEvent.time < 87)
                {
                    loadedSongEvents.Add(newEvent);
                }
            }
            
        }
        else
        {
            Debug.LogError("GET SONG DATA EXCEPTION: " + QUERY.error);
        }

    }
    #endregion

    #endregion Public Methods

    // Sorting
    public class SongInfoSortFieldComparer : IComparer<SongLibrary.SongInfo>
    {
	
	    #region IComparer<SongInfo> Members
	    /// <summary>
	    /// Orders songs by their artists' names, ignoring case. Every comparison looks up the "Song
	    /// Library" GameObject and resolves both artists through GetArtistBySongID.
	    /// </summary>
	    public int Compare(SongLibrary.SongInfo songA, SongLibrary.SongInfo songB)
	    {
		    var caseInsensitiveComparer = new CaseInsensitiveComparer();
            SongLibrary SL = GameObject.Find("Song Library").GetComponent<SongLibrary>();
        
            // BY ARTIST NAME
            string artistNameA = SL.GetArtistBySongID(songA.songID).artistName;
            string artistNameB = SL.GetArtistBySongID(songB.songID).artistName;
            return (caseInsensitiveComparer.Compare(artistNameA, artistNameB));
		
	    }
	
	    #endregion

    }
    public class ArtistNameFieldComparer : IComparer<SongLibrary.ArtistData>
    {

	    #region IComparer<ArtistData> Members
	    /// <summary>
	    /// Orders artists by artistName, ignoring case.
	    /// </summary>
	    public int Compare(SongLibrary.ArtistData songA, SongLibrary.ArtistData songB)
	    {
		    var caseInsensitiveComparer = new CaseInsensitiveComparer();
		
		    // BY ARTIST NAME
		    return (caseInsensitiveComparer.Compare(songA.artistName, songB.artistName));

	    }
	
	    #endregion

    }
    public class GenreSongCountComparer : IComparer<SongLibrary.GenreSongList>
    {

	    #region IComparer<GenreSongList> Members
	    /// <summary>
	    /// CaseInsensitiveComparer falls back to ordinary comparison for non-strings, so genres
	    /// sort by song count ascending: for counts 3 and 5 the result is negative.
	    /// </summary>
	    public int Compare(SongLibrary.GenreSongList genreA, SongLibrary.GenreSongList genreB)
	    {
		    var caseInsensitiveComparer = new CaseInsensitiveComparer();

		    // BY SONG COUNT
		    return (caseInsensitiveComparer.Compare(genreA.songs.Count, genreB.songs.Count));

	    }

	    #endregion

    }
}
