/*
 * Adds a LogoShake, runs one short frame, then two frames each rotationLength long, and checks
 * that the z angle reads -5, then 5, then -5 to three decimals.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LogoTests
{
	[Fact]
	public void SwingsFiveDegreesEachWayOverRotationLength()
	{
		GameObject logo = new GameObject();
		LogoShake shake = logo.AddComponent<LogoShake>();
		Engine.Frame(0.1f);
		Assert.Equal(-5, logo.transform.localEulerAngles.z, 3);
		Engine.Frame(shake.rotationLength);
		Assert.Equal(5, logo.transform.localEulerAngles.z, 3);
		Engine.Frame(shake.rotationLength);
		Assert.Equal(-5, logo.transform.localEulerAngles.z, 3);
	}
}
