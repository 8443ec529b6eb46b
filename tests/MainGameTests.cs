using UnityEngine;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainGameTests {
	[Fact]
	public void FormatTimeSplitsMinutesSecondsAndHundredths() {
		MainGame game = new GameObject("MAIN").AddComponent<MainGame>();
		Assert.Equal("0'00''00", game.formatTime(0, false));
		Assert.Equal("1'15''25", game.formatTime(75.25f, false));
		Time.deltaTime = 0.5f;
		Assert.Equal("1'15''75", game.formatTime(75.25f, true));
	}
}
