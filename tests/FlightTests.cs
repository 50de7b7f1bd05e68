/*
 * Plays whole tracks through the Play helpers and checks what the player sees and what the game
 * state holds. Each test writes its own prefs file with Start, flies into a star's track with Fly,
 * then drives frames with "wait" and "hold" commands or with Until. Star entries such as
 * "Star3\t2" unlock a track before it is played. Tests share the static scene and game objects, so
 * Play turns off parallel runs.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class FlightTests
{
    [Fact]
    public void ATrackBecomesItsObjectsAndThePointerThrustsTheShip()
    {
        // A culture whose decimal separator is a comma is active while the track loads, so Start
        // and Fly run under it. Positions such as the dock at x 15 then show whether the values
        // were read correctly.
        CultureInfo device = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        device.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = device;
        Start();
        Fly("Star1");
        // The invariant culture comes back before any assertion runs.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Transform objects = GameObject.Find("Objects").transform;
        Assert.Equal(new Vector3(15, -3, 0), objects.Find("Dock").position);
        // The walls are prefab instances, so each one is named with Unity's "(Clone)" suffix.
        Assert.Equal(12, objects.GetComponentsInChildren<Collider>().Count(o => o.name == "Wall_H(Clone)"));
        Assert.True(Active("BackGrounds/Nebula") && !Active("BackGrounds/Galaxy"));
        Assert.Equal(50.5f, GameObject.Find("BackGrounds/Nebula").transform.position.z);
        Assert.Equal(10f, Game.max_fuel);
        Assert.Equal(new Vector3(3, -3, 0), Ship.position);
        Assert.True(Active("Ship/p_tap here"));
        Assert.Equal(-18f, Camera.main.transform.position.z, 2);

        Run("hold 0 320 50");
        Assert.False(Active("Ship/p_tap here"));
        Assert.True(Ship.rigidbody.velocity.x > 7 && Ship.rigidbody.velocity.y == 0);
        Assert.True(Get<ParticleSystem>("Ship/ship_01/p_thrust_07").isPlaying);
        Assert.Equal(5f, Game.fuel, 3);
        Assert.Equal("0:01", MenuManager.Instance.elapsedTime_label.text);
        Run("wait 11");
        Assert.False(Get<ParticleSystem>("Ship/ship_01/p_thrust_07").isPlaying);
        Run("wait 40");
        Assert.Equal(new Vector3(Ship.position.x, Ship.position.y, -20), Camera.main.transform.position);
    }

    [Fact]
    public void TheSunBurnsTheHullWithoutTheDamageSoundUntilItBreaks()
    {
        Start("Star3\t2");
        Fly("Star3");
        Run("wait 100");
        // The hull starts at 5 and loses sunStrength every frame: Fly's last "wait 1" plus "wait
        // 100" make 101 frames.
        Assert.Equal(5f - 101 * References.sunStrength, Game.hull, 3);
        Assert.True(Get<ParticleSystem>("Ship/p_damage").isPlaying);
        Assert.False(Get<AudioSource>("Ship/p_damage").isPlaying);

        // Until fails the test if the explosion state doesn't arrive within its default 3000
        // frames.
        Until(() => main.controlState == main.controlStates.Explosion);
        Assert.False(Active("Ship/ship_01"));
        Assert.True(Get<ParticleSystem>("Ship/p_explosion").isPlaying);
        Assert.Equal("explosion_01", Get<AudioSource>("SoundManager").clip.name);
        // The game-over page opens about 100 frames after the explosion. The range allows one
        // frame either way.
        Assert.InRange(Until(() => Active("GameOverPage")), 99, 101);
        Assert.True(Active("GameOverPage/GameOverTitle") && !Active("GameOverPage/NextButton"));
    }

    [Fact]
    public void StardustPushesAndABlackHolePulls()
    {
        Start("Star4\t2");
        Fly("Star4");
        Run("hold 0 320 10");
        float coasting = Ship.rigidbody.velocity.x;
        Until(() => Ship.position.x > 10);
        float pushed = Ship.rigidbody.velocity.x;
        // The gain in x velocity past x 10 is what shows the stardust push.
        Assert.True(pushed > coasting + 0.5f);
        Until(() => Ship.position.x > 20);
        // A second, larger gain past x 20 shows the pull.
        Assert.True(Ship.rigidbody.velocity.x > pushed + 1);
    }

    [Fact]
    public void AnAsteroidFliesShowsItsAlertShakesTheCameraAndHits()
    {
        Start("Star5\t2");
        Fly("Star5");
        Transform asteroid = GameObject.Find("Objects/Asteroid").transform, alert = GameObject.Find("Objects/AsteroidAlert(Clone)").transform;
        // The alert waits at (100, 100, 100) until the asteroid comes near.
        Assert.Equal(new Vector3(100, 100, 100), alert.position);
        Run("wait 30");
        // The asteroid starts at x 60 and moves asteroidSpeed per frame for 31 frames: Fly's 1
        // plus 30.
        Assert.Equal(60 - 31 * References.asteroidSpeed, asteroid.position.x, 2);
        Assert.Equal(new Vector3(Camera.main.transform.position.x + 7.2f, 0, -1), alert.position);

        Run("wait 100");
        // Once the camera shakes, its x no longer equals the ship's x.
        Assert.NotEqual(Ship.position.x, Camera.main.transform.position.x);
        Run("hold 0 320 20");
        float speed = Ship.rigidbody.velocity.magnitude;
        Until(() => Game.hull < 5);
        // The hit takes the ship's speed just before impact off the hull of 5.
        Assert.Equal(5 - speed, Game.hull, 3);
        // The test passes only if the asteroid later moves back past x 59 within Until's frame
        // limit.
        Until(() => asteroid.position.x > 59);
    }

    [Fact]
    public void PickupsRefuelRepairShieldAndCountAstronauts()
    {
        Start("Star2\t2");
        Fly("Star2");
        Run("hold 0 320 30");
        float speed = Ship.rigidbody.velocity.x;
        Until(() => Ship.position.x > 8);
        // Hitting the trash costs the hull as much as the ship's speed, as the asteroid does.
        Assert.Equal(5 - speed, Game.hull, 3);
        Assert.True(Get<AudioSource>("Ship/p_damage").isPlaying);
        Assert.True(Active("Objects/TrashOut"));
        Until(() => main.controlState == main.controlStates.Docking);
        Assert.Equal(5f, Game.hull);
        // The shield pickup sets the shield to the hull value from before the repair.
        Assert.Equal(5 - speed, Game.shield, 3);
        Assert.True(Active("Ship/p_shield"));
        Assert.Equal(1, main.astronautCount);
        Assert.Equal(Game.max_fuel, Game.fuel);
        Assert.False(Active("Objects/Fuel") || Active("Objects/Repair") || Active("Objects/Astronaut"));
        Assert.True(GameObject.Find("Objects/ShieldOut").transform.position.z > 0);
    }

    [Fact]
    public void RunningOutOfFuelLosesTwoSecondsLater()
    {
        Start();
        Fly("Star1");
        Run("hold 480 640 100");
        // A 100-count hold drains past zero, because 50 counts used half of the 10 fuel.
        Assert.True(Game.fuel < 0);
        // About 100 frames pass between running dry and the game-over page, which is the "two
        // seconds" of the test name.
        Assert.InRange(Until(() => Active("GameOverPage")), 99, 101);
        Assert.True(Active("GameOverPage/GameOverTitle"));
        Assert.False(Active("HUD"));
    }
}
