// The scenes the game loads by name during play, built in code: "Song Scene" (the gameplay objects that
// MusicEventHandler, ComboBar, SpawnerMover, MonsterMain and the rest find, with the event, enemy, bullet and
// effect prefabs) and the backgrounds "Concert" and "Power". The monster prefabs are registered by name for
// BundleManager.GetMonsterData. World units are screen pixels: the gameplay camera looks at (0, 0) and shows
// 960 x 640; events fall from the spawner (y 200) to the kill line (y -50), the monster stands at y -30.
// Taps: "Button - Pause", "Button - Resume", "Button - Restart", "Button - Menu", "Button - Help",
// "Button - Close Help", "Button - Shield Left" (or Right, by the HUD side), "Button - Buy Bullets", "Button - Buy Powerup" (shown once the shield is bought),
// and on their pages "Button - Purchase Bullets", "Button - Purchase Powerup" (SceneController.GoToStore).
using System.Collections.Generic;
using UnityEngine;
using static Start.Build;

namespace Start
{
	/// <summary>
	/// Builds the gameplay scene, its prefabs and the background scenes out of plain objects. Obj,
	/// Comp, Font, Label, Button, Anim, Clip, Prefab and Set come from Start.Build through the
	/// static import. Build needs the menus' "SceneController" object to exist already, because the
	/// purchase buttons look it up by name.
	/// </summary>
	public static class SongScene
	{
		/// <summary>
		/// The shared depth for the spawner, the sync and kill nodes, the monster's start node and
		/// the winner. With the camera at z -500, these objects sit 545 units in front of it.
		/// </summary>
		const float EventZ = 45f;
		/// <summary>
		/// Only the z value is read, as the depth of every trigger box. A 4000-deep box reaches
		/// 2000 units in front of and behind its object, so objects at z 45 and at the pool's z
		/// 1000 still overlap in depth and meet on x and y alone.
		/// </summary>
		static readonly Vector3 Deep = new Vector3(1f, 1f, 4000f);

		/// <summary>
		/// Makes a trigger box of width by height in pixels. The event prefabs tag theirs "Word";
		/// the other callers leave the default "Untagged".
		/// </summary>
		static GameObject Trigger(string name, GameObject parent, float width, float height, string tag = "Untagged")
		{
			GameObject go = Obj(name, parent);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(width, height, Deep.z);
			go.tag = tag;
			return go;
		}

		/// <summary>A moving body: its triggers meet the still ones (Unity needs a Rigidbody on one of a pair).</summary>
		static GameObject Body(GameObject go)
		{
			// Kinematic, so the body is moved only by the game's code and not by gravity or
			// collisions. It is still present to make trigger pairs register.
			go.AddComponent<Rigidbody>().isKinematic = true;
			return go;
		}

		static exSprite Sprite(string name, GameObject parent)
		{
			// Every sprite made here shares the single lazily built atlas.
			exSprite sprite = Comp<exSprite>(name, parent);
			sprite.atlas = Atlas();
			return sprite;
		}

		static exAtlas atlas;
		/// <summary>
		/// Builds the atlas on first use and reuses it afterwards, so the sprites and the
		/// "Standard" palette all refer to one instance with two sprite names.
		/// </summary>
		static exAtlas Atlas()
		{
			if (atlas == null) atlas = new exAtlas { name = "Gameplay Atlas", spriteNames = new List<string> { "Star_Bronze", "Badge02" } };
			return atlas;
		}

		/// <summary>
		/// A particle system that plays once for the given number of seconds, 0.5 unless the caller
		/// passes another value.
		/// </summary>
		static GameObject Particles(string name, float seconds = 0.5f)
		{
			GameObject go = Obj(name);
			ParticleSystem ps = go.AddComponent<ParticleSystem>();
			ps.loop = false;
			ps.duration = seconds;
			return go;
		}

		/// <summary>
		/// Adds AutoDestructParticleWhenComplete to the one-shot particles and hands the object to
		/// Prefab, so each effect is returned as a prefab.
		/// </summary>
		public static GameObject Effect(string name, float seconds = 0.5f)
		{
			GameObject go = Particles(name, seconds);
			go.AddComponent<AutoDestructParticleWhenComplete>();
			return Prefab(go);
		}

		/// <summary>
		/// A sprite-font text at local (x, y, 0). Its TextFadePulse uses a hold time of 1.5 and a
		/// fade speed of 2.
		/// </summary>
		static exSpriteFont Fading(string name, GameObject parent, float x, float y)
		{
			exSpriteFont font = Font(name, parent);
			font.transform.localPosition = new Vector3(x, y, 0);
			TextFadePulse pulse = font.gameObject.AddComponent<TextFadePulse>();
			pulse.holdTime = 1.5f;
			pulse.fadeSpeed = 2f;
			return font;
		}

		/// <summary>The "Song Scene": loaded on top of the menus when a level starts.</summary>
		public static void Build()
		{
			// Every gameplay object below hangs under this container, except the prefabs, which
			// have no parent.
			GameObject container = Obj("Gameplay Container");
			GameObject cameraObj = Obj("Main Gameplay Camera", container, 0, 0, -500);
			cameraObj.tag = "MainCamera";
			Camera camera = cameraObj.AddComponent<Camera>();
			// Half the screen height is used as the orthographic size, so one world unit equals
			// one pixel. On a 640-pixel-high screen the size is 320, and the view spans y -320 to
			// 320 around the camera.
			camera.orthographicSize = Screen.height / 2f;
			cameraObj.AddComponent<exLayerMng>();

			// ---- where events fall ----
			GameObject spawner = Obj("Spawner", container, 0, 200, EventZ);
			// The sync position and the monster start node share y -30.
			Obj("DesiredSyncPosition", container, 0, -30, EventZ);
			Obj("Node_EventKillPoint_Icons", container, 0, -50, EventZ);
			// The kill line for words sits 0.3 units below the one for icons, at -50.3 against
			// -50.
			Obj("Node_EventKillPoint_Words", container, 0, -50.3f, EventZ);
			GameObject monsterStart = Obj("Monster Start Node", container, 0, -30, EventZ);
			// At y 2000 this node lies far outside the ±320 view of the gameplay camera.
			Obj("LoadingCameraPosition", container, 0, 2000, -500);
			Obj("CamNode_TitleScreen", container);
			// A 200 by 200 trigger centred on the view. It has no Rigidbody, so it registers only
			// objects that carry one.
			Trigger("Collider - Tap on Held Event", container, 200, 200);

			GameObject musicPlayer = Obj("MusicPlayer", container);
			AudioSource music = musicPlayer.AddComponent<AudioSource>();
			// Setting playOnAwake to false keeps the clip from starting by itself when the source
			// wakes, so another script has to call Play.
			music.playOnAwake = false;
			musicPlayer.AddComponent<MusicAnalyzer>(); // the timing tool's Play calls its playTrack
			Comp<TestingButtons>("TestingButtons", container); // the lyric timing tool: gui "" (edit mode), Add, Export, Test Icons, Play

			SpawnerMover mover = spawner.AddComponent<SpawnerMover>();
			// The spawner mover is given the same AudioSource and camera that the handler and the
			// scene use.
			mover.musicPlayer = music;
			mover.mainSceneCamera = camera;

			// ---- the event handler and its pools ----
			GameObject handlerObj = Obj("EventHandler", container);
			PalleteManager palletes = handlerObj.AddComponent<PalleteManager>();
			// The one bubble palette, "Standard", uses the shared atlas and has one animation for
			// each obstacle kind: normal, bad and killer.
			palletes.eventBubblePalleteList.Add(new PalleteTypeEventBubble
			{
				palleteName = "Standard",
				bubbleAtlas = Atlas(),
				normalObstacle = Anim("Obstacle - Normal"),
				badObstacle = Anim("Obstacle - Bad"),
				killerObstacle = Anim("Obstacle - Killer"),
			});
			MusicEventHandler handler = handlerObj.AddComponent<MusicEventHandler>();
			// The event pool sits at z 1000, behind the event depth as seen from the camera.
			GameObject pool = Obj("EventPool", container, 0, 0, 1000);
			handler.eventPool = pool;
			handler.musicPlayerObj = musicPlayer;
			handler.monsterStartNode = monsterStart;
			handler.bubblePrefab = BubblePrefab();
			handler.bubbleIconPrefab = IconPrefab();
			handler.obstaclePrefab = ObstaclePrefab();
			handler.eventHitGroundPrefab = Effect("Standard Event Hit Ground");
			// The standard hit-ground effect is the same prefab object as eventHitGroundPrefab,
			// not a second copy.
			handler.standardEventHitGround = handler.eventHitGroundPrefab;
			handler.goldEventHitGround = Effect("Gold Event Hit Ground");
			handler.playerCollectedImpulseWant = Effect("Collected Impulse Want");
			handler.playerCollectedTrueWant = Effect("Collected True Want");
			handler.playerCollectedAnyWantScoreEffect = Effect("Want Score Effect");
			handler.playerCollectedTrueWantScoreEffect = Effect("True Want Score Effect");
			handler.shieldActivateSound = Clip("Shield Activate");
			// The icon list starts out empty rather than null.
			handler.currentImpulseWantIconList = new List<string>();

			// ---- the HUD ----
			GameObject hud = Obj("HUD", container);
			GameObject titleCard = Obj("Song Title Card", hud, 0, 100, 0);
			Animation titleAnim = titleCard.AddComponent<Animation>();
			// The clip is only set as the Animation's default clip; it is 3 seconds long.
			titleAnim.clip = new AnimationClip { name = "Song Title Card In", length = 3f };
			handler.ArtistNameDisplay = Font("Artist Name", titleCard);
			handler.ByTextDisplay = Font("By", titleCard);
			handler.SongTitleDisplay = Font("Song Title", titleCard);
			handler.starsEarnedDisplay = Font("Stars Earned", hud);
			handler.PauseResumeCountdownObj = Font("Pause Resume Countdown", hud);
			handler.requestTextFontObj = Font("Request Text", hud);
			handler.earlyGameEndLabel = Label("Early Game End", hud);
			// The display arrays are empty rather than null, so the handler has no icon or star
			// slots to fill.
			handler.displayIconObjs = new GameObject[0];
			handler.displayStarObjs = new GameObject[0];
			handler.trueIconObj = Obj("True Want Icon", hud);
			handler.trueStarObj = Obj("True Want Star", hud);
			handler.POWERUP_HUD_DISPLAY = Obj("Powerup HUD", hud);
			Label("TimerAndChargeDisplay", handler.POWERUP_HUD_DISPLAY);

			// The UI Controller is both the handler's uiController and the receiver of both shield
			// buttons' messages.
			UIController ui = Comp<UIController>("UI Controller", container);
			handler.uiController = ui;
			LeftyRightyHUDPositioner shieldHud = Comp<LeftyRightyHUDPositioner>("Shield HUD", hud);
			// The two shield buttons are the same apart from their names, and both send
			// hud_activateMonsterShield. LeftyRightyHUDPositioner receives references to both.
			shieldHud.leftShieldButton = Button("Button - Shield Left", shieldHud.gameObject, ui.gameObject, "hud_activateMonsterShield").gameObject;
			shieldHud.rightShieldButton = Button("Button - Shield Right", shieldHud.gameObject, ui.gameObject, "hud_activateMonsterShield").gameObject;
			Obj("Shield Background", hud);

			// The pause button also serves as the handler's pause sprite.
			UIButtonMessage pause = Button("Button - Pause", hud, handlerObj, "pauseGameButtonPressed");
			handler.pauseButtonSprite = pause.gameObject.AddComponent<UISprite>();
			GameObject pauseMenu = Obj("Pause Menu", hud);
			// The pause menu's four buttons all message the EventHandler object.
			Button("Button - Resume", pauseMenu, handlerObj, "pauseDialog_playButtonPressed");
			Button("Button - Restart", pauseMenu, handlerObj, "pauseDialog_restartGameButtonPressed");
			Button("Button - Menu", pauseMenu, handlerObj, "pauseDialog_menuButtonPressed");
			Button("Button - Help", pauseMenu, handlerObj, "pauseDialog_helpButtonPressed");
			// The help menu's close button also messages the EventHandler object, through
			// HideHelpMenu.
			handler.helpMenuRoot = Obj("Help Menu", hud);
			Label("Help Text", handler.helpMenuRoot, "Slide your monster under the falling lyrics and icons to catch them.");
			Button("Button - Close Help", handler.helpMenuRoot, handlerObj, "HideHelpMenu");
			Comp<PauseScreenManager>("Pause Screen Manager", container);

			UIButtonMessage buyBullets = Button("Button - Buy Bullets", hud, handlerObj, "pauseGameAndShowBulletPurchasePageFromMenu");
			// The bullet button's controller is given the Bullet Count label, which hangs under
			// the button.
			buyBullets.gameObject.AddComponent<BulletPurchaseButtonController>().bulletCountDisplay = Label("Bullet Count", buyBullets.gameObject);
			// This button hangs under the powerup HUD, not directly under the HUD.
			UIButtonMessage buyPowerup = Button("Button - Buy Powerup", handler.POWERUP_HUD_DISPLAY, handlerObj, "pauseGameAndShowPowerupPurchasePageFromMenu");
			buyPowerup.gameObject.AddComponent<PowerupPurchaseButtonController>();
			PowerUpIconDisplayController powerIcon = Comp<PowerUpIconDisplayController>("Power Up Icon", handler.POWERUP_HUD_DISPLAY);
			// The gauge, the icon and the "Shake!" label are children of the Power Up Icon object.
			powerIcon.myGauge = Comp<UIFilledSprite>("Power Gauge", powerIcon.gameObject);
			powerIcon.mySprite = Comp<UISprite>("Power Icon", powerIcon.gameObject);
			powerIcon.shakeLabel = Label("Shake Label", powerIcon.gameObject, "Shake!").gameObject;
			GameObject sparkle = Obj("Star Sparkle Effect", hud);
			// The sparkle object starts inactive and is handed to the Super Streak manager.
			sparkle.SetActive(false);
			Comp<SuperStreakEffectManager>("Super Streak", hud).starSparkleEffect = sparkle;
			handler.bulletPurchaseScreen = Obj("Bullet Purchase Screen", hud);
			Label("Bullet Purchase Text", handler.bulletPurchaseScreen, "Get more bullets");
			// GameObject.Find only returns the menu scene's SceneController if that object is
			// already active. The button carries "FASTBULLET" along with GoToStore.
			Button("Button - Purchase Bullets", handler.bulletPurchaseScreen, GameObject.Find("SceneController"), "GoToStore", "FASTBULLET");
			// The screen is turned off only after its label and button are built, so its children
			// exist but stay hidden.
			handler.bulletPurchaseScreen.SetActive(false);
			handler.powerupPurchaseScreen = Obj("Powerup Purchase Screen", hud);
			Label("Powerup Purchase Text", handler.powerupPurchaseScreen, "Get more shield time");
			// The same lookup as for bullets, this time with "SHIELD" as the store argument.
			Button("Button - Purchase Powerup", handler.powerupPurchaseScreen, GameObject.Find("SceneController"), "GoToStore", "SHIELD");
			handler.powerupPurchaseScreen.SetActive(false);

			GameplayLevelDisplayManager levelDisplay = Comp<GameplayLevelDisplayManager>("Level Display", hud);
			// The level name and goal texts are stacked 30 pixels apart at y 150 and 120, with the
			// emotion text below them at 90.
			levelDisplay.levelName = Fading("Level Name", hud, 0, 150);
			levelDisplay.levelGoal = Fading("Level Goal", hud, 0, 120);
			Fading("Monster Emotion Text", hud, 0, 90);
			Font("Goal Counter", hud).gameObject.AddComponent<GoalCounter>();

			foreach (string fade in new[] { "Fade Plane", "EndSong_FadePlane" })
			{
				GameObject plane = Obj(fade, hud);
				plane.AddComponent<UITexture>().material = new Material((Shader)null);
				ScreenFadeControl control = plane.AddComponent<ScreenFadeControl>();
				// "Fade Plane" starts visible, while "EndSong_FadePlane" starts faded out. Both
				// fade at speed 2.
				control.startFadedOut = fade != "Fade Plane";
				control.fadeSpeed = 2f;
			}

			// ---- combo bar ----
			GameObject comboObj = Obj("ComboBar", hud, 0, -280, 0);
			ComboBar combo = comboObj.AddComponent<ComboBar>();
			combo.comboBarObj = comboObj;
			combo.PositiveContainer = Obj("Positive", comboObj).transform;
			combo.NegativeContainer = Obj("Negative", comboObj).transform;
			// This builds ten positive and ten negative indicators, named "1" to "10", so each
			// list holds them in numeric order.
			for (int i = 1; i <= 10; i++)
			{
				combo.positiveIndicators.Add(Comp<UISprite>(i.ToString(), combo.PositiveContainer.gameObject));
				combo.negativeIndicators.Add(Comp<UISprite>(i.ToString(), combo.NegativeContainer.gameObject));
			}
			combo.scoreText = Font("Score", comboObj);
			// ScoreTextObj is the transform of the same font object as scoreText.
			combo.ScoreTextObj = combo.scoreText.transform;
			combo.MultiplierTextObj = Font("Multiplier", comboObj);
			combo.MultiplierTextObj.gameObject.AddComponent<MultiplierEarnFX>();
			Comp<MultiplierGaugeGrow>("Multiplier Gauge", comboObj);
			combo.bestScoreTextObj = Font("Best Score Text", comboObj).gameObject;
			// These three texts stack 30 pixels apart, at y 0, -30 and -60.
			combo.perfectSongTextObj = Fading("Perfect Song Text", hud, 0, 0).gameObject;
			combo.HundredPercentSongTextObj = Fading("Hundred Percent Text", hud, 0, -30).gameObject;
			combo.NewSongBonusScore_TextObj = Fading("New Song Bonus Text", hud, 0, -60).gameObject;
			combo.crashSound = Clip("Crash");
			combo.catchEventSound = Clip("Catch");
			combo.ughSound = Clip("Ugh");
			combo.enemyDeathSound = Clip("Enemy Death");

			GameObject winner = Obj("Winner", container, 0, 0, EventZ);
			Animation winnerAnim = winner.AddComponent<Animation>();
			// A 2-second clip whose events fire MovePlayerToPosition at 0.5 seconds and HidePlayer
			// at 1.5 seconds. It is added under its own name so it can be played as
			// "WinnerAnimation".
			var winClip = new AnimationClip { name = "WinnerAnimation", length = 2f };
			winClip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "MovePlayerToPosition" });
			winClip.AddEvent(new AnimationEvent { time = 1.5f, functionName = "HidePlayer" });
			winnerAnim.AddClip(winClip, winClip.name);
			WinnerObjectController winnerControl = winner.AddComponent<WinnerObjectController>();
			// Set writes the controller's "fireworks" field with a single firework effect that
			// lasts 1 second.
			Set(winnerControl, "fireworks", new[] { Effect("Firework", 1f) });
			combo.winner = winner.transform;

			// ---- ripple and force field ----
			GameObject ripple = Trigger("RippleObject", container, 1, 1);
			// The ripple trigger has no Rigidbody, so it meets only objects that carry one, such
			// as the event prefabs.
			combo.rippleObj = ripple.AddComponent<RippleBlast>();
			// The force field gets a kinematic body, so it can meet still triggers as well.
			GameObject forceField = Body(Trigger("ForceFieldBlastObject", container, 1, 1));
			forceField.AddComponent<ForceFieldBlaster>();
		}

		// ---- event prefabs ----

		static GameObject IconPrefab()
		{
			// The body sits on the root, and the 60 by 60 "Word" trigger is a child, so the
			// child's trigger counts as part of that moving body.
			GameObject root = Body(Obj("SongEvent_Icon"));
			Trigger("Collider", root, 60, 60, "Word");
			TextBubble_IconController icon = root.AddComponent<TextBubble_IconController>();
			icon.iconObject = Obj("Icon", root);
			icon.meshFilterObj = icon.iconObject.AddComponent<MeshFilter>();
			icon.meshRenderObj = icon.iconObject.AddComponent<MeshRenderer>();
			icon.shadowObject = Obj("Object Shadow", root);
			icon.wantStarObject = Sprite("Want Star", root).gameObject;
			icon.heldEventEffect = Obj("HoldEffect", root);
			icon.shredEventEffect = Obj("Shred Effect", root);
			icon.sliceTapText = Font("Slice Tap Text", root, "Tap");
			icon.myEgg = Obj("Egg", root);
			// The broken egg is a prefab of its own, separate from the icon prefab.
			icon.myBrokenEgg = Prefab(Obj("Broken Egg"));
			icon.shredPopParticle = Effect("Shred Pop");
			icon.destroyedByEnemyEffect = Effect("Destroyed By Enemy");
			icon.chimeSound = Clip("Chime");
			return Prefab(root);
		}

		/// <summary>
		/// Built like the icon prefab, but the lyric text goes in an Event Container with a bubble
		/// sprite, and there is no chime.
		/// </summary>
		static GameObject BubblePrefab()
		{
			GameObject root = Body(Obj("SongEvent_TextBubble"));
			Trigger("Collider", root, 60, 60, "Word");
			TextBubble_BubbleController bubble = root.AddComponent<TextBubble_BubbleController>();
			bubble.eventContainer = Obj("Event Container", root).transform;
			bubble.eventBackground = Sprite("Bubble", bubble.eventContainer.gameObject);
			bubble.eventText = Font("Lyric", bubble.eventContainer.gameObject);
			bubble.shadowObject = Obj("Object Shadow", root);
			bubble.heldEventEffect = Obj("HoldEffect", root);
			bubble.shredEventEffect = Obj("Shred Effect", root);
			bubble.sliceTapText = Font("Slice Tap Text", root, "Tap");
			bubble.myEgg = Obj("Egg", root);
			bubble.myBrokenEgg = Prefab(Obj("Broken Egg"));
			bubble.shredPopParticle = Effect("Shred Pop");
			bubble.destroyedByEnemyEffect = Effect("Destroyed By Enemy");
			return Prefab(root);
		}

		static GameObject ObstaclePrefab()
		{
			GameObject root = Body(Obj("SongEvent_Obstacle"));
			ObstacleEvent obstacle = root.AddComponent<ObstacleEvent>();
			// The obstacle's trigger carries the same "Word" tag as the lyric and icon colliders.
			GameObject body = Trigger("Obstacle Body", root, 60, 60, "Word");
			body.AddComponent<exSprite>();
			obstacle.obstacleAnim = body.AddComponent<exSpriteAnimation>();
			return Prefab(root);
		}

		// ---- enemies (GamePlayEventController.mine) and their bullets ----

		public static GameObject EnemyPrefab()
		{
			// The enemy's root is itself a 60 by 60 trigger without a Rigidbody.
			GameObject root = Trigger("Enemy", null, 60, 60);
			EnemyBehaviors enemy = root.AddComponent<EnemyBehaviors>();
			enemy.mySprite = root.AddComponent<exSprite>();
			enemy.mySpriteAnim = root.AddComponent<exSpriteAnimation>();
			// The enemy starts at 30% opacity and becomes fully opaque once active.
			enemy.startColor = new Color(1f, 1f, 1f, 0.3f);
			enemy.activeColor = Color.white;
			enemy.moverStartClip = Anim("Mover Start"); enemy.moverActiveClip = Anim("Mover Active");
			enemy.shooterStartClip = Anim("Shooter Start"); enemy.shooterActiveClip = Anim("Shooter Active");
			enemy.bombStartClip = Anim("Bomb Start"); enemy.bombActiveClip = Anim("Bomb Active");
			enemy.moverStartClipB = Anim("Mover Start B"); enemy.moverActiveClipB = Anim("Mover Active B");
			enemy.shooterStartClipB = Anim("Shooter Start B"); enemy.shooterActiveClipB = Anim("Shooter Active B");
			enemy.bombStartClipB = Anim("Bomb Start B"); enemy.bombActiveClipB = Anim("Bomb Active B");
			// Adds all twelve clip fields, the A and B sets alike, to the sprite animation's list.
			foreach (exSpriteAnimClip clip in new[] { enemy.moverStartClip, enemy.moverActiveClip, enemy.shooterStartClip, enemy.shooterActiveClip,
				enemy.bombStartClip, enemy.bombActiveClip, enemy.moverStartClipB, enemy.moverActiveClipB, enemy.shooterStartClipB,
				enemy.shooterActiveClipB, enemy.bombStartClipB, enemy.bombActiveClipB })
				enemy.mySpriteAnim.animations.Add(clip);
			enemy.bulletPrefab = EnemyBulletPrefab();
			enemy.explosionMaterial = new Material((Shader)null);
			enemy.explosionSpriteAnimation = ExplosionPrefab("Explosion");
			enemy.explosionSpriteAnimationB = ExplosionPrefab("Explosion B");
			enemy.redSmokePrefab = Effect("Red Smoke");
			// A second 60 by 60 trigger under the root, with its own EnemyBehaviors marked
			// isSubColliderForBullets.
			GameObject sub = Trigger("Bullet Collider", root, 60, 60);
			sub.AddComponent<EnemyBehaviors>().isSubColliderForBullets = true;
			return Prefab(root);
		}

		static GameObject EnemyBulletPrefab()
		{
			// Bullets are 10 by 10 kinematic bodies, so they can meet the enemy and monster
			// triggers that have no body of their own.
			GameObject root = Body(Trigger("Enemy Bullet", null, 10, 10));
			root.AddComponent<BulletBehaviors>();
			root.AddComponent<DestroyOnGameOver>();
			Obj("Bullet Graphic", root).AddComponent<MeshRenderer>();
			return Prefab(root);
		}

		static GameObject ExplosionPrefab(string name)
		{
			// The explosion is a 1 by 1 trigger, and its controller is given the sprite on the
			// same object.
			GameObject root = Trigger(name, null, 1, 1);
			ExplosionAnimationController explosion = root.AddComponent<ExplosionAnimationController>();
			explosion.mySprite = root.AddComponent<exSprite>();
			return Prefab(root);
		}

		// ---- the player's monster ----

		/// <summary>Registers a monster prefab under each name, for BundleManager.GetMonsterData.</summary>
		public static void RegisterMonsterPrefabs(string[] names)
		{
			// Each name gets its own freshly built prefab, registered under that name.
			foreach (string name in names) Resources.Register(name, MonsterPrefab(name));
		}

		public static GameObject MonsterPrefab(string name)
		{
			// The monster root is a kinematic body with MoveWithMouse, so its child triggers move
			// with it.
			GameObject root = Body(Obj(name));
			MonsterMain monster = root.AddComponent<MonsterMain>();
			root.AddComponent<MoveWithMouse>();
			GameObject body = Obj("Body", root);
			monster.monsterSpriteAnimator = body.AddComponent<exSpriteAnimation>();
			monster.monsterSprite = body.AddComponent<exSprite>();
			// A 120 by 120 shield trigger, larger than the two 80 by 40 colliders, also reports to
			// the monster.
			GameObject shield = Trigger("Shield", root, 120, 120);
			shield.AddComponent<exSpriteAnimation>();
			shield.AddComponent<exSprite>();
			shield.AddComponent<CollectEventObject>().mainMonsterController = monster;
			// The two colliders are built the same way, and each gets its own Puff Cloud effect
			// prefab.
			foreach (string part in new[] { "Collider - Body", "Collider - Base" })
			{
				GameObject collider = Trigger(part, root, 80, 40);
				CollectEventObject collect = collider.AddComponent<CollectEventObject>();
				collect.mainMonsterController = monster;
				collect.puffCloud = Effect("Puff Cloud");
			}
			monster.stepToSideAnim = Anim("Step To Side");
			monster.slideToSideAnim = Anim("Slide To Side");
			monster.happyAnim = Anim("Happy", 1.5f);
			monster.loveAnim = Anim("Love", 1.5f);
			monster.partyAnim = Anim("Party", 1.5f);
			monster.sadAnim = Anim("Sad", 1.5f);
			monster.angryAnim = Anim("Angry", 1.5f);
			monster.happyAnimMenu = Anim("Happy Menu", 1.5f);
			monster.loveAnimMenu = Anim("Love Menu", 1.5f);
			monster.partyAnimMenu = Anim("Party Menu", 1.5f);
			monster.sadAnimMenu = Anim("Sad Menu", 1.5f);
			monster.angryAnimMenu = Anim("Angry Menu", 1.5f);
			// Two idle clips, where each list below has one.
			monster.idleAnims = new List<exSpriteAnimClip> { Anim("Idle 1", 1f), Anim("Idle 2", 1f) };
			monster.missedEventAnims = new List<exSpriteAnimClip> { Anim("Missed") };
			monster.centerObstacleHitAnims = new List<exSpriteAnimClip> { Anim("Hit Center") };
			monster.sideHighObstacleHitAnims = new List<exSpriteAnimClip> { Anim("Hit Side High") };
			monster.sideLowObstacleHitAnims = new List<exSpriteAnimClip> { Anim("Hit Side Low") };
			monster.collectedGoldTokenAnim = Anim("Gold Token");
			monster.grabHighAnim = Anim("Grab High");
			monster.grabSideAnim = Anim("Grab Side");
			monster.grabLowAnim = Anim("Grab Low");
			monster.grabLowSideAnim = Anim("Grab Low Side");
			monster.grabSlideHighAnim = Anim("Grab Slide High");
			monster.grabSlideLowAnim = Anim("Grab Slide Low");
			monster.shieldClip = Anim("Shield", 1f);
			monster.shieldClipFading = Anim("Shield Fading", 1f);
			// Each emotion has three catch phrases.
			monster.happyCatchPhrases = new List<string> { "Rock on!", "That was fun!", "Again, again!" };
			monster.loveCatchPhrases = new List<string> { "I love this song!", "My heart sings!", "So sweet!" };
			monster.partyCatchPhrases = new List<string> { "Party time!", "Let's dance!", "Turn it up!" };
			monster.sadCatchPhrases = new List<string> { "Aww...", "So sad.", "Let's try again." };
			monster.angryCatchPhrases = new List<string> { "Grrr!", "Not fair!", "Hmph!" };
			return Prefab(root);
		}

		/// <summary>The background scenes ("Concert" for levels 0-1, "Power" for 2-3).</summary>
		public static void Background(string name)
		{
			// Builds one background scene: a state manager with a single state whose child is
			// named after the scene, such as "Concert Stage".
			GameObject container = Obj("BackgroundStateContainer");
			MultiplierStateManager states = container.AddComponent<MultiplierStateManager>();
			GameObject state = Obj("State_1", container);
			Obj(name + " Stage", state);
			// The two arrays are parallel and hold one entry each: State_1 with a change value of
			// 1.
			states.stateObjects = new[] { state };
			states.multiplierStateChangeValue = new[] { 1 };
		}
	}
}
