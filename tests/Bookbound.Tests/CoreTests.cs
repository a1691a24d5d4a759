/*
 * Boots the Intro scene under a French system language and checks that the three singletons share
 * one scene-control object, which carries on into the next scene.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class CoreTests : BookboundTest
{
	[Fact]
	public void BootCreatesTheSceneControlWithItsSingletons()
	{
		Application.systemLanguage = SystemLanguage.French;
		load("Intro");

		GameObject control = GameObject.Find("_SCENE_CONTROL");
		Assert.NotNull(control);
		Assert.Same(control, BBGameController.instance.gameObject);
		Assert.Same(control, BBConfigManager.instance.gameObject);
		Assert.Same(control, BBNotificationServer.instance.gameObject);
		Assert.Equal("fr", PlayerPrefs.GetString("au.com.privivel.language"));
		Assert.Empty(UnityHost.exceptions);

		// Loading another scene must leave one controller, not add a second copy.
		load("MainMenu");
		Assert.Single(Object.FindObjectsOfType(typeof(BBGameController)));
	}
}
