using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The level's world, end and extras: the music lists and each wave's
	/// music, the story screen, the death screen's references, the cheats; in scene 1 the zones
	/// that open the exit (GoToLevel) and the home portal (PortalHomeScript, its lift away, the
	/// home slot with ShowMeHome), the destructibles (HitGravUp, DestructibleFloor, gravUp), the
	/// lights switch, a sound trigger, a death plane and a trip wire; in scene 2 the boss whose
	/// death ends the game. A balance editor (GPEditor) only when BalanceEdit names an edit.
	/// </summary>
	public static partial class LevelScene
	{
		/// <summary>The edit the scene's GPEditor makes; Nothing leaves the editor out.</summary>
		public static GPEditType BalanceEdit;
		public static GameObject Exit, Home, HomeSlot, Boss, LightsOff, CheatsGO, Editor;
		public static GameObject[] Floors, Plots;
		public static AudioClip[] CalmMusic, BattleMusic;

		static void World(int index)
		{
			// As the loader leaves them: no list of the weapon lists null (the death screen's save reads them).
			foreach (var w in Msc.weaponList) Fill(w, 0);
			Music();
			PlotAndDeathScreen();
			Cheats();
			if (index == 1)
			{
				// Level 1 ends (by its exit or the home portal) with the story.
				((StateScr)StatePrefabs[StatePrefabs.Length - 1].GetComponent(typeof(StateScr))).plotIndex = 0;
				LevelExits();
				Destructibles();
				Traps();
			}
			else
			{
				BossObjects();
			}
			Editor = null;
			if (BalanceEdit != GPEditType.Nothing)
				Editor = Obj("GPEditor");
			if (Editor != null)
				Add<GPEditor>(Editor, e =>
				{
					e.editType = BalanceEdit;
					e.coeff = 2f;
					e.mobs = new[] { MobPrefab };
					e.towers = new[] { TowerPrefab };
					e.guns = new[] { Player.transform.Find("Bip01/GunPlace/Rifle").gameObject };
				});
		}

		/// <summary>Two tracks each for the normal, calm and battle lists; wave 1 plays calm, wave 2 battle music.</summary>
		static void Music()
		{
			var am = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager));
			am.musicContainer.audioClips = new[] { Clip("normal1", 30f), Clip("normal2", 30f) };
			CalmMusic = am.musicContainer.calmClips = new[] { Clip("calm1", 3f), Clip("calm2", 3f) };
			BattleMusic = am.musicContainer.dynamicClips = new[] { Clip("battle1", 30f), Clip("battle2", 30f) };
			Add<StartAudioManager>(StatePrefabs[0], s => s.mmode = musicMode.calm);
			Add<StartAudioManager>(StatePrefabs[StatePrefabs.Length - 1], s => s.mmode = musicMode.dynamic);
		}

		/// <summary>The story screen (AssetBase.plotGameObjects[0]) and what the death screen refers to.</summary>
		static void PlotAndDeathScreen()
		{
			Plots = new[] { Prefab("Plot", go =>
			{
				go.AddComponent<GUITexture>();
				Obj("blackBG", go).AddComponent<GUITexture>();
				Add<PlotTool>(go, p =>
				{
					p.images = new[] { new ImageWithSubtitles { image = Tex("plot1", 800, 600), indexInLang = 369 } };
					Fill(p.images[0], 0);
					p.textRect = new Rect(10, 70, 80, 20);
					p.imgRect = new Rect(10, 10, 80, 50);
					p.textBG = Tex("plotTextBG");
				});
			}) };
			((AssetBase)MscGO.GetComponent(typeof(AssetBase))).plotGameObjects = Plots;
			var scores = (MainMenuScores)MenuItemsPrefab.transform.Find("mainmenu_Scores").GetComponent(typeof(MainMenuScores));
			if (scores.achievementList.Length == 0)
			{
				scores.achievementList = new AchievementList[3];
				GPType[] modes = { GPType.Main, GPType.Survival, GPType.Rush };
				for (int i = 0; i < modes.Length; i++)
				{
					scores.achievementList[i] = new AchievementList { gameplayType = modes[i], achievement = new Achievement[scores.maxNumRecords] };
					for (int j = 0; j < scores.maxNumRecords; j++) scores.achievementList[i].achievement[j] = new Achievement();
				}
			}
			var death = (DeathGUI)DeathGuiPrefab.GetComponent(typeof(DeathGUI));
			death.ololo = new float[] { 0f, 0f, 0f, 0f, 0.5f, 0.3f };
			death.BGImage = Tex("deathBG");
			death.scoresMenuGO = MenuItemsPrefab.transform.Find("mainmenu_Scores").gameObject;
			death.mainMenuItemsGO = MenuItemsPrefab;
			// The death screen's level menu is the pause menu's "select level" item.
			var head = (GamePauseHead)Camera.transform.Find("PauseMenu").GetComponent(typeof(GamePauseHead));
			if (head.selectLevelGO == null) head.selectLevelGO = head.transform.Find("selectlevel").gameObject;
		}

		/// <summary>"Cheats" with one combination per kind; killAll leaves a KillDestroy that kills the mobs.</summary>
		static void Cheats()
		{
			CheatsGO = Obj("Cheats");
			var kill = Prefab("KillAll", go => Add<KillDestroy>(go, k => { k.killAllMobs = true; k.mobsDestroyPause = 0.1f; }));
			Add<Cheats>(CheatsGO, c =>
			{
				c.killDestroy = kill;
				c.cheatList = new[]
				{
					new Cheat { name = "hp", combination = "iddqd", funct = CheatFoo.hp },
					new Cheat { name = "perk", combination = "perkup", funct = CheatFoo.perkBar },
					new Cheat { name = "gold", combination = "midas", funct = CheatFoo.gold },
					new Cheat { name = "souls", combination = "souls", funct = CheatFoo.souls },
					new Cheat { name = "ammo", combination = "idkfa", funct = CheatFoo.ammo },
					new Cheat { name = "towers", combination = "builder", funct = CheatFoo.towerStore },
					new Cheat { name = "kill", combination = "armageddon", funct = CheatFoo.killAll },
				};
			});
		}

		/// <summary>A trigger zone (for the player's CharacterController) at a place.</summary>
		static GameObject Zone(string name, Vector3 position, float radius, GameObject parent = null)
		{
			var go = Obj(name, parent, position);
			var s = go.AddComponent<SphereCollider>();
			s.radius = radius;
			s.isTrigger = true;
			return go;
		}

		/// <summary>Zone that shows a hidden object when the player walks in (TriggerScript).</summary>
		static void ShowOnEnter(string zone, Vector3 position, GameObject target)
		{
			Add<TriggerScript>(Zone(zone, position, 2f), t =>
			{
				t.gameObjectToActivate = target;
				t.ActivateOn = WhenToActivate.triggerEnter;
				t.smoothScale = false;
			});
		}

		/// <summary>The exit (GoToLevel to scene 2) behind the player and the home with its portal
		/// to its right; each is opened by walking into its zone.</summary>
		static void LevelExits()
		{
			Exit = Zone("Exit", new Vector3(0f, -5.6f, -40f), 2f);
			Add<GoToLevel>(Exit, g =>
			{
				g.nextSceneIndex = 2;
				g.nextLevelGamestatesIndex = 2;
				g.magia = Effect;
				g.helpArrow = Effect;
				g.towerLayer = 1 << TowerLayer;
			});
			Exit.active = false;
			ShowOnEnter("ExitZone", new Vector3(0f, -5.6f, -20f), Exit);

			Home = Obj("Home", null, new Vector3(40f, -5.6f, 0f));
			Home.AddComponent<Animation>().AddClip(new AnimationClip("Take 001", 1f), "Take 001");
			HomeSlot = Obj("HomeSlot", Home, new Vector3(0f, 0f, 10f), "Tower");
			HomeSlot.layer = TowerLayer;
			HomeSlot.AddComponent<SphereCollider>().radius = 3f;
			Add<TowerLifeControl>(HomeSlot, t => { t.hitPoints = 500f; t.defendObject = true; t.textureHP = Tex("homeHP"); });
			Add<ShowMeHome>(HomeSlot, s => { s.localization = Launcher.Localization; s.home = true; s.showTime = 1f; s.pauseBeforeShow = 0.5f; });
			var enter = Zone("PortalEnter", Vector3.zero, 2f, Home);
			var rails = Obj("Rails", Home, new Vector3(0f, 0f, -5f));
			Add<PortalHome_AwayTrigger>(enter, p =>
			{
				p.homeSlot = HomeSlot;
				p.liftGO = Prefab("Lift", go => Add<PortaHomelLift>(go));
				p.railsGO = rails;
				p.strelkaGO = Obj("Strelka", Home);
			});
			Add<PortalHomeScript>(Home, h =>
			{
				h.potalHomeSLot = HomeSlot;
				h.portalEnterGO = enter;
				h.stillTimeToRegen = 2f;
				h.towerLayer = 1 << TowerLayer;
			});
			var open = Obj("OpenPortal");
			Add<PortalHomeOpenPortal>(open, o => { o.nextSceneIndex = 2; o.nextLevelGamestatesIndex = 2; });
			open.active = false;
			ShowOnEnter("PortalZone", new Vector3(20f, -5.6f, 0f), open);
		}

		/// <summary>Floors that collapse (the first at once, the rest on F past the marker) and
		/// a crate that a hit sends flying.</summary>
		static void Destructibles()
		{
			var lists = Obj("ManualDestructibeObjectsLists");
			Floors = new[] { Destructible("Floor1", new Vector3(-30f, -7.1f, 0f)), Destructible("--breack--", new Vector3(-30f, -7.1f, 10f)), Destructible("Floor2", new Vector3(-30f, -7.1f, 20f)) };
			Add<ManualDestructibleObjects>(lists, m => { m.destructibleFloorObjects = Floors; m.destructibleObjects = new GameObject[0]; });
			Add<HitGravUp>(Obj("HitGravUp"), h => { h.hitTheFloor = true; h.waitTimeMax = 2f; });
		}

		static GameObject Destructible(string name, Vector3 position)
		{
			var go = Item3D(name, null, position);
			((BoxCollider)go.GetComponent(typeof(BoxCollider))).size = new Vector3(8f, 1f, 8f);
			go.AddComponent<Animation>().clip = new AnimationClip("fall", 1f);
			Add<gravUp>(go, g => { g.isPart = false; g.destroyOnlyVisible = false; });
			return go;
		}

		/// <summary>The lights switch (shown by its zone), a sound trigger, a death plane for
		/// mobs and the player, and a trip wire that hurts the player.</summary>
		static void Traps()
		{
			LightsOff = Obj("LightsOff");
			Add<SwitchLights>(LightsOff, s => { s.on = false; s.fadeLong = 10f; });
			LightsOff.active = false;
			ShowOnEnter("LightsZone", new Vector3(-20f, -5.6f, -20f), LightsOff);

			var sound = Zone("SoundTrigger", new Vector3(20f, -5.6f, -20f), 2f);
			var source = sound.AddComponent<AudioSource>();
			source.clip = Clip("creak", 2f);
			Add<SoundTrigger>(sound, s =>
			{
				s.objectsToInteract = new[] { new ObjectId(0, "Player") };
				s.sound = new[] { new SoundForTrigger { audio = source } };
			});

			Add<deathPlane>(Zone("DeathPlane", new Vector3(0f, -5.6f, 60f), 3f), d => { d.objectTags = new[] { "Player", "clown1" }; d.damage = 1000f; });
			Add<Trip>(Zone("Trip", new Vector3(-20f, -5.6f, 20f), 2f), t => t.aimLayer = 0);
		}

		/// <summary>The boss (a clown with BigBossDeath beneath it) far ahead, and the end of the game it leaves.</summary>
		static void BossObjects()
		{
			Boss = (GameObject)Object.Instantiate(MobPrefab, new Vector3(0f, -5.66f, 80f), Quaternion.identity);
			Boss.name = "Boss";
			// A death with rest time lasts past its frame, so BigBossDeath sees it (the clown's 0 removes it at once).
			((LifeControl)Boss.GetComponent(typeof(LifeControl))).restTime = 2f;
			var end = Prefab("TheEnd", go => Add<EndSceneTrigger>(go, e => { e.showDelay = 0.5f; e.showTextTime = 1f; }));
			Add<BigBossDeath>(Obj("BossDeath", Boss), b => b.endGO = end);
		}
	}
}
