using UnityEngine;
using Xunit;

public class ParkTests : GameTest
{
	[Fact]
	public void ParkLoadsWithoutErrors()
	{
		Park park = LoadPark();
		Host.Run(1);
		Assert.Empty(Host.exceptions);
		Assert.Equal("SCORE: 0 x ", park.gui.scoreText.text);
	}
}
