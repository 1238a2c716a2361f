using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests : GameTest
{
    static BotController Bots { get { return Managers.Bots; } }

    static Vector3 Player { get { return Managers.Player.player.transform.position; } }

    static void Place(CarAI car, float x, float z, float yaw)
    {
        car.transform.position = Player + new Vector3(x, 0, z);
        car.transform.rotation = Quaternion.Euler(0, yaw, 0);
    }

    [Fact]
    public void J24_TrafficSpawnsFromThePoolAndReturnsFarStuckAndEatenCars()
    {
        StartLevel(1);
        int inits = 0, spawns = 0, eaten = 0;
        Bots.OnInit += c => inits++;
        Bots.OnSpawn += c => spawns++;
        Bots.OnEated += c => eaten++;

        EngineHost.RunSeconds(1);
        Assert.Single(Bots.GetSpawnedObjects());
        EngineHost.RunSeconds(3); // max_objects 3: the fourth tick spawns none
        List<CarAI> cars = Bots.GetSpawnedObjects();
        Assert.Equal(3, cars.Count);
        Assert.Equal(new[] { 3, 3 }, new[] { inits, spawns });

        // Beyond the destroy radius: returned and spawned again from the pool, unless dontDestroy.
        Place(cars[0], 0, 500, 0);
        Place(cars[1], 0, -500, 0);
        cars[1].dontDestroy = true;
        EngineHost.RunSeconds(1);
        Assert.True((cars[0].transform.position - Player).magnitude <= 80);
        Assert.Equal(Player + new Vector3(0, 0, -500), cars[1].transform.position);
        Assert.Equal(new[] { 3, 4 }, new[] { inits, spawns });

        // Two stopped cars face to face: one goes back to the pool (no respawn with max 2).
        Bots.max_objects = 2;
        Place(cars[0], 40, 0, 0);
        Place(cars[2], 40, 10, 180);
        EngineHost.RunSeconds(1);
        Assert.Equal(1, new[] { cars[0], cars[2] }.Count(c => c.gameObject.activeSelf));
        CarAI left = cars[0].gameObject.activeSelf ? cars[0] : cars[2];

        // Eaten or destroyed: returned once, however often the event comes.
        left.RaiseAttached();
        left.RaiseAttached();
        cars[1].RaiseDestroy();
        cars[1].RaiseDestroy();
        Assert.Equal(1, eaten);
        Assert.Empty(Bots.GetSpawnedObjects());
        Assert.False(left.gameObject.activeSelf || cars[1].gameObject.activeSelf);
    }

    [Fact]
    public void J24_SpawnPointsLieInTheRingOnTheAllowedFloorOrNowhere()
    {
        StartLevel(1);
        var points = new List<Vector3>();
        Bots.OnSpawn += c => points.Add(c.transform.position);
        Bots.max_objects = 30;
        EngineHost.RunSeconds(30);
        Assert.Equal(30, points.Count);
        foreach (Vector3 p in points)
        {
            Vector3 d = p - Player;
            Assert.InRange(new Vector2(d.x, d.z).magnitude, 30f, 80f);
            Assert.Equal(0f, p.y, 3); // the floor's top
        }
        // No floor in the mask: no spawn, "Err" after the tries run out.
        foreach (CarAI c in Bots.GetSpawnedObjects()) c.RaiseDestroy();
        Bots.layer_mask = 0;
        EngineHost.RunSeconds(1);
        Assert.Empty(Bots.GetSpawnedObjects());
        Assert.Contains("Err", Log);
    }
}
