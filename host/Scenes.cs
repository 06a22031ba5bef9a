// The example host that plays the engine's part: the scenes and resources the engine would load
// from the game's scene and prefab files. It creates only what those files hold (objects,
// components, fields bound as the editor would bind them, named empty clips as placeholders for
// sound, cameras) and adds no game logic: the game's own scripts run them.
using System.Collections.Generic;
using UnityEngine;

static class Scenes {
	/// <summary>
	/// Button puts every button on this layer, and Buttons() turns it into the mask 1 &lt;&lt; 5 =
	/// 32.
	/// </summary>
	const int UILayer = 5;   // buttons; InputManager's ButtonLayers holds this layer
	/// <summary>
	/// Each name becomes a resource at Sounds/NAME that yields an AudioClip carrying only that
	/// name.
	/// </summary>
	static readonly string[] Sounds = { "MainSound", "Car_engine", "EngineLoop", "Button3", "New_Level" };

	public static void Register() {
		// Scenes get indices 0, 1 and 2 with their names, and Program loads index 0 first. Each
		// scene and resource is registered as a method that builds its objects, so each call makes
		// new ones.
		Engine.RegisterScene(0, "Preloader", Preloader);
		Engine.RegisterScene(1, "TitleScreen", TitleScreen);
		Engine.RegisterScene(2, "Testing_torrinia", Road);
		Engine.RegisterResource("Interfaces/LoadingScreen", LoadingScreen);
		Engine.RegisterResource("Interfaces/TitleScreen", TitleInterface);
		Engine.RegisterResource("Interfaces/Settings", Settings);
		Engine.RegisterResource("Interfaces/GameOver", GameOver);
		Engine.RegisterResource("Interfaces/Upgrades", Upgrades);
		Engine.RegisterResource("Popups/InGameMenu", InGameMenu);
		Engine.RegisterResource("Popups/NotEnoughMoneyPopup", NotEnoughMoney);
		Engine.RegisterResource("Popups/ExitPopup", ExitPopup);
		Engine.RegisterResource("Popups/GenericPopup", GenericPopup);
		Engine.RegisterResource("Popups/InfoPopup", InfoPopup);
		Engine.RegisterResource("Textures/Black", Black);
		foreach (string sound in Sounds) {
			// The foreach variable is fresh on each pass, so each lambda keeps its own name, and
			// every call creates a new clip.
			Engine.RegisterResource("Sounds/" + sound, () => new AudioClip(sound));
		}
	}

	/************************************************************
	* HELPERS
	************************************************************/
	static GameObject Obj(string name, Transform parent, float x, float y, float z = 0) {
		GameObject go = new GameObject(name);
		// The parent is set before the position, so localPosition is relative to the parent; with
		// no parent it is the world position. CoinIcon at local y -0.6 under HUDTopLeft (local 5
		// under HUD at 100) sits at world y 104.4.
		if (parent != null) {
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A clickable button: a box collider on the UI layer.</summary>
	static GameObject Button(string name, Transform parent, float x, float y, float width = 3, float height = 1) {
		GameObject go = Obj(name, parent, x, y);
		// Program.Click needs an enabled collider, and the input scripts get their UI mask from
		// Buttons().
		go.layer = UILayer;
		// The box is width by height with depth 1, centred on the object, so Click aims at the
		// button's own position.
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
		return go;
	}

	static TextMesh Text(string name, Transform parent, float x, float y, string text) {
		TextMesh mesh = Obj(name, parent, x, y).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>A blank picture (mesh renderer) of the given size.</summary>
	static MeshRenderer Picture(string name, Transform parent, float x, float y, float width, float height) {
		GameObject go = Obj(name, parent, x, y);
		// The size lives only in localScale, whose x Look reports as the width.
		go.transform.localScale = new Vector3(width, height, 1);
		return go.AddComponent<MeshRenderer>();
	}

	/// <summary>An object with a box collider on the default layer (car, bot, obstacle, bonus).</summary>
	static GameObject Solid(string name, Transform parent, Vector3 size, bool active = true) {
		GameObject go = Obj(name, parent, 0, 0);
		// The collider is added before SetActive, because the pools keep spawnable objects
		// inactive; BotManager re-enables a bot's collider when it spawns.
		go.AddComponent<BoxCollider>().size = size;
		go.SetActive(active);
		return go;
	}

	/// <summary>A script as the scene holds it switched off (the game turns it on).</summary>
	static T Off<T>(GameObject go) where T : Behaviour {
		T script = go.AddComponent<T>();
		// The script is disabled right after AddComponent, so the scene starts with it off.
		script.enabled = false;
		return script;
	}

	static LayerMask Buttons() {
		LayerMask mask = new LayerMask();
		// Only bit 5 is set, giving value 32.
		mask.value = 1 << UILayer;
		return mask;
	}

	static GameObject Cam(string name, float x, float y, float z, float size) {
		GameObject go = Obj(name, null, x, y, z);
		Camera cam = go.AddComponent<Camera>();
		// Program.CameraShowing reads only orthographicSize and the camera's position, not its
		// rotation.
		cam.orthographic = true;
		cam.orthographicSize = size;
		return go;
	}

	/// <summary>The title's and the road's cameras; only the first "Main Camera" outlives a load.</summary>
	static void Cameras() {
		// The main camera stands 12 behind z 0 and 6 up, tilted 20 degrees down. The GUI and popup
		// cameras at y 100 and 200 sit 10 in front of interfaces at z 0, so their views span y 95
		// to 105 and 195 to 205.
		GameObject main = Cam("Main Camera", 0, 6, -12, 10);
		main.tag = "MainCamera";
		main.transform.localEulerAngles = new Vector3(20, 0, 0);
		main.AddComponent<OneCamera>();
		Cam("GUI Camera", 0, 100, -10, 5);
		Cam("Popup Camera", 0, 200, -10, 5);
	}

	static GameObject Root(string name, float y) {
		return Obj(name, null, 0, y);
	}

	/************************************************************
	* SCENES
	************************************************************/
	static void Preloader() {
		// The preloader has its own main camera, of size 5 at y 0, tagged MainCamera.
		GameObject cam = Cam("Main Camera", 0, 0, -10, 5);
		cam.tag = "MainCamera";
		// ResizeView fits the camera to this picture's height.
		Picture("Background", null, 0, 0, 16, 9).gameObject.AddComponent<ResizeView>();
		Button("play-btn", null, 0, -3, 4, 1.5f);
		Button("Plane", null, 7, -5.5f, 3, 1.5f);
		GameObject lights = Obj("LightsContainer", null, 0, 4);
		Picture("Light1", lights.transform, -5, 0, 1, 1);
		Picture("Light2", lights.transform, 5, 0, 1, 1);
		GameObject scripts = Obj("PreloaderScripts", null, 0, 0);
		// These fields are bound as the editor would bind them: the camera object and the button
		// mask.
		InputManagerPreloader input = scripts.AddComponent<InputManagerPreloader>();
		input.mainCamera = cam;
		input.ButtonLayers = Buttons();
		scripts.AddComponent<PreloaderManager>();
		scripts.AddComponent<AddLightsScript>();
	}

	static void TitleScreen() {
		GameObject holder = Obj("GeneralScriptsHolder", null, 0, 0);
		holder.AddComponent<GameManager>();
		// InputManager starts switched off, with the UI mask already set.
		Off<InputManager>(holder).ButtonLayers = Buttons();
		holder.AddComponent<CustomTween>();
		holder.AddComponent<AssetsLoader>();
		SoundManager sound = holder.AddComponent<SoundManager>();
		// Hits and side changes get two clips each; each pickup kind gets one.
		sound.carHitSound = Clips("CarHit1", "CarHit2");
		sound.obstacleHitSound = Clips("ObstacleHit1", "ObstacleHit2");
		sound.changeSideSound = Clips("ChangeSide1", "ChangeSide2");
		sound.coinPickSound = new AudioClip("CoinPick");
		sound.healthPickSound = new AudioClip("HealthPick");
		sound.timePickSound = new AudioClip("TimePick");
		Cameras();
	}

	static AudioClip[] Clips(params string[] names) {
		AudioClip[] clips = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++) {
			clips[i] = new AudioClip(names[i]);
		}
		return clips;
	}

	static void Road() {
		// Every game script in the road scene is added switched off, through Off, and its fields
		// are bound below.
		Cameras();
		GameObject scripts = Obj("ScriptsHolder", null, 0, 0);
		InGameInterface hud = Off<InGameInterface>(scripts);
		Off<LevelManager>(scripts);
		CarController car = Off<CarController>(scripts);
		RoadManager road = Off<RoadManager>(scripts);
		BotManager bots = Off<BotManager>(scripts);
		ExplosionManager explosions = Off<ExplosionManager>(scripts);
		ObstacleManager obstacles = Off<ObstacleManager>(scripts);
		BonusManager bonuses = Off<BonusManager>(scripts);
		Off<TimeManager>(scripts);

		// The road: one-lane and two-lane tiles, 100 long; RoadManager takes idle ones from z 100.
		GameObject tiles = Obj("GroundTiles", null, 0, 0);
		foreach (string name in new[] { "Tile1", "Tile1b", "Tile2", "Tile2b" }) {
			MeshRenderer tile = Picture(name, tiles.transform, 0, 0, 12, 0.1f);
			tile.transform.localPosition = new Vector3(0, 0, 100);
			// This replaces Picture's scale of 12 x 0.1 x 1 with a depth of 100, and each tile
			// waits inactive at z 100.
			tile.transform.localScale = new Vector3(12, 0.1f, 100);
			tile.gameObject.SetActive(false);
		}
		// The holder is bound rather than the tiles; the four tiles are its children.
		road.GroundTilesHolder = tiles.transform;

		// The car has the same 2 x 1.5 x 4 box as the bots.
		GameObject carObject = Solid("Car", null, new Vector3(2, 1.5f, 4));
		car.car = carObject.transform;
		// These are the lane x positions. startLane 1 is the middle lane at x 0.
		car.lanes = new float[] { -4, 0, 4 };
		car.startLane = 1;

		// One spawn position per lane, far ahead, shared by the three spawners.
		GameObject spawns = Obj("SpawnPositions", null, 0, 0);
		Transform[] spawn = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// Spawn i sits at the x of lane i (-4, 0 or 4) and z 150.
			spawn[i] = Obj("Spawn" + i, spawns.transform, car.lanes[i], 0, 150).transform;
			// BonusManager and BotManager read available and alreadyUsedThisFrame from this
			// component before spawning here.
			spawn[i].gameObject.AddComponent<CheckFreeLine>();
		}

		// Pools: inactive until spawned.
		GameObject obstacleArray = Obj("Obstacles", null, 0, 0);
		for (int i = 1; i <= 4; i++) {
			// There are four obstacles, each 3 x 2 x 1 and inactive.
			GameObject obstacle = Solid("Obstacle" + i, obstacleArray.transform, new Vector3(3, 2, 1), false);
			// Its parts scatter when the car hits it (RoadObstacle).
			Obj("Barrier", obstacle.transform, -0.8f, 0);
			Obj("Cone", obstacle.transform, 0.8f, 0);
		}
		obstacles.obstacleArray = obstacleArray.transform;
		// Obstacles, bots and bonuses share this one array. BonusManager and BotManager each check
		// alreadyUsedThisFrame and then set it, so within a frame the first of them to spawn at a
		// position keeps the other from spawning there.
		obstacles.spawnPosition = spawn;

		GameObject botArray = Obj("Bots", null, 0, 0);
		for (int i = 1; i <= 4; i++) {
			// There are four inactive bots. BotManager.Start counts them all as idle, so at most
			// four can be on the road at once.
			Solid("Bot" + i, botArray.transform, new Vector3(2, 1.5f, 4), false);
		}
		bots.botArray = botArray.transform;
		bots.spawnPosition = spawn;

		GameObject bonusArray = Obj("Bonuses", null, 0, 0);
		// BonusManager picks by name substring. Two of the four are coin bonuses, one is health
		// and one is time, so at most one health bonus and one time bonus are out at once.
		foreach (string name in new[] { "CoinBonus1", "CoinBonus2", "HealthBonus1", "TimeBonus1" }) {
			Solid(name, bonusArray.transform, new Vector3(1, 1, 1), false);
		}
		bonuses.bonusArray = bonusArray.transform;
		bonuses.spawnPosition = spawn;

		GameObject explosionHolder = Obj("Explosions", null, 0, 0);
		// The three small explosions start inactive. bigExplosion is an empty array and
		// activeExplosions an empty list, not null.
		explosions.smallExplosion = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			explosions.smallExplosion[i] = Picture("SmallExplosion" + (i + 1), explosionHolder.transform, 0, 0, 2, 2).gameObject;
			explosions.smallExplosion[i].SetActive(false);
		}
		explosions.bigExplosion = new GameObject[0];
		explosions.activeExplosions = new List<GameObject>();

		// The HUD at y 100 before the GUI camera; the corners are placed by ArrangeLeft/Right.
		GameObject hudRoot = Root("HUD", 100);
		hudRoot.AddComponent<HUDFPS>();
		// The corner holders sit at x ±6.5 and world y 105, next to the edges of a 13.3 x 10 view
		// at ±6.67 and 105.
		GameObject left = Obj("HUDTopLeft", hudRoot.transform, -6.5f, 5);
		left.AddComponent<ArrangeLeft>();
		GameObject right = Obj("HUDTopRight", hudRoot.transform, 6.5f, 5);
		right.AddComponent<ArrangeRight>();
		// The order coin, health, time matches BonusManager's iconIndex 0, 1 and 2. The icon's
		// position is handed to each spawned Bonus.
		hud.collectableObjects = new GameObject[] {
			Picture("CoinIcon", left.transform, 0.6f, -0.6f, 1, 1).gameObject,
			Picture("HealthIcon", left.transform, 0.6f, -1.4f, 1, 1).gameObject,
			Picture("TimeIcon", left.transform, 0.6f, -2.2f, 1, 1).gameObject
		};
		hud.coinText = Text("HudCoins", left.transform, 1.4f, -0.6f, "0");
		// The bar is a 2.5 x 0.4 Picture inside a holder, and the Animation component goes on the
		// holder, not on the bar.
		hud.healthBar = Picture("HealthBar", Obj("HealthBarHolder", left.transform, 2.8f, -1.4f).transform, 0, 0, 2.5f, 0.4f);
		hud.healthBar.transform.parent.gameObject.AddComponent<Animation>();
		hud.healthText = Text("HudLife", left.transform, 4.5f, -1.4f, "");
		hud.timeBar = Picture("TimeBar", Obj("TimeBarHolder", left.transform, 2.8f, -2.2f).transform, 0, 0, 2.5f, 0.4f);
		hud.timeBar.transform.parent.gameObject.AddComponent<Animation>();
		hud.timeText = Text("HudTime", left.transform, 4.5f, -2.2f, "");
		hud.distanceText = Text("HudDistance", right.transform, -4, -0.6f, "0");
		Button("MenuButton", right.transform, -1, -0.8f, 1.5f, 1);
		// The banner, drawn by the popup camera over the HUD: it rests at local y 107 (above the
		// view) and drops to 105 to show a level or a hint.
		hud.infoBar = Picture("InfoBar", Obj("InfoBarHolder", null, 0, 99).transform, 0, 107, 8, 1.5f).gameObject;
		hud.infoBarText = Text("InfoBarText", hud.infoBar.transform, 0, 0, "");
	}

	/************************************************************
	* INTERFACES (at y 100 before the GUI camera; the view is 13.3 x 10)
	************************************************************/
	static Object LoadingScreen() {
		// The curtain: LoadingScript slides it from y 82 over the view at 100 and away to 110.
		GameObject root = Root("LoadingScreen", 82);
		// At y 82 the 10-high curtain spans 77 to 87, below the GUI view's span of 95 to 105.
		root.AddComponent<LoadingScript>();
		// At z -1 the curtain is one unit nearer the GUI camera than the interfaces at z 0, and
		// its 14 by 10 size covers the 13.3 by 10 view.
		Picture("Curtain", root.transform, 0, 0, 14, 10).transform.localPosition = new Vector3(0, 0, -1);
		Text("LoadingText", root.transform, 0, 0, "Loading...");
		return root;
	}

	static Object TitleInterface() {
		// Each interface root at y 100 sits at the centre of the GUI camera's view.
		GameObject root = Root("TitleScreen", 100);
		root.AddComponent<TitleScreenManager>();
		Button("LogoButton", root.transform, 0, 3, 5, 1.5f);
		Button("PlayButton", root.transform, 0, 1);
		Button("SettingsButton", root.transform, 0, -0.5f);
		Button("MoreGamesButton", root.transform, -4, -3.5f);
		Button("get-it-on-google-play", root.transform, 4, -3.5f);
		return root;
	}

	static Object Settings() {
		GameObject root = Root("Settings", 100);
		root.AddComponent<SettingsManager>();
		Button("MusicButton", root.transform, -2, 1);
		Text("MusicText", root.transform, 2.5f, 1, "Music: On");
		Button("SoundButton", root.transform, -2, -0.5f);
		Text("SoundText", root.transform, 2.5f, -0.5f, "Sound: On");
		Button("CloseButtonSettings", root.transform, 0, -3);
		return root;
	}

	static Object GameOver() {
		GameObject root = Root("GameOver", 100);
		root.AddComponent<GameOverManager>();
		Text("HIGHSCORE", root.transform, 0, 4, "New high score!");
		Text("LevelText", root.transform, 0, 3, "0");
		Text("CoinsLevel", root.transform, 0, 2, "0");
		Text("CoinValueText", root.transform, 0, 1, "0");
		Text("DistanceText", root.transform, 0, 0, "0");
		Button("MainMenuButton", root.transform, -4, -2);
		Button("RestartButton", root.transform, 0, -2);
		Button("UpgradeButton", root.transform, 4, -2);
		Button("MoreGamesButton", root.transform, -4, -3.8f);
		Button("LogoButton", root.transform, 4, -3.8f);
		// From the 5th game the thumbs replace the two links.
		GameObject thumbs = Obj("thumbs", root.transform, 0, -3.8f);
		Button("3d-test-drive", thumbs.transform, -4, 0);
		Button("chaos-truck", thumbs.transform, 0, 0);
		Button("station-wagun", thumbs.transform, 4, 0);
		return root;
	}

	static Object Upgrades() {
		GameObject root = Root("Upgrades", 100);
		root.AddComponent<Upgrades>();
		Text("CoinValueTextUpgrades", root.transform, 0, 3.8f, "0");
		string[] bars = { "timeBar", "lifeBar", "accBar" };
		string[] prices = { "TimeValueText", "HealthValueText", "AccValueText" };
		string[] kinds = { "Time", "Life", "Acc" };
		for (int i = 0; i < 3; i++) {
			// Rows fall at y 2, 0.4 and -1.2, each holding a remove button, a bar, a price text
			// and an add button from left to right.
			float y = 2 - 1.6f * i;
			Button("Remove" + kinds[i], root.transform, -5, y, 1.5f, 1);
			Picture(bars[i], root.transform, -2, y, 1, 0.5f);
			Text(prices[i], root.transform, 2, y, "");
			Button("Add" + kinds[i], root.transform, 5, y, 1.5f, 1);
		}
		Button("CloseButtonUpgrades", root.transform, -3, -3.5f);
		Button("PlayGameButton", root.transform, 3, -3.5f);
		return root;
	}

	/************************************************************
	* POPUPS (slide from y 220 to 200 before the popup camera; GameManager.LoadPopup adds the script)
	************************************************************/
	static Object InGameMenu() {
		// At y 220 this popup's buttons lie between 219 and 223.5, above the popup camera's span
		// of 195 to 205, so Click cannot reach them until the popup is moved to 200.
		GameObject root = Root("InGameMenu", 220);
		Button("CloseButton", root.transform, 5, 3.5f, 1.5f, 1);
		Button("MusicButton", root.transform, -2, 1.5f);
		Button("SoundButton", root.transform, 2, 1.5f);
		Button("RestartButton", root.transform, -4, -1);
		Button("MainMenuButton", root.transform, 0, -1);
		Button("UpgradeButton", root.transform, 4, -1);
		return root;
	}

	static Object NotEnoughMoney() {
		GameObject root = Root("NotEnoughMoneyPopup", 220);
		Text("MessageText", root.transform, 0, 1, "Not enough coins");
		Button("CloseButton", root.transform, 0, -2);
		return root;
	}

	static Object ExitPopup() {
		GameObject root = Root("ExitPopup", 220);
		Text("ExitText", root.transform, 0, 1, "Exit the game?");
		Button("CloseButton", root.transform, -2.5f, -2);
		Button("ExitButton", root.transform, 2.5f, -2);
		return root;
	}

	static Object GenericPopup() {
		GameObject root = Root("GenericPopup", 220);
		Text("PopupText", root.transform, 0, 2, "");
		// This SpriteRenderer has no sprite and no collider, so Look lists AchievementHolder as a
		// picture.
		Obj("AchievementHolder", root.transform, 0, 0).AddComponent<SpriteRenderer>();
		Button("CloseButton", root.transform, 0, -3);
		return root;
	}

	static Object InfoPopup() {
		GameObject root = Root("InfoPopup", 220);
		Text("InfoText", root.transform, 0, 1, "");
		Button("CloseButton", root.transform, 0, -3);
		return root;
	}

	static Object Black() {
		// The dimming sheet behind popups; PopupManager fades its alpha from 0 to 0.8.
		GameObject root = Root("Black", 100);
		root.transform.localScale = new Vector3(14, 10, 1);
		SpriteRenderer sheet = root.AddComponent<SpriteRenderer>();
		sheet.sprite = new Sprite();
		sheet.sprite.name = "Black";
		// Starting fully transparent, the sheet makes Look report alpha 0.00.
		sheet.color = new Color(0, 0, 0, 0);
		return root;
	}
}
