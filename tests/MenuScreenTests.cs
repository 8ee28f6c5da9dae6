// The jobs of the Menu scene, each played through the player as a user would: in a child process
// (Play), or in this process (InProcess) where a step must act as the sign-in service or as a
// finished level, or look at what the output cannot show (which button is lit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets its own data folder from Play, often seeds it first through Save, then plays one
/// command script and checks the replies that Reply picks out of the output. Tests that must run
/// engine code between commands use InProcess with actions placed among the commands. The
/// collection attribute stops them from running at the same time as other tests in that collection.
/// Files in the folder (PlayerPrefs.txt, upgrades.xml, SavedGame.game) carry state from one run to
/// the next, so the order of the runs in a test matters.
/// </summary>
[Collection("Engine in process")]
public class MenuScreenTests
{
	/// <summary>
	/// Takes a fresh start past the opening movie: to the map when IsTutorialSeen=1 is in the
	/// prefs, else to the Tutorial, as StartTests checks.
	/// </summary>
	const string Intro = "click 0 -30;wait 10;";

	/// <summary>
	/// Returns the first object of type T that the engine finds, or null when there is none.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	/// <summary>Saves progress through the game's HighscoreManager, as a finished level does.</summary>
	static void Save(Play play, Action<HighscoreManager> change)
	{
		// The action is the only step, so it runs on a fresh engine before any command is read,
		// and the run ends at the next read; h.Save writes the changed progress into the data
		// folder.
		play.InProcess((Action)(() => { HighscoreManager h = Find<HighscoreManager>(); change(h); h.Save(); }));
		// Replaces the prefs with only IsTutorialSeen=1, so the next run ends its intro on the
		// map; any pref written earlier is lost, which is why Gold appends Year after this.
		File.WriteAllText(Path.Combine(play.DataPath, "PlayerPrefs.txt"), "IsTutorialSeen=1");
	}

	/// <summary>What the player printed after the nth (from 0) echo of command, up to the next one.</summary>
	static string Reply(string output, string command, int nth = 0)
	{
		// Splits at each echoed prompt and keeps the pieces whose first line is exactly the
		// command; the appended newline lets a command with no reply match too. For the lines "x",
		// "> show", "B", "> show", the pieces kept are "show\nB" and "show", so nth 0 gives "B"
		// and nth 1 gives "". ElementAt throws when there are fewer than nth+1 echoes.
		return output.Split("\n> ").Where(p => (p + "\n").StartsWith(command + "\n")).ElementAt(nth).Substring(command.Length).TrimStart('\n');
	}

	[Fact]
	public void CityInfo()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			string output = play.Run(Intro + "click City2;list DisplayCityInfo;click City1;list StartButton;show;click BackButton;list DisplayCityInfo;show;"
				+ "click City1;gui DifficultySettings;gui ItemSelection;gui Buy Bomb;gui Buy Bomb;gui Buy Freeze;slider 1 1;gui Back;show;"
				+ "gui ItemSelection;gui Start Game;wait 1;gui Inventory;show");
			// Only the part before the level starts is checked for exceptions.
			Assert.DoesNotContain("Exception", output.Split("> gui Start Game")[0]);
			// Clicking City2 opens no info panel, but City1 then opens one, with its StartButton.
			Assert.Equal("", Reply(output, "list DisplayCityInfo"));
			Assert.Contains("GUICamera(Clone)/DisplayCityInfo/StartButton", Reply(output, "list StartButton"));
			string info = Reply(output, "show");
			foreach (string label in new[] { "window: Level 1", "label: Experience: ", "label: Income: ", "label: Stored gold: ", "label: Next income in: " })
				Assert.Contains(label, info);
			// BackButton closes the panel: the second list is empty, and the second show has no
			// Level 1 window.
			Assert.Equal("", Reply(output, "list DisplayCityInfo", 1));
			Assert.DoesNotContain("window: Level 1", Reply(output, "show", 1));
			Assert.Contains("label: Current Difficulty: NORMAL", Reply(output, "show", 2));
			// The fourth show comes from inside the started level, with its inventory open.
			string level = Reply(output, "show", 3);
			Assert.Contains("scene: Level 1", level);
			Assert.Contains("window: Inventory\ngui button: Bomb\ngui button: Freeze\ngui button: Close", level);
		}
	}

	[Fact]
	public void Difficulty()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			string lit = "";
			// Appends the comma-joined names of the buttons whose renderer is on, then a
			// semicolon; a missing button makes GameObject.Find return null, and the action
			// throws.
			Action light = () => lit += string.Join(",", new[] { "CasualButton", "NormalButton", "HardButton" }.Where(n => GameObject.Find(n).renderer.enabled)) + ";";
			string output = play.InProcess(Intro + "click City1;gui DifficultySettings", light, "click CasualButton;show", light,
				"click HardButton;show", light, "click NormalButton;show", light,
				// The map left without starting a level: the next map's buttons alone answer.
				"click BackButton;click Tutorial;wait 1;click LoadingTips;wait 1;click SkipButton(Clone);wait 2;click City1;gui DifficultySettings;click CasualButton;click HardButton", light);
			// One button is lit each time: Normal on opening, then the last one clicked; the last
			// entry comes from the second map, after Casual and then Hard.
			Assert.Equal("NormalButton;CasualButton;HardButton;NormalButton;HardButton;", lit);
			Assert.DoesNotContain("Exception", output);
			// Casual shows as ROOKIE and Hard as EXTREME.
			Assert.Contains("Current Difficulty: ROOKIE", Reply(output, "show"));
			Assert.Contains("Current Difficulty: EXTREME", Reply(output, "show", 1));
			Assert.Contains("Current Difficulty: NORMAL", Reply(output, "show", 2));
		}
	}

	[Fact]
	public void Gold()
	{
		using (Play play = new Play())
		{
			// Level 1 city experience is saved first; then a stored Year of 2000 sets the last
			// collection far in the past.
			Save(play, h => h.AddCityExperience("Level 1", 150));
			File.AppendAllText(Path.Combine(play.DataPath, "PlayerPrefs.txt"), "\nYear=2000");
			string output = play.Run(Intro + "list CollectButton;click CollectButton;wait 0.5;show;wait 2;list CollectButton;click City1;show;wait 12;list CollectButton");
			Assert.Contains("City1/CollectButton", Reply(output, "list CollectButton"));
			string collected = Reply(output, "show");
			// 864300 is the 300 counted at start in GameStartsAtTheMap plus the +864000 shown over
			// City1.
			Assert.Contains("SunbeadsCount: 864300", collected);
			Assert.Contains("City1/FloatingText: +864000", collected);
			// Collecting removes the button, the panel counts down in seconds, and by the end of
			// the 12-second wait the button is back.
			Assert.Equal("", Reply(output, "list CollectButton", 1));
			Assert.Matches("label: Next income in: \ngui label: [1-9][0-9]* seconds", Reply(output, "show", 1));
			Assert.Contains("City1/CollectButton", Reply(output, "list CollectButton", 2));
			// Collecting stored the current year, and the gold is still there on the next start.
			Assert.Equal(DateTime.Now.Year.ToString(), play.Pref("Year"));
			Assert.Contains("SunbeadsCount: 864300", play.Run("show"));
			// Reopened the same day 112 seconds later, its second past the current one: 11 incomes, not 12.
			while (DateTime.Now.Second > 50 || DateTime.Now.TimeOfDay.TotalSeconds < 120) System.Threading.Thread.Sleep(200);
			DateTime then = DateTime.Now.AddSeconds(-112);
			File.WriteAllText(Path.Combine(play.DataPath, "PlayerPrefs.txt"), "IsTutorialSeen=1\nYear=" + then.Year + "\nMonth=" + then.Month + "\nDay=" + then.Day
				+ "\nHour=" + then.Hour + "\nMinute=" + then.Minute + "\nSeconds=" + then.Second);
			// +1100 matches 11 incomes of 100 each.
			Assert.Contains("City1/FloatingText: +1100\n", play.InProcess("click 0 -30;wait 3;click CollectButton;wait 0.5;show"));
		}
	}

	[Fact]
	public void ShopAndInventory()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			// The gui button labelled with the bomb count and the BombItem click each add a bomb,
			// so the count goes from 0 to 2.
			string output = play.Run(Intro + "click Shop(Clone);gui Bomb: 0;click BombItem;click FreezeItem;click CrystalItem;show;gui Close;gui Inventory;wait 0.1;show");
			string shop = Reply(output, "show");
			foreach (string item in new[] { "window: Shop", "button: Bomb: 2", "button: Freeze: 1", "button: Crystal: 1" }) Assert.Contains(item, shop);
			string inventory = Reply(output, "show", 1);
			Assert.DoesNotContain("window: Shop", inventory);
			// The inventory lists one button per item held, so two Bombs give two buttons.
			Assert.Contains("window: Inventory\ngui button: Bomb\ngui button: Bomb\ngui button: Freeze\ngui button: Crystal\ngui button: Close", inventory);
		}
	}

	[Fact]
	public void Upgrades()
	{
		using (Play play = new Play())
		{
			Save(play, h => h.highscoreData.AddCurrency(200));
			// WARRIOR 2 is bought before level 1, and that is refused: the show after it still has
			// cost 100 and all 500 currency, the saved 200 included.
			string buy = "click UpgradeManager(Clone);click WARRIOR 2;click UpgradeBuyButton;show;";
			// Levels 1 to 5 are tried in order; the file ends holding level four but not five, and
			// the currency ends at 0.
			for (int level = 1; level <= 5; level++) buy += "click WARRIOR " + level + ";click UpgradeBuyButton;";
			string output = play.Run(Intro + buy + "show;click UpgradeBackButton;list UpgradeScreen;quit");
			string refused = Reply(output, "show");
			Assert.Contains("Description: Opgradering 2 til warrior-tårne", refused);
			Assert.Contains("Cost: 100", refused);
			Assert.Contains("Currency: 500", refused);
			string bought = Reply(output, "show", 1);
			Assert.Contains("Cost: 250", bought);
			Assert.Contains("UpgradeScreen/Currency: 0", bought);
			Assert.Equal("", Reply(output, "list UpgradeScreen"));
			string xml = File.ReadAllText(Path.Combine(play.DataPath, "upgrades.xml"));
			Assert.Contains("<level>LEVEL_FOUR</level><type>WARRIOR</type>", xml);
			Assert.DoesNotContain("LEVEL_FIVE", xml);
			// Bought upgrades come back on the next start and make level-one splash towers cheaper.
			Assert.Contains("WarriorTower1/TowerPrice: 9\n", play.Run("click City1;click StartButton;wait 1;click LoadingTips;wait 1;show"));
		}
	}

	[Fact]
	public void Highscores()
	{
		using (Play play = new Play())
		{
			// An EXTREME Level 1 score is saved before the map opens; the window shows it with a
			// total of 150.
			Save(play, h => h.UpdateLevelScore("Level 1", new LevelScore(Enumerators.Difficulty.EXTREME)));
			string output = play.Run(Intro + "click HighscoreGUI(Clone);show;gui Close;wait 0.1;show");
			string scores = Reply(output, "show");
			Assert.Contains("window: Highscores\ngui label: Level 1 stats:", scores);
			Assert.Contains("Difficulty: EXTREME", scores);
			Assert.Contains("Total score: 150", scores);
			Assert.DoesNotContain("Highscores", Reply(output, "show", 1));
			// A save that cannot be read is written over on quitting.
			File.WriteAllText(Path.Combine(play.DataPath, "SavedGame.game"), "old");
			// Quitting from the map must not throw on the unreadable save.
			Assert.DoesNotContain("Exception", play.Run("click Quit"));
			Assert.NotEqual(3, new FileInfo(Path.Combine(play.DataPath, "SavedGame.game")).Length);
		}
	}

	[Fact]
	public void Encyclopedia()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			// MageButton swaps the warrior entry for the mage entry, and EncyclopediaBackButton
			// closes the whole screen.
			string output = play.Run(Intro + "click EncyclopediaGUI;list WarriorEntry;click MageButton;list WarriorEntry;list MageEntry;click EncyclopediaBackButton;list Encyclopedia;quit");
			Assert.Contains("GUICamera(Clone)/Encyclopedia/WarriorEntry", Reply(output, "list WarriorEntry"));
			Assert.Equal("", Reply(output, "list WarriorEntry", 1));
			Assert.Contains("Encyclopedia/MageEntry", Reply(output, "list MageEntry"));
			Assert.Equal("", Reply(output, "list Encyclopedia"));
		}
	}

	[Fact]
	public void OptionsAndPause()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			string output = play.Run(Intro + "click Options;show;list OptionsScreen;click English;click OptionsScreen/Back;show;list OptionsScreen;click Credits;show;click CreditsScreen/Back;"
				+ "key Escape;show;key Escape;show;key Escape;click PauseMenuPopUp/Back;list PauseMenuPopUp;click MuteSound;show;"
				+ "click Options;click Intro;click OptionsScreen/Back;click UpgradeManager(Clone);click MAGE 1;show;click UpgradeBackButton;"
				+ "click Tutorial;wait 1;show;click LoadingTips;wait 1;show");
			// Shows 0 to 4: options open, options closed, credits, paused by Escape, resumed by a
			// second Escape; only closing and resuming run time at 1.
			string[] timeScales = { "0", "1", "0", "0", "1" };
			for (int i = 0; i < timeScales.Length; i++) Assert.Contains("timeScale: " + timeScales[i] + "\n", Reply(output, "show", i));
			Assert.Contains("GUICamera(Clone)/OptionsScreen", Reply(output, "list OptionsScreen"));
			Assert.Equal("", Reply(output, "list OptionsScreen", 1));
			Assert.Equal("", Reply(output, "list PauseMenuPopUp"));
			Assert.Contains("audio listener muted", Reply(output, "show", 5));
			// The movie plays twice: at start and from the Intro button in Options.
			Assert.Equal(2, output.Split("Movie plays:").Length - 1);
			// Choosing English turned the upgrade text English and stored Language=1.
			Assert.Contains("Description: Upgrade 1 for mage towers", Reply(output, "show", 6));
			Assert.Contains("LoadingTips/TapText: Tap to continue!", Reply(output, "show", 7));
			Assert.Contains("scene: Tutorial", Reply(output, "show", 8));
			Assert.Equal("1", play.Pref("Language"));
			Assert.Equal("1", play.Pref("IsMuted"));
			// With the save deleted, Quit prints Application.Quit and writes a new SavedGame.game.
			File.Delete(Path.Combine(play.DataPath, "SavedGame.game"));
			Assert.Contains("Application.Quit", play.Run("click Quit;show"));
			Assert.True(File.Exists(Path.Combine(play.DataPath, "SavedGame.game")));
		}
	}

	[Fact]
	public void Social()
	{
		// The Facebook stand-in starts signed in as FACEBOOK_USER_ID; Social is the only test that touches it.
		Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", "7");
		try
		{
			using (Play play = new Play("IsTutorialSeen=1"))
			{
				Invite invite = null;
				string shown = "";
				// A control counts as shown only when its renderer and its collider are both
				// enabled.
				Func<string, bool> on = n => GameObject.Find(n).renderer.enabled && GameObject.Find(n).collider.enabled;
				// After the intro, the Invite component gets the ids to exclude; before the second
				// invite it gets a max that is no number; after Logout, the three controls' state
				// is recorded.
				string output = play.InProcess(Intro,
					(Action)(() => { invite = Find<Invite>(); invite.FriendSelectorExcludeIds = "12,34"; }), "click Invite",
					(Action)(() => invite.FriendSelectorMax = "ten"), "click Invite;click Logout",
					(Action)(() => shown = on("Logout") + " " + on("FacebookLogin") + " " + on("Invite")), "click Invite");
				// Both excluded ids are counted and no max applies; with max "ten" the invite
				// still sends an app request.
				Assert.Contains("exclude=2 (12,34); max=none", Reply(output, "click Invite"));
				Assert.Contains("FB.AppRequest: message=", Reply(output, "click Invite", 1));
				Assert.Contains("FB: logged out", Reply(output, "click Logout"));
				// After logout only the login control is shown, and Invite prints no FB. line.
				Assert.Equal("False True False", shown);
				Assert.DoesNotContain("FB.", Reply(output, "click Invite", 2));
				Assert.False(FB.IsLoggedIn);
			}
		}
		finally { Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", null); }
	}

	[Fact]
	public void MenuAudio()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			// Before the intro there is no city music; after it, ambience and the first city's
			// music play, and clicking City1 plays a click.
			string output = play.Run("show;" + Intro + "show;click City1;show");
			Assert.DoesNotContain("music_city", Reply(output, "show"));
			Assert.Contains("audio MetaGameAudioManager(Clone): ambience", Reply(output, "show", 1));
			Assert.Contains("audio MetaGameAudioManager(Clone): music_city1", Reply(output, "show", 1));
			Assert.Contains("audio MetaGameAudioManager(Clone): click", Reply(output, "show", 2));
			// Back from a won first level: the bar counts up, and the second city's music plays.
			output = play.InProcess(Intro, (Action)(() =>
			{
				HighscoreManager h = Find<HighscoreManager>();
				h.UpdateLevelScore("Level 1", new LevelScore(Enumerators.Difficulty.NORMAL));
				h.AddCityExperience("Level 1", 150);
				Application.LoadLevel("Menu");
			}), "wait 1;show;wait 3.8;show");
			// One second in, the count sound and the second city's music play; 3.8 seconds later,
			// the done sound.
			Assert.Contains("audio MetaGameAudioManager(Clone): expcount", Reply(output, "show"));
			Assert.Contains("audio MetaGameAudioManager(Clone): music_city2", Reply(output, "show"));
			Assert.Contains("audio MetaGameAudioManager(Clone): expdone", Reply(output, "show", 1));
		}
	}
}
