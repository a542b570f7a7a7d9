/*
 * Tests two standalone scenes by keys, holds and clicks. One covers energy, magnets and lasers;
 * the other covers swats, the piranha splash and the level's own door, bread and camera calls,
 * some made directly on LevelElementsManager.
 */
using EduUtils.Visual;
using UnityEngine;
using Xunit;
using static Play;

public class StandaloneTests {
	[Fact]
	public void ThrowsSpendEnergyUntilAPickupAndMagnetsFillAndSpendSlots() {
		PlayerSession.Start("EnergyElementsManager");
		EnergyElementsManager m = One<EnergyElementsManager>();
		Run("key Space", "key Space", "key Space");
		// Three Space throws drain the energy to 0 and set stopFire.
		Assert.Equal(0, m.EnergyBar.precentage);
		Assert.True(m.Patrocle.stopFire);
		Run("hold RightArrow 1.4", "wait 0.6");
		// Walking right picks up energy to 50 and shows two magnets.
		Assert.Equal(50, m.EnergyBar.precentage);
		Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(m.Magnets, s => s.gameObject.activeSelf));
		Run("click Magnet Slot 1", "key Space");
		// Clicking slot 1 and throwing leaves one magnet and energy at 25.
		Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(m.Magnets, s => s.gameObject.activeSelf));
		Assert.Equal(25, m.EnergyBar.precentage);
	}

	[Fact]
	public void LasersCostLifeOncePerImmunityAndNoLifeStopsPatrocleAndTweens() {
		PlayerSession.Start("EnergyElementsManager");
		EnergyElementsManager m = One<EnergyElementsManager>();
		Run("hold LeftArrow 0.5");
		Assert.True(m.Patrocle.isImune);
		Run("hold RightArrow 0.3", "hold LeftArrow 0.3");
		// The second laser contact during immunity leaves the life bar at 50.
		Assert.Equal(50, m.LifeBar.precentage);
		Run("wait 1", "hold LeftArrow 1");
		float x = m.Patrocle.transform.position.x;
		Run("wait 1", "hold LeftArrow 0.5", "key Space");
		Assert.Equal(0, m.LifeBar.precentage);
		// With no life left, Patrocle doesn't move.
		Assert.Equal(x, m.Patrocle.transform.position.x);
		Assert.Equal(50, m.EnergyBar.precentage);
		Assert.NotNull(PlayerSession.Find("Magnet 3"));
		Assert.False(m.Magnets[0].gameObject.activeSelf);
	}

	static void WaitForFlyNear() {
		// Polls in 0.1 s steps with no bound until the fly is at x 4.5 or less.
		while (PlayerSession.Find("Fly").transform.position.x > 4.5f)
			PlayerSession.Execute("wait 0.1");
	}

	[Fact]
	public void SwatsKillTheFacedFlyAndTheNearBeeAndThePiranhaSplashesOnlyFalling() {
		PlayerSession.Start("TailorBodyController");
		Run("wait 0.8");
		Assert.Null(PlayerSession.Find("Splash(Clone)"));
		Run("wait 0.6");
		// The splash appears only after 0.8 s, at y -2.65 to three decimals.
		Assert.Equal(-2.65f, PlayerSession.Find("Splash(Clone)").transform.position.y, 3);
		Run("hold RightArrow 0.5", "key LeftArrow");
		WaitForFlyNear();
		Run("key Space", "wait 1");
		// Facing left, the swat misses the fly; facing right, it kills it.
		Assert.NotNull(PlayerSession.Find("Fly"));
		Run("key RightArrow");
		WaitForFlyNear();
		Run("key Space", "wait 1");
		Assert.Null(PlayerSession.Find("Fly"));
		Run("hold RightArrow 1.4", "key Space", "wait 1", "key Space", "wait 1");
		Assert.Null(PlayerSession.Find("Bee 1"));
		Assert.NotNull(PlayerSession.Find("Bee 2"));
	}

	[Fact]
	public void TheLevelCountsItsBreadsSetsTheCameraLimitAndOpensTheDoor() {
		PlayerSession.Start("TailorBodyController");
		LevelElementsManager level = One<LevelElementsManager>();
		level.GetIndex();
		Assert.Equal(3, level.breadsCount);
		// GetIndex sets 3 breads and a camera limit of 20.
		Assert.Equal(20, level.cam.maxX);
		level.OpenDoor(true);
		Assert.Equal(0u, level.CastleDoor.CurrentChildIndex);
		level.OpenDoor(false);
		Assert.Equal("Closed Door", level.CastleDoor.CurrentChild.name);
		Run("hold RightArrow 1");
		// After moving right for 1 s, the camera is at x 5 to one decimal.
		Assert.Equal(5, Camera.main.transform.position.x, 1);
	}
}
