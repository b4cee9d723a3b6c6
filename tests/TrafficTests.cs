using UnityEngine;
using Xunit;

/// <summary>The AI truck and the walking girl, in the host's level scenes as a player meets them. The
/// wheels and the girl's walk are not simulated: the tests move them and read what the scripts set.</summary>
public class TrafficTests
{
    static Transform Machine() { return LevelTests.Machine(); }
    static Vector3 At(string path) { return GameObject.Find(path).transform.position; }

    [Fact]
    public void TruckStandsUntilThePlayerComesNearThenSteersAtItsPointsWaitsAtAStopAndBrakesForWhatIsAhead()
    {
        Play.ToMain();
        LevelTests.Enter(EPlayerType.Normal, 5);
        Transform truck = GameObject.Find("Truck").transform;
        var engine = truck.GetComponent<AICarEngine>();
        Play.Frames(5);
        Assert.False(truck.GetComponent<AICarController>().isBegin);
        Assert.Equal(0, engine.wRL.motorTorque);
        Assert.Equal(1, engine.wRL.brakeTorque);

        // The player enters BeginAiCarTrigger: the truck drives, steering left at its first point.
        Machine().position = At("BeginAiCar");
        Play.Frames(2);
        Assert.Equal(300, engine.wRL.motorTorque);
        Assert.Equal(0, engine.wRL.brakeTorque);
        Assert.Equal(-0.51f, engine.SteerInput, 2);
        Assert.Equal(engine.SteerInput * 33, engine.wFL.steerAngle, 3);
        Assert.Equal(30, engine.maxSpeed);
        // Its cap is in km/h: at 8 m/s it still drives, at 9 m/s it coasts on a light brake.
        Rigidbody body = truck.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0, 0, 8);
        Play.Frames(1);
        Assert.Equal(300, engine.wRL.motorTorque);
        body.velocity = new Vector3(0, 0, 9);
        Play.Frames(1);
        Assert.Equal(0, engine.wRL.motorTorque);
        Assert.Equal(100, engine.wRL.brakeTorque);
        body.velocity = Vector3.zero;

        // The machine on the road ahead: the sensors see it and the truck brakes until it is gone.
        Machine().position = truck.position + new Vector3(0, 0, 12);
        Play.Frames(1);
        Assert.Equal(0, engine.wRL.motorTorque);
        Assert.Equal(1000, engine.wRL.brakeTorque);
        Machine().position = Vector3.zero;
        Play.Frames(1);
        Assert.Equal(300, engine.wRL.motorTorque);

        // At the stop: braked for its 2 s, steering right at the last point and at its speed.
        truck.position = At("AICar_WayPoints/0") - new Vector3(0, 0, 2);
        Play.Frames(2);
        Assert.Equal(1000, engine.wRL.brakeTorque);
        Assert.Equal(0.46f, engine.SteerInput, 2);
        Assert.Equal(10, engine.maxSpeed);
        Play.Frames(95);
        Assert.Equal(1000, engine.wRL.brakeTorque);
        // Then on, though the stop (Default layer) is still in its sensor cube.
        Play.Frames(5);
        Assert.Equal(300, engine.wRL.motorTorque);
        Assert.False(truck.GetComponentInChildren<AICubeSensor>().IsTriggeredSomeThing);

        // The machine in the cube brakes it; at the last point it stands.
        Machine().position = truck.position + new Vector3(0, 0, 6);
        Play.Frames(2);
        Assert.Equal(1000, engine.wRL.brakeTorque);
        truck.position = At("AICar_WayPoints/1");
        Machine().position = Vector3.zero;
        Play.Frames(2);
        Assert.Equal(0, engine.wRL.motorTorque);
        Assert.Equal(1, engine.wRL.brakeTorque);
    }

    [Fact]
    public void GirlWalksHerPointsAndKnockingHerHatOffCompletesTheTaskAtTheEndOfHerWinAnimation()
    {
        Play.ToMain();
        LevelTests.Enter(EPlayerType.Normal, 15);
        Transform girl = GameObject.Find("Girl").transform, hat = girl.Find("maozi");
        var animator = girl.GetComponent<Animator>();
        Play.Frames(1);
        Assert.Equal(1, animator.GetFloat("Speed"), 3);
        Assert.Equal(0, animator.GetFloat("Direction"), 3);
        // On her first point she heads for the second, to her right; past the last one she stands.
        girl.position = At("AI_WayPoints/0");
        Play.Frames(2);
        Assert.Equal(0.75f, animator.GetFloat("Direction"), 2);
        girl.position = At("AI_WayPoints/2");
        Play.Frames(2);
        Assert.Equal(0, animator.GetFloat("Speed"));

        // The bucket, swung left at the hat from 9 m beside her, knocks it off; it falls beside her:
        // 3 s on her win plays, and at its end (2 s) the task completes and the level passes.
        var controller = Object.FindObjectOfType<ExcavatorController>();
        Machine().position = girl.position - new Vector3(0, 0, 9);
        Play.Until(() => { controller.BodyRotate(-1); return hat.parent == null; }, 300);
        Assert.False(animator.GetBool("isDead"));
        hat.position = girl.position + new Vector3(1, 0.05f, 0);
        Play.Frames(155);
        Assert.True(animator.GetBool("isWin"));
        Play.Frames(95);
        Assert.NotEqual(GameSave.ELevelState.Pass, GameSave.instance.GetLevelState(EPlayerType.Normal, 15));
        Play.Frames(10);
        Assert.Equal(GameSave.ELevelState.Pass, GameSave.instance.GetLevelState(EPlayerType.Normal, 15));
        Play.Until(() => GameUI_Finish.instance.m_finishMgr.activeSelf, 300);
    }

    [Fact]
    public void AWalkerWithNoWaypointsStands()
    {
        Play.Boot();
        Engine.Reset();
        var walker = new GameObject("Walker");
        Animator animator = walker.AddComponent<Animator>();
        walker.AddComponent<AIPersonController>();
        var errors = new System.Collections.Generic.List<string>();
        Application.LogCallback record = (text, trace, type) => { if (type == LogType.Exception) errors.Add(text); };
        Application.logMessageReceived += record;
        try { Play.Frames(2); }
        finally { Application.logMessageReceived -= record; }
        Assert.Empty(errors);
        Assert.Equal(0, animator.GetFloat("Speed"));
    }

    [Fact]
    public void HittingTheGirlFailsTheLevelAfter3sAndHerFallenHatWinsNothing()
    {
        Play.ToMain();
        LevelTests.Enter(EPlayerType.Normal, 15);
        Transform girl = GameObject.Find("Girl").transform, hat = girl.Find("maozi");
        var animator = girl.GetComponent<Animator>();
        girl.position = Machine().position;
        Play.Frames(2);
        Assert.True(animator.GetBool("isDead"));
        Assert.Null(hat.parent);
        hat.position = new Vector3(5, 0.05f, 5);
        Play.Frames(140);
        Assert.False(GameUI_Fail.instance.m_failMgr.activeSelf);
        Play.Until(() => GameUI_Fail.instance.m_failMgr.activeSelf, 20);
        Assert.Equal(NGUI_EGameState.Fail, NGUI_GameState.m_gameState);
        Assert.False(animator.GetBool("isWin"));
    }

    [Fact]
    public void BucketInThePoolSplashesItsWaterAndStopsTheDripsOutOfItStartsThemAndTheBodyInItCrashes()
    {
        Play.ToMain();
        LevelTests.Enter(EPlayerType.Normal, 12);
        Transform pool = GameObject.Find("Pool").transform, touch = GameObject.Find("TouchWater").transform;
        ParticleSystem drips = Object.FindObjectOfType<DroppingWater>().GetComponent<ParticleSystem>();
        Vector3[] water = GameObject.FindGameObjectWithTag("DynamicWater").GetComponent<MeshFilter>().sharedMesh.vertices;
        var controller = Object.FindObjectOfType<ExcavatorController>();
        // The pool under the bucket, its water a metre below; the boom goes down into it.
        pool.position = touch.position - new Vector3(0, 2, 0);
        drips.Play();
        Play.Frames(2);
        Assert.DoesNotContain(water, v => v.y != 0);
        float boom = 0;
        Play.Until(() => { controller.SetArms1(boom -= 0.5f); return !drips.isPlaying; }, 40);
        Play.Frames(2);
        Assert.Contains(water, v => v.y < 0);
        Play.Until(() => { controller.SetArms1(boom += 0.5f); return drips.isPlaying; }, 40);
        // The machine's body in the water is a crash.
        pool.position = Machine().position;
        Play.Frames(2);
        Assert.Equal(NGUI_EGameState.Collider, NGUI_GameState.m_gameState);
        Assert.True(GameUI_Collider.instance.m_colliderMgr.activeSelf);
    }
}
