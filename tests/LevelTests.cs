using System.Text.RegularExpressions;
using Xunit;

public class LevelTests
{
	// From a first start past the intro into Level 1 through the city panel and the loading tips.
	const string IntoLevel1 = "click 0 -30;wait 3;click City1;click StartButton;wait 1;click LoadingTips;wait 1;";
	const string MageOn = "click MageIcon;click MageTower1;click ";

	static string Run(string commands, string prefs = "IsTutorialSeen=1")
	{
		using (Play play = new Play(prefs)) return play.Run(commands);
	}

	static int Count(string text, string pattern) { return Regex.Matches(text, Regex.Escape(pattern)).Count; }

	[Fact]
	public void StartALevelFromTheMap()
	{
		string output = Run("click 0 -30;wait 3;click City3;list DisplayCityInfo;click City1;list DisplayCityInfo;click StartButton;wait 1;show;click LoadingTips;wait 1;show");
		Assert.DoesNotContain("DisplayCityInfo at", output.Split("> click City1")[0]);
		Assert.Contains("GUICamera(Clone)/DisplayCityInfo at", Play.After(output, "list DisplayCityInfo"));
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
}
