using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The level's parts for saving, the pause menu, help and objectives: the rifle in its weapon
	/// list and the BigStore lists' names (what a save names), the pause menu's other items and the
	/// windows they open, the event helps' texts, keys and tests, a help-message trigger, the F2 help
	/// screen, the first wave's current objective and the second wave's new-mob note.
	/// </summary>
	public static partial class LevelScene
	{
		/// <summary>Help message trigger, a few steps in front of the player.</summary>
		public static GameObject HelpTrigger;

		static void SavingPauseHelp()
		{
			RiflePickup();
			StoreListNames();
			PauseItems();
			Helps();
			Objectives();
		}

		/// <summary>The rifle as a pickup in weapon list 1: a save names the player's guns by their
		/// place in the weapon lists, and a load makes them from there.</summary>
		static void RiflePickup()
		{
			Msc.weaponList[1].gunGO = new[] { Prefab("Rifle", go =>
			{
				go.tag = "weapon";
				go.AddComponent<BoxCollider>().isTrigger = true;
				Arm(go, 1, false, w =>
				{
					w.AmmoType = 1;
					w.ammoMainType = AmmoMainType.model;
					w.AmmoShape = AmmoPrefab.transform;
					w.InitialForce = new Vector3(0f, 0f, 5000f);
					w.maxBulletsPerClip = w.bulletsInClip = 30;
					w.reloadTime = 1f;
					w.icon = Tex("rifleIcon");
				});
				Add<Pickable>(go);
			}) };
		}

		/// <summary>The BigStore's lists by the names a save writes them under (nz and
		/// MainSettingsController.Load know the perks' list by its name and by its place).</summary>
		static void StoreListNames()
		{
			var lists = ((BigStore)BigStoreGO.GetComponent(typeof(BigStore))).storeButtonsList;
			string[] names = { "guns", "towers", "perks", "items" };
			for (int i = 0; i < lists.Length && i < names.Length; i++) lists[i].name = names[i];
		}

		/// <summary>The pause menu's items besides resume, and the windows they open.</summary>
		static void PauseItems()
		{
			var loc = Launcher.Localization;
			var pause = Camera.transform.Find("PauseMenu").gameObject;
			// The menu's play item and settings as the level's windows refer to them (prefabs).
			var mscPrefab = Prefab("MainSettingsController", go =>
			{
				Add<AssetBase>(go);
				Add<MainSettingsController>(go, m => { m.GameplayTypeController = Launcher.GPTC; m.mainTypeGameStates = Msc.mainTypeGameStates; });
			});
			var play = (MainMenuPlay)MenuItemsPrefab.transform.Find("mainmenu_play").GetComponent(typeof(MainMenuPlay));
			if (play.Levels.Length == 0)
			{
				play.mscGO = mscPrefab;
				play.Levels = new[] { MenuLevel("Level 1", 1), MenuLevel("Level 2", 2) };
				play.closedSceneImg = Tex("closedScene");
				play.levelImageBG = Tex("levelFrame");
			}
			var loadMenu = Prefab("MainMenuLoad", go => Add<MainMenuLoad>(go, m =>
			{
				m.localization = loc;
				m.mmPlayGO = play.gameObject;
				m.BGImage = Tex("loadBG", 512, 256);
				m.load = new LoadData[8];
				for (int i = 0; i < m.load.Length; i++) { m.load[i] = new LoadData(); Fill(m.load[i], 0); }
				m.ololoImages = new Texture2D[2];
			}));
			var helpMenu = Prefab("HelpMenu", go => Add<HelpMenu>(go, h =>
			{
				h.localization = loc;
				h.BGImage = Tex("helpMenuBG", 400, 300);
				h.listFeedBackImage = Tex("tab");
				h.topButtonsIndicesInLang = new[] { 61, 62, 63 };
				h.controlHelpBlocks = new[] { new HelpBlock { indexInLang = 64 } };
				h.towersHelpBlocks = new[] { new HelpBlock { indexInLang = 65 } };
				h.perksHelpBlocks = new[] { new HelpBlock { indexInLang = 66 } };
				h.closeWindowSound = Clip("close");
			}));
			var gpg = (GamePauseGUI)PauseGuiPrefab.GetComponent(typeof(GamePauseGUI));
			gpg.SettingsMenu = Prefab("SettingsMenu", go => Add<SettingsMenu>(go, m =>
			{
				m.localization = loc;
				m.GPTypeController = Launcher.GPTC;
				m.menuWidthInd = new Vector2(0.6f, 0.4f);
				m.closeWindowSound = Clip("close");
			}));
			// The head hands its colours to each item, resume too.
			var head = (GamePauseHead)pause.GetComponent(typeof(GamePauseHead));
			head.hoverColor = MenuScene.Hover;
			head.idleColor = MenuScene.Idle;
			PauseItem(pause, "load", 1, e => { e.isLoad = true; e.loadMenu = loadMenu; });
			PauseItem(pause, "help", 2, e => { e.isHelpMenu = true; e.helpMenu = helpMenu; });
			PauseItem(pause, "reload", 3, e => e.isReloadLevel = true);
			PauseItem(pause, "settings", 4, e => e.isSettings = true);
			PauseItem(pause, "mainmenu", 5, e => e.isMainMenu = true);
			PauseItem(pause, "selectlevel", 6, e => { e.isSelectLevel = true; e.BGImage = Tex("levelMenuBG", 512, 512); });
			PauseItem(pause, "quit", 7, e => e.isQuit = true);
		}

		static void PauseItem(GameObject pause, string name, int row, System.Action<GamePauseElements> setup)
		{
			Add<GamePauseElements>(Item3D(name, pause, new Vector3(0f, -row, 0f)), e =>
			{
				e.PauseElementsGO = pause;
				e.localization = Launcher.Localization;
				e.mainMenuItemsGO = MenuItemsPrefab;
				e.GPTypeController = Launcher.GPTC;
				setup(e);
			});
		}

		static Level MenuLevel(string name, int scene)
		{
			var level = new Level { name = name, image = Tex(name), LoadLevelNumber = scene, mainType = true };
			Fill(level, 0);
			level.SupportGPType.supporting = new[] { true, false, false, false };
			return level;
		}

		/// <summary>
		/// A new user has seen no help yet; each event help shows its text (loc 100+k) until its
		/// key (Return) is pressed. A trigger shows a help message; F2 opens the help screen.
		/// </summary>
		static void Helps()
		{
			for (int i = 0; i < Msc.notShowedHelps.Length; i++) Msc.notShowedHelps[i] = true;
			for (int k = 0; k < EventHelps.Length; k++)
			{
				var help = ((HelpScript)EventHelps[k].GetComponent(typeof(HelpScript))).helps[0];
				help.indexInLang = 100 + k;
				help.buttonToExit = new[] { KeyCode.Return };
				help.showTime = 3f;
			}
			// Help 105 (the store opens) points down at the store and closes once a tower is taken or the
			// store hides (exit test 5); help 104 (a tower taken) shows while it is placed (show test 0)
			// and closes once one stands (exit test 7).
			Msc.downArrowTex = Tex("downArrow");
			var store = ClosedByTest(5, 5);
			store.arrow = true;
			store.additionalArrowPosInd = 3;
			store.arrowDirection = ArrowDirection.Down;
			ClosedByTest(4, 7).additionalShowScriptName = "HelpConditions";
			var helpGUI = (HelpGUI)Gui.transform.Find("HelpMessageBlock").GetComponent(typeof(HelpGUI));
			helpGUI.BGAdditionalTexture = Obj("BGImage", helpGUI.helpBGBlock);
			helpGUI.BGAdditionalTexture.AddComponent<GUITexture>();
			helpGUI.pauseAdditionalTexture = Obj("PauseImage", helpGUI.helpPauseBlock);
			helpGUI.pauseAdditionalTexture.AddComponent<GUITexture>();
			HelpTrigger = Obj("HelpTrigger", null, new Vector3(0f, -5.6f, 8f));
			HelpTrigger.layer = HelpLayer;
			var box = HelpTrigger.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(4f, 4f, 2f);
			Add<Message>(HelpTrigger, m => { m.onTrigger = true; m.TypeBGHelp = true; m.Text = "Towers stand between waves"; m.showTime = 3f; });
			var assets = (AssetBase)MscGO.GetComponent(typeof(AssetBase));
			assets.helpScreen = Prefab("HelpScreen", go => Add<HelpScreenOutput>(go, h =>
			{
				h.localization = Launcher.Localization;
				h.textureEng = new[] { Tex("helpEng1", 1024, 512), Tex("helpEng2", 1024, 512) };
				h.textureRus = new[] { Tex("helpRus1", 1024, 512), Tex("helpRus2", 1024, 512) };
				h.texture = h.textureEng;
				h.textureRect = new Rect(10f, 10f, 80f, 0f);
				h.helpScreenMode = true;
			}));
		}

		/// <summary>Event help k with a HelpConditions beside it, whose exit test closes it.</summary>
		static Help ClosedByTest(int k, int exit)
		{
			Add<HelpConditions>(EventHelps[k]);
			var help = ((HelpScript)EventHelps[k].GetComponent(typeof(HelpScript))).helps[0];
			help.additionalExitScriptName = "HelpConditions";
			help.additionalExitScriptIndex = exit;
			return help;
		}

		/// <summary>The first wave shows its objective; the second clears it and announces a new mob.</summary>
		static void Objectives()
		{
			var objective = Obj("Objective", StatePrefabs[0]);
			Add<ShowMessage>(objective, s =>
			{
				s.message.msgType = MsgType.CurrentObjective;
				s.message.indexInLang = 150;
			});
			Engine.MakePrefab(objective);
			Add<DestroyCurrentObjectiveMessage>(StatePrefabs[1]);
			var newMob = Obj("NewMobMessage", StatePrefabs[1]);
			Add<ShowMessage>(newMob, s =>
			{
				s.message.msgType = MsgType.NewMob;
				s.message.indexInLang = 151;
				s.message.images = new[] { Tex("newMob") };
			});
			Engine.MakePrefab(newMob);
			// ShowMessage sizes the picture and its OK button from the GUI's new-mob message (screen
			// percents); the message the OK opens places its picture and text in percents of it.
			var newMobData = ((GUIScript)Gui.GetComponent(typeof(GUIScript))).newMobMessageData;
			newMobData.messageRect = new Rect(30f, 10f, 40f, 30f);
			newMobData.imageRect = new Rect(5f, 5f, 30f, 60f);
			newMobData.textRect = new Rect(40f, 10f, 55f, 60f);
		}
	}
}
