using UnityEngine;
using Xunit;

public class SmokeTests {
	[Fact]
	public void HarnessBuildsTrackAndLevel() {
		Harness.Track();
		TrainController t = Harness.Spawn(1, 3);
		Assert.NotNull(t);
		Harness.Level();
		Host.Run(5);
		Assert.NotNull(GameObject.Find("player"));
	}
}
