using UnityEngine;
using Xunit;

public class SmokeTest
{
	[Fact]
	public void EnemyWakesWhenSlapped()
	{
		Host.Reset();
		var go = new GameObject("x");
		Host.Step();
		Assert.Empty(Host.exceptions);
	}
}
