using System.Linq;
using Xunit;
using UnityEngine;

/// <summary>
/// Puts the stand-in world back to a new start and drives the example's scenes by object name.
/// </summary>
static class World
{
	public static void Reset()
	{
		Host.Reset();
		Application.platform = RuntimePlatform.Android;
		CloudBuilderUnity.GameServer.Reset();
		SocialSignIn.SocialNetwork.Reset();
		TELVOVIO.Engine.StoreStandIn.Reset();
		Device.InstalledApps.Reset();
		Scenes.RegisterAll();
	}

	/// <summary>A new world on the start scene, run until the menu has loaded.</summary>
	public static void Start()
	{
		Reset();
		Host.LoadScene("EcranStart");
		Host.Run(1f);
	}

	/// <summary>The last object of that name in the screen listing (popups come last).</summary>
	public static GameObject Find(string name)
	{
		return ScreenListing.Entries().LastOrDefault(go => go.name == name);
	}

	public static void Click(string name, float seconds = 0.5f)
	{
		GameObject go = Find(name);
		Assert.True(go != null, "nothing named " + name + " on screen:\n" + ScreenListing.Render());
		Host.Click(go);
		Host.Run(seconds);
	}

	public static string Screen { get { return ScreenListing.Render(); } }
}
