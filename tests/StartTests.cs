/*
 * Checks the first start in a child process: with IsTutorialSeen=1 the intro ends on the map with
 * five cities and a SunbeadsCount of 300, and with empty prefs it ends in the Tutorial.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void GameStartsAtTheMap()
	{
		using (Play play = new Play("IsTutorialSeen=1"))
		{
			string output = play.Run("show;list;click 0 -30;wait 10;show;list HUDMenu");
			Assert.Contains("Movie plays:", output);
			Assert.DoesNotContain("Exception", output);
			Assert.Contains("scene: Menu", output);
			Assert.Contains("SunbeadsCount: 300", output);
			// After takes the last echo of a bare "list", the unfiltered object list.
			string objects = Play.After(output, "list");
			for (int i = 1; i <= 5; i++) Assert.Contains("\nCity" + i + "\n", objects);
			string after = Play.After(output, "show");
			Assert.Contains("City1/CityLevel: Level 1", after);
			// Only City1 shows a level label.
			Assert.DoesNotContain("City2/CityLevel", after);
			Assert.Contains("audio MetaGameAudioManager(Clone): music_city1", after);
			Assert.Contains("HUDMenu at (100.0, 40.0, -7.0)", Play.After(output, "list HUDMenu"));
		}
	}

	[Fact]
	public void FirstStartEndsTheIntroInTheTutorial()
	{
		using (Play play = new Play())
		{
			string output = play.Run("click 0 -30;wait 10;show");
			Assert.Contains("scene: Tutorial", Play.After(output, "show"));
		}
	}
}
