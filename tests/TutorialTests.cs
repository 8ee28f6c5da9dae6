// The jobs of the Tutorial scene, each played through the player as a user would. Playing it
// through runs in this process, to look at the slide textures the output cannot show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests start with empty prefs, so the intro ends in the Tutorial, and step through it with
/// Next, which clicks the continue button. PlayingItThrough comes from the map instead and hands
/// its script to InProcess as a Slides reader. The player reads that reader line by line, so the
/// recording runs in the same engine between two commands. Its texture names end in _en, with
/// Language=1 set in the prefs.
/// </summary>
[Collection("Engine in process")]
public class TutorialTests
{
	const string Intro = "click 0 -30;wait 10;";
	const string Next = "click ContinueButton(Clone);";

	/// <summary>Reads the commands; at each line "#" (a comment to the player) notes the texture of every slide shown.</summary>
	sealed class Slides : StringReader
	{
		/// <summary>
		/// Texture names in the order found: at each "#", all InfoSlides first, then all
		/// EnemySlides.
		/// </summary>
		public readonly List<string> Seen = new List<string>();
		/// <summary>
		/// Semicolons become line breaks, so each command is its own line.
		/// </summary>
		public Slides(string commands) : base(commands.Replace(";", "\n")) { }
		public override string ReadLine()
		{
			string line = base.ReadLine();
			// Textures are read before "#" is handed on, so the slide shown by the commands before
			// it is still up; the null at the script's end passes through and ends the run.
			if (line == "#")
				foreach (Type t in new[] { typeof(InfoSlide), typeof(EnemySlide) })
					foreach (Component slide in UnityEngine.Object.FindObjectsOfType(t)) Seen.Add(slide.renderer.material.mainTexture.name);
			return line;
		}
	}

	[Fact]
	public void ReachingIt()
	{
		using (Play play = new Play())
		{
			string first = play.Run(Intro + "show;list GeneralGamePlaySlide");
			// The first start pauses in the Tutorial with timeScale 0 and stores IsTutorialSeen=1.
			Assert.Contains("scene: Tutorial\ntimeScale: 0", first);
			Assert.Contains("TutorialManager(Clone)/GeneralGamePlaySlide at", first);
			Assert.Equal("1", play.Pref("IsTutorialSeen"));
			// The next start ends on the map, and the Tutorial button leads through the loading
			// tips into the Tutorial.
			string again = play.Run(Intro + "show;click Tutorial;wait 1;click LoadingTips;wait 1;show");
			Assert.Contains("scene: Menu", again.Split("> click Tutorial")[0]);
			Assert.Contains("scene: Tutorial", Play.After(again, "show"));
		}
	}

	[Fact]
	public void PlayingItThrough()
	{
		using (Play play = new Play("IsTutorialSeen=1;Language=1"))
		{
			Slides slides = new Slides(Intro + "click Tutorial;wait 1;click LoadingTips;wait 1;#;" + Next + "wait 1;#;"
				// The warrior category (not another), two warriors, a third merged, the next wave, the wave cleared.
				+ Next + "click MageIcon;wait 1;#;" + Next + "list IndicatorArrow(Clone);click WarriorIcon;click 7 2;click 8 2;wait 30;"
				+ "list IndicatorArrow(Clone);click 7 1;wait 3;list IndicatorArrow(Clone);click SpawnNextWave(Clone);wait 2;#;" + Next + "wait 15;#;"
				+ Next + "click MageIcon;click 5 3;click 5 4;click 4 4;wait 30;#;" + Next + "click StatusIcon;click 8 3;click 9 3;click 8 4;wait 5;#;"
				+ Next + "wait 30;#;" + Next + "wait 1;#;" + Next + "wait 1;#;" + Next + "wait 30;#;" + Next + "wait 1;#;" + Next + "wait 30;#;list charge3;"
				+ Next + "wait 30;#;" + Next + "show;click FastForward;wait 50;show;click BackToMap;wait 1;click LoadingBackground;wait 1;show");
			string output = play.InProcess(slides);
			// Fourteen slides, one per "#", in the order the script reaches them.
			Assert.Equal(new[] { "GeneralGamePlaySlide", "SplashTowerSlide", "FighterSlide", "SprinterSlide", "PiercingTowerSlide", "StatusTowerSlide",
				"TankSlide", "SellTowerSlide", "FreePlaySlide", "PauseButtonSlide", "ItemSlide1", "ItemSlide2", "AbilitySlide", "HighscoreSlide" }
				.Select(name => name + "_en"), slides.Seen);
			// Piece 0 is the output before the first list; pieces 1 to 3 give the arrow's place
			// before the warriors, after the 30-second wait, and after the warrior at 7 1.
			string[] arrows = output.Split("> list IndicatorArrow(Clone)\n");
			Assert.StartsWith("TutorialManager(Clone)/IndicatorArrow(Clone) at (104.5, 51.5, 3.1)", arrows[1]);
			Assert.StartsWith("TutorialManager(Clone)/IndicatorArrow(Clone) at (95.6, 50.4, 3.1)", arrows[2]);
			Assert.StartsWith("TutorialManager(Clone)/IndicatorArrow(Clone) at (94.5, 52.7, 3.1)", arrows[3]);
			Assert.Contains("HUD/TowerPowerUp/charge3 at", Play.After(output, "list charge3"));
			// The first show comes before FastForward; the second, 50 seconds later, has the
			// game-over popup at 8 waves.
			Assert.Contains("timeScale: 1", output.Split("> show")[1]);
			Assert.Contains("GameOverPopup/WavesSurvived: 8", output.Split("> show")[2]);
			Assert.Contains("scene: Menu", Play.After(output, "show"));
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void NewEnemies()
	{
		using (Play play = new Play())
		{
			string output = play.Run(Intro + Next + "wait 1;" + Next + "wait 3;show;list FighterSlide;wait 5;show;" + Next + "wait 5;show;list FighterSlide;list Fighter(Clone)");
			string[] shows = output.Split("> show");
			Assert.Contains("timeScale: 0", shows[1]);
			Assert.Contains("TutorialManager(Clone)/FighterSlide at", shows[1]);
			// The fighter slide holds time at 0 through both waits, 8 seconds in all; time runs
			// again only after Next.
			Assert.Contains("timeScale: 0", shows[2]);
			Assert.Contains("timeScale: 1", shows[3]);
			Assert.DoesNotContain(" at ", Play.After(output, "list FighterSlide").Split("> list Fighter(Clone)")[0]);
			// More than two pieces means at least two Fighters in the active pool.
			Assert.True(Play.After(output, "list Fighter(Clone)").Split("\nEnemyManager(Clone)/activePool/Fighter(Clone) at").Length > 2);
		}
	}

	[Fact]
	public void Skipping()
	{
		using (Play play = new Play())
		{
			string output = play.Run(Intro + Next + "wait 1;list SplashTowerSlide;click SkipButton(Clone);wait 2;show");
			Assert.Contains("TutorialManager(Clone)/SplashTowerSlide at", output);
			// Skipping from the second slide returns to the map with time running again.
			Assert.Contains("scene: Menu\ntimeScale: 1", Play.After(output, "show"));
		}
	}
}
