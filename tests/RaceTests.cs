/*
 * Drives the race. Race resets static flags, builds the horse menu and selects, and that click's
 * frame lets Play build the player, runner, track and coin. Tests then send clicks, triggers and
 * waits of 60 frames a second; a trigger (hit:TAG) sends a new collider tagged TAG to both horses'
 * OnTriggerEnter. They then read velocities, clips, sounds, shown objects and GlobalData.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static (GlobalData, Time, the scene, movesphere's static fields): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RaceTests
{
    /// <summary>The race as a player reaches it: the horse menu's select, with sound on and no boost left over.</summary>
    static Play Race()
    {
        GlobalData.isSound = true;
        GlobalData.fillArea = true;
        // movesphere's static flags outlive a Play, since LoadLevel clears only objects and
        // coroutines.
        movesphere.NormalSpeed = true;
        movesphere.Incrspeed = false;
        var play = new Play("horses");
        play.Do("OnSelect");
        return play;
    }

    static Vector3 Velocity(Component horse) => horse.GetComponent<Rigidbody>().velocity;

    static bool Animating(Component horse, string clip) => horse.GetComponent<Animation>().IsPlaying(clip);

    static AudioSource[] Sounds(movesphere p) => new[] { p.HorseRun, p.BGSOUND, p.Booster, p.Getpoint, p.HitSound1 };

    [Fact]
    public void TrackKeepsATileAheadOfThePlayerNinetyApartNeverRepeatingAPrefab()
    {
        var play = Race();
        Assert.Equal(0, play.Tiles().Single().transform.position.z);
        for (int second = 0; second < 20; second++)
        {
            play.Do("wait:1");
            var tiles = play.Tiles();
            var first = tiles[0].transform.position.z;
            Assert.InRange(tiles.Length, 2, 3);
            // Tiles are expected in laid order, 90 apart from the first: z 0, 90 and 180 for
            // three.
            Assert.Equal(Enumerable.Range(0, tiles.Length).Select(i => first + 90f * i), tiles.Select(t => t.transform.position.z));
            // The last tile must lie at or ahead of the player, whose Rigidbody carries it forward
            // each frame.
            Assert.True(tiles.Last().transform.position.z >= play.player.transform.position.z);
            // Skip(1).Zip pairs each tile with the one before it, so neighbours must come from
            // different prefabs.
            Assert.All(tiles.Skip(1).Zip(tiles), pair => Assert.NotEqual(pair.First.name, pair.Second.name));
        }
    }

    [Fact]
    public void TrackWithOnePrefabAlwaysUsesIt()
    {
        var play = Race();
        play.track.tilePrefebs = play.track.tilePrefebs.Take(1).ToArray();
        play.Do("wait:4");
        // The first tile is skipped because it was laid from all three prefabs before the cut.
        Assert.All(play.Tiles().Skip(1), tile => Assert.Equal("Tile1(Clone)", tile.name));
    }

    [Fact]
    public void CoinTurnsAboutY()
    {
        var play = Race();
        // The race build's frame already turned the coin once. wait:0 still runs one frame, for -3
        // more.
        Assert.Equal(-3, play.coin.transform.eulerAngles.y, 3);
        play.Do("wait:0");
        Assert.Equal(-6, play.coin.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void RunnerGallopsAtThirtyAndJumpsOnAHit()
    {
        var play = Race();
        var log = new StringWriter();
        var error = Console.Error;
        // The stub's Debug.Log writes to standard error, so the runner's Speed=30 message is
        // caught here. The old writer is restored before the asserts.
        Console.SetError(log);
        // A sideways speed set from outside is expected to survive the hit, so x stays 5.
        play.runner.horizVel = 5;
        play.Do("hit:hit");
        Console.SetError(error);
        MenuTests.Near(new Vector3(5, 0, 30), Velocity(play.runner));
        Assert.Contains("Speed=30", log.ToString());
        Assert.True(Animating(play.runner, "horse_jump"));
        // The runner is expected to be still jumping 1.4 s after the hit and galloping after 1.6
        // s.
        play.Do("wait:1.4");
        Assert.True(Animating(play.runner, "horse_jump"));
        play.Do("wait:0.2");
        Assert.True(Animating(play.runner, "horse_galloping"));
    }

    [Fact]
    public void PlayerWearsTheSelectedHorse()
    {
        var play = Race();
        var p = play.player;
        for (int horse = 1; horse <= 4; horse++)
        {
            // HorseSelect is read every frame, and horse n is expected to show mTruck n and NTruck
            // n.
            GlobalData.HorseSelect = horse;
            play.Do("wait:0");
            Assert.Equal("mTruck" + horse, p.currentRenderer1.material.name);
            Assert.Equal(new[] { "NTruck" + horse, "NTruck" + horse }, new[] { p.currentRenderer3.material.name, p.currentRenderer4.material.name });
        }
    }

    [Fact]
    public void PlayerKeepsItsLookForAHorseOutsideOneToFour()
    {
        var play = Race();
        // 0 and 5 fall outside 1..4 and leave horse 2's materials in place.
        foreach (var horse in new[] { 2, 0, 5 })
        {
            GlobalData.HorseSelect = horse;
            play.Do("wait:0");
            Assert.Equal("mTruck2", play.player.currentRenderer1.material.name);
            Assert.Equal("NTruck2", play.player.currentRenderer4.material.name);
        }
    }

    [Fact]
    public void PlayerStartsRunningAndSteersAndJumps()
    {
        // A Life of 2 left from earlier is expected to be reset to 0 when the race starts.
        GlobalData.Life = 2;
        var play = Race();
        var p = play.player;
        Assert.Equal(3, p.anim["Jockey_Run"].speed);
        Assert.Equal(0, GlobalData.Life);
        Assert.True(p.HorseRun.isPlaying && p.BGSOUND.isPlaying);
        play.Do("OnLeft");
        Assert.False(p.HorseRun.isPlaying);
        MenuTests.Near(new Vector3(-20, 0, 30), Velocity(p));
        play.Do("OnRight");
        MenuTests.Near(new Vector3(20, 0, 30), Velocity(p));
        play.Do("OnCenter");
        Assert.True(p.HorseRun.isPlaying);
        MenuTests.Near(new Vector3(0, 0, 30), Velocity(p));
        play.Do("OnJump");
        Assert.True(Animating(p, "horse_jump"));
        play.Do("wait:1.6");
        Assert.True(Animating(p, "horse_galloping"));
    }

    [Fact]
    public void ThreePowerUpsBoostForTenSeconds()
    {
        var play = Race();
        var p = play.player;
        play.Do("hit:Life");
        // Two Life pickups show two of the three power images and hide each pickup object.
        play.Do("hit:Life");
        Assert.Equal(2, p.PowerCount);
        Assert.True(p.PowerImg1.activeSelf && p.PowerImg2.activeSelf && !p.PowerImg3.activeSelf);
        Assert.All(Engine.objects.Where(o => o.tag == "Life"), pickup => Assert.False(pickup.activeSelf));
        play.Do("hit:Life");
        Assert.True(p.PowerImg3.activeSelf && p.Booster.isPlaying && p.Particals.activeSelf && p.ImgBoost2.activeSelf && p.ImgBoost3.activeSelf);
        Assert.True(GlobalData.LBoost);
        Assert.Equal(50, Velocity(p).z);
        // 10.1 s is 606 frames. By then the boost has ended, speed drops from 50 to 30 and the
        // images clear.
        play.Do("wait:10.1");
        Assert.Equal(30, Velocity(p).z);
        Assert.False(p.PowerImg1.activeSelf || p.PowerImg2.activeSelf || p.PowerImg3.activeSelf || GlobalData.LBoost);
        // A second boost still holds 9.8 s after its third pickup.
        foreach (var hit in new[] { "hit:Life", "hit:Life", "hit:Life", "wait:9.8" }) play.Do(hit);
        Assert.Equal(50, Velocity(p).z);
    }

    [Fact]
    public void HitsDuringABoostAreIgnoredAndCountAgainAfterIt()
    {
        var play = Race();
        // The collider hit lands during the boost and is expected to cost no life or sound.
        foreach (var hit in new[] { "hit:Life", "hit:Life", "hit:Life", "hit:Collider" }) play.Do(hit);
        Assert.Equal(0, GlobalData.Life);
        Assert.False(play.player.HitSound1.isPlaying);
        play.Do("wait:10.1");
        play.Do("hit:Collider");
        Assert.Equal(1, GlobalData.Life);
    }

    [Fact]
    public void ThirdHitEndsTheRun()
    {
        movesphere.LateAddR = false;
        GlobalData.LateAdd = false;
        var play = Race();
        // process is cleared so the assert shows that the first hit sets it.
        GlobalData.process = false;
        play.Do("hit:Collider");
        Assert.True(play.player.HitSound1.isPlaying && GlobalData.process);
        Assert.Equal(1, GlobalData.Life);
        play.Do("hit:Collider");
        play.Do("hit:Collider");
        Assert.True(play.player.LFCanvas.activeSelf);
        // A Time.timeScale of 0 makes later frames' deltaTime 0 in the stub.
        Assert.Equal(0, Time.timeScale);
        Assert.True(GlobalData.LateAdd);
        Assert.DoesNotContain(Sounds(play.player), s => s.isPlaying);
    }

    [Fact]
    public void ThirdHitWithoutFillAreaKeepsRacing()
    {
        var play = Race();
        // With fillArea off, three hits only count: Life reaches 3 and time runs on.
        GlobalData.fillArea = false;
        foreach (var hit in new[] { "hit:Collider", "hit:Collider", "hit:Collider" }) play.Do(hit);
        Assert.Equal(3, GlobalData.Life);
        Assert.False(play.player.LFCanvas.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LateAddIsAskedOncePerRunOfTheApplication()
    {
        // LateAddR is static. The first run's third hit sets it, so the second run leaves LateAdd
        // false.
        movesphere.LateAddR = false;
        foreach (var run in new[] { true, false })
        {
            GlobalData.LateAdd = false;
            var play = Race();
            foreach (var hit in new[] { "hit:Collider", "hit:Collider", "hit:Collider" }) play.Do(hit);
            Assert.Equal(run, GlobalData.LateAdd);
        }
    }

    [Fact]
    public void PointShowsItsEffectForASecond()
    {
        var play = Race();
        play.Do("hit:Point");
        Assert.True(play.player.PointPart.activeSelf && play.player.Getpoint.isPlaying);
        Assert.False(Engine.objects.Single(o => o.tag == "Point").activeSelf);
        // 60 frames later the point effect is expected to be hidden again.
        play.Do("wait:1");
        Assert.False(play.player.PointPart.activeSelf);
    }

    [Fact]
    public void SliderLanesSwapTheSteeringButtons()
    {
        var play = Race();
        var p = play.player;
        play.Do("OnLeft");
        play.Do("hit:slider1");
        // The slider lane is expected to stop the sideways movement begun by OnLeft.
        Assert.Equal(0, p.horizVel);
        Assert.True(!p.btnLeft.activeSelf && p.btnLeft1.activeSelf && p.btnRight.activeSelf);
        // btnLeft is now inactive, so Play.Click drops OnLeft and horizVel stays 0.
        play.Do("OnLeft");
        Assert.Equal(0, p.horizVel);
        play.Do("hit:slider2");
        Assert.True(p.btnLeft.activeSelf && !p.btnRight.activeSelf && p.btnRight1.activeSelf);
        // A Point pickup is expected to restore both plain buttons.
        play.Do("hit:Point");
        Assert.True(p.btnLeft.activeSelf && p.btnRight.activeSelf && !p.btnLeft1.activeSelf && !p.btnRight1.activeSelf);
    }

    [Fact]
    public void RaceSoundsStayOffWhileSoundIsOff()
    {
        var play = Race();
        // Sound is turned off after the race has begun with its sounds playing.
        GlobalData.isSound = false;
        play.Do("hit:Point");
        Assert.DoesNotContain(Sounds(play.player), s => s.isPlaying);
    }
}
