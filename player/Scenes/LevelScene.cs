// The host's part: builds the scenes "Level 1" to "Level 5" (see shared/SCENES.md): the prefab
// templates that LevelInitializer instantiates, the towers, enemies, items and waves, the main
// camera and the level HUD. The Tutorial scene reuses it with its own map and waves.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using B = Build;
using E = Enumerators;

static class LevelScene
{
	public const int EnemyLayer = 9;
	const int IgnoreRaycastLayer = 2;

	/// <summary>One group of a sub-wave: how many of a type, from which start, at what level.</summary>
	public struct Group
	{
		public E.EnemyTypes type;
		public int count, start, level;
		public Group(E.EnemyTypes type, int count, int start = 0, int level = 1) { this.type = type; this.count = count; this.start = start; this.level = level; }
	}

	/// <summary>A wave: its groups spawn together over spawnTime seconds.</summary>
	public class WaveSpec
	{
		public Group[] groups;
		public float spawnTime = 5f, timeToNext = 15f, nextButtonAt = 8f;
		public bool important;
		public WaveSpec(params Group[] groups) { this.groups = groups; }
	}

	static WaveSpec W(params Group[] g) { return new WaveSpec(g); }
	static Group G(E.EnemyTypes t, int count, int start = 0, int level = 1) { return new Group(t, count, start, level); }

	// Levels 1-3 run left along x, 4 and 5 up along z (vertical grids); 2 and 5 have two starts.
	static readonly WaveSpec[][] Waves =
	{
		new[] { W(G(E.EnemyTypes.FIGHTER, 5)), W(G(E.EnemyTypes.SPRINTER, 5)), W(G(E.EnemyTypes.FIGHTER, 5, 0, 2)) },
		new[] { W(G(E.EnemyTypes.FIGHTER, 4), G(E.EnemyTypes.FIGHTER, 4, 1)), W(G(E.EnemyTypes.TANK, 4), G(E.EnemyTypes.FIGHTER_SPRINTER, 4, 1)),
			W(G(E.EnemyTypes.SPRINTER, 5, 0, 2), G(E.EnemyTypes.FIGHTER, 5, 1, 2)) },
		new[] { W(G(E.EnemyTypes.FLIER, 4)), W(G(E.EnemyTypes.FIGHTER_TANK, 4)), W(G(E.EnemyTypes.SPRINTER, 6, 0, 2)) },
		new[] { W(G(E.EnemyTypes.SPRINTER_TANK, 4)), W(G(E.EnemyTypes.FIGHTER_SPRINTER, 4), G(E.EnemyTypes.FLIER, 2, 0, 2)), W(G(E.EnemyTypes.TANK, 5, 0, 2)) },
		new[] { W(G(E.EnemyTypes.FIGHTER, 4), G(E.EnemyTypes.SPRINTER, 4, 1)), W(G(E.EnemyTypes.FIGHTER_TANK, 3), G(E.EnemyTypes.SPRINTER_TANK, 3, 1, 2)),
			new WaveSpec(G(E.EnemyTypes.BOSS, 1), G(E.EnemyTypes.TANK, 3, 1, 2)) { important = true } },
	};
	static readonly int[,] GridSizes = { { 8, 5 }, { 8, 6 }, { 10, 6 }, { 6, 9 }, { 7, 10 } };

	public static void Build(int level)
	{
		BuildLevel("Level" + level, level, GridSizes[level - 1, 0], GridSizes[level - 1, 1], Waves[level - 1]);
	}

	/// <summary>Builds a level scene; the Tutorial passes gridDigit 0 and sets tutorialManager itself.</summary>
	public static LevelInitializer BuildLevel(string mapName, int gridDigit, int width, int height, WaveSpec[] waves)
	{
		// Created first so that its Awake, which makes the managers, runs before the HUD wakes.
		GameObject init = B.Go("LevelInitializer");
		Transform prefabs = B.Holder("Prefabs");
		Hud(prefabs, out LoadLevelAsync loader);
		LevelInitializer initializer = B.Add<LevelInitializer>(init,
			"pathFindingManager", PathFinding(prefabs),
			"enemyManager", EnemyManager(prefabs),
			"selectionManager", Selection(prefabs),
			"projectileManager", Projectiles(prefabs),
			"grid", Grid(prefabs, mapName, gridDigit, width, height),
			"menuManager", Menu(prefabs, loader),
			"scoreManager", B.Go("ScoreManager", prefabs, "ScoreManager").AddComponent<ScoreManager>(),
			"waveManager", WaveManager(prefabs, waves),
			"audioManager", BackgroundAudio(prefabs),
			"generalAudioManager", GeneralAudio(prefabs),
			"enemyPropertyManager", EnemyProperties(prefabs),
			"villagerManager", Villagers(prefabs));

		GameObject cam = B.Go("Main Camera", null, "MainCamera", new Vector3((width - 1) / 2f, 50, (height - 1) / 2f));
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		B.Add<Camera>(cam, "orthographicSize", Mathf.Max(width, height) * 0.6f + 1);
		Helpers(prefabs);
		return initializer;
	}

	// ---- managers ----
	static PathFindingManager PathFinding(Transform prefabs)
	{
		GameObject part = B.Go("PathShowPart", prefabs);
		part.AddComponent<MeshRenderer>();
		GameObject go = B.Go("PathFindingManager", prefabs, "PathFindingManager");
		PathFindingManager manager = go.AddComponent<PathFindingManager>();
		B.Add<PathShow>(go, "pathShowPartPrefab", part.AddComponent<PathShowPart>(), "pathMovementSpeed", 1f);
		return manager;
	}

	static EnemyManager EnemyManager(Transform prefabs)
	{
		GameObject go = B.Go("EnemyManager", prefabs, "EnemyManager");
		B.Go("activePool", go.transform);
		B.Go("deactivePool", go.transform);
		GameObject bar = B.Go("HPBar", prefabs);
		B.Go("hpBarTexture", bar.transform).AddComponent<GUITexture>();
		B.Go("hpBackground", bar.transform).AddComponent<GUITexture>();
		EnemyManager m = go.AddComponent<EnemyManager>();
		m.fighterPrefab = Enemy<Fighter>(prefabs, "Fighter", E.EnemyTypes.FIGHTER, bar);
		m.tankPrefab = Enemy<Tank>(prefabs, "Tank", E.EnemyTypes.TANK, bar);
		m.sprinterPrefab = Enemy<Sprinter>(prefabs, "Sprinter", E.EnemyTypes.SPRINTER, bar);
		m.flierPrefab = Enemy<Flier>(prefabs, "Flier", E.EnemyTypes.FLIER, bar);
		m.fighterSprinterPrefab = Enemy<Enemy>(prefabs, "Fighter-Sprinter", E.EnemyTypes.FIGHTER_SPRINTER, bar);
		m.fighterTankPrefab = Enemy<FighterTank>(prefabs, "Fighter-Tank", E.EnemyTypes.FIGHTER_TANK, bar);
		m.sprinterTankPrefab = Enemy<Enemy>(prefabs, "Sprinter-Tank", E.EnemyTypes.SPRINTER_TANK, bar);
		m.bossPrefab = Enemy<Enemy>(prefabs, "Boss", E.EnemyTypes.BOSS, bar);
		return m;
	}

	static GameObject Enemy<T>(Transform prefabs, string name, E.EnemyTypes type, GameObject bar) where T : Enemy
	{
		GameObject go = B.Go(name, prefabs, "Enemy");
		go.layer = EnemyLayer;
		GameObject model = B.Go("Model", go.transform);
		model.AddComponent<Animator>();
		model.AddComponent<MeshRenderer>();
		B.Go("Target", go.transform, null, new Vector3(0, 0.5f, 0)).AddComponent<EnemyTarget>();
		go.AddComponent<SphereCollider>().radius = type == E.EnemyTypes.BOSS ? 0.45f : 0.3f;
		B.Add<T>(go, "type", type);
		if (type == E.EnemyTypes.FLIER) go.AddComponent<EnemyFlyingMovement>();
		else go.AddComponent<EnemyMovement>();
		B.Add<EnemyHealthBar>(go, "HPBarPrefab", bar);
		return go;
	}

	static SelectionManager Selection(Transform prefabs)
	{
		GameObject go = B.Go("SelectionManager", prefabs);
		B.Go("activePool", go.transform);
		B.Go("deactivePool", go.transform);

		GameObject bomb = B.Go("Bomb", prefabs);
		B.Go("FireExplosion", bomb.transform).AddComponent<MeshRenderer>();
		bomb.AddComponent<AudioSource>().clip = B.Clip("bomb_explosion", 1.5f);
		bomb.GetComponent<AudioSource>().playOnAwake = false;
		B.Add<Bomb>(bomb, "explosionRadious", 1.5f, "damage", 10f);

		GameObject freeze = B.Go("Freeze", prefabs);
		GameObject effect = B.Go("FreezeEffect", freeze.transform);
		effect.AddComponent<DestroyEffect>();
		B.Go("IceBurst", effect.transform).AddComponent<Animator>();
		B.Go("vase_anim2", freeze.transform).AddComponent<MeshRenderer>();
		B.Add<GlobalFreeze>(freeze, "freezeTime", 4f, "freezeSpeedPercentage", 0.3f);

		GameObject beam = B.Go("Sunbeam", prefabs);
		beam.AddComponent<MeshRenderer>();
		beam.AddComponent<Item>().type = E.ItemTypes.RANDOMABILITYIDONTKNOWTHENAMEOF;

		GameObject orb = B.Go("SunEnergy", prefabs);
		orb.AddComponent<MeshRenderer>();
		B.Add<ObjectMovement>(orb, "speed", 10f);
		B.Add<RotationBehaviour>(orb, "speed", 90f);

		SelectionManager s = go.AddComponent<SelectionManager>();
		s.bombPrefab = bomb;
		s.freezePrefab = freeze;
		s.sunbeamPrefab = beam;
		s.crystalExplosionPrefab = Effect(prefabs, "CrystalExplosion");
		s.demolish = Effect(prefabs, "DemolishCloud");
		B.Add<SunbeamAbility>(go, "sunbeanRadious", 1.5f, "comsumptionPerSecond", 2f, "damagePerSecond", 20f,
			"percentIncreasePerCharge", 1f, "prefab", orb, "pointsGainedLvl12", 12);
		return s;
	}

	/// <summary>A visual effect that hides itself after two seconds.</summary>
	static GameObject Effect(Transform prefabs, string name)
	{
		GameObject go = B.Go(name, prefabs);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<DestroyEffect>();
		return go;
	}

	static ProjectileManager Projectiles(Transform prefabs)
	{
		GameObject arrow = B.Go("Arrow", prefabs);
		arrow.AddComponent<MeshRenderer>();
		B.Add<Arrow>(arrow, "strikeDuration", 0.25f);
		GameObject splash = B.Go("SplashShot", prefabs);
		splash.AddComponent<MeshRenderer>();
		B.Add<Splash>(splash, "layermask", (LayerMask)(1 << EnemyLayer));
		GameObject explosion = B.Go("explode", prefabs);
		B.Go("shock_wave_anim", explosion.transform).AddComponent<Animator>();
		explosion.AddComponent<explode>();
		return B.Add<ProjectileManager>(B.Go("ProjectileManager", prefabs, "ProjectileManager"),
			"arrow", arrow, "splash", splash, "explosion", explosion);
	}

	static Grid Grid(Transform prefabs, string mapName, int gridDigit, int width, int height)
	{
		GameObject cell = B.Go("Cell", prefabs);
		B.Go("Tile", cell.transform).AddComponent<MeshRenderer>();
		cell.AddComponent<Cell>();
		cell.AddComponent<Clickable>();
		cell.AddComponent<CellTowerManager>();
		cell.AddComponent<TouchHUD>();
		cell.AddComponent<TowerHUD>();
		cell.AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);

		List<Tower> towers = new List<Tower>(), sketches = new List<Tower>();
		foreach (E.TowerTypes type in new[] { E.TowerTypes.WARRIOR, E.TowerTypes.MAGE, E.TowerTypes.STATUS })
		{
			Tower next = null, nextSketch = null;
			for (int level = 5; level >= 1; level--)
			{
				next = Tower(prefabs, type, level, next, false);
				nextSketch = Tower(prefabs, type, level, nextSketch, true);
				towers.Insert(0, next);
				sketches.Insert(0, nextSketch);
			}
		}
		GameObject[] houses = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			houses[i] = B.Go("House" + (i + 1), prefabs, "SmallHouse");
			houses[i].AddComponent<MeshRenderer>();
		}
		GameObject radius = B.Go("TowerRadius", prefabs);
		radius.AddComponent<MeshRenderer>();

		GameObject go = B.Go("Grid_" + gridDigit, prefabs, "Grid");
		B.Add<MapReader>(go, "mapFile", new TextAsset { name = mapName, text = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Maps", mapName + ".txt")) });
		B.Add<TowerPool>(go, "towerRadius", radius, "availableTowers", towers, "sketchTowers", sketches);
		go.AddComponent<TowerMerge>();
		go.AddComponent<TowerPlacement>();
		return B.Add<Grid>(go, "width", width, "height", height, "cell", cell, "scale", 1f,
			"house1", houses[0], "house2", houses[1], "house3", houses[2]);
	}

	static Tower Tower(Transform prefabs, E.TowerTypes type, int level, Tower next, bool sketch)
	{
		string name = type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLower() + level + (sketch ? "Sketch" : "");
		GameObject go = B.Go(name, prefabs);
		go.layer = IgnoreRaycastLayer;
		GameObject model = B.Go("Model", go.transform);
		model.AddComponent<Animator>();
		model.AddComponent<MeshRenderer>();
		Tower tower = B.Add<Tower>(go, "type", type, "level", (E.UpgradeLevels)level, "nextLevel", next, "isSketch", sketch,
			"animationSpeed", 0.5f, "buildClip", B.Clip("tower_build", 1f), "idleClip", B.Clip(type.ToString().ToLower() + "_idle", 3f));
		if (!sketch && type == E.TowerTypes.STATUS) B.Add<StatusTower>(go, "upgradeType", E.UpgradeTypes.STATUS);
		else if (!sketch) B.Add<Shooter>(go, "upgradeType", type == E.TowerTypes.MAGE ? E.UpgradeTypes.MAGE : E.UpgradeTypes.WARRIOR);
		SphereCollider range = go.AddComponent<SphereCollider>();
		range.isTrigger = true;
		range.radius = 1f;
		return tower;
	}

	static MenuManager Menu(Transform prefabs, LoadLevelAsync loader)
	{
		GameObject popupCam = B.Go("MenuGUICamera", prefabs, null, new Vector3(200, 50, 0));
		GameObject popup = B.Go("MenuPopUp", popupCam.transform, null, new Vector3(0, -10, 0));
		popup.AddComponent<MeshRenderer>();
		string[] buttons = { "Restart", "BackToMap", "Back", "MusicOff", "MusicOn", "SoundFXOff", "SoundFXOn" };
		for (int i = 0; i < buttons.Length; i++) B.GuiButton(buttons[i], popup.transform, new Vector3(-6 + 2 * i, 0, 0));
		B.Add<ModalMenu>(popup, "levelLoader", loader);
		popupCam.AddComponent<MenuPopUpLink>();

		GameObject go = B.Go("MenuManager", prefabs, "MenuManager");
		MenuManager m = go.AddComponent<MenuManager>();
		B.Add<MenuGUI>(go, "GUICamera", popupCam);
		return m;
	}

	static WaveManager WaveManager(Transform prefabs, WaveSpec[] specs)
	{
		List<Wave> waves = new List<Wave>();
		for (int i = 0; i < specs.Length; i++)
		{
			Wave wave = B.Go("Wave" + (i + 1), prefabs).AddComponent<Wave>();
			List<EnemyQuantity> enemies = new List<EnemyQuantity>();
			foreach (Group g in specs[i].groups)
			{
				EnemyQuantity q = new EnemyQuantity { quantity = g.count, unitType = g.type, level = g.level };
				B.Set(q, "startCellIndex", g.start);
				enemies.Add(q);
			}
			wave.subWaveSequence = new List<SubWave> { new SubWave { enemies = enemies, subWaveTime = specs[i].spawnTime, waitingTimeAtEndSubWave = 1f } };
			wave.timeToNextWave = specs[i].timeToNext;
			wave.timeBeforeEndWaveNextBtn = specs[i].nextButtonAt;
			wave.notifyImportantWave = specs[i].important;
			wave.experience = 10 * (i + 1);
			wave.gold = 5 * (i + 1);
			waves.Add(wave);
		}
		GameObject next = B.Go("SpawnNextWave", prefabs, null, new Vector3(0, 40, 0));
		next.AddComponent<MeshRenderer>();
		next.AddComponent<BoxCollider>();
		next.AddComponent<Clickable>();
		GameObject timeLeft = B.Go("TimeLeft", next.transform);
		timeLeft.AddComponent<TextMesh>().fontSize = 16;
		timeLeft.AddComponent<Countdown>();
		GameObject floating = B.Go("NextWaveGold", prefabs);
		floating.AddComponent<TextMesh>();
		GameObject alert = B.Go("WaveAlert", prefabs);
		GameObject icon = B.Go("SpecialWaveIcon", prefabs);
		icon.AddComponent<MeshRenderer>();

		GameObject go = B.Go("WaveManager", prefabs, "WaveManager");
		WaveManager manager = B.Add<WaveManager>(go, "waveSequence", waves);
		B.Add<WaveSystemGUI>(go, "alertWavePrefab", alert.AddComponent<GUITexture>(), "specialWaveIconPrefab", icon, "showingTime", 2f,
			"spawnNextWavePrefab", next, "floatingTextPrefab", floating, "goldAmountPerSecond", 1);
		return manager;
	}

	static EnemyPropertyManager EnemyProperties(Transform prefabs)
	{
		EnemyPropertyManager m = B.Go("EnemyPropertyManager", prefabs, "EnemyPropertyManager").AddComponent<EnemyPropertyManager>();
		m.fighter = Props(10, 0, 1, 1);
		m.tank = Props(30, 0.5f, 0.6f, 3);
		m.sprinter = Props(6, 0, 2, 1);
		m.flier = Props(8, 0, 1.2f, 2);
		m.flier.fly = true;
		m.fighterSprinter = Props(12, 0.2f, 1.5f, 2);
		m.fighterTank = Props(25, 0.4f, 0.8f, 3);
		m.sprinterTank = Props(20, 0.4f, 1.4f, 3);
		m.boss = Props(200, 0.6f, 0.5f, 20);
		return m;
	}

	static EnemyTypeProperties Props(float hp, float armor, float speed, int bounty)
	{
		return new EnemyTypeProperties { HP = hp, armor = armor, speed = speed, bounty = bounty };
	}

	static VillagerManager Villagers(Transform prefabs)
	{
		GameObject villager = B.Go("Villager", prefabs);
		B.Go("Model", villager.transform).AddComponent<Animator>();
		B.Add<Villager>(villager, "movementSpeed", 0.5f, "panicSpeedModifier", 1f, "villagerPath", new List<Vector3>());
		villager.SetActive(false);
		return B.Add<VillagerManager>(B.Go("VillagerManager", prefabs), "villagerObject", villager.GetComponent<Villager>(), "spawnInterval", 4f);
	}

	// ---- audio ----
	static BackgroundAudio BackgroundAudio(Transform prefabs)
	{
		return B.Add<BackgroundAudio>(B.Go("BackgroundAudio", prefabs),
			"pauseClip", B.Clip("pause_music", 30), "pauseVolume", 0.5f,
			"ambienceMellowClip", B.Clip("ambience_mellow", 60), "ambienceMellowVolume", 0.5f,
			"ambienceTenseClip", B.Clip("ambience_tense", 60), "ambienceTenseVolume", 0.5f,
			"musicWarModeClip", B.Clip("music_war", 60), "musicWarModeVolume", 0.7f,
			"musicNeutralClip", B.Clip("music_neutral", 60), "musicNeutralVolume", 0.7f,
			"musicWarTenseClip", B.Clip("music_war_tense", 60), "musicWarTenseVolume", 0.7f,
			"warModeStingerClip", B.Clip("war_stinger", 1.2f), "warModeStingerVolume", 1f,
			"pauseStingerClip", B.Clip("pause_stinger", 1f), "pauseStingerVolume", 1f,
			"musicGameWonClip", B.Clip("music_won", 30), "musicGameWonVolume", 0.8f,
			"gameWonStingerClip", B.Clip("won_stinger", 2), "gameWonStingerVolume", 1f,
			"musicGameLostClip", B.Clip("music_lost", 30), "musicGameLostVolume", 0.8f,
			"gameLostStingerClip", B.Clip("lost_stinger", 2), "gameLostStingerVolume", 1f,
			"nextWaveStingerClip", B.Clip("next_wave_stinger", 1), "nextWaveStingerVolume", 1f,
			"nextWaveGoldStingerClip", B.Clip("next_wave_gold", 1), "bountyGoldStingerClip", B.Clip("bounty_gold", 0.5f),
			"goldStingerPitchInterval", new Vector2(1, 1), "goldStingerVolumeInterval", new Vector2(0.8f, 1),
			"enemyReachGoalClips", B.Clips("enemy_reached_goal", 2, 1), "enemyReachGoalPitchInterval", new Vector2(1, 1),
			"enemyReachGoalVolumeInterval", new Vector2(0.8f, 1), "enemyReachedGoalPlayDelay", 0.5f,
			"lifeLostStingerClips", B.Clips("life_lost", 2, 1), "lifeLostStingerPitchInterval", new Vector2(1, 1), "lifeLostStingerVolume", 1f,
			"enemyDeadClips", B.Clips("enemy_dead", 2, 0.5f), "enemyDeadPitchInterval", new Vector2(1, 1), "enemyDeadVolumeInterval", new Vector2(0.8f, 1),
			"fadeTimeAmbience", 2f, "fadeTimeMusic", 2f, "fadeOutDelay", 0.5f);
	}

	static AudioManager GeneralAudio(Transform prefabs)
	{
		GameObject stinger = B.Go("PreLevelStinger", prefabs);
		stinger.AddComponent<DestroyAfterDelay>();
		Vector2 same = new Vector2(1, 1);
		List<object> fields = new List<object>
		{
			"shotAudioPrefab", Helper<ShotAudioManager>(prefabs), "itemAudioPrefab", Helper<ItemAudioManager>(prefabs),
			"towerAudioPrefab", Helper<TowerAudioManager>(prefabs), "sunEnergyAudioPrefab", Helper<SunEnergyAudioManager>(prefabs),
			"preLevelStingerObject", stinger, "preLevelStingerClip", B.Clip("prelevel_stinger", 2), "preLevelStingerVolume", 1f,
		};
		foreach (string sound in new[] { "pierce", "splash", "splashImpact", "mouseClick", "towerBuildFailed", "towerDestroyed", "destroySelected",
			"abilitySelected", "abilityActivation", "abilityIdle", "abilityFilled", "fireJar", "freezeJar", "mysticJar", "sunEnergyFly", "sunEnergyImpact" })
			fields.AddRange(new object[] { sound + "Clips", B.Clips(sound, 2, sound == "abilityIdle" ? 10f : 0.5f), sound + "PitchInterval", same, sound + "Volume", 1f });
		return B.Add<AudioManager>(B.Go("AudioManager", prefabs, "GeneralAudioManager"), fields.ToArray());
	}

	static T Helper<T>(Transform prefabs) where T : MonoBehaviour
	{
		GameObject go = B.Go(typeof(T).Name, prefabs);
		go.AddComponent<AudioSource>().playOnAwake = false;
		return go.AddComponent<T>();
	}

	/// <summary>The level's own helpers that show what happens: death effects, bounty texts, enemy sounds.</summary>
	static void Helpers(Transform prefabs)
	{
		DeathEvent death = B.Go("DeathEvent").AddComponent<DeathEvent>();
		death.centDestroy = Effect(prefabs, "CentDeath");
		death.crabDestroy = Effect(prefabs, "CrabDeath");
		death.dogDestroy = Effect(prefabs, "DogDeath");
		death.hornDestroy = Effect(prefabs, "HornDeath");
		death.legDestroy = Effect(prefabs, "LegDeath");
		death.monthDestroy = Effect(prefabs, "MothDeath");
		death.rhinoDestroy = Effect(prefabs, "RhinoDeath");

		GameObject text = B.Go("BountyText", prefabs);
		text.AddComponent<TextMesh>();
		B.Add<GameFloatingText>(B.Go("GameFloatingText"), "floatingTextPrefab", text);

		EnemyTypeAudioManager typeAudio = Helper<EnemyTypeAudioManager>(prefabs);
		List<object> fields = new List<object> { "enemyTypeAudioManagerPrefab", typeAudio };
		foreach (string type in new[] { "fighter", "sprinter", "tank", "flier", "fighterSprinter", "fighterTank", "sprinterTank", "boss" })
			fields.AddRange(new object[] { type + "Clips", B.Clips(type + "_voice", 2, 1f) });
		B.Add<EnemyAudioManager>(B.Go("EnemyAudioManager"), fields.ToArray());
	}

	// ---- the level HUD ----
	static GameObject Hud(Transform prefabs, out LoadLevelAsync loader)
	{
		GameObject hud = B.Go("HUD", null, "GUICamera", new Vector3(100, 50, 0));
		hud.AddComponent<Camera>();
		Transform h = hud.transform;
		string[] buttons = { "Play", "Pause", "FastForward", "Options" };
		for (int i = 0; i < buttons.Length; i++) B.GuiButton(buttons[i], h, new Vector3(-8 + 2 * i, -10, 8));
		B.GuiButton("Mute", h, new Vector3(0, -10, 8), "Mute");
		GameObject power = B.GuiButton("TowerPowerUp", h, new Vector3(8, -10, -8), "TowerPowerUp").gameObject;
		for (int i = 0; i < 8; i++) B.Go("charge" + i, power.transform).SetActive(false);

		B.Go("ScreenFlash", h, "ScreenFlash", new Vector3(0, -5, 0)).AddComponent<MeshRenderer>();
		GameObject waveGui = B.Go("WaveGUI", h, "WaveGUIObject", new Vector3(0, -10, 9));
		B.Go("WaveOMeter", waveGui.transform).AddComponent<MeshRenderer>();
		GameObject waveBackground = B.Go("Background", waveGui.transform);
		waveBackground.AddComponent<MeshRenderer>();
		waveBackground.transform.localScale = new Vector3(4, 0.1f, 0.5f);

		GameObject score = B.Go("LevelScore", h, null, new Vector3(-8, -10, 6));
		TextMesh gold = ScoreText("Gold", score.transform, 0);
		gold.gameObject.AddComponent<GoldCountFlash>();
		TextMesh life = ScoreText("Life", score.transform, 1);
		TextMesh beads = ScoreText("Sunbeads", score.transform, 2);
		beads.gameObject.AddComponent<SunBeansFlash>();
		B.Add<LevelScoreGUI>(score, "goldCount", gold, "lifeCount", life, "sunbeadsCount", beads);

		loader = Loader(h);
		GameOver(h, loader);
		TowerMenu(h);
		ItemMenu(h, prefabs);
		return hud;
	}

	static TextMesh ScoreText(string name, Transform parent, int row)
	{
		TextMesh t = B.Text(name, parent, "", new Vector3(0, 0, -row));
		t.gameObject.AddComponent<MeshRenderer>();
		return t;
	}

	static LoadLevelAsync Loader(Transform hud)
	{
		GameObject go = B.Go("LoadLevelAsync", hud, null, new Vector3(0, -6, 0));
		GameObject bar = B.Go("ProgressBar", go.transform);
		bar.AddComponent<MeshRenderer>();
		GameObject background = B.Button("LoadingBackground", go.transform, Vector3.zero);
		return B.Add<LoadLevelAsync>(go, "progressBar", bar, "background", background,
			"loadingMesh", B.Text("LoadingText", go.transform, ""), "tapMesh", B.Text("TapText", go.transform, ""),
			"backgrounds", new List<Texture2D> { B.Tex("loading1"), B.Tex("loading2") },
			"loadingDK", "Indlæser...", "tapToContinueDK", "Tryk for at fortsætte!");
	}

	static void GameOver(Transform hud, LoadLevelAsync loader)
	{
		GameObject go = B.Go("GameOverManager", hud, "GameOverManager", new Vector3(0, -7, 0));
		GameObject popup = B.Go("GameOverPopup", go.transform);
		popup.AddComponent<MeshRenderer>();
		B.GuiButton("Restart", popup.transform, new Vector3(-2, 0, -3));
		B.GuiButton("BackToMap", popup.transform, new Vector3(2, 0, -3));
		string[] results = { "RemainingLives", "TowersBuilt", "WavesSurvived", "TotalScore", "ExperienceEarned", "SunbeadsCollected" };
		List<object> fields = new List<object> { "gameOverPopup", popup, "levelLoader", loader, "gameOverPopUpDelay", 3f };
		string[] fieldNames = { "remainingLives", "towersBuilt", "wavesSurvived", "totalScore", "experienceEarned", "sunbeadsCollected" };
		for (int i = 0; i < results.Length; i++) fields.AddRange(new object[] { fieldNames[i], B.Text(results[i], popup.transform, "", new Vector3(0, 0, 2 - i * 0.5f)) });
		foreach (string screen in new[] { "gameLostScreen", "gameWonScreen", "normal", "hardcore" })
		{
			GameObject s = B.Go(char.ToUpper(screen[0]) + screen.Substring(1), go.transform);
			s.AddComponent<MeshRenderer>();
			s.SetActive(false);
			fields.AddRange(new object[] { screen, s });
		}
		B.Add<GameOverManager>(go, fields.ToArray());
	}

	static readonly E.TowerTypes[] TowerTypes = { E.TowerTypes.WARRIOR, E.TowerTypes.MAGE, E.TowerTypes.STATUS };

	static void TowerMenu(Transform hud)
	{
		GameObject menu = B.Go("TowerMenuDisplay", hud, null, new Vector3(-8, -10, -2));
		GameObject icons = B.Go("TowerCategories", menu.transform);
		icons.AddComponent<MeshRenderer>();
		GameObject[] panels = new GameObject[3];
		for (int t = 0; t < 3; t++)
		{
			string name = TowerTypes[t].ToString().Substring(0, 1) + TowerTypes[t].ToString().Substring(1).ToLower();
			B.Add<TowerIcon>(B.Button(name + "Icon", icons.transform, new Vector3(2 * t, 0, 0)), "type", TowerTypes[t], "myTexture", B.Tex(name + "_icon"));
			panels[t] = B.Go(name + "Towers", menu.transform, null, new Vector3(0, 0, -2));
			for (int level = 1; level <= 3; level++)
			{
				GameObject button = B.Button(name + "Tower" + level, panels[t].transform, new Vector3(2 * (level - 1), 0, 0));
				B.Add<TouchTower>(button, "type", TowerTypes[t], "level", (E.UpgradeLevels)level);
				GameObject price = B.Go("TowerPrice", button.transform);
				price.AddComponent<TextMesh>();
				price.AddComponent<MeshRenderer>();
				price.AddComponent<TowerPrice>();
			}
			if (t > 0) panels[t].SetActive(false);
		}
		B.Add<TowerMenuDisplay>(menu, "warriorTowers", panels[0], "mageTowers", panels[1], "stasisTowers", panels[2]);
		B.Add<TouchTower>(B.Button("Demolish", hud, new Vector3(-8, -10, -6)), "type", E.TowerTypes.DESTROY_TOWER, "level", E.UpgradeLevels.LEVEL_ONE);
	}

	static readonly E.ItemTypes[] ItemTypes = { E.ItemTypes.BOMB, E.ItemTypes.FREEZE, E.ItemTypes.CRYSTAL };
	static readonly string[] ItemNames = { "Bomb", "Freeze", "Crystal" };

	static GameObject ItemButton(string name, Transform parent, Vector3 at, E.ItemTypes type)
	{
		GameObject button = B.Button(name, parent, at);
		B.Add<TouchItems>(button, "type", type);
		GameObject price = B.Go("ItemPrice", button.transform);
		price.AddComponent<TextMesh>();
		price.AddComponent<ItemPrice>();
		return button;
	}

	static void ItemMenu(Transform hud, Transform prefabs)
	{
		GameObject menu = B.Go("ItemMenuDisplay", hud, null, new Vector3(8, -10, 2));
		GameObject icons = B.Go("ItemCategories", menu.transform);
		icons.AddComponent<MeshRenderer>();
		List<object> fields = new List<object>();
		for (int i = 0; i < 3; i++)
		{
			B.Add<ItemIcon>(B.Button(ItemNames[i] + "Icon", icons.transform, new Vector3(2 * i, 0, 0)), "type", ItemTypes[i], "myTexture", B.Tex(ItemNames[i] + "_icon"));
			GameObject panel = B.Go(ItemNames[i] + "Panel", menu.transform, null, new Vector3(0, 0, -2));
			fields.AddRange(new object[] { ItemNames[i].ToLower(), ItemButton(ItemNames[i] + "Item", panel.transform, Vector3.zero, ItemTypes[i]) });
			if (i > 0) panel.SetActive(false);
		}
		B.Add<ItemMenuDisplay>(menu, fields.ToArray());

		// The item carousel: a swipe moves between the items, a tap chooses the one shown.
		GameObject carousel = B.Button("ItemCarousel", hud, new Vector3(8, -10, -3));
		List<TouchItems> items = new List<TouchItems>();
		for (int i = 0; i < 3; i++)
		{
			GameObject item = ItemButton("Carousel" + ItemNames[i], carousel.transform, new Vector3(0, 0.1f, 0), ItemTypes[i]);
			items.Add(item.GetComponent<TouchItems>());
			if (i > 0) item.SetActive(false);
		}
		B.Add<ItemMenuGUI>(carousel, "availableItems", items);
		carousel.AddComponent<ItemTouchResponder>();
		GameObject marker = B.Go("ItemSelectMarker", prefabs);
		marker.AddComponent<MeshRenderer>();
		B.Add<ItemMenu>(carousel, "itemSelect", marker);
	}
}
