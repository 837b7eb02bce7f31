/*
 * Clicks an ExButton that sits on a UISprite and counts its onClick runs. A click fires only while
 * the button is enabled. Gray mode changes only the sprite's tint and never blocks a click.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ExButtonTests
{
	public ExButtonTests()
	{
		string strDir = Path.Combine(Path.GetTempPath(), "game-tests-exbutton");
		EngineRuntime.Init(strDir, strDir);
	}

	[Fact]
	public void ClickRunsOnClickOnlyWhileEnabledAndGrayOnlyTints()
	{
		GameObject go = new GameObject("BtnGetAward");
		UISprite sprite = go.AddComponent<UISprite>();
		ExButton button = go.AddComponent<ExButton>();
		int nClicks = 0;
		button.onClick.Add(new EventDelegate(() => ++nClicks));

		// The first color shows when gray mode is off and the second when it is on, as the asserts
		// below read them.
		button.SetGrayColor(Color.white, Color.black);
		button.isGrayModel = true;
		UICamera.Click(go);
		Assert.Equal(1, nClicks);
		Assert.Equal(Color.black, sprite.color);

		button.isEnabled = false;
		UICamera.Click(go);
		Assert.Equal(1, nClicks);

		button.isGrayModel = false;
		Assert.Equal(Color.white, sprite.color);
	}
}
