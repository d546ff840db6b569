/*
 * Plays the Game scene to check the boat's upgrades and the grounded drones. Items are spawned on
 * the man and taken by pressing S, and then the boat's sprite, its child objects, its Upgrades
 * list, its Rigidbody2D drag and the static Motor.gas are read back. The motor part presses W and
 * compares horizontal velocity and gas before and after the can runs dry. The drone part sails
 * until a level holds a DroneDown, waits for the drift to bring it within reach, grabs and pulls
 * it, and then waits for the explosion and the disk it leaves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The boat's upgrades and its motor, and the grounded drones.</summary>
public class BoatTests : Play
{
    /// <summary>
    /// Enumerating a Transform yields its direct children in hierarchy order, so this gives one
    /// level of names, and the Equal checks below also fix their order.
    /// </summary>
    static List<string> Children(Transform t) { return t.Cast<Transform>().Select(c => c.name).ToList(); }

    [Fact]
    public void EachItemReachedChangesTheBoatAndTheMotorPushesWhileThereIsGas()
    {
        StartGame();
        BoatController boat = GC.Boat.GetComponent<BoatController>();
        Rigidbody2D body = GC.Boat.GetComponent<Rigidbody2D>();
        // Six items are taken, but the expected Upgrades list below has seven entries, with 3
        // twice right after 1.
        foreach (int id in new[] { 1, 3, 2, 4, 5, 6 })
        {
            GameObject item = Object.Instantiate(GC.Items[id]);
            item.transform.position = GC.Man.transform.position;
            Run("press S", "wait 0.1");
            if (id == 1) Assert.Same(boat.sprites[1], boat.GetComponent<SpriteRenderer>().sprite);
            if (id == 3) Assert.Contains("Sail Side(Clone)", Children(boat.transform));
            if (id == 5) Run("hold D 1", "press S", "hold A 1");   // the motorboat he holds: carried off, let go
        }
        Assert.Equal(new[] { 1, 3, 3, 2, 4, 5, 6 }, boat.Upgrades);
        Assert.Equal(0, body.drag);
        Assert.Equal(new[] { "Pole_Attached(Clone)", "Radio_Boat(Clone)", "Motor(Clone)" }, Children(boat.transform));
        Assert.Equal(new[] { "Sail(Clone)" }, Children(boat.transform.Find("Pole_Attached(Clone)")));
        // Motor.gas is static and Play sets it to -1 before each test, so a value of 190 to 200
        // here can only come from fitting the motor.
        float full = Motor.gas;
        Assert.InRange(full, 190, 200);

        ParticleSystem smoke = boat.GetComponentInChildren<Motor>().PSGas;
        Run("wait 0.5", "press W", "wait 3");
        float pushed = body.velocity.x;
        Assert.True(smoke.isPlaying);
        Assert.True(Motor.gas < full - 2);
        Motor.gas = 1;   // the can nearly empty
        Run("wait 3");
        Assert.True(Motor.gas <= 0);
        Assert.False(boat.grounded);
        Assert.False(smoke.isPlaying);
        // Once gas is at or below zero the boat must have lost more than 0.5 of the horizontal
        // speed it had under power.
        Assert.True(body.velocity.x < pushed - 0.5f);
    }

    [Fact]
    public void AGroundedDroneHeldAndPulledBreaksExplodesAndLeavesADisk()
    {
        StartGame();
        SailTo(() => GC.LevelLayer.GetComponentInChildren<DroneDown>());
        DroneDown drone = GC.LevelLayer.GetComponentInChildren<DroneDown>();
        Transform man = GC.Man.transform;
        // Up to 400 waits of 0.1 s, 40 s in all, with no input, until the man is within 0.6 of the
        // drone in x.
        for (int n = 0; n < 400 && Mathf.Abs(man.position.x - drone.transform.position.x) > 0.6f; n++) Run("wait 0.1");
        float y = man.position.y;
        Run("press S", "wait 1");
        Assert.InRange(man.position.y, y - 0.05f, y + 0.05f);   // what he holds under him does not lift him
        Run("hold A 1");
        Assert.True(drone.grabbed);
        Run("hold A 1.5");
        Assert.False(drone.anchorConnection);
        Assert.False(drone.grabbed);
        Assert.True(Find<AudioSource>("Explosions").isPlaying);
        Assert.DoesNotContain("Floppy(Clone)", Children(GC.LevelLayer));
        Run("wait 5");
        // A destroyed Unity object compares equal to null, so this passes only once the drone has
        // been destroyed.
        Assert.False(drone);
        Assert.Contains("Floppy(Clone)", Children(GC.LevelLayer));
        Assert.NotNull(GameObject.Find("RobotExplosion(Clone)"));
        Assert.Empty(Engine.errors);
    }
}
