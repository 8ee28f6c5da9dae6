// The host's part: builds the scene "Tutorial" (see shared/SCENES.md).
using UnityEngine;

static class TutorialScene
{
	public static void Build()
	{
		GameObject cam = global::Build.Go("Main Camera", null, "MainCamera", new Vector3(0, 50, 0));
		cam.AddComponent<Camera>();
	}
}
