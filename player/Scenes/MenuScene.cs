// The host's part: builds the scene "Menu" (see shared/SCENES.md): the prefab templates that
// MetaGameInitializer instantiates, the main camera with the intro, the intro clouds and movie.
using System.Collections.Generic;
using UnityEngine;
using B = Build;

static class MenuScene
{
	public const int CityCount = 5;
	static readonly Vector3 GuiCameraAt = new Vector3(100, 50, 0);

	public static void Build()
	{
		Transform prefabs = B.Holder("Prefabs");

		GameObject init = B.Go("MetaGameInitializer");
		B.Add<MetaGameInitializer>(init,
			"metaCurrencyManager", B.Add<MetaCurrencyManager>(B.Go("MetaCurrencyManager", prefabs, "MetaCurrencyManager")),
			"scoreManager", HighscoreManager(prefabs),
			"towerDescriptions", TowerDescriptions(prefabs),
			"upgradeManager", UpgradeManager(prefabs),
			"towerPropertyManager", TowerPropertyManager(prefabs),
			"towerUpgradeManager", TowerUpgradeManager(prefabs),
			"inventoryManager", Inventory(prefabs),
			"shopManager", Shop(prefabs),
			"GUICamera", GuiCamera(prefabs),
			"xml", Xml(prefabs),
			"highscoreGUI", HighscoreGui(prefabs),
			"metaGameAudioManagerObject", MetaGameAudio(prefabs),
			"mapPrefab", Map(prefabs));

		GameObject start = B.Go("IntroStart", null, null, new Vector3(0, 60, -20));
		start.transform.rotation = Quaternion.Euler(60, 0, 0);
		GameObject end = B.Go("IntroEnd", null, null, new Vector3(0, 50, 0));
		end.transform.rotation = Quaternion.Euler(90, 0, 0);
		GameObject cam = B.Go("Main Camera", null, "MainCamera", start.transform.position);
		B.Add<Camera>(cam, "orthographicSize", 10f);
		B.Add<GameSunIntro>(cam, "startTransform", start.transform, "endTransform", end.transform);
		cam.AddComponent<IntroMovie>();

		for (int i = 0; i < 2; i++)
		{
			GameObject cloud = B.Go("Cloud" + (i + 1), null, null, new Vector3(i == 0 ? -8 : 8, 40, 0));
			cloud.AddComponent<MeshRenderer>().enabled = false;
			B.Add<CloudBehaviour>(cloud, "orientation", i == 0 ? Orientation.LEFT : Orientation.RIGHT);
		}
	}

	static HighscoreManager HighscoreManager(Transform prefabs)
	{
		return B.Add<HighscoreManager>(B.Go("HighscoreManager", prefabs, "HighscoreManager"),
			"initialCurrency", 300, "cityLevelCaps", new List<int> { 100, 300, 700, 1500, 3100 },
			"casualLevelGold", 40, "casualLevelLife", 30, "normalLevelGold", 20, "normalLevelLife", 20, "hardcoreLevelGold", 15, "hardcoreLevelLife", 15);
	}

	static TowerDescriptions TowerDescriptions(Transform prefabs)
	{
		TowerDescriptions d = B.Go("TowerDescriptions", prefabs).AddComponent<TowerDescriptions>();
		d.Mage = Descriptions("Piercing tower");
		d.Warrior = Descriptions("Splash tower");
		d.Status = Descriptions("Status tower");
		d.Ultimate = new Description { title = "Ultimate tower", attributes = new[] { "Everything at once" } };
		return d;
	}

	static Description[] Descriptions(string title)
	{
		Description[] r = new Description[5];
		for (int i = 0; i < 5; i++)
			r[i] = new Description { title = title + " " + (i + 1), attributes = new[] { "Level " + (i + 1) } };
		return r;
	}

	static readonly Enumerators.UpgradeTypes[] UpgradeTypes =
		{ Enumerators.UpgradeTypes.WARRIOR, Enumerators.UpgradeTypes.MAGE, Enumerators.UpgradeTypes.STATUS };

	static UpgradeManager UpgradeManager(Transform prefabs)
	{
		GameObject go = B.Go("UpgradeManager", prefabs, "UpgradeManager", new Vector3(12, 0, -8));
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<Clickable>();
		UpgradeManager manager = go.AddComponent<UpgradeManager>();
		List<Upgrade> upgrades = new List<Upgrade>();
		Transform templates = B.Go("Upgrades", go.transform).transform;
		foreach (Enumerators.UpgradeTypes type in UpgradeTypes)
			for (int level = 1; level <= 5; level++)
			{
				GameObject u = B.Button(type + " " + level, templates, new Vector3(level * 1.5f, 0, (int)type));
				u.SetActive(false);
				upgrades.Add(B.Add<Upgrade>(u, "upgradeName", type + " " + level, "price", 50 * level, "type", type,
					"level", (Enumerators.UpgradeLevels)level, "selectedTexture", B.Tex("upgrade_selected"),
					"boughtTexture", B.Tex("upgrade_bought"), "boughtMaterial", B.Mat("upgrade_bought"),
					"descriptionEN", "Upgrade " + level + " for " + type.ToString().ToLower() + " towers",
					"descriptionDK", "Opgradering " + level + " til " + type.ToString().ToLower() + "-tårne"));
			}
		B.Add<UpgradeShop>(go, "upgradesToBuy", upgrades);
		go.AddComponent<UpgradeManagerGUI>();

		GameObject screen = B.Go("UpgradeScreen", go.transform);
		screen.SetActive(false);
		B.Text("Description", screen.transform, "");
		B.Text("Cost", screen.transform, "");
		B.Text("Currency", screen.transform, "");
		B.Button("UpgradeBuyButton", screen.transform, new Vector3(3, 0, -3)).AddComponent<UpgradeBuyButton>();
		B.Button("UpgradeBackButton", screen.transform, new Vector3(-3, 0, -3)).AddComponent<UpgradeBackButton>();
		return manager;
	}

	static TowerPropertyManager TowerPropertyManager(Transform prefabs)
	{
		TowerPropertyManager m = B.Go("TowerPropertyManager", prefabs, "TowerPropertyManager").AddComponent<TowerPropertyManager>();
		m.MAGE = Shooters("Piercing", Enumerators.ProjectileTypes.ARROW);
		m.WARRIOR = Shooters("Splash", Enumerators.ProjectileTypes.SPLASH);
		m.STATUS = new StatusContainer();
		float[] slow = { 0.7f, 0.6f, 0.55f, 0.5f, 0.4f };
		for (int i = 0; i < 5; i++)
		{
			StatusProperties p = new StatusProperties
			{
				towerName = "Status " + (i + 1), description = "Slows enemies and raises their bounty",
				cost = Cost(i), range = 2.5f + 0.5f * i, slowDown = slow[i], goldModifier = 1.1f + 0.1f * i
			};
			B.Set(m.STATUS, "level" + (i + 1), p);
		}
		m.ULTIMATE = new UltimateTower
		{
			towerName = "Ultimate", description = "All in one", cost = 2430, range = 5f, shootDelay = 0.5f, bulletSpeed = 8f,
			bulletDamage = 50f, splashRadius = 1.5f, splashDamage = 15f, bulletType = Enumerators.ProjectileTypes.SPLASH,
			abilityDuration = 3f, abilityDamagePercentage = 0.5f, slowDown = 0.4f, goldModifier = 1.5f
		};
		return m;
	}

	static int Cost(int i) { return new[] { 10, 30, 90, 270, 810 }[i]; }

	static ShooterContainer Shooters(string name, Enumerators.ProjectileTypes bullet)
	{
		ShooterContainer c = new ShooterContainer();
		float[] damage = { 3, 6, 12, 20, 30 }, splash = { 1, 2, 4, 7, 10 };
		bool warrior = bullet == Enumerators.ProjectileTypes.SPLASH;
		for (int i = 0; i < 5; i++)
		{
			ShooterProperties p = new ShooterProperties
			{
				towerName = name + " " + (i + 1), description = warrior ? "Hurts every enemy near the hit" : "Pierces its target",
				cost = Cost(i), range = 2.5f + 0.5f * i, shootDelay = 1.0f - 0.1f * i, bulletSpeed = 8f, bulletDamage = damage[i],
				splashRadius = warrior ? 1f : 0f, splashDamage = warrior ? splash[i] : 0f, bulletType = bullet,
				abilityDuration = 3f, abilityDamagePercentage = 0.5f
			};
			B.Set(c, "level" + (i + 1), p);
		}
		return c;
	}

	static TowerUpgradeManager TowerUpgradeManager(Transform prefabs)
	{
		return B.Add<TowerUpgradeManager>(B.Go("TowerUpgradeManager", prefabs),
			"splash_shotDamage", 1.2f, "splash_price", 0.9f, "splash_attackSpeed", 0.9f, "splash_range", 1.1f, "splash_splashDamage", 1.2f,
			"piercing_damage", 1.2f, "piercing_price", 0.9f, "piercing_attackSpeed", 0.9f, "piercing_range", 1.1f, "piercing_damageSecondLevel", 1.2f,
			"status_slow", 0.9f, "status_price", 0.9f, "status_goldModifier", 1.1f, "status_range", 1.1f, "status_slowSecondLevel", 0.9f);
	}

	static Inventory Inventory(Transform prefabs)
	{
		GameObject go = B.Go("Inventory", prefabs, "Inventory");
		Inventory inventory = go.AddComponent<Inventory>();
		go.AddComponent<InventoryGUI>();
		return inventory;
	}

	static Shop Shop(Transform prefabs)
	{
		GameObject go = B.Button("Shop", prefabs, new Vector3(12, 0, 8), "ShopManager");
		List<ShopItem> items = new List<ShopItem>();
		string[] names = { "Bomb", "Freeze", "Crystal" };
		int[] prices = { 50, 50, 100 };
		for (int i = 0; i < names.Length; i++)
			items.Add(B.Add<ShopItem>(B.Go(names[i], go.transform), "itemName", names[i], "description", names[i] + " item", "price", prices[i]));
		B.Add<Shop>(go, "itemsToBuy", items);
		go.AddComponent<ShopGUI>();
		return go.GetComponent<Shop>();
	}

	static XMLreader Xml(Transform prefabs)
	{
		GameObject go = B.Go("XML", prefabs);
		go.AddComponent<XMLwritter>();
		return go.AddComponent<XMLreader>();
	}

	static HighscoreGUI HighscoreGui(Transform prefabs)
	{
		return B.Button("HighscoreGUI", prefabs, new Vector3(-12, 0, 8)).AddComponent<HighscoreGUI>();
	}

	static MetaGameAudioManager MetaGameAudio(Transform prefabs)
	{
		GameObject stinger = B.Go("PreLevelStinger", prefabs);
		stinger.AddComponent<DestroyAfterDelay>();
		Vector2 same = new Vector2(1, 1);
		return B.Add<MetaGameAudioManager>(B.Go("MetaGameAudioManager", prefabs, "MetaGameAudioManager"),
			"mouseClickClips", B.Clips("click", 2, 0.2f), "mouseClickPitchInterval", same, "mouseClickVolume", 1f,
			"experienceBarCountClips", B.Clips("expcount", 2, 3f), "experienceBarDoneClips", B.Clips("expdone", 2, 1f),
			"experienceBarPitchInterval", same, "experienceBarVolume", 1f,
			"musicClips", B.Clips("music_city", CityCount, 120f), "musicPitchInterval", same, "musicVolume", 0.8f,
			"ambienceClips", B.Clips("ambience", 2, 60f), "ambiencePitchInterval", same, "ambienceVolume", 0.5f,
			"preLevelStingerObject", stinger, "preLevelStingerClip", B.Clip("prelevel_stinger", 2f), "preLevelStingerVolume", 1f,
			"startGameStingerClip", B.Clip("sun_stinger", 3f), "startGameStingerVolume", 1f);
	}

	static Map Map(Transform prefabs)
	{
		GameObject go = B.Go("Map", prefabs);
		GameObject rocket = B.Go("Rocket", prefabs);
		ParticleSystem flare = B.Go("Flare", rocket.transform).AddComponent<ParticleSystem>();
		ParticleSystem cone = B.Go("Cone", rocket.transform).AddComponent<ParticleSystem>();
		Rocket rocketTemplate = B.Add<Rocket>(rocket, "flare", flare, "cone", cone);
		List<City> cities = new List<City>();
		for (int i = 0; i < CityCount; i++) cities.Add(City(go.transform, i, rocketTemplate));
		B.Add<Map>(go, "cities", cities, "cityPositions", new List<Vector3>());
		go.AddComponent<MapGUI>();
		return go.GetComponent<Map>();
	}

	static City City(Transform map, int index, Rocket rocket)
	{
		GameObject go = B.Go("City" + (index + 1), map, null, new Vector3(-10 + 5 * index, 0, 0));
		go.AddComponent<BoxCollider>().size = new Vector3(3, 1, 3);
		go.AddComponent<Clickable>();
		Transform t = go.transform;

		GameObject model = B.Go("CityModel", t);
		B.Go("Buildings", model.transform).AddComponent<MeshRenderer>();
		B.Go("Walls", model.transform).AddComponent<MeshRenderer>();
		TextMesh level = B.Text("CityLevel", t, "Level " + (index + 1), new Vector3(0, 1, -2));
		GameObject stars = B.Go("CompletionStars", t);
		for (int s = 1; s <= 3; s++) B.Go("Star" + s, stars.transform).SetActive(false);
		GameObject collect = B.Button("CollectButton", t, new Vector3(0, 1, 2));
		collect.AddComponent<CollectButton>();

		GameObject growth = B.Go("CityGrowthLevels", t);
		for (int l = 1; l <= 5; l++)
			B.Go("House", B.Go("CityGrowthLv" + l, growth.transform).transform).AddComponent<MeshRenderer>();

		GameObject bar = B.Go("ExperienceBar", t, null, new Vector3(0, 1, -1));
		B.Go("ExperienceGain", bar.transform).AddComponent<MeshRenderer>();
		B.Go("ExperienceNewGain", bar.transform).AddComponent<MeshRenderer>();
		GameObject background = B.Go("Background", bar.transform);
		background.AddComponent<MeshRenderer>();
		background.transform.localScale = new Vector3(0.2f, 0.2f, 2f);
		B.Text("ExpText", bar.transform, "");
		B.Text("LevelUpText", bar.transform, "");
		B.Go("Sparkles", bar.transform).AddComponent<ParticleSystem>();

		GameObject floating = B.Text("FloatingText", t, "", new Vector3(0, 2, 0)).gameObject;
		floating.SetActive(false);
		B.Add<FireWorks>(B.Go("FireWorks", t), "rocket", rocket);

		B.Add<City>(go, "cityModel", model, "cityId", level.gameObject, "collectButton", collect, "completionStars", stars,
			"smoke", B.Go("Smoke", t), "fire", B.Go("Fire", t), "isCityUnlocked", index == 0,
			"position", new Vector2(go.transform.localPosition.x, 0), "scaleSize", Vector2.one);
		B.Add<CityExpBar>(go, "experienceBar", bar);
		go.AddComponent<CityGrowth>();
		B.Add<FloatingTextController>(go, "floatingText", floating);
		go.AddComponent<GenerateCoinsOverTime>();
		return go.GetComponent<City>();
	}

	static GameObject GuiCamera(Transform prefabs)
	{
		GameObject cam = B.Go("GUICamera", prefabs, "GUICamera", GuiCameraAt);
		cam.AddComponent<Camera>();
		Transform c = cam.transform;

		// The city information panel, shown while a city is clicked.
		GameObject info = B.Go("DisplayCityInfo", c, null, new Vector3(0, -10, 0));
		info.AddComponent<MeshRenderer>();
		List<Texture2D> maps = new List<Texture2D>();
		for (int i = 1; i <= CityCount; i++) maps.Add(B.Tex("map_level" + i));
		B.Add<CityDisplayMap>(info, "maps", maps);
		GameObject tips = LoadingTips(c);
		B.Add<StartButton>(B.Button("StartButton", info.transform, new Vector3(4, 0, -4)), "tips", tips.GetComponent<LoadingTips>());
		B.Button("BackButton", info.transform, new Vector3(-4, 0, -4)).AddComponent<BackButton>();
		B.Button("CasualButton", info.transform, new Vector3(-2, 0, 2)).AddComponent<CasualButton>();
		B.Button("NormalButton", info.transform, new Vector3(0, 0, 2)).AddComponent<NormalButton>();
		B.Button("HardButton", info.transform, new Vector3(2, 0, 2)).AddComponent<HardButton>();
		info.SetActive(false);

		Encyclopedia(c);

		// The HUD menu slides in from below once the intro is done.
		GameObject hudEnd = B.Go("HUDMenuEnd", c, null, new Vector3(0, -10, -7));
		GameObject hud = B.Go("HUDMenu", c, "MenuManager", new Vector3(0, -10, -10));
		foreach (string name in new[] { "Tutorial", "Credits", "Options", "Quit" })
			B.GuiButton(name, hud.transform, new Vector3(-6 + 3 * System.Array.IndexOf(new[] { "Tutorial", "Credits", "Options", "Quit" }, name), 0, 0));
		B.GuiButton("MuteSound", hud.transform, new Vector3(7, 0, 0), "Mute");
		GameObject credits = Popup("CreditsScreen", c);
		B.GuiButton("Back", credits.transform, new Vector3(0, 0, -3));
		GameObject options = Popup("OptionsScreen", c);
		B.Add<HighlightLanguageButton>(B.GuiButton("Danish", options.transform, new Vector3(-2, 0, 1)).gameObject, "isDanish", true);
		B.Add<HighlightLanguageButton>(B.GuiButton("English", options.transform, new Vector3(2, 0, 1)).gameObject, "isDanish", false);
		B.GuiButton("Intro", options.transform, new Vector3(0, 0, -1));
		B.GuiButton("Back", options.transform, new Vector3(0, 0, -3));
		GameObject pause = B.Go("PauseMenuPopUp", c, null, new Vector3(0, -9, 0));
		B.GuiButton("Back", pause.transform, new Vector3(-3, 0, 0));
		B.GuiButton("PlayPause", pause.transform, new Vector3(0, 0, 0));
		B.GuiButton("Quit", pause.transform, new Vector3(3, 0, 0));
		pause.AddComponent<MetaPauseMenuPopUp>();
		pause.SetActive(false);
		B.Add<MetaHUDMenu>(hud, "endTransform", hudEnd.transform);
		B.Add<MetaMenuManager>(hud, "pauseMenuPopUp", pause, "creditsScreen", credits, "optionsScreen", options,
			"tips", tips.GetComponent<LoadingTips>());

		GameObject display = B.Go("SunbeadsDisplay", c, null, new Vector3(10, -10, 7));
		B.Add<MetaCurrencyDisplay>(display, "sunbeadsCount", B.Text("SunbeadsCount", display.transform, "0"));

		string[] items = { "BombItem", "FreezeItem", "CrystalItem" };
		for (int i = 0; i < items.Length; i++)
			B.Add<ItemSelect>(B.Button(items[i], c, new Vector3(10, -10, 3 - 2 * i)), "playTexture", B.Tex("item_play"), "pauseTexture", B.Tex("item_pause"));

		// The login look is hidden while its Logout child shows; Logout shows it again.
		GameObject login = B.Go("FacebookLogin", c, null, new Vector3(-10, -10, 7));
		login.AddComponent<MeshRenderer>().enabled = false;
		login.AddComponent<BoxCollider>().enabled = false;
		GameObject logout = B.Go("Logout", login.transform, null, new Vector3(0, 0, -1.5f));
		logout.AddComponent<MeshRenderer>();
		logout.AddComponent<BoxCollider>();
		logout.AddComponent<Logout>();
		GameObject invite = B.Go("Invite", c, null, new Vector3(-10, -10, 4));
		invite.AddComponent<MeshRenderer>();
		invite.AddComponent<BoxCollider>();
		invite.AddComponent<Invite>();
		return cam;
	}

	static GameObject Popup(string name, Transform cam)
	{
		GameObject popup = B.Go(name, cam, null, new Vector3(0, -9, 0));
		popup.AddComponent<MeshRenderer>();
		B.Add<TextureSwitch>(popup, "danish_text", B.Tex(name + "_dk"), "english_text", B.Tex(name + "_en"));
		popup.SetActive(false);
		return popup;
	}

	static GameObject LoadingTips(Transform cam)
	{
		GameObject tips = B.Button("LoadingTips", cam, new Vector3(0, -8, 0));
		GameObject bar = B.Go("LoadingBar", tips.transform, null, new Vector3(0, 0, -4));
		bar.AddComponent<MeshRenderer>();
		B.Add<LoadingTips>(tips, "loadingBar", bar, "loadingMesh", B.Text("LoadingText", tips.transform, ""),
			"tapMesh", B.Text("TapText", tips.transform, ""),
			"tips", new List<Texture2D> { B.Tex("tip1"), B.Tex("tip2"), B.Tex("tip3") },
			"loadingEN", "Loading...", "loadingDK", "Indlæser...", "tapToContinueEN", "Tap to continue!", "tapToContinueDK", "Tryk for at fortsætte!");
		tips.SetActive(false);
		return tips;
	}

	static void Encyclopedia(Transform cam)
	{
		GameObject panel = B.Go("Encyclopedia", cam, null, new Vector3(0, -9, 0));
		string[] entries = { "Warrior", "Mage", "Status" };
		GameObject first = null;
		foreach (string e in entries)
		{
			GameObject entry = B.Go(e + "Entry", panel.transform);
			entry.AddComponent<MeshRenderer>();
			entry.SetActive(false);
			if (first == null) first = entry;
			int i = System.Array.IndexOf(entries, e);
			B.Add<EncyclopediaButton>(B.Button(e + "Button", panel.transform, new Vector3(-4, 0, 3 - 2 * i)), "item", entry);
		}
		B.Add<EncyclopediaManager>(panel, "displayItem", first);
		B.Button("EncyclopediaBackButton", panel.transform, new Vector3(-4, 0, -4)).AddComponent<EncyclopediaBackButton>();
		panel.SetActive(false);
		B.Button("EncyclopediaGUI", cam, new Vector3(-10, -10, -7)).AddComponent<EncyclopediaGUI>();
	}
}
