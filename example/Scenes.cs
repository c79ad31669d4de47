// The host's scenes: lays out "Loading", "Main" and "Game" in code, the objects, components and
// values a saved Unity scene would hold, with blank placeholder art and sound.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public static class Scenes
{
	// The song list asset: made once per process, as the editor makes it once.
	static SongData songDataAsset;

	public static void register ()
	{
		EngineHost.ScreenAspect = 9f / 16f;   // a phone held upright
		EngineHost.RegisterScene ("Loading", layoutLoading);
		EngineHost.RegisterScene ("Main", layoutMain);
		EngineHost.RegisterScene ("Game", layoutGame);
	}

	/// <summary>
	/// GameStatic.songData: ListSongController.UpdateNewSongData over the level files, with the
	/// printing of each level load muted.
	/// </summary>
	public static SongData songData ()
	{
		if (songDataAsset == null) {
			System.Action<string> output = EngineHost.Output;
			EngineHost.Output = (string line) => { };
			try {
				SongData data = ScriptableObject.CreateInstance<SongData> ();
				ListSongController.UpdateNewSongData (ref data);
				songDataAsset = data;
			} finally {
				EngineHost.Output = output;
			}
		}
		return songDataAsset;
	}

	#region Loading

	static void layoutLoading ()
	{
		LoadingScene loading = add<LoadingScene> ("LoadingScene", null);
		loading.fill = add<Image> ("LoadingBar", loading.transform);
	}

	#endregion

	#region Main

	static void layoutMain ()
	{
		// GameStatic keeps itself across scenes; a second copy from this layout hands over its
		// toast and goes, as in the saved scene.
		GameStatic statics = add<GameStatic> ("GameStatic", null);
		statics.songData = songData ();

		GameSounds sounds = add<GameSounds> ("GameSounds", statics.transform);
		sounds.boxTrigger = clips ("boxTrigger", 13);
		sounds.starResult = clips ("starResult", 3);
		fill (sounds);

		statics.storeController = ballStore (statics.transform);
		statics.tutorial = tutorial (statics.transform);

		GameObject toast = make ("Toast", null);
		label ("ToastText", toast.transform, string.Empty);
		toast.SetActive (false);
		statics.toastPool = toast;

		GameObject camera = mainCamera ();
		camera.transform.position = new Vector3 (0, 0, -10);

		MainUI ui = add<MainUI> ("CanvasMainUI", null);
		ui.mainCamera = camera;
		ui.uiCamera = uiCamera ();
		ui.tabAllSongs = tab ("TabAllSongs", ui.transform, "All Songs");
		ui.tabFavoriteSongs = tab ("TabFavoriteSongs", ui.transform, "Favorites");
		ui.scrollbar = add<Scrollbar> ("Scrollbar", ui.transform);
		ui.listSongController = songList (ui.transform);

		canvasParts (ui);
		fill (ui, "mainSongUI");
		// The game screen's parts of this canvas are not shown on the menu.
		hide (ui.btnStartGame, ui.btnPause, ui.imgBtnEasy, ui.imgBtnNormal, ui.imgBtnHard, ui.scoreText, ui.highScoreText,
			ui.scoreResultNum, ui.highScoreResultNum, ui.numberBallText, ui.numberDiamondText, ui.nameSongBottom, ui.highScoreBottom);

		add<AdsModule> ("AdsModule", null);
		add<AdsManager> ("AdsManager", null);
	}

	/// <summary>
	/// The parts of CanvasMainUI on both screens: the settings labels, the unlock-song screen and the
	/// game result (both hidden at first).
	/// </summary>
	static void canvasParts (MainUI ui)
	{
		GameObject settings = make ("Settings", ui.transform);
		ui.musicSettingText = label ("musicSettingText", settings.transform, "Music: On");
		ui.soundSettingText = label ("soundSettingText", settings.transform, "Sound: On");

		ui.unlockSongScreen = make ("unlockSongScreen", ui.transform);
		label ("unlockTitle", ui.unlockSongScreen.transform, "New song unlocked!");
		ui.unlockSongNameText = label ("unlockSongNameText", ui.unlockSongScreen.transform, string.Empty);
		label ("unlockPlay", ui.unlockSongScreen.transform, "Play");
		ui.unlockSongScreen.SetActive (false);

		ui.gameResult = gameResult (ui.transform);
	}

	/// <summary>
	/// The song list: ListSongController on an EnhancedScroller (with its ScrollRect), a song row
	/// and a notice row as cell prefabs, and the vertical slider beside it.
	/// </summary>
	static ListSongController songList (Transform parent)
	{
		GameObject obj = make ("SongList", parent);
		obj.AddComponent<ScrollRect> ();
		EnhancedScroller scroller = obj.AddComponent<EnhancedScroller> ();
		scroller.viewportSize = 1600;

		ListSongController list = obj.AddComponent<ListSongController> ();
		list.scroller = scroller;
		list.songPrefab = songRow (EngineHost.CreatePrefab ("SongRow"));

		GameObject notice = EngineHost.CreatePrefab ("NoticeRow");
		list.textNoticeSongPrefab = notice.AddComponent<SongUI> ();
		list.textNoticeSongPrefab.Stars = new GameObject[0];
		label ("noticeText", notice.transform, "Get 2 stars on the song above, or watch ads, to unlock the next songs");

		list.verticalSlider = add<Slider> ("VerticalSlider", parent);
		return list;
	}

	/// <summary>
	/// One song row (the list's cell, and the song card on the game screen): number, name, singer,
	/// three stars, favourite mark, play button or the lock with its ads count.
	/// </summary>
	static SongUI songRow (GameObject obj)
	{
		SongUI row = obj.AddComponent<SongUI> ();
		row.mainBackground = obj.AddComponent<Image> ();
		row.indexTxt = label ("indexTxt", obj.transform, string.Empty);
		row.songNameTxt = label ("songNameTxt", obj.transform, string.Empty);
		row.singerTxt = label ("singerTxt", obj.transform, string.Empty);
		row.starContainer = make ("starContainer", obj.transform);
		row.Stars = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			row.Stars [i] = add<Image> ("star" + (i + 1), row.starContainer.transform).gameObject;
		}
		row.favoriteStar = tab ("favorite", obj.transform, null);
		row.playButton = label ("playButton", obj.transform, "Play").gameObject;
		row.unlockButton = label ("unlockButton", obj.transform, "Watch ads to unlock").gameObject;
		row.numAdsRemainText = label ("numAdsRemainText", row.unlockButton.transform, string.Empty);
		row.iconLock = add<Image> ("iconLock", obj.transform).gameObject;
		row.guildText = label ("guildText", obj.transform, "Get 2 stars on the song before").gameObject;
		row.backgroundColor = new Color[] { Color.gray, Color.white };
		row.headerColor = new Color[] { Color.gray, new Color (1f, 0.4f, 0.6f) };
		fill (row, "mainUI");   // the header images
		return row;
	}

	/// <summary>
	/// A tab header: one image shown when active, another when not, and its label (if any) on the
	/// header itself.
	/// </summary>
	static TabHeader tab (string name, Transform parent, string text)
	{
		TabHeader header = add<TabHeader> (name, parent);
		if (text != null) {
			header.text = header.gameObject.AddComponent<Text> ();
			header.text.text = text;
		}
		header.objActive = add<Image> (name + "On", header.transform).gameObject;
		header.objInActive = add<Image> (name + "Off", header.transform).gameObject;
		return header;
	}

	/// <summary>
	/// The ball store panel (hidden until opened): seven balls with prices, each entry from a prefab.
	/// StoreController names the entries BallSelected0..6.
	/// </summary>
	static StoreController ballStore (Transform parent)
	{
		StoreController store = add<StoreController> ("BallStore", parent);
		store.ballsSprite = sprites ("ball", 7);
		store.ballsColor = new Color[10];
		for (int i = 0; i < 10; i++) {
			store.ballsColor [i] = Color.Lerp (Color.white, new Color (1f, 0.4f, 0.6f), i / 9f);
		}
		store.ballsPrice = new int[] { 0, 100, 200, 300, 400, 500, 600 };
		store.ballContainer = make ("ballContainer", store.transform);
		store.gridLayout = store.ballContainer.AddComponent<GridLayoutGroup> ();
		store.diamondText = label ("diamondText", store.transform, "0");

		GameObject entry = EngineHost.CreatePrefab ("BallEntry");
		BallInfo info = entry.AddComponent<BallInfo> ();
		info.img = entry.AddComponent<Image> ();
		info.selectedText = label ("selectedText", entry.transform, string.Empty);
		info.priceObj = make ("priceObj", entry.transform);
		info.priceText = label ("priceText", info.priceObj.transform, string.Empty);
		store.ballStorePrefab = entry;

		store.gameObject.SetActive (false);
		return store;
	}

	static Tutorial tutorial (Transform parent)
	{
		Tutorial tutorial = add<Tutorial> ("Tutorial", parent);
		tutorial.sprites = sprites ("tutorial", 3);
		tutorial.descriptions = new string[] {
			"Tap to turn the ball at each corner",
			"Each box you pass plays the song's next note",
			"Get two stars to unlock the next song"
		};
		tutorial.currentImage = add<Image> ("currentImage", tutorial.transform);
		tutorial.currentDescription = label ("currentDescription", tutorial.transform, string.Empty);
		tutorial.gameObject.SetActive (false);
		return tutorial;
	}

	#endregion

	#region Game

	static void layoutGame ()
	{
		GameObject world = make ("WorldGame", null);
		GameController game = world.AddComponent<GameController> ();
		game.worldGame = world;
		game.boxsContainer = make ("Boxes", world.transform);
		game.boxSquarePrefab = boxPrefab ();
		game.boxSquareWallPrefab = wallPrefab<BoxWallPiano> ("BoxWall");
		game.boxSquareWallSubPrefab = wallPrefab<BoxWallPianoSub> ("BoxWallSub");
		game.boxNumTxtPrefab = EngineHost.CreatePrefab ("BoxNumber");
		game.boxNumTxtPrefab.AddComponent<Text> ();
		game.boxMats = new Material[] { new Material () };
		game.ListNotesAudio = new AudioClip[GameController.END_INDEX_NOTE - GameController.START_INDEX_NOTE + 1];
		for (int i = 0; i < game.ListNotesAudio.Length; i++) {
			game.ListNotesAudio [i] = clip ("note " + (GameController.START_INDEX_NOTE + i));
		}
		game.spriteBackgrounds = sprites ("background", 3);

		// The star marker on the track: lit and unlit marks drawn in the world.
		game.starObj = make ("starObj", world.transform);
		game.starImgOff = marker ("starImgOff", game.starObj.transform);
		game.starImg = marker ("starImg", game.starObj.transform);
		game.starImg.SetActive (false);

		// The ball: runs on the boxes, falls under gravity once started.
		GameObject ball = GameObject.CreatePrimitive (PrimitiveType.Sphere);
		ball.name = "Ball";
		ball.transform.localPosition = new Vector3 (0, 2.5f, 0);
		ball.transform.localScale = Vector3.one * 0.5f;
		ball.AddComponent<Rigidbody> ();
		CubeMovement mover = ball.AddComponent<CubeMovement> ();
		mover.gameController = game;
		mover.Actor = ball;
		mover.ActorFollow = trailPrefab ();
		mover.color = new Color (1f, 0.4f, 0.6f);
		mover.mat = new Material ();
		mover.matToChange = new Material ();
		ball.GetComponent<MeshRenderer> ().material = mover.mat;
		game.playerController = mover;

		// The camera looks down on the ball from behind its right shoulder and follows it.
		GameObject camera = mainCamera ();
		camera.transform.localPosition = new Vector3 (5, 10, -5);
		camera.transform.localEulerAngles = new Vector3 (46.7f, -45f, 0);
		CameraController follow = camera.AddComponent<CameraController> ();
		follow.character = ball.transform;
		mover.camController = follow;
		game.cameraController = follow;

		MainUI ui = add<MainUI> ("CanvasMainUI", null);
		ui.mainCamera = camera;
		ui.uiCamera = uiCamera ();
		ui.btnStartGame = label ("btnStartGame", ui.transform, "Start").gameObject;
		ui.btnStartGame.SetActive (false);
		game.buttonStart = ui.btnStartGame;
		// The start button's click event: the menu and mode buttons go, then the run starts.
		Button start = ui.btnStartGame.AddComponent<Button> ();
		start.onClick.AddListener (ui.hideMainMenu);
		start.onClick.AddListener (() => game.startGame ());
		ui.imgBtnEasy = add<Image> ("imgBtnEasy", ui.transform);
		ui.imgBtnNormal = add<Image> ("imgBtnNormal", ui.transform);
		ui.imgBtnHard = add<Image> ("imgBtnHard", ui.transform);
		ui.imgBtnEasy.transform.localPosition = new Vector3 (-370, -700, 0);
		ui.imgBtnNormal.transform.localPosition = new Vector3 (0, -700, 0);
		ui.imgBtnHard.transform.localPosition = new Vector3 (370, -700, 0);
		canvasParts (ui);
		ui.ratePopup = add<RatePopup> ("RatePopup", ui.transform);
		fill (ui.ratePopup);
		ui.ratePopup.gameObject.SetActive (false);
		ui.mainSongUI = songRow (make ("mainSongUI", ui.transform));
		fill (ui);
		// The menu's tabs are not shown on the game screen, nor the song card no script fills here.
		hide (ui.tabAllSongs, ui.tabFavoriteSongs, ui.mainSongUI);

		// The round notice waits above the screen (y 1400) and slides in when a round starts.
		game.numRoundText = label ("numRoundText", ui.transform, string.Empty);
		game.numRoundText.transform.localPosition = new Vector3 (0, 1400, 0);
		game.startTimeCountDown = add<TimeCountDown> ("startTimeCountDown", ui.transform);
		fill (game.startTimeCountDown);
		game.startTimeCountDown.gameObject.SetActive (false);
		fill (game);
	}

	/// <summary>
	/// The game over part of the canvas: the revival offer (with its 20-second countdown) and the
	/// result screen, both hidden at first.
	/// </summary>
	static GameResult gameResult (Transform parent)
	{
		GameResult result = add<GameResult> ("GameResult", parent);
		result.effectStar = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			result.effectStar [i] = make ("effectStar" + (i + 1), result.transform);
		}
		fill (result);
		// Stars of both screens are images.
		foreach (GameObject star in new GameObject[] { result.star1, result.star2, result.star3, result.dialogStar1, result.dialogStar2, result.dialogStar3 }) {
			star.AddComponent<Image> ();
		}

		under (result.resultScreen, result.songNameText, result.currentScoreText, result.highScoreText, result.star1, result.star2,
			result.star3, result.effectStar [0], result.effectStar [1], result.effectStar [2], result.speedText, result.gameModeText,
			result.rankTextRunning);
		under (result.revivalDialog, result.timeImage, result.dialogStar1, result.dialogStar2, result.dialogStar3,
			result.dialogCurrentScoreText, result.dialogHighScoreText, result.timeRemainCountDown);
		// The revive button's click event: the ad and the revival, then the offer closes.
		Button revive = label ("reviveButton", result.revivalDialog.transform, "Revive (watch an ad)").gameObject.AddComponent<Button> ();
		revive.onClick.AddListener (result.showAdsRewardToRevival);
		revive.onClick.AddListener (result.hideRevivalDialog);
		label ("menuButton", result.resultScreen.transform, "Menu");
		result.resultScreen.SetActive (false);
		result.revivalDialog.SetActive (false);
		return result;
	}

	/// <summary>
	/// The track box: a cube tagged "Box" with BoxBase and its collider.
	/// </summary>
	static GameObject boxPrefab ()
	{
		GameObject box = primitivePrefab ("Box");
		box.tag = "Box";
		BoxBase boxBase = box.AddComponent<BoxBase> ();
		boxBase.boxCollider = box.GetComponent<BoxCollider> ();
		boxBase.color = Color.white;
		return box;
	}

	/// <summary>
	/// A piano wall beside the track: a cube tagged "BoxWalls" (touching one ends the run).
	/// </summary>
	static GameObject wallPrefab<T> (string name) where T : BoxWall
	{
		GameObject wall = primitivePrefab (name);
		wall.tag = "BoxWalls";
		wall.AddComponent<T> ();
		return wall;
	}

	/// <summary>
	/// A trail piece: a small drawn ball with no collider, so it never hits anything.
	/// </summary>
	static GameObject trailPrefab ()
	{
		GameObject piece = EngineHost.CreatePrefab ("ActorFollow");
		piece.AddComponent<MeshRenderer> ().material = new Material ();
		piece.transform.localScale = Vector3.one * 0.2f;
		return piece;
	}

	/// <summary>
	/// A prefab with what GameObject.CreatePrimitive gives: a drawn mesh with its own material and
	/// a box collider.
	/// </summary>
	static GameObject primitivePrefab (string name)
	{
		GameObject obj = EngineHost.CreatePrefab (name);
		obj.AddComponent<MeshRenderer> ().material = new Material ();
		obj.AddComponent<BoxCollider> ();
		return obj;
	}

	static GameObject marker (string name, Transform parent)
	{
		GameObject obj = make (name, parent);
		obj.AddComponent<MeshRenderer> ().material = new Material ();
		return obj;
	}

	#endregion

	#region Shared parts

	static GameObject mainCamera ()
	{
		GameObject camera = make ("Main Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		return camera;
	}

	/// <summary>
	/// The camera of the result dialogs, off until the game is over.
	/// </summary>
	static GameObject uiCamera ()
	{
		GameObject camera = make ("UI Camera", null);
		camera.AddComponent<Camera> ();
		camera.SetActive (false);
		return camera;
	}

	/// <summary>
	/// Fills each unset public field of c that a saved scene would hold: a GameObject, Transform or
	/// engine component (or a small UI script) becomes a child named after the field, filled in
	/// turn (a Text named "text" goes on c's own object); a clip, sprite or material becomes a
	/// blank placeholder. Fields named in skip stay unset.
	/// </summary>
	public static void fill (Component c, params string[] skip)
	{
		foreach (FieldInfo field in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			if (Array.IndexOf (skip, field.Name) >= 0)
				continue;
			UnityEngine.Object current = field.GetValue (c) as UnityEngine.Object;
			if (current != null)
				continue;
			Type type = field.FieldType;
			if (type == typeof(Text) && field.Name == "text") {
				// A counter's own text: on its object, where the scripts also look for it.
				field.SetValue (c, c.gameObject.AddComponent<Text> ());
			} else if (type == typeof(GameObject)) {
				field.SetValue (c, make (field.Name, c.transform));
			} else if (type == typeof(Transform)) {
				field.SetValue (c, make (field.Name, c.transform).transform);
			} else if (fillable (type)) {
				Component part = make (field.Name, c.transform).AddComponent (type);
				field.SetValue (c, part);
				fill (part);
			} else if (type == typeof(AudioClip)) {
				field.SetValue (c, clip (field.Name));
			} else if (type == typeof(Sprite)) {
				field.SetValue (c, new Sprite ());
			} else if (type == typeof(Material)) {
				field.SetValue (c, new Material ());
			}
		}
	}

	/// <summary>
	/// Engine components and the small UI scripts; never a game controller, which the layout
	/// places itself.
	/// </summary>
	static bool fillable (Type type)
	{
		if (!typeof(Component).IsAssignableFrom (type) || type.IsAbstract || type == typeof(Transform))
			return false;
		return type.Assembly == typeof(GameObject).Assembly && !typeof(MonoBehaviour).IsAssignableFrom (type)
		|| type == typeof(TabHeader) || type == typeof(NumberRunning) || type == typeof(TimeCountDown);
	}

	static GameObject make (string name, Transform parent)
	{
		GameObject obj = new GameObject (name);
		if (parent != null)
			obj.transform.SetParent (parent, false);
		return obj;
	}

	static T add<T> (string name, Transform parent) where T : Component
	{
		return make (name, parent).AddComponent<T> ();
	}

	static Text label (string name, Transform parent, string value)
	{
		Text text = add<Text> (name, parent);
		text.text = value;
		return text;
	}

	/// <summary>
	/// Hides the parts (GameObjects or components' objects).
	/// </summary>
	static void hide (params object[] parts)
	{
		foreach (object part in parts)
			objectOf (part).SetActive (false);
	}

	/// <summary>
	/// Moves the parts (GameObjects or components' objects) under parent.
	/// </summary>
	static void under (GameObject parent, params object[] parts)
	{
		foreach (object part in parts)
			objectOf (part).transform.SetParent (parent.transform, false);
	}

	static GameObject objectOf (object part)
	{
		return part is GameObject ? (GameObject)part : ((Component)part).gameObject;
	}

	static AudioClip clip (string name)
	{
		return AudioClip.Create (name, 44100, 1, 44100, false);
	}

	static AudioClip[] clips (string name, int count)
	{
		AudioClip[] result = new AudioClip[count];
		for (int i = 0; i < count; i++)
			result [i] = clip (name + (i + 1));
		return result;
	}

	static Sprite[] sprites (string name, int count)
	{
		Sprite[] result = new Sprite[count];
		for (int i = 0; i < count; i++) {
			result [i] = new Sprite ();
			result [i].name = name + (i + 1);
		}
		return result;
	}

	#endregion
}
