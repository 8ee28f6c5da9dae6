using System.Text.RegularExpressions;
using Xunit;

public class LevelTests
{
	// From a first start past the intro into Level 1 through the city panel and the loading tips.
	const string IntoLevel1 = "click 0 -30;wait 3;click City1;click StartButton;wait 1;click LoadingTips;wait 1;";
	const string IntoLevel1OnCasual = "click 0 -30;wait 3;click City1;click CasualButton;click StartButton;wait 1;click LoadingTips;wait 1;";
	const string MageOn = "click MageIcon;click MageTower1;click ";

	static string Run(string commands, string prefs = "IsTutorialSeen=1")
	{
		using (Play play = new Play(prefs)) return play.Run(commands);
	}

	static int Count(string text, string pattern) { return Regex.Matches(text, Regex.Escape(pattern)).Count; }

	[Fact]
	public void StartALevelFromTheMap()
	{
		string output = Run("click 0 -30;wait 3;click City3;list DisplayCityInfo;click City1;list DisplayCityInfo;click StartButton;show;wait 1;show;click LoadingTips;wait 1;show");
		Assert.DoesNotContain("DisplayCityInfo at", output.Split("> click City1")[0]);
		Assert.Contains("GUICamera(Clone)/DisplayCityInfo at", Play.After(output, "list DisplayCityInfo"));
		Assert.Contains("LoadingTips/LoadingText: Indlæser...", output.Split("> show")[1]);
		Assert.Contains("LoadingTips/TapText: Tryk for at fortsætte!", output);
		Assert.Contains("scene: Level 1", Play.After(output, "show"));
	}

	[Fact]
	public void LevelStartAndWaves()
	{
		string output = Run(IntoLevel1 + "list;show;wait 2;list Fighter(Clone);wait 5;show;click SpawnNextWave(Clone);show;wait 1;list Sprinter(Clone)");
		string objects = Play.After(output, "list");
		Assert.Contains("Cell(Clone) x40", objects);
		Assert.Contains("startCell", objects);
		Assert.Contains("endCell", objects);
		Assert.Contains("PathShowPart(Clone) x9", objects);
		Assert.Matches("House[123]\\(Clone\\)", objects);
		string hud = Play.After(output, "show");
		Assert.Contains("Gold: 20", output);
		Assert.Contains("Life: 20", output);
		Assert.Contains("Sunbeads: 300", output);
		Assert.Matches("activePool/Fighter\\(Clone\\) at \\([4-7]\\.\\d, 0\\.0, 2\\.0\\)", Play.After(output, "list Fighter(Clone)"));
		Assert.Contains("SpawnNextWave(Clone)/TimeLeft: 0:0", output);
		Assert.Contains("text NextWaveGold(Clone): +6", hud);
		Assert.Contains("Gold: 26", hud);
		Assert.Contains("activePool/Sprinter(Clone)", Play.After(output, "list Sprinter(Clone)"));
	}

	[Fact]
	public void PlaceATower()
	{
		string output = Run(IntoLevel1 + MageOn + "5 2;list PathShowPart(Clone);click 4 1;click 3 1;click 3 3;list Mage1(Clone);show");
		Assert.Contains("PathShowPart(Clone) at (5.5, 0.0, 1.0)", output);
		string towers = Play.After(output, "list Mage1(Clone)");
		Assert.Contains("Cell(Clone)/Mage1(Clone) at (5.0, 0.0, 2.0)", towers);
		Assert.Contains("Cell(Clone)/Mage1(Clone) at (3.0, 0.0, 1.0)", towers);
		Assert.Equal(2, Count(towers, "Mage1(Clone) at"));
		Assert.Contains("Gold: 0", Play.After(output, "show"));
		Assert.Contains("towerBuildFailed", output);
	}

	[Fact]
	public void TowersFight()
	{
		// A warrior's splash kills inside a status tower's range, where the bounty is raised to 2.
		string output = Run(IntoLevel1 + "click WarriorTower1;click 4 1;click StatusIcon;click StatusTower1;click 5 1;wait 7;show");
		string hud = Play.After(output, "show");
		Assert.Contains("BountyText(Clone): +2", hud);
		Assert.Contains("splashImpact", output);
		Assert.Contains("Life: 20", hud);
	}

	// Two mages, the next wave called early for gold, then kills pay for the third beside them.
	const string Merge = MageOn + "5 1;click 4 1;wait 6;click SpawnNextWave(Clone);wait 10;click 3 1;wait 2;";

	[Fact]
	public void MergeThreeTowers()
	{
		string output = Run(IntoLevel1 + Merge + "list Mage2(Clone);list Mage1(Clone);list charge0");
		Assert.Contains("Cell(Clone)/Mage2(Clone) at (3.0, 0.0, 1.0)", Play.After(output, "list Mage2(Clone)"));
		Assert.DoesNotContain(" at ", Play.After(output, "list Mage1(Clone)").Split("> list charge0")[0]);
		Assert.Contains("HUD/TowerPowerUp/charge0 at", Play.After(output, "list charge0"));
		// On Casual, three crystals in a row make two Mage2 and from them a Mage3: the orbs in flight
		// charge by their own merges (12 + 12 + 3 power), two charges, not all by the last one's level.
		string crystals = Run(IntoLevel1OnCasual + MageOn
			+ "6 1;click 7 1;click 6 3;click 7 3;click CrystalIcon;click 5 1;click CrystalIcon;click 5 3;click CrystalIcon;click 5 2;list Mage3(Clone);wait 3;list charge1");
		Assert.Contains("Cell(Clone)/Mage3(Clone) at (5.0, 0.0, 2.0)", crystals);
		Assert.Contains("HUD/TowerPowerUp/charge1 at", Play.After(crystals, "list charge1"));
	}

	[Fact]
	public void MergeFourTowers()
	{
		// Casual's 40 gold buys four warriors; the fourth joins two pairs into a Warrior2 with the
		// four-plus bonus (x1.5: 9 damage and 3 splash), which kills a fighter (10 HP) with one shot.
		string output = Run(IntoLevel1OnCasual + "show;"
			+ "click WarriorTower1;click 3 1;click 4 1;click 6 1;click 5 1;wait 2;list Warrior2(Clone);show");
		Assert.Contains("Gold: 40", output.Split("> show")[1]);
		Assert.Contains("Life: 30", output.Split("> show")[1]);
		Assert.Contains("Cell(Clone)/Warrior2(Clone) at (5.0, 0.0, 1.0)", Play.After(output, "list Warrior2(Clone)"));
		Assert.Contains("BountyText(Clone): +1", Play.After(output, "show"));
	}

	[Fact]
	public void DemolishATower()
	{
		string output = Run(IntoLevel1 + MageOn + "5 2;click Demolish;click 5 2;wait 1;list Mage1(Clone);list PathShowPart(Clone);show");
		Assert.DoesNotContain(" at ", Play.After(output, "list Mage1(Clone)").Split("> list PathShowPart")[0]);
		Assert.Contains("PathShowPart(Clone) at (5.5, 0.0, 2.0)", Play.After(output, "list PathShowPart(Clone)"));
		Assert.Contains("Gold: 13", Play.After(output, "show"));
	}

	[Fact]
	public void UseItems()
	{
		string output = Run(IntoLevel1 + "wait 2;click BombIcon;click BombItem;click 6 2;wait 1;show;click FreezeIcon;click FreezeItem;click 6 2;show;"
			+ MageOn + "5 1;click 4 1;click CrystalIcon;click CrystalItem;click 3 1;list Mage2(Clone);show;"
			+ "press ItemCarousel;move -20 0;release;show;click ItemCarousel;click 4 1;show;click 6 2;wait 3;click 6 2;show");
		string[] huds = output.Split("> show");
		Assert.Contains("Sunbeads: 250", huds[1]);
		Assert.Contains("BountyText(Clone): +1", huds[1]);
		Assert.Contains("Sunbeads: 200", huds[2]);
		Assert.Contains("Cell(Clone)/Mage2(Clone) at (3.0, 0.0, 1.0)", output);
		Assert.Contains("Sunbeads: 100", huds[3]);
		// A swipe to Freeze charges nothing; a tap selects it and its use beside the Mage2 pays once.
		Assert.Contains("Sunbeads: 100", huds[4]);
		Assert.Contains("Sunbeads: 50", huds[5]);
		Assert.Contains("freezeJar", huds[5]);
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("Sunbeads: 0", huds[6]);
		Assert.DoesNotContain("freezeJar", huds[6]);
		// After a freeze ends in a Status1's range, the Status2 entered next slows to 0.6 (not 0.7 a second).
		string slowed = Run("click 0 -30;wait 3;click City1;click CasualButton;click StartButton;wait 1;click LoadingTips;click StatusIcon;click StatusTower1;"
			+ "click 5 1;click 0 3;click 1 3;click CrystalIcon;click CrystalItem;click 2 3;click FreezeIcon;click FreezeItem;click 7 2;wait 7.5;list Fighter(Clone)");
		Assert.Contains("activePool/Fighter(Clone) at (3.6, 0.0, 2.0)", Play.After(slowed, "list Fighter(Clone)"));
		// A crystal between two Status1 under a fighter is refused and leaves the path as it was: no fighter stops or turns aside.
		string refused = Run(IntoLevel1 + "click StatusIcon;click StatusTower1;click 5 1;click 5 3;click CrystalIcon;click CrystalItem;wait 1.2;click 5 2;wait 2;list Fighter(Clone)");
		Assert.Equal(5, Count(Play.After(refused, "list Fighter(Clone)"), ", 0.0, 2.0)"));
	}

	[Fact]
	public void Sunbeam()
	{
		string output = Run(IntoLevel1 + Merge + "wait 5;click TowerPowerUp;press 2 2;wait 1;show;wait 6;list charge0;release;show");
		Assert.Contains("AudioManager(Clone): abilityIdle", output.Split("> show")[1]);
		Assert.Contains("BountyText(Clone): +1", Play.After(output, "show"));
		Assert.DoesNotContain(" at ", Play.After(output, "list charge0").Split("> release")[0]);
		// With its one charge spent, the beam still burns on the power left (its two kills at 7 2 pay 2
		// gold), and a quick release and press runs one beam on it, not two that drain it twice as fast.
		string[] shows = Run(IntoLevel1 + Merge + "wait 5;click TowerPowerUp;press 2 2;wait 1.5;release;wait 1;"
			+ "press 7 2;release;press 7 2;wait 1;show;wait 2;show;release").Split("> show");
		Assert.Contains("Gold: 5", shows[1]);
		Assert.Contains("AudioManager(Clone): abilityIdle", shows[2]);
		// With no power and no charge, presses on the fighters burn nothing.
		Assert.DoesNotContain("BountyText", Run(IntoLevel1 + "wait 2;click TowerPowerUp;press 6 2;release;press 6 2;release;press 6 2;release;wait 0.5;show"));
	}

	[Fact]
	public void PausePlayAndFastForward()
	{
		string output = Run(IntoLevel1 + "click Pause;show;" + MageOn + "5 1;list Mage1Sketch(Clone);click Play;wait 2;list Mage1(Clone);click FastForward;show;"
			+ "click Options;show;click MenuPopUp/Back;show;click Options;click Options;show;key Escape;key Escape;show;key Escape;list MenuPopUp;click MenuPopUp/Restart;wait 1;click LoadingBackground;wait 1;show;"
			+ "click Options;click MenuPopUp/BackToMap;wait 1;click LoadingBackground;wait 1;show");
		string[] shows = output.Split("> show");
		Assert.Contains("timeScale: 0", shows[1]);
		Assert.Contains("Cell(Clone)/Mage1Sketch(Clone) at (5.0, 0.0, 1.0)", output);
		Assert.Contains("Cell(Clone)/Mage1(Clone) at (5.0, 0.0, 1.0)", Play.After(output, "list Mage1(Clone)"));
		Assert.Contains("timeScale: 3", shows[2]);
		Assert.Contains("timeScale: 0", shows[3]);
		Assert.Contains("timeScale: 3", shows[4]);
		// The popup closed by Options or by the back key: fast forward goes on.
		Assert.Contains("timeScale: 3", shows[5]);
		Assert.Contains("timeScale: 3", shows[6]);
		Assert.Contains("MenuGUICamera(Clone)/MenuPopUp at", Play.After(output, "list MenuPopUp"));
		Assert.Contains("scene: Level 1", shows[7]);
		Assert.Contains("Gold: 20", shows[7]);
		Assert.Contains("scene: Menu", shows[8]);
	}

	// Level 1 left alone: its fifteen enemies cost fifteen lives, and every wave ends.
	const string WinLevel1 = IntoLevel1 + "click FastForward;wait 20;show;click BackToMap;wait 1;click LoadingBackground;";

	[Fact]
	public void WinALevel()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			string output = play.Run(WinLevel1 + "wait 0.5;show;wait 3;show");
			string won = output.Split("> click BackToMap")[0];
			Assert.Contains("GameOverPopup/RemainingLives: 5", won);
			Assert.Contains("GameOverPopup/WavesSurvived: 3", won);
			Assert.Contains("GameOverPopup/TotalScore: 80", won);
			Assert.Contains("GameOverPopup/ExperienceEarned: 8", won);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(play.DataPath, "SavedGame.game")));
			string map = Play.After(output, "show");
			Assert.Contains("scene: Menu", map);
			Assert.Contains("City1/ExperienceBar/ExpText: 8/100", map);
			Assert.Contains("City2/CityLevel: Level 2", map);
			Assert.Contains("City1/ExperienceBar/ExpText: 4/100", output.Split("> show")[2]);
			Assert.Contains("MetaGameAudioManager(Clone): expdone", output.Split("> show")[2]);
		}
	}

	[Fact]
	public void LoseALevel()
	{
		string output = Run(WinLevel1 + "wait 2;click City2;click StartButton;wait 1;click LoadingTips;click FastForward;wait 20;show;click BackToMap;wait 1;click LoadingBackground;wait 2;show");
		string lost = output.Split("> show")[2];
		Assert.Contains("scene: Level 2", lost);
		Assert.Contains("Life: 0", lost);
		Assert.Contains("GameOverPopup/RemainingLives: 0", lost);
		Assert.Contains("GameOverPopup/WavesSurvived: 2", lost);
		Assert.Contains("GameOverPopup/ExperienceEarned: 2", lost);
		Assert.Contains("BackgroundAudio(Clone): music_lost", lost);
		Assert.Contains("City2/ExperienceBar/ExpText: 2/100", Play.After(output, "show"));
	}

	[Fact]
	public void DifficultySetsTheLevel()
	{
		string output = Run("click 0 -30;wait 3;click City1;click HardButton;click StartButton;wait 1;click LoadingTips;wait 1;"
			+ MageOn + "6 1;click Demolish;click 6 1;wait 6;list Fighter(Clone);show;"
			+ "click FastForward;wait 7.5;click FastForward;wait 1;click BombIcon;click BombItem;click 7 2;wait 0.5;show");
		string[] shows = output.Split("> show");
		Assert.Equal(6, Count(output.Split("> list Fighter(Clone)")[1].Split("> show")[0], "activePool/Fighter(Clone) at"));
		Assert.Contains("Gold: 6", shows[1]);
		Assert.Contains("Life: 15", shows[1]);
		// The third wave's fighters are level 2, 3 on Hard (30 HP): a bomb (10 damage) kills none.
		Assert.Contains("Bomb(Clone): bomb_explosion", shows[2]);
		Assert.DoesNotContain("BountyText", shows[2]);
	}

	[Fact]
	public void LevelAudio()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			string output = play.Run(IntoLevel1 + "show;" + MageOn + "5 1;click 3 1;wait 5;show;click Mute;show;click Demolish;click 5 1;click Demolish;click 3 1;wait 1;show");
			string[] shows = output.Split("> show");
			Assert.Contains("audio BackgroundAudio(Clone): music_neutral\n", shows[1]);
			Assert.Contains("audio BackgroundAudio(Clone): ambience_mellow\n", shows[1]);
			Assert.Contains("TowerAudioManager(Clone): mage_idle", shows[2]);
			Assert.DoesNotContain("audio listener muted", shows[2]);
			Assert.Contains("ShotAudioManager(Clone): pierce", shows[3]);
			Assert.Contains("audio listener muted", shows[3]);
			Assert.Equal("1", play.Pref("IsMuted"));
			// Each demolished tower's sound stops, also after the first one's sound has played at its place.
			Assert.DoesNotContain("mage_idle", shows[4]);
		}
	}
}

[Collection("Engine in process")]
public class CityLevelUpTests
{
	[Fact]
	public void WinGrowsTheCity()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			// In Level 1 the city gains the experience of a long game (150 of the 100 that level 1 needs), then back to the map.
			string output = play.InProcess("click 0 -30;wait 3;click City1;list City1/CityGrowthLevels/CityGrowthLv1;click StartButton;wait 1;click LoadingTips;wait 1",
				(System.Action)(() => ((HighscoreManager)UnityEngine.Object.FindObjectOfType(typeof(HighscoreManager))).AddCityExperience("Level 1", 150)),
				"click Options;click MenuPopUp/BackToMap;wait 1;click LoadingBackground;wait 0.5;show;list Rocket(Clone);wait 3;list City1/CityGrowthLevels/CityGrowthLv1");
			Assert.DoesNotContain("City1/CityGrowthLevels/CityGrowthLv1 at", output.Split("> click StartButton")[0]);
			Assert.Contains("City1/ExperienceBar/LevelUpText: By Stærkere!", Play.After(output, "show"));
			Assert.Contains("Rocket(Clone) at", Play.After(output, "list Rocket(Clone)"));
			Assert.Contains("City1/CityGrowthLevels/CityGrowthLv1 at", Play.After(output, "wait 3"));
		}
	}
}
