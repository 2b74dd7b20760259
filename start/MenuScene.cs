// The menu scene ("Menus"), built in code: the objects the game's menu scene held, with the names that
// GameObject.Find and the scripts use and the inspector fields that the scripts read.
//
// Screens (SceneController.scenes, in this order; the camera pans to each one's localPosition):
//   0 Title, 1 LevelSelect, 2 MonsterSelect, 3 Loading, 4 Results, 5 Options, 6 Store
//
// Tappable names (click NAME), by screen, with what they send:
//   LevelSelect:   Level0..Level3 (Game.ChangeLevel "0".."3"), Play (Game.StartLevel), BuyLevels (Game.BuyLevels),
//                  MoreGames (Game.MoreGames), ToMonsters, ToOptions, ToStore (SceneController.ChangeSceneByName)
//   MonsterSelect: Monster0..Monster3 (Game.ChangeCharacter "0".."3"), MonstersDone (to LevelSelect)
//   Results:       Replay (Game.ReplayLevel), ResultsNext (to LevelSelect), GetFastBullet, GetShield (PowerUpPopup.OpenWindow),
//                  PopupStore, PopupClose (PowerUpPopup.GoToStore, CloseWindow), LeaderboardLogin (FacebookLoginDialog.OpenWindow),
//                  ShareText, Challenge, ShareSong, ChallengeSong, ArtistPage, ArtistiTunes (EtceteraController)
//   Options:       Twitter, Facebook (OptionsController: log in or out), RestoreDefaults (OptionsRestoreDefaults),
//                  Easy, Medium, Hard (ImagemapButtonControl), OptionsBack (to LevelSelect)
//   Store:         BuyExpansion, BuyFastBullet, BuyShield, FullApp (SceneController.GoToStore), StoreBack (to LevelSelect)
// Sliders and popup (values set by code, not by a tap): GameVolumeSlider, MenuVolumeSlider, EffectsVolumeSlider,
//   ShakeSensitivitySlider, TapShakeSlider, ShakePopup (Options).
// GUI buttons (gui TEXT) of the debug components: "Debug", "Reset PlayerPrefs", "DELETE BUNDLES AND XML FILES.",
//   "Get File from Server or Cache", "Create NGUI Sprite", "Create Icon Event", "Create Text Object"; once a song's bundle
//   is loaded, the bundle viewer's icon button by the icon's name ("drum"). The lyric timing tool is in the Song Scene.
using System.Collections.Generic;
using EasyMotion2D;
using UnityEngine;
using static Start.Build;
using OptionType = OptionsValueReciever.OptionType;

namespace Start
{
	public static class MenuScene
	{
		/// <summary>The monsters' prefab names (MonsterVariety.monsterPhasePrefabNames[0]), one per variety.</summary>
		public static readonly string[] MonsterPrefabNames = { "Monster_Blob", "Monster_Dino", "Monster_Troll", "Monster_Robot" };

		public static void Build()
		{
			// ---------- the screens, their camera and the controller ----------
			GameObject uiRoot = Obj("UI Root");
			var screens = new List<GameObject>();
			foreach (string s in new[] { "Title", "LevelSelect", "MonsterSelect", "Loading", "Results", "Options", "Store" })
				screens.Add(Obj(s, uiRoot, screens.Count * 2000f));
			GameObject title = screens[0], levels = screens[1], monsterSelect = screens[2], loading = screens[3],
				results = screens[4], options = screens[5], store = screens[6];

			Camera menuCamera = Comp<Camera>("Menu Camera", uiRoot);
			UISprite fade = Comp<UISprite>("Camera Fade", menuCamera.gameObject);
			GameObject sceneObj = Obj("SceneController");
			SceneController sc = sceneObj.AddComponent<SceneController>();
			Set(sc, "sceneCamera", menuCamera);
			Set(sc, "cameraFadePlane", fade);
			Set(sc, "scenes", screens);

			// ---------- the game's controllers ----------
			Comp<SongLibrary>("Song Library");
			GamePlayEventController gpec = Comp<GamePlayEventController>("GAME EVENT CONTROLLER");
			gpec.mine = SongScene.EnemyPrefab();

			MonsterLibrary library = Comp<MonsterLibrary>("MonsterLibrary");
			// Blob, Dino, Troll and Robot are names that MonsterMain and EnemyBehaviors test for.
			string[] names = { "Blob", "Dino", "Troll", "Robot" };
			string[] descriptions = {
				"Blob: a squishy purple fan who soaks up every beat.",
				"Dino: stomps on mines with its special power.",
				"Troll: smashes bombs with its special power.",
				"Robot: zaps shooters with its special power." };
			for (int i = 0; i < 4; i++)
			{
				// Loyalty 3 and mood 1 (Happy) are what loadMonsterDataFromDevice gives a monster with no saved record.
				var v = new MonsterVariety { varietyName = names[i], description = descriptions[i], loyalty = 3, moodValue = 1 };
				v.missEventColor = Color.red;
				v.monsterPhasePrefabNames[0] = MonsterPrefabNames[i];
				library.monsterVarietyList.Add(v);
			}
			SongScene.RegisterMonsterPrefabs(MonsterPrefabNames);

			GameObject gameObj = Obj("Game");
			Game game = gameObj.AddComponent<Game>();
			Set(game, "monsters", library);
			game.collectedEventPrefab = SongScene.Effect("CollectedEventEffect");
			game.obstacleHitPlayerEffectPrefab = SongScene.Effect("ObstacleHitPlayerEffect");

			Comp<FacebookUserController>("FacebookUserController");
			FacebookLoginDialog login = Comp<FacebookLoginDialog>("FacebookLoginDialog");
			EtceteraController etc = Comp<EtceteraController>("EtceteraController");
			Comp<VersionControl>("VersionControl");
			Comp<LaunchDetector>("LaunchDetector");
			Comp<GamePlayMode>("GamePlayMode");
			AudioController buttonSound = Comp<AudioController>("Audio Player");
			buttonSound.buttonPress = Clip("ButtonPress", 0.2f);
			buttonSound.gameObject.AddComponent<AudioSource>().playOnAwake = false;

			GameObject music = Obj("MenuMusic");
			MenuMusic menuMusic = music.AddComponent<MenuMusic>();
			AudioSource titleTheme = Music("TitleMusic", music), menuTheme = Music("MenuThemeMusic", music);
			Set(menuMusic, "titleMusic", titleTheme);
			Set(menuMusic, "menuMusic", menuTheme);

			// ---------- Title ----------
			Label("TitleText", title, "Music Monsters");

			// ---------- LevelSelect ----------
			LevelSelectDisplay display = levels.AddComponent<LevelSelectDisplay>();
			var levelObjects = new List<GameObject>();
			for (int i = 0; i < 4; i++)
			{
				GameObject level = Button("Level" + i, levels, gameObj, "ChangeLevel", i.ToString()).gameObject;
				level.transform.localPosition = new Vector3(-450 + i * 300, 0, 0);
				Comp<UISlicedSprite>("Frame", level);
				Label("Score", level);
				if (i > 1) Comp<UISprite>("Lock", level).spriteName = "Lock";
				levelObjects.Add(level);
			}
			Set(display, "levelObjects", levelObjects);
			Button("Play", levels, gameObj, "StartLevel");
			Button("MoreGames", levels, gameObj, "MoreGames");
			Button("ToMonsters", levels, sceneObj, "ChangeSceneByName", "MonsterSelect");
			Button("ToOptions", levels, sceneObj, "ChangeSceneByName", "Options");
			Button("ToStore", levels, sceneObj, "ChangeSceneByName", "Store");
			GameObject buyLevels = Obj("BuyLevelsPopup", levels);
			Button("BuyLevels", buyLevels, gameObj, "BuyLevels");
			Set(game, "buyLevelsPopup", buyLevels);
			SetTextByDifficulty best = Comp<SetTextByDifficulty>("BestStreakText", levels);
			best.gameObject.AddComponent<BitmapFontTextRenderer>();
			best.myPurpose = SetTextByDifficulty.MyPurpose.BestStreak;
			best.mySongName = "0002yc";
			AnimateTTCButton ttc = Comp<AnimateTTCButton>("TTCButton", levels);
			ttc.buttonAnimationClip = new AnimationClip { name = "TTCPulse", length = 1f, wrapMode = WrapMode.Loop };
			ttc.gameObject.AddComponent<Animation>().AddClip(ttc.buttonAnimationClip, "TTCPulse");

			// ---------- MonsterSelect ----------
			for (int i = 0; i < 4; i++) Button("Monster" + i, monsterSelect, gameObj, "ChangeCharacter", i.ToString());
			Button("MonstersDone", monsterSelect, sceneObj, "ChangeSceneByName", "LevelSelect");
			Label("MonsterDescription", monsterSelect).gameObject.AddComponent<UpdateMonsterDescription>();
			MonsterPreviewAnimator preview = Comp<MonsterPreviewAnimator>("MonsterPreview", monsterSelect);
			preview.monsterAnimPreview = preview.gameObject.AddComponent<exSpriteAnimation>();
			ProgressBarController iq = Comp<ProgressBarController>("IQBar", monsterSelect);
			iq.statusLabel = Label("IQRank", iq.gameObject);
			iq.statusLabelShadow = Label("IQRankShadow", iq.gameObject);
			iq.progressBar = Comp<UISlider>("IQSlider", iq.gameObject);
			PowerBarController power = Comp<PowerBarController>("PowerBar", monsterSelect);
			power.statusLabel = Label("PowerLabel", power.gameObject);
			power.statusLabelShadow = Label("PowerLabelShadow", power.gameObject);
			power.progressBar = Comp<UISlider>("PowerSlider", power.gameObject);
			CurrentMonsterStatDisplayController iqValue = Comp<CurrentMonsterStatDisplayController>("IQValue", monsterSelect);
			iqValue.isForIQ = true;
			iqValue.myStatDisplayLabel = iqValue.gameObject.AddComponent<UILabel>();
			CurrentMonsterStatDisplayController badges = Comp<CurrentMonsterStatDisplayController>("BadgeValue", monsterSelect);
			badges.isForBadges = true;
			badges.myStatDisplayLabel = badges.gameObject.AddComponent<UILabel>();
			WantIconGrow want = Comp<WantIconGrow>("WantIcon", monsterSelect);
			want.myUITexture = want.gameObject.AddComponent<UITexture>();
			want.myRenderer = want.gameObject.AddComponent<MeshRenderer>();
			want.myRenderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent")) { mainTexture = Texture("WantIcon") };
			Comp<UITexture>("WantBadge", monsterSelect).gameObject.AddComponent<WantExplanationBadgeUpdater>().playlistWantIconObj = want.gameObject;
			Label("FirstMonsterPrompt", monsterSelect, "Choose your first monster!").gameObject
				.AddComponent<HideWhenChoosingFirstMonster>().invertHideSettings = true;
			Label("MonsterOwned", monsterSelect, "Your monster").gameObject.AddComponent<HideWhenChoosingFirstMonster>();

			// ---------- Loading ----------
			Label("LoadingStatusText", loading);
			Comp<BitmapFontTextRenderer>("LoadingDots", loading).gameObject.AddComponent<LoadingTextAnimator>();
			UIShowLevelName levelName = Label("LoadingLevelName", loading).gameObject.AddComponent<UIShowLevelName>();
			levelName.levelNames.AddRange(new[] { "Master Blaster", "Sawed Up", "Sniper Wars", "Last Stand" });
			GameObject tutorial = Obj("TutorialWindow", loading);
			TutorialController tc = tutorial.AddComponent<TutorialController>();
			GameObject character = Obj("TutorialCharacter", tutorial);
			var slide = new AnimationClip { name = "TutorialSlide", length = 2f };
			var tap = new AnimationClip { name = "TutorialTap", length = 2f };
			Animation anim = character.AddComponent<Animation>();
			anim.AddClip(slide, slide.name);
			anim.AddClip(tap, tap.name);
			Set(tc, "text", Label("TutorialText", tutorial));
			Set(tc, "containerObject", character.transform);
			Set(tc, "slidingAnim", slide);
			Set(tc, "tappingAnim", tap);
			Set(tc, "textFadeSpeed", 3f);
			Set(tc, "characterSlideLeftPosition", new Vector3(-200, 0, 0));
			Set(tc, "characterSlideRightPosition", new Vector3(200, 0, 0));
			tutorial.SetActive(false);
			Set(game, "tutorialWindow", tutorial);

			// ---------- Results ----------
			Set(game, "results_Title", Label("ResultsTitle", results));
			Set(game, "results_MyBest", Label("ResultsMyBest", results));
			Set(game, "results_SongName", Label("ResultsSongName", results));
			Set(game, "results_Score", Label("ResultsScore", results));
			Button("Replay", results, gameObj, "ReplayLevel");
			Button("ResultsNext", results, sceneObj, "ChangeSceneByName", "LevelSelect");

			PowerUpPopup popup = Comp<PowerUpPopup>("PowerUpPopup", results);
			GameObject popupCamera = Obj("PowerUpPopupCamera", popup.gameObject);
			popup.myCamera = popupCamera;
			popup.title = Label("PopupTitle", popupCamera);
			popup.topDescription = Label("PopupTopText", popupCamera);
			popup.bottomDescription = Label("PopupBottomText", popupCamera);
			popup.powerupIcon1 = Comp<UISprite>("PopupBulletIcon", popupCamera).gameObject;
			popup.powerupIcon2 = Comp<UISprite>("PopupShieldIcon", popupCamera).gameObject;
			GameObject popupStore = Button("PopupStore", popupCamera, popup.gameObject, "GoToStore").gameObject;
			popup.storeButtonLabel = Label("PopupStoreLabel", popupStore);
			popup.storeButtonIcon = Comp<UISprite>("PopupStoreIcon", popupStore);
			popup.androidIconSize = popup.iPhoneIconSize = new Vector3(40, 40, 1);
			Button("PopupClose", popupCamera, popup.gameObject, "CloseWindow");
			game.powerupButton1 = Button("GetFastBullet", results, popup.gameObject, "OpenWindow").gameObject;
			game.powerupButton2 = Button("GetShield", results, popup.gameObject, "OpenWindow").gameObject;
			game.powerupButton1.SetActive(false);
			game.powerupButton2.SetActive(false);

			Leaderboard board = Comp<Leaderboard>("Leaderboard", results);
			board.leaderboardContainer = Comp<UIGrid>("LeaderboardGrid", board.gameObject).gameObject;
			for (int i = 0; i < 5; i++)
			{
				GameObject row = Obj("LeaderRow" + i, board.leaderboardContainer, 0, -60 * i);
				Label("Rank", row); Label("Name", row); Label("Score", row);
				Comp<UITexture>("Image", row);
				board.leaderboardObjects.Add(row);
			}
			board.leaderboardScrollBar = Comp<UISlider>("LeaderboardScrollBar", board.gameObject).gameObject;
			board.connectivityMessage = Label("NoConnectionMessage", board.gameObject, "No internet connection").gameObject;
			board.facebookLoginButton = Button("LeaderboardLogin", board.gameObject, login.gameObject, "OpenWindow").gameObject;
			board.localUserImage = Comp<UITexture>("MyPicture", board.gameObject);
			board.localUserImage.material = new Material(Shader.Find("Unlit/Texture"));
			board.defaultFriendImage = Texture("DefaultFriend");

			Button("ShareText", results, etc.gameObject, "SendTextMessage");
			Button("Challenge", results, etc.gameObject, "SendChallengeText");
			Button("ShareSong", results, etc.gameObject, "SendTextMessageFromMetaScreen", "0002yc");
			Button("ChallengeSong", results, etc.gameObject, "SendChallengeTextFromMetaScreen", "0002yc");
			Button("ArtistPage", results, etc.gameObject, "OpenArtistWebPage", "yc|https://www.facebook.example/sampleartist");
			Button("ArtistiTunes", results, etc.gameObject, "OpenArtistiTunesPage", "yc|https://itunes.example/sample-song-two");

			// ---------- Options ----------
			var optionObjects = new List<GameObject>();
			optionObjects.Add(Slider("GameVolumeSlider", options, "GamePlayVolume", OptionType.GameVolume, 1f).gameObject);
			OptionsValueReciever menuVolume = Slider("MenuVolumeSlider", options, "MenuVolume", OptionType.MenuVolume, 1f);
			menuVolume.menuAudioSource = titleTheme; // the theme that plays on the Options screen (MenuMusic)
			optionObjects.Add(menuVolume.gameObject);
			optionObjects.Add(Slider("EffectsVolumeSlider", options, "SFXVolume", OptionType.SFXVolume, 1f).gameObject);
			// MusicEventHandler reads a missing "ShakeSensitivity" as 1.0, the slider's full position.
			optionObjects.Add(Slider("ShakeSensitivitySlider", options, "ShakeSensitivity", OptionType.ShakeSensitivity, 1f).gameObject);
			UIPopupList shakePopup = Comp<UIPopupList>("ShakePopup", options);
			shakePopup.PlayerPrefsStringName = "ShakeEnabled";
			shakePopup.eventReceiver = shakePopup.gameObject;
			Set(shakePopup, "mSelectedItem", "On");
			shakePopup.gameObject.AddComponent<OptionsValueReciever>().myType = OptionType.ShakeToggle;
			optionObjects.Add(shakePopup.gameObject);
			// Built before OptionsController, so that its Start keeps its own default (on) before the controller sets it.
			UISlider tapShake = Comp<UISlider>("TapShakeSlider", options);
			optionObjects.Add(tapShake.gameObject);
			Label("ShakeModeLabel", options).gameObject.AddComponent<UILabelValueFromPlayerPrefs>();
			Label("SoundtrackTitle", options).gameObject.AddComponent<SoundTrackSettingsPageTitleHandler>();
			GameObject fbPrompt = Obj("FacebookLoginPrompt", options);
			fbPrompt.AddComponent<HideWhenLoggedInToFacebook>();
			Label("FacebookPromptText", fbPrompt, "Connect to Facebook to see your friends' scores");

			OptionsController oc = Comp<OptionsController>("OptionsController", options);
			Set(oc, "tapShake", tapShake);
			Set(oc, "twitterButton", Button("Twitter", options, oc.gameObject, "TwitterLogin"));
			Set(oc, "twitterButtonLabel", Label("TwitterLabel", options));
			Set(oc, "facebookButton", Button("Facebook", options, oc.gameObject, "FacebookLogin"));
			Set(oc, "facebookButtonLabel", Label("FacebookLabel", options));
			GameObject restore = Button("RestoreDefaults", options, null, "RestoreDefaultSettings").gameObject;
			restore.AddComponent<OptionsRestoreDefaults>().optionsObjects = optionObjects.ToArray();
			Button("OptionsBack", options, sceneObj, "ChangeSceneByName", "LevelSelect");

			DifficultyButtonManager difficulty = Comp<DifficultyButtonManager>("DifficultyButtons", options);
			difficulty.easyNormal = Texture("EasyNormal"); difficulty.easyDepressed = Texture("EasyDepressed");
			difficulty.mediumNormal = Texture("MediumNormal"); difficulty.mediumDepressed = Texture("MediumDepressed");
			difficulty.hardNormal = Texture("HardNormal"); difficulty.hardDepressed = Texture("HardDepressed");
			difficulty.easyButton = Imagemap("Easy", difficulty.gameObject, "SelectEasyMode", difficulty.easyNormal);
			difficulty.mediumButton = Imagemap("Medium", difficulty.gameObject, "SelectMediumMode", difficulty.mediumNormal);
			difficulty.hardButton = Imagemap("Hard", difficulty.gameObject, "SelectHardMode", difficulty.hardNormal);

			// ---------- Store ----------
			// "001EXP" is the pack's id in src; the others are the ids whose "<id> IsPurchased" record (StorePurchaseRecord) Game.HasFastBullet,
			// Game.HasShield and ManageFULLAPPUNLOCKButton read.
			Button("BuyExpansion", store, sceneObj, "GoToStore", "001EXP");
			Button("BuyFastBullet", store, sceneObj, "GoToStore", "FASTBULLET");
			Button("BuyShield", store, sceneObj, "GoToStore", "SHIELD");
			GameObject fullAppButton = Button("FullApp", store, sceneObj, "GoToStore", "FULLAPP").gameObject;
			ManageFULLAPPUNLOCKButton fullApp = fullAppButton.AddComponent<ManageFULLAPPUNLOCKButton>();
			fullApp.hideWhenUnlocked = false;
			fullApp.mainLabelTextObj = Label("FullAppLabel", fullApp.gameObject, "Unlock the full app");
			Button("StoreBack", store, sceneObj, "ChangeSceneByName", "LevelSelect");

			// ---------- debug screens ----------
			Comp<BitmapFontTextRenderer>("FPS").gameObject.AddComponent<fps>();
			NewDebugWindow debugWindow = Comp<NewDebugWindow>("DebugWindow");
			debugWindow.enableDebugWindow = true;
			debugWindow.skin = ScriptableObject.CreateInstance<GUISkin>();
			Comp<HandleAssetBundleTesting>("AssetBundleTest");
			DrawCallDebugging drawCalls = Comp<DrawCallDebugging>("DrawCallTest");
			drawCalls.spawnLocation = Obj("DrawCallSpawn", drawCalls.gameObject).transform;
			drawCalls.spritePrefab = Prefab(Comp<UISprite>("TestSprite").gameObject);
			GameObject icon = Obj("TestIconEvent");
			Obj("Object Shadow", icon); Obj("HoldEffect", icon);
			drawCalls.iconEventPrefab = Prefab(icon);
			GameObject text = Obj("TestTextEvent");
			Obj("HoldEffect", text);
			drawCalls.textPrefab = Prefab(text);
			XMLParser promotions = Comp<XMLParser>("Promotions");
			promotions.VideoXMLURL = "jar:file://" + Application.dataPath + "!/assets/SHIPPEDCALRAVAN/promotions.xml";
			promotions.gameObject.AddComponent<PromotionCatalog>();
		}

		static AudioSource Music(string name, GameObject parent)
		{
			AudioSource source = Comp<AudioSource>(name, parent);
			source.clip = Clip(name, 30f);
			source.loop = true;
			source.playOnAwake = false;
			return source;
		}

		/// <summary>An options slider that keeps its value under prefsName and tells its own OptionsValueReciever.</summary>
		static OptionsValueReciever Slider(string name, GameObject parent, string prefsName, OptionType type, float value)
		{
			UISlider slider = Comp<UISlider>(name, parent);
			slider.PlayerPrefsFloatName = prefsName;
			slider.eventReceiver = slider.gameObject;
			Set(slider, "rawValue", value);
			OptionsValueReciever receiver = slider.gameObject.AddComponent<OptionsValueReciever>();
			receiver.myType = type;
			receiver.dingSound = Clip("Ding", 0.3f);
			return receiver;
		}

		static ImagemapButtonControl Imagemap(string name, GameObject manager, string message, Texture normal)
		{
			GameObject go = Obj(name, manager);
			go.AddComponent<BoxCollider>();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { mainTexture = normal };
			ImagemapButtonControl b = go.AddComponent<ImagemapButtonControl>();
			b.targetObject = manager;
			b.messageOnPress = message;
			b.buttonNormalImage = normal;
			b.buttonHoverImage = b.buttonDownImage = normal;
			return b;
		}
	}
}
