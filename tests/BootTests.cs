/*
 * Boots the example once and checks that the screen never sleeps, which two lines print first, and
 * that the title scene loads last.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void WarmUpKeepsScreenAwakeInstallsDeployGateAndHandsOverToTitle()
	{
		Program.Boot();

		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(new[] { "log DeployGateSDK.Install", "scene SceneWarmUp" }, Lines.GetRange(0, 2));
		Assert.Equal("scene SceneTitle", Lines[Lines.Count - 1]);
	}
}
