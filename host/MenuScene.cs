/*
 * Builds the main-menu scene in code between Engine.BeginScene and Engine.EndScene: a camera rig,
 * a column of clickable 3D items each carrying its menu component, prefabs for the windows those
 * items open, and the crosshair, audio, version label and logo overlay. Every component goes
 * through SceneKit's Add, which fills the serialized fields first, so each setup lambda only
 * overrides what it names. Several pieces are shared between items: the settings-controller
 * prefab, the sun light and the play item. Build order matters: the play item's MainMenuPlay must
 * exist before the load window sizes its image array, and the labels need the items already under
 * Technical/menuItems.
 */
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// Scene 0, the main menu: the camera, the 3D menu items and their windows' prefabs, the
	/// cursor, the music, the version label and the logo overlay of the first start.
	/// </summary>
	public static class MenuScene
	{
		/// <summary>The buy prompt a demo build sets as the quit item's objectOnQuit (none here).</summary>
		public static GameObject BuyGame;

		/// <summary>A 3D item's colour while pointed at and otherwise (the level's pause menu has them too).</summary>
		public static readonly Color Hover = new Color(1f, 0.8f, 0.2f, 1f), Idle = new Color(1f, 1f, 1f, 1f);

		/// <summary>
		/// Finds the item by its path under Technical/menuItems, so it only resolves items that
		/// Build has already created.
		/// </summary>
		static TextMeshSettings Label(string item, int index)
		{
			return Label(GameObject.Find("Technical/menuItems/" + item), index);
		}

		static TextMeshSettings Label(GameObject item, int index)
		{
			// Item3D gives a TextMesh only to items built with a text argument, so the others get
			// one here; index picks the localization entry, e.g. 33 for the settings item.
			if (item.GetComponent(typeof(TextMesh)) == null) item.AddComponent<TextMesh>();
			return new TextMeshSettings { textMeshGO = item, fontType = 1, setText = true, index = index };
		}

		public static void Build()
		{
			// Every object below belongs to the scene opened here and closed by EndScene at the
			// end.
			Engine.BeginScene();
			var loc = Launcher.Localization;

			var technical = Obj("Technical");
			// The axis sits 10 units ahead of the camera, and MainMenuCamera is given its
			// transform.
			var axis = Obj("CameraAxis", technical, new Vector3(0, 0, 10));
			var cam = Obj("Main Camera", technical, Vector3.zero, "MainCamera");
			cam.AddComponent<Camera>();
			Add<MainMenuCamera>(cam, c => c.axisObject = axis.transform);
			foreach (var fx in new[] { typeof(SSAOEffect), typeof(ContrastEnhance), typeof(SunShafts), typeof(Crease),
				typeof(AntialiasingAsPostEffect), typeof(BloomAndLensFlares) })
				cam.AddComponent(fx);
			// The light is kept so MainMenuPlay can receive it as lightWithShadow.
			var sun = Obj("Directional light", technical).AddComponent<Light>();

			// The settings every menu window takes its text style from, and the levels' wave counts.
			var msc = Prefab("MainSettingsController", go =>
			{
				Add<AssetBase>(go);
				Add<MainSettingsController>(go, m =>
				{
					m.GameplayTypeController = Launcher.GPTC;
					m.localization = loc;
					// Two entries, with 2 and 3 state objects, one for each of the two main levels
					// the play window lists.
					m.mainTypeGameStates = new[] { States(2), States(3) };
					m.textStyle.font = new Font("menuFont") { material = new Material(Shader.Find("GUI/Text Shader")) };
					// Reuses the very material just given to the font rather than a copy.
					m.textStyleMaterial = m.textStyle.font.material;
				});
			});

			var items = Obj("menuItems", technical);
			// The items stack one unit apart, from play at y 2 down to quit at y -5.
			var play = Item3D("mainmenu_play", items, new Vector3(0, 2, 0), "Play");
			// Kept because the load window sizes its image array from this component's Levels.
			var mmPlay = Add<MainMenuPlay>(play, p =>
			{
				p.localization = loc;
				p.hoverColor = Hover;
				p.unHoverColor = Idle;
				p.GPTypeController = Launcher.GPTC;
				p.mscGO = msc;
				p.lightWithShadow = sun;
				p.image = Tex("playWindow", 512, 512);
				p.closedSceneImg = Tex("closedScene");
				p.BGImage = Tex("loadingBG");
				p.loadingImage = Tex("loading");
				p.levelImageBG = Tex("levelFrame");
				p.menuWidthInd = 50;
				p.menuHeightInd = 70;
				p.diffWindowButtonsYStep = 20;
				p.Levels = new[] { MenuLevel("Level 1", 1), MenuLevel("Level 2", 2) };
			});

			// An empty text still gives the item a TextMesh; the child below gets a separate one.
			var cont = Item3D("mainmenu_continue", items, new Vector3(0, 1, 0), "");
			Add<MainMenuPlayContinue>(cont, c => { c.localization = loc; c.loadingSceneInd = 1; c.hoverColor = Hover; c.unHoverColor = Idle; });
			Obj("mainmenu_continue_false", cont).AddComponent<TextMesh>();

			Add<MainMenuSettings>(Item3D("mainmenu_Settings", items, new Vector3(0, 0, 0)), s =>
			{
				s.hoverColor = Hover;
				s.unHoverColor = Idle;
				s.settingsGO = Prefab("SettingsMenu", go => Add<SettingsMenu>(go, m =>
				{
					m.localization = loc;
					m.GPTypeController = Launcher.GPTC;
					m.menuWidthInd = new Vector2(0.6f, 0.4f);
					m.closeWindowSound = Clip("close");
				}));
				// A 100 by 100 box, large enough to block the items behind it while a window is
				// open.
				s.lockMenuCollider = Prefab("lockMenuCollider", go => go.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1));
				s.detalizationLevelFeatures = new[] { Detail(DetalizationLevel.low), Detail(DetalizationLevel.medium), Detail(DetalizationLevel.high) };
			});

			Add<MainMenuScores>(Item3D("mainmenu_Scores", items, new Vector3(0, -1, 0)), s =>
			{
				s.localization = loc;
				s.hoverColor = Hover;
				s.unHoverColor = Idle;
				s.BGImage = Tex("scoresBG");
				s.menuDimentionsCoeffs = new Vector2(0.5f, 0.6f);
				// maxNumRecords has already been filled by Add, so each of the three lists gets
				// that many blank entries.
				s.achievementList = new[] { Scores(GPType.Main, s.maxNumRecords), Scores(GPType.Survival, s.maxNumRecords), Scores(GPType.Rush, s.maxNumRecords) };
			});

			Add<MainMenuCredits>(Item3D("credits", items, new Vector3(0, -2, 0)), c =>
			{
				c.gptc = Launcher.GPTC;
				c.hoverColor = Hover;
				c.unHoverColor = Idle;
				c.localization = loc;
				c.BGImage = Tex("creditsBG", 400, 300);
				c.scrollingSpeed = 30;
				c.spaceBWRoles = 40;
				c.spaceBWPeople = 20;
				// One role, named by language entry 2, with people at entries 4 and 5.
				c.roles = new[] { new Role { roleNameIndexInLang = 2, peopleIndicesInLang = new[] { 4, 5 } } };
			});

			Add<MainMenuRush>(Item3D("rush", items, new Vector3(0, -3, 0)), r => { r.localization = loc; r.hoverColor = Hover; r.unHoverColor = Idle; });

			// The load window is opened by a pause-menu item, as in the levels.
			Add<GamePauseElements>(Item3D("load", items, new Vector3(0, -4, 0)), e =>
			{
				e.isLoad = true;
				e.hoverColor = Hover;
				e.idleColor = Idle;
				e.loadMenu = Prefab("MainMenuLoad", go => Add<MainMenuLoad>(go, m =>
				{
					m.localization = loc;
					m.mmPlayGO = play;
					m.BGImage = Tex("loadBG", 512, 256);
					m.load = new LoadData[8];
					// Eight save slots, each with its serialized fields filled like a loaded
					// scene's.
					for (int i = 0; i < m.load.Length; i++) { m.load[i] = new LoadData(); Fill(m.load[i], 0); }
					// One image per level, so 2 here.
					m.ololoImages = new Texture2D[mmPlay.Levels.Length];
				}));
			});

			// BuyGame is built below but is not set as this item's objectOnQuit.
			Add<mainMenu>(Item3D("quit", items, new Vector3(0, -5, 0)), q => { q.isQuitBtn = true; q.hoverColor = Hover; q.unHoverColor = Idle; });
			// The items' 3D labels, in the chosen language and the settings' text style.
			Add<SetTextMesh>(Obj("SetTextMesh", technical), t =>
			{
				t.localization = loc;
				// The play item is passed directly; the others are found by path.
				t.textMeshes = new[] { Label(play, 11), Label("mainmenu_Settings", 33), Label("mainmenu_Scores", 10),
					Label("credits", 34), Label("rush", 8), Label("load", 40), Label("quit", 35) };
			});
			BuyGame = Prefab("BuyGameMenu", go => Add<BuyGameMenu>(go, b =>
			{
				b.localization = loc;
				b.textureEng = Tex("buyEng", 512, 256);
				b.textureRus = Tex("buyRus", 512, 256);
				b.featuresTextIdx = 3;
				b.buttonBuyTextIdx = 156;
				b.buttonBackTextIdx = 12;
			}));

			Add<Crosshair>(Obj("XHair"), x =>
			{
				x.crosshairGUITexture = Tex("arrow", 32, 32);
				x.crosshairGameTexture = Tex("crosshair", 32, 32);
				// Starts on the GUI arrow; the game texture is the alternative.
				x.crosshairTexture = x.crosshairGUITexture;
			});

			var audio = Obj("AudioManager");
			var music = audio.AddComponent<AudioSource>();
			var manager = Add<AudioManager>(audio, a =>
			{
				a.musicSource = music;
				a.musicContainer.mainMenuClips = new[] { Clip("menu1", 60), Clip("menu2", 60) };
				a.musicContainer.audioClips = new[] { Clip("track1", 60), Clip("track2", 60) };
			});
			// Set after the fact because CastSound needs the manager and the manager needs
			// CastSound.
			manager.castSound = Add<CastSound>(audio, c => c.audioManager = manager);
			Add<StartAudioManager>(audio, s => s.mmode = musicMode.mainMenu);

			var version = Obj("VersionInfo");
			var label = version.AddComponent<GUIText>();
			Add<VersionInfo>(version, v => { v.guiTextObject = label; v.text = "v1.0"; v.gtoPosition = new Vector2(0.9f, 0.05f); });

			var logos = Obj("Logos");
			logos.AddComponent<GUITexture>();
			Add<Logos>(logos, l =>
			{
				l.images = new Texture[] { Tex("logo1", 512, 256), Tex("logo2", 512, 256) };
				l.imgRect = new Rect(50, 50, 50, 0);
				l.fadeInSpeed = 5;
				l.fadeOutSpeed = 5;
				l.fixSpeed = 0.2f;
			});
			var black = Obj("blackBG", logos);
			// An opaque black texture beneath the logos.
			black.AddComponent<GUITexture>().color = new Color(0, 0, 0, 1);
			// Last, so the settings item has made the save folder before the language config goes in it.
			Add<LocalizationInit>(Obj("LocalizationInit"), l => l.localization = loc);
			Engine.EndScene();
		}

		// A level of the play window: Main from the start, Survival and Rush once InfoScene.k says "opened".
		static Level MenuLevel(string name, int scene)
		{
			// The level's image is a placeholder texture named after the level.
			var level = new Level { name = name, image = Tex(name), LoadLevelNumber = scene, mainType = true };
			Fill(level, 0);
			// Four flags, and only the first is set, so the level starts with the main type alone.
			level.SupportGPType.supporting = new[] { true, false, false, false };
			return level;
		}

		static GameLevel States(int states)
		{
			// Each call makes its own prefab; States(3) gives children State0, State1 and State2.
			var gameStates = Prefab("GameStates", go => Add<StatesFlow>(go, f =>
			{
				f.awc = new GameObject[states];
				for (int i = 0; i < states; i++) f.awc[i] = Obj("State" + i, go);
			}));
			return new GameLevel { gameStates = gameStates };
		}

		static DetalizationLevelFeatures Detail(DetalizationLevel level)
		{
			var d = new DetalizationLevelFeatures { detalizationLevel = level };
			Fill(d, 0);
			return d;
		}

		static AchievementList Scores(GPType type, int records)
		{
			// A blank Achievement in every slot, so no entry is left null.
			var list = new AchievementList { gameplayType = type, achievement = new Achievement[records] };
			for (int i = 0; i < records; i++) list.achievement[i] = new Achievement();
			return list;
		}
	}
}
