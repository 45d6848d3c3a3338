using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The levels, scenes 1 and 2, from one builder: the technical objects, the player with bare
	/// hands and a rifle (the launchers come with the fight), the HUD, the stores, the managers, and
	/// the GameStates prefab with two wave states of clown1 mobs. Creation order is the engine's
	/// Awake order: MainSettingsController (it sets MainSettingsController.registry), GUI (registers
	/// itself there), the player (makes the pause GUI), the camera (reads the player's pause GUI),
	/// then the rest.
	/// </summary>
	public static partial class LevelScene
	{
		/// <summary>Layers the code tests: 14 souls, 15 towers, 16 drops (the player's pull), 21 the floor (fall check, aim);
		/// the help zone on the engine's Ignore Raycast layer (2), apart from what shots must hit.</summary>
		public const int SoulLayer = 14, TowerLayer = 15, ItemLayer = 16, FloorLayer = 21, HelpLayer = 2;
		/// <summary>What the player's shots fly on through (AmmoScript.ammoNotDestroyedBy): souls, drops, the help zone.</summary>
		static readonly ObjectId[] ShotsFlyThrough = { new ObjectId(SoulLayer, null), new ObjectId(ItemLayer, null), new ObjectId(HelpLayer, null) };

		public static GameObject Technical, MscGO, Gui, Player, Camera, TowerStoreGO, BigStoreGO, GenPointsGO;
		public static MainSettingsController Msc;
		public static GameObject GameStatesPrefab, MobPrefab, MobDataPrefab, SoulPrefab, TowerPrefab, AmmoPrefab;
		public static GameObject PauseGuiPrefab, DeathGuiPrefab, MenuItemsPrefab, Effect;
		public static GameObject[] StatePrefabs, EventHelps;

		public static void Build(int index)
		{
			Engine.BeginScene();
			Prefabs();
			TechnicalObjects();
			GuiObjects();
			PlayerObjects();
			CameraObjects();
			Stores();
			Managers();
			States();
			Pickups();
			TowersAndStores();
			OtherTowers();
			SavingPauseHelp();
			World(index);
			Combat(index);
			Engine.EndScene();
		}

		/// <summary>The assets the scene's fields point at; a blank "Effect" stands for every
		/// particle and sparkle prefab.</summary>
		static void Prefabs()
		{
			Effect = Prefab("Effect", go => { });
			PauseGuiPrefab = Prefab("GamePauseGUI", go => Add<GamePauseGUI>(go, p =>
			{
				p.localization = Launcher.Localization;
				p.flShowPauseGUI = false;
				p.BGImage = Tex("pauseBG");
				p.loadingImage = Tex("loading");
			}));
			DeathGuiPrefab = Prefab("GUIDeath", go => Add<DeathGUI>(go, d =>
			{
				d.localization = Launcher.Localization;
				d.GPTypeController = Launcher.GPTC;
			}));
			// The menu's items as the level's Registry.mainMenuItems refers to them (level select).
			MenuItemsPrefab = Prefab("menuItems", go =>
			{
				Add<MainMenuPlay>(Obj("mainmenu_play", go), m => m.GPTypeController = Launcher.GPTC);
				Add<MainMenuScores>(Obj("mainmenu_Scores", go));
			});
			EventHelps = new GameObject[9];
			int[] ids = { 1, 8, 9, 16, 104, 105, 106, 107, 108 };
			for (int i = 0; i < ids.Length; i++)
			{
				int id = ids[i];
				EventHelps[i] = Prefab("EventHelp" + id, go => Add<HelpScript>(go, h =>
				{
					h.localization = Launcher.Localization;
					h.helps = new[] { new Help() };
					Fill(h.helps[0], 0);
					h.helps[0].index = id;
					h.helpBGTex = Tex("helpBG");
				}));
			}
			// Space pulls a soul up to 3.1 units a frame (2.5, and 0.2 more with each level of the pull
			// perk); its trigger, even at its smallest scale (0.3), reaches past the player's half a
			// unit by more than half that step, so a pulled soul can't jump over the player.
			SoulPrefab = Prefab("Soul", go =>
			{
				go.layer = SoulLayer;
				var s = go.AddComponent<SphereCollider>();
				s.isTrigger = true;
				s.radius = 4f;
				Add<Dusha>(go, d => { d.score = 25; d.takeEffect = Effect; });
			});
			AmmoPrefab = Prefab("Bullet", go =>
			{
				go.AddComponent<SphereCollider>().radius = 0.2f;
				Add<AmmoScript>(go, a =>
				{
					a.ammoMainType = AmmoMainType.model;
					a.rigidbodyPresence = true;
					a.ammoMass = 1f;
					a.attackParameters.damage = 20f;
					a.attackParameters.distance = 100f;
					a.lifeTime = 2f;
					a.ammoNotDestroyedBy = ShotsFlyThrough;
				});
			});
			TowerPrefab = Prefab("Tower", go =>
			{
				go.tag = "Tower";
				go.layer = TowerLayer;
				go.AddComponent<SphereCollider>().radius = 1f;
				Add<TowerScript>(go, t => { t.scoreCost = 10; t.weight = 10; t.icon = Tex("towerIcon"); });
				Add<TowerLifeControl>(go, t => t.textureHP = Tex("towerHP"));
				Add<TowerAI>(go, t => t.visionRadius = 20f);
				Add<PlaceTowerChecker>(go);
			});
			Mob();
		}

		/// <summary>The one mob kind, clown1, and the data container MobScript shares per kind.</summary>
		static void Mob()
		{
			MobPrefab = Prefab("Clown", go =>
			{
				go.tag = "clown1";
				go.AddComponent<CharacterController>();
				var anim = go.AddComponent<Animation>();
				foreach (var clip in new[] { "idle", "run", "attack" })
					anim.AddClip(new AnimationClip(clip, 1f), clip);
				Add<LifeControl>(go, l => { l.hitPoints = 40f; l.ScoreToChart = 5; l.restTime = 0f; });
			});
			MobDataPrefab = Prefab("ClownData", go => Add<MobDataContainer>(go, d =>
			{
				d.referenceMobPrefab = MobPrefab;
				d.nearAttack = true;
				d.attackDamage = 10f;
				d.movingSpeed = 3f;
			}));
			Add<MobScript>(MobPrefab, m => { m.dataGO = MobDataPrefab; m.attackDamage = 10f; });
		}

		/// <summary>"Technical" with "MainSettingsController" (its required components first, so
		/// their fields are filled as the loader fills them).</summary>
		static void TechnicalObjects()
		{
			Technical = Obj("Technical");
			Add<LocalizationInit>(Technical, l => l.localization = Launcher.Localization);
			MscGO = Obj("MainSettingsController", Technical);
			Add<WeaponRegistry>(MscGO);
			Add<AssetBase>(MscGO, a =>
			{
				a.betweenWavesInfo = Tex("betweenWaves");
				a.wavesInfoTex = Tex("wavesInfo");
				a.counterPic = Tex("counter");
				a.bg = Tex("bg");
			});
			Add<Registry>(MscGO, r => r.mainMenuItems = MenuItemsPrefab);
			Add<CastEffect>(MscGO);
			Add<burnController>(MscGO);
			Msc = Add<MainSettingsController>(MscGO, m =>
			{
				m.localization = Launcher.Localization;
				m.GameplayTypeController = Launcher.GPTC;
				m.castEffect = (CastEffect)MscGO.GetComponent(typeof(CastEffect));
				m.loadGamestates = true;
				m.newWaveSound = Clip("newWave");
				m.wasdControls.activePerkButton = KeyCode.Mouse1;
				m.alternateControls.activePerkButton = KeyCode.LeftShift;
				m.alternateControls.alternateMoveButton = KeyCode.Mouse1;
				m.detalizationLevelFeatures = new[] { Detail(DetalizationLevel.low), Detail(DetalizationLevel.medium), Detail(DetalizationLevel.high) };
				m.notShowedHelps = new bool[110];
				m.eventHelps = EventHelps;
				m.mobApearEffect = Effect;
				m.towerStandParticles = Effect;
				m.helpBGTex = Tex("helpBG");
				m.weaponList = new[] { new WeaponList(), new WeaponList { ammoGO = Effect } };
			});
		}

		static DetalizationLevelFeatures Detail(DetalizationLevel level)
		{
			var d = new DetalizationLevelFeatures();
			Fill(d, 0);
			d.detalizationLevel = level;
			return d;
		}

		/// <summary>The HUD, with its help message block.</summary>
		static void GuiObjects()
		{
			Gui = Obj("GUI");
			Add<GUIScript>(Gui, g =>
			{
				g.blockGUITex = Tex("block");
				g.soulIcoTex = Tex("soul");
				g.HPTexture = new[] { Tex("HP") };
				g.HPBGTexture = Tex("HPBG");
				g.scoresBG = Tex("scoresBG");
				g.gunBG = Tex("gunBG");
				g.gunFG = Tex("gunFG");
				g.storeScoreIco = Tex("storeScore");
			});
			var help = Obj("HelpMessageBlock", Gui);
			Add<HelpGUI>(help, h =>
			{
				h.helpBGBlock = Obj("BGBlock", help);
				h.BGTextGO = Obj("BGText", h.helpBGBlock);
				h.BGTextGO.AddComponent<GUIText>();
				h.helpPauseBlock = Obj("PauseBlock", help);
				h.PauseTextGO = Obj("PauseText", h.helpPauseBlock);
				h.PauseTextGO.AddComponent<GUIText>();
			});
		}

		/// <summary>The player (tagged Player) on the floor at the origin, facing +z: bones, the
		/// gun place with bare hands (slot 0) and a rifle (slot 1, in hand), the aim and the
		/// orienting plane the movement keys are read against.</summary>
		static void PlayerObjects()
		{
			// Built at the origin (a child keeps its world place when parented), then moved.
			Player = Obj("Player", null, "Player");
			Player.AddComponent<CharacterController>();
			Player.AddComponent<AudioSource>();
			var anim = Player.AddComponent<Animation>();
			foreach (var clip in new[] { "run", "runBack", "idle", "reload", "turn" })
				anim.AddClip(new AnimationClip(clip, 1f), clip);
			var ammo = new int[21];
			var max = new int[21];
			for (int i = 0; i < max.Length; i++) max[i] = 100;
			ammo[1] = 60;
			Add<InventoryScript>(Player, inv => { inv.Ammo = ammo; inv.MaxAmmo = max; });
			var bip = Obj("Bip01", Player);
			Obj("Bone01", Obj("Bip01 Pelvis", bip));
			var body = Obj("Bone02", bip);
			var upperArm = Obj("R UpperArm", body, new Vector3(0.4f, 0.5f, 0f));
			var foreArm = Obj("R Forearm", upperArm, new Vector3(0f, 0f, 0.4f));
			var hand = Obj("R Hand", foreArm, new Vector3(0f, 0f, 0.4f));
			Add<ShakeHands>(hand, h =>
			{
				h.nodeRoot = upperArm.transform;
				h.nodeOne = foreArm.transform;
				h.nodeLast = hand.transform;
				h.freeHandsCoordSpace = body.transform;
			});
			var gunPlace = Obj("GunPlace", bip, new Vector3(0f, 0.5f, 0f));
			var audio = Obj("AudioObject", Player);
			audio.AddComponent<AudioSource>();
			audio.AddComponent<AudioListener>();
			Add<PlayerScript>(Player, p =>
			{
				p.PauseGUIInst = PauseGuiPrefab;
				p.hands = new[] { hand };
				p.DeathGUIInst = DeathGuiPrefab.transform;
				p.AudioObject = audio;
				p.shootButton = KeyCode.Mouse0;
				// The goals start at 1, as the BigStore leaves them after each count (1 in the death slot: no death).
				p.goalsData = new float[] { 1f, 1f, 1f, 1f, 1f, 1f };
				p.planeForAlt = Prefab("PlaneForAlt", go => go.AddComponent<BoxCollider>().size = new Vector3(400f, 1f, 400f));
				p.altMovePositionGO = Effect;
				p.deathSound = Clip("death");
				p.lowHPSound = Clip("lowHP");
				p.hitSound = Clip("hit");
				p.PerkBarBG = Tex("perkBG");
				p.PerkBarPot = Tex("perkPot");
				p.perkBarFG = Tex("perkFG");
			});
			Gun("Hands", gunPlace, 0, false, w =>
			{
				w.ammoMainType = AmmoMainType.raycast;
				w.unlimitedAmmo = true;
				w.maxBulletsPerClip = w.bulletsInClip = 1;
				Add<AmmoScript>(w.AmmoInitObject.gameObject, a =>
				{
					a.ammoMainType = AmmoMainType.raycast;
					a.attackParameters.damage = 5f;
					a.attackParameters.distance = 3f;
					a.ammoNotDestroyedBy = ShotsFlyThrough;
				});
			});
			Gun("Rifle", gunPlace, 1, true, w =>
			{
				w.ammoMainType = AmmoMainType.model;
				w.AmmoShape = AmmoPrefab.transform;
				w.InitialForce = new Vector3(0f, 0f, 2000f);
				w.AmmoType = 1;
				w.maxBulletsPerClip = w.bulletsInClip = 30;
				w.reloadTime = 1f;
				w.icon = Tex("rifleIcon");
			});
			Player.transform.position = new Vector3(0f, -5.6f, 0f);
			Obj("Orienting", null, "Orienting");
			Add<DrawCrossAim>(Obj("GunAim", null, new Vector3(0f, -6.6f, 10f), "GunAim"), d => d.layerMask = 1 << FloorLayer);
		}

		static void Gun(string name, GameObject gunPlace, int slot, bool inHand, System.Action<WeaponScript> setup)
		{
			Arm(Obj(name, gunPlace, Vector3.zero), slot, inHand, setup);
		}

		/// <summary>Makes gun a player's gun of that slot: a model (the portal perk swaps its material),
		/// its muzzle and its WeaponScript.</summary>
		static void Arm(GameObject gun, int slot, bool inHand, System.Action<WeaponScript> setup)
		{
			if (!gun.renderer) Model(gun);
			var muzzle = Obj("Muzzle", gun, new Vector3(0f, 0f, 2f));
			Add<WeaponScript>(gun, w =>
			{
				w.gunType = GunType.player;
				w.Index = slot;
				w.defaultGun = inHand;
				w.AmmoInitObject = muzzle.transform;
				w.rate = 5f;
				w.autoOrNot = AutoOrNot.auto;
				w.burstOrSingleShot = BurstOrSingleShot.singleshot;
				w.overheat.maxheat = 100f;
				setup(w);
			});
		}

		/// <summary>"Technical/Main Camera" (tagged MainCamera) with the camera effects the code
		/// looks up, and the 3D pause menu "PauseMenu" in front of it.</summary>
		static void CameraObjects()
		{
			Camera = Obj("Main Camera", Technical, new Vector3(0f, 20f, -12f), "MainCamera");
			Camera.AddComponent<Camera>();
			Add<TiltShift>(Camera);
			Add<SSAOEffect>(Camera);
			Add<ContrastEnhance>(Camera);
			Add<SunShafts>(Camera);
			Add<Crease>(Camera);
			Add<AntialiasingAsPostEffect>(Camera);
			Add<BloomAndLensFlares>(Camera);
			Add<CameraScript>(Camera, c =>
			{
				c.changeWatchModeButton = KeyCode.C;
				c.modeTop.cameraPositionShift = new Vector3(0f, 25f, -12f);
				c.modeTop.pointToWatchShift = new Vector3(0f, 0f, 6f);
				c.modeTop.minDistanceToWatchPoint = 10f;
				c.modeTop.maxDistanceToWatchPoint = 60f;
				c.modeBack.cameraPositionShift = new Vector3(0f, 4f, -8f);
				c.modeBack.pointToWatchShift = new Vector3(0f, 2f, 6f);
				c.modeBack.minDistanceToWatchPoint = 3f;
				c.modeBack.maxDistanceToWatchPoint = 20f;
				c.modeBack.minAngleY = -30f;
				c.modeBack.maxAngleY = 60f;
				c.modeTowerPlacing.cameraPositionShift = new Vector3(0f, 45f, -20f);
				c.modeTowerPlacing.minDistanceToWatchPoint = 20f;
				c.modeTowerPlacing.maxDistanceToWatchPoint = 90f;
				c.modeTowerPlacing.movingSpeed = 1f;
			});
			var pause = Obj("PauseMenu", Camera, new Vector3(0f, 0f, 10f));
			var resume = Item3D("resume", pause, Vector3.zero);
			Add<GamePauseElements>(resume, e =>
			{
				e.isResume = true;
				e.PauseElementsGO = pause;
				e.localization = Launcher.Localization;
				e.mainMenuItemsGO = MenuItemsPrefab;
				e.GPTypeController = Launcher.GPTC;
			});
			Add<GamePauseHead>(pause, h => h.resumeGO = resume);
		}

		/// <summary>"TowerStore" with one tower, and "BigStore" (MainSettingsController hides it).</summary>
		static void Stores()
		{
			TowerStoreGO = Obj("TowerStore");
			TowerStoreGO.AddComponent<GUITexture>();
			Add<TowerStore>(TowerStoreGO, t =>
			{
				t.towers = new[] { TowerPrefab };
				t.localization = Launcher.Localization;
				t.swypeSpeed = 2000;
				t.menuWidth = 200f;
				t.menuHeight = 400f;
				t.GlassTex = Tex("glass");
				t.placingWeightTex = Tex("placingWeight");
				t.currentWeightTex = Tex("currentWeight");
				t.fullWeightTex = Tex("fullWeight");
				t.standTowerCurrentObjective = Prefab("StandTowerObjective", go => Add<ShowMessage>(go, s =>
				{
					s.message.msgType = MsgType.CurrentObjective;
					s.message.indexInLang = 157;
					s.message.images = new[] { Tex("objective") };
				}));
			});
			BigStoreGO = Obj("BigStore");
			Add<BigStore>(BigStoreGO);
			Msc.bigStore = BigStoreGO;
		}

		/// <summary>The managers found by name, the cursor, the sound, the light, the floor and
		/// the spawn points.</summary>
		static void Managers()
		{
			Add<MemManagementScr>(Obj("MemoryManagement"));
			var lightGO = Obj("Sun", null, new Vector3(0f, 50f, 0f));
			var sun = lightGO.AddComponent<Light>();
			Msc.lightWithShadow = sun;
			Add<LightManage>(Obj("LightManage"), l => l.lights = new[] { sun });
			Add<nz>(Obj("Save"), s => { s.localization = Launcher.Localization; s.saveImg = Tex("save"); });
			var gameTex = Tex("crosshair", 32, 32);
			Add<Crosshair>(Obj("XHair"), x =>
			{
				x.crosshairGameTexture = gameTex;
				x.crosshairGUITexture = Tex("arrow", 32, 32);
				x.crosshairTexture = gameTex;
			});
			var audioGO = Obj("AudioManager");
			var cast = Add<CastSound>(audioGO);
			Add<AudioManager>(audioGO, a =>
			{
				a.castSound = cast;
				a.musicContainer = new MusicContainer();
				Fill(a.musicContainer, 0);
			});
			cast.audioManager = (AudioManager)audioGO.GetComponent(typeof(AudioManager));
			var floor = Obj("Floor", null, new Vector3(0f, -7.1f, 0f));
			floor.layer = FloorLayer;
			floor.AddComponent<BoxCollider>().size = new Vector3(400f, 1f, 400f);
			GenPointsGO = Obj("GenPoints");
			Add<GenPoints>(GenPointsGO, g =>
			{
				g.genPointsCenter = new[] { Obj("GenPoint1", GenPointsGO, new Vector3(-15f, -5.66f, 0f)).transform };
				g.activeGeneratorFeedback = Effect;
				g.activeGeneratorOnWave = Effect;
				g.particleDisapearePart = Effect;
			});
		}

		/// <summary>The GameStates prefab (StatesFlow, InstColtroller) and its two wave states:
		/// the first ends in a build pause, the second is the last wave.</summary>
		static void States()
		{
			StatePrefabs = new[] { State("Wave1", 2, true, false), State("Wave2", 2, false, true) };
			GameStatesPrefab = Prefab("GameStates", go =>
			{
				Add<StatesFlow>(go, s => s.awc = StatePrefabs);
				// The chances of a drop being ammo, a bonus or a med (the weights within each come with the drops).
				Add<InstColtroller>(go, c => { c.ammoInstProbability = 40f; c.bonusInstPribability = 40f; c.medsInstProbability = 20f; });
			});
			var level = new GameLevel { gameStates = GameStatesPrefab, maxWeight = 100f };
			Msc.mainTypeGameStates = new[] { level, level, level };
			Msc.survivalGamestates = level;
			Msc.rushGamestates = level;
		}

		static GameObject State(string name, int mobs, bool buildPause, bool last)
		{
			return Prefab(name, go =>
			{
				go.tag = "State";
				Add<nextState>(go, n =>
				{
					n.killAll = true;
					n.addAfterStateCounter = buildPause;
					n.waitAfterStateTime = 20f;
					n.showLastWaveLabel = last;
				});
				Add<StateScr>(go, s => { s.coin = SoulPrefab; s.bonusInstProbability = 50f; });
				Add<MobGenerator>(go, g =>
				{
					g.AttackPointCenter = true;
					g.TypesOfMobs = new[] { MobPrefab.transform };
					g.CountOfTypes = new[] { mobs };
					g.WaitBeforeGen = 0.5f;
					g.dispersion = 0f;
				});
			});
		}
	}
}
