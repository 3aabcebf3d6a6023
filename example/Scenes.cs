using UnityEngine;

/// <summary>
/// The scenes Unity's scene files would hold, each built from the real classes.
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("EcranStart", StartScene.Build);
		Host.RegisterScene("Menu Principal", MenuScene.Build);
		Host.RegisterScene("Creation_Patterns", GameScene.Build);
	}
}
