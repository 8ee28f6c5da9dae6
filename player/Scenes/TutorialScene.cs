// The host's part: builds the scene "Tutorial" (see shared/SCENES.md): a level on an 11 x 7 map
// whose LevelInitializer also makes the TutorialManager, with the slides, buttons, arrow and
// colliders the manager copies and shows.
using System.Collections.Generic;
using UnityEngine;
using B = Build;
using E = Enumerators;

static class TutorialScene
{
	/// <summary>
	/// The order here is the order of infoSlides handed to the manager, and each name is both the
	/// template's object name and the stem of its two texture names.
	/// </summary>
	static readonly string[] Slides = { "GeneralGamePlaySlide", "SplashTowerSlide", "PiercingTowerSlide", "StatusTowerSlide", "SellTowerSlide",
		"FreePlaySlide", "PauseButtonSlide", "ItemSlide1", "ItemSlide2", "AbilitySlide", "HighscoreSlide" };
	/// <summary>
	/// Each type yields one enemy slide whose name comes from the type's name, so a type added here
	/// also adds textures looked up under that derived name.
	/// </summary>
	static readonly E.EnemyTypes[] Enemies = { E.EnemyTypes.FIGHTER, E.EnemyTypes.SPRINTER, E.EnemyTypes.TANK };

	static LevelScene.WaveSpec W(float spawnTime, params LevelScene.Group[] groups)
	{
		// Only spawnTime varies between waves. Every wave gets timeToNext 120 and nextButtonAt 30,
		// and its groups keep the order they were passed in.
		return new LevelScene.WaveSpec(groups) { spawnTime = spawnTime, timeToNext = 120f, nextButtonAt = 30f };
	}
	static LevelScene.Group G(E.EnemyTypes type, int count) { return new LevelScene.Group(type, count); }

	// Waves 1-3 meet the warriors, mages and status towers; the tutorial calls waves 2-7 itself.
	static readonly LevelScene.WaveSpec[] Waves =
	{
		W(24, G(E.EnemyTypes.FIGHTER, 12)), W(10, G(E.EnemyTypes.SPRINTER, 6)), W(10, G(E.EnemyTypes.FIGHTER, 6)),
		W(10, G(E.EnemyTypes.TANK, 3)), W(10, G(E.EnemyTypes.FIGHTER, 6)), W(10, G(E.EnemyTypes.SPRINTER, 6)),
		W(10, G(E.EnemyTypes.FIGHTER, 6), G(E.EnemyTypes.TANK, 2)), W(10, G(E.EnemyTypes.TANK, 4)),
	};

	public static void Build()
	{
		LevelInitializer initializer = LevelScene.BuildLevel("Tutorial", 0, 11, 7, Waves);
		Transform prefabs = B.Holder("TutorialPrefabs");
		// One anchor serves the interaction collider, both buttons and every slide. The skip
		// button lands at (97, 46, -4) and the continue button at (103, 46, -4).
		Vector3 front = new Vector3(100, 45, 0);

		GameObject placement = B.Go("PlacementCollider", prefabs);
		placement.AddComponent<BoxCollider>();
		GameObject interaction = B.Go("InteractionCollider", prefabs, null, front);
		interaction.AddComponent<BoxCollider>().size = new Vector3(30, 1, 20);
		GameObject arrow = B.Go("IndicatorArrow", prefabs);
		arrow.AddComponent<MeshRenderer>();
		// The arrow starts hidden, like the slide templates made below.
		arrow.SetActive(false);

		GameObject skip = B.Button("SkipButton", prefabs, front + new Vector3(-3, 1, -4));
		skip.AddComponent<TutorialSkipButton>();
		GameObject next = B.Button("ContinueButton", prefabs, front + new Vector3(3, 1, -4));
		next.AddComponent<TutorialContinueButton>();
		next.AddComponent<HighlightCell>();

		List<InfoSlide> infoSlides = new List<InfoSlide>();
		foreach (string name in Slides) infoSlides.Add(Slide<InfoSlide>(prefabs, name, front));
		List<EnemySlide> enemySlides = new List<EnemySlide>();
		foreach (E.EnemyTypes type in Enemies)
		{
			// Only the first letter stays upper case: SPRINTER gives "S" + "printer" + "Slide" =
			// "SprinterSlide", whose textures are then SprinterSlide_dk and SprinterSlide_en.
			EnemySlide slide = Slide<EnemySlide>(prefabs, type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLower() + "Slide", front);
			B.Set(slide, "enemyType", type);
			enemySlides.Add(slide);
		}

		// The manager is built last because its arguments name every piece made above. The two
		// buttons' components are fetched back with GetComponent, since only their GameObjects
		// were kept.
		TutorialManager manager = B.Add<TutorialManager>(B.Go("TutorialManager", prefabs),
			"placementCollider", placement, "interactionCollider", interaction, "indicatorArrow", arrow,
			"infoSlides", infoSlides, "enemySlides", enemySlides,
			"skipButton", skip.GetComponent<TutorialSkipButton>(), "continueButton", next.GetComponent<TutorialContinueButton>());
		// The initializer from the first step is linked to the manager only now, once the manager
		// exists.
		B.Set(initializer, "tutorialManager", manager);
	}

	/// <summary>An inactive slide template with its Danish and English textures.</summary>
	static T Slide<T>(Transform prefabs, string name, Vector3 at) where T : Component
	{
		GameObject go = B.Go(name, prefabs, null, at);
		go.AddComponent<MeshRenderer>();
		// The object is deactivated before the component of type T is added, so the template under
		// TutorialPrefabs stays hidden.
		go.SetActive(false);
		return B.Add<T>(go, "danishTexture", B.Tex(name + "_dk"), "englishTexture", B.Tex(name + "_en"));
	}
}
