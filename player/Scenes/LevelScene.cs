// The host's part: builds the scenes "Level 1" to "Level 5" (see shared/SCENES.md).
using UnityEngine;

static class LevelScene
{
	public static void Build(int level)
	{
		GameObject cam = global::Build.Go("Main Camera", null, "MainCamera", new Vector3(0, 50, 0));
		cam.AddComponent<Camera>();
	}
}
