/*
 * Checks the menu fade-in, the any-key moves from menu to game and from credits to menu, and the
 * scrolling backgrounds, by the order of printed lines.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void StartFadesInTheMenuWithControlsOn()
	{
		Start();
		// The fade-in is not done by 0.3 s but is done by 0.8 s.
		Do("wait 0.3");
		Assert.DoesNotContain("fade: clear", Said());
		Do("wait 0.5");
		Assert.Equal(new[] { "scene Menu", "fade: clear" }, Said());
		Assert.True(Main.ControlsEnabled);
	}

	[Fact]
	public void AnyKeyInTheMenuFadesToTheGame()
	{
		Start();
		Do("wait 1", "press space", "wait 1");
		Assert.Equal(new[] { "scene Menu", "fade: clear", "fade: black", "scene Game" }, Said().GetRange(0, 4));
	}

	[Fact]
	public void AnyKeyInTheCreditsLoadsTheMenu()
	{
		Start(SceneType.Credits);
		Do("wait 1", "press e", "wait 1");
		Assert.Equal(new[] { "scene Credits", "fade: clear", "fade: black", "scene Menu" }, Said().GetRange(0, 4));
	}

	[Theory]
	[InlineData(SceneType.Menu)]
	[InlineData(SceneType.Credits)]
	public void BackgroundScrollsWithTime(SceneType scene)
	{
		Start(scene);
		Do("wait 1");
		// The background is a RawImage whose uvRect x shifts over time.
		float first = Object.FindObjectOfType<RawImage>().uvRect.x;
		Do("wait 1");
		Assert.NotEqual(first, Object.FindObjectOfType<RawImage>().uvRect.x);
	}
}
