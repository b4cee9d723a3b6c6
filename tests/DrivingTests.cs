using System;
using UnityEngine;
using Xunit;

/// <summary>Driving and digging, played in the host's level scenes by touches fed to Input as a
/// player's fingers give them.</summary>
public class DrivingTests
{
    static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
    static Transform Machine() { return GameObject.FindGameObjectWithTag("Player").transform; }
    static ExcavatorController Controller() { return Machine().GetComponent<ExcavatorController>(); }
    /// <summary>The progress the task board shows for the level's first task.</summary>
    static string Progress() { return ((GameObject)GameUI_TaskBoard.instance.m_arrTaskItem[0]).GetComponent<GameUI_TaskItem>().m_percent.GetComponent<UILabel>().text; }

    /// <summary>From the title into the level of the machine (as its mode button sets it), to play.</summary>
    static void Enter(EPlayerType type, int level)
    {
        Play.ToMain();
        GameConfig.nPlayerType = type;
        LevelTests.Enter(type, level);
    }

    /// <summary>A finger put on each lever's handle (finger 0 on the first), then moved up by dy
    /// pixels (down if negative); they hold there until lifted.</summary>
    internal static void Push(float dy, params HandDrag[] levers)
    {
        for (int step = 0; step < 2; step++)
        {
            for (int i = 0; i < levers.Length; i++)
                Input.SetTouch(i, new Vector2(levers[i].dragRect.center.x, Screen.height - levers[i].dragRect.center.y + step * dy));
            Engine.Step();
        }
    }

    internal static void Lift(int finger)
    {
        Input.EndTouch(finger);
        Play.Frames(20);
    }

    /// <summary>A finger moved right: 10 pixels to start the swipe, then 100.</summary>
    internal static void Swipe()
    {
        foreach (float x in new float[] { 600, 610, 710 })
        {
            Input.SetTouch(0, new Vector2(x, 400));
            Engine.Step();
        }
        Lift(0);
    }

    /// <summary>The HUD's mode button, to dig or to move.</summary>
    static void Mode() { Play.Click(GameUI_MainUI.instance.m_modeBtn); }

    [Fact]
    public void TrackLeversDriveAndTurnTheMachineWithTrackAnimationSoundAndDistance()
    {
        Enter(EPlayerType.Normal, 0);
        HandDrag[] tracks = GameObject.Find("Controllers/MoveController_Double").GetComponents<HandDrag>();
        var move = Machine().GetComponent<ExcavatorTrackMove>();
        float distance = GameSave.instance.mGameData.nMoveDistance;
        Push(160, tracks);
        Play.Frames(50);
        Assert.InRange(Machine().position.x, 5, 6);
        Assert.Equal(0, Machine().eulerAngles.y, 3);
        Assert.Equal(TrackGear.Forward, move.leftTrack.trackGear);
        Assert.Equal(TrackGear.Forward, move.rightTrack.trackGear);
        Assert.True(SoundController.Instance.CanPlayerExcavatorOnMove);
        Assert.Equal(distance + Machine().position.x, GameSave.instance.mGameData.nMoveDistance, 3);

        // The left track alone turns the machine to the right, at 15 degrees a second.
        Lift(1);
        float yaw = Machine().eulerAngles.y;
        Play.Frames(50);
        Assert.Equal(yaw + 15, Machine().eulerAngles.y, 3);
        Lift(0);
        Assert.False(SoundController.Instance.CanPlayerExcavatorOnMove);
        Assert.Equal(TrackGear.Null, move.leftTrack.trackGear);

        // A total of exactly 50000 reaches the last distance achievement.
        GameSave.instance.moveDistance = 49990;
        GameManager.Instance().ChangeDistance(10);
        Assert.Equal(1, PrestigeIsShow.instance.GetPrestigeIsShow((int)EPrestige.Move50000));
    }

    [Fact]
    public void ToDigTheSwingButtonsTurnTheCabAndTheArmLeversTurnTheirJointsWithinTheirLimits()
    {
        Enter(EPlayerType.Normal, 0);
        Mode();
        Assert.Null(GameObject.Find("Controllers/MoveController_Double"));
        var controller = Controller();
        RotateButton left = Find<RotateButton>("Controllers/LeftRotateButton");
        Input.SetTouch(0, new Vector2(left.DrawRect.center.x, Screen.height - left.DrawRect.center.y));
        Play.Frames(51);
        Lift(0);
        Assert.Equal(340, controller.Body_Null.localEulerAngles.y, 1);

        // Held up, the boom rises at 30 degrees a second to its 40, with its sound; held down, the
        // stick stops at its -40, kept as 320.
        Push(160, Find<HandDrag>("Controllers/Arms1Controller"));
        Play.Frames(24);
        Assert.Equal(15, controller.Axis1.localEulerAngles.z, 1);
        Assert.Equal(1, SoundController.Instance.HandUpDownVolume);
        Play.Frames(100);
        Assert.Equal(40, controller.Axis1.localEulerAngles.z, 1);
        Lift(0);
        Assert.Equal(0, SoundController.Instance.HandUpDownVolume);
        Push(-160, Find<HandDrag>("Controllers/Arms2Controller"));
        Play.Frames(150);
        Assert.Equal(320, controller.Axis2.localEulerAngles.z, 1);
        Lift(0);
    }

    [Fact]
    public void SwipeOrbitsAndPinchZoomsInPlayOnlyAndTheCameraButtonGoesIntoTheCab()
    {
        Enter(EPlayerType.Normal, 0);
        var camera = UnityEngine.Object.FindObjectOfType<FollowCamera>();
        // A swipe 100 pixels right turns the orbit 30 degrees.
        Swipe();
        Assert.Equal(30, camera.x);

        // Two fingers moved 100 pixels apart in a frame zoom in by 2 (deltaTime times the change).
        Input.SetTouch(0, new Vector2(500, 400));
        Input.SetTouch(1, new Vector2(700, 400));
        Engine.Step();
        Input.SetTouch(0, new Vector2(450, 400));
        Input.SetTouch(1, new Vector2(750, 400));
        Engine.Step();
        Lift(0);
        Lift(1);
        Assert.Equal(13, camera.distance, 3);

        // Paused, a swipe does nothing.
        Play.Click(GameUI_MainUI.instance.m_pause);
        Swipe();
        Assert.Equal(30, camera.x);
        Play.Click(GameUI_Pause.instance.m_pauseContinueBtn);

        // With a showcase path in the scene the camera flies along it to its end.
        Transform path = new GameObject("ShowScreenLoad").transform;
        new GameObject("0").transform.SetParent(path);
        new GameObject("1").transform.SetParent(path);
        path.GetChild(0).position = new Vector3(20, 5, 20);
        path.GetChild(1).position = new Vector3(-20, 5, 20);
        camera.showStartAnimation();
        Play.Until(() => camera.cameraMode != FollowCamera.CAMERAMODE.SHOWSCREEN, 200);
        Assert.InRange(Vector3.Distance(camera.transform.position, path.GetChild(1).position), 0, 1);

        // Turned low to the front, over the terrain, it keeps 0.35 above it; a wall 8 behind it on
        // its line of view brings it in front of the wall, still 0.35 above the ground.
        camera.x = -90;
        camera.y = 0;
        Play.Frames(150);
        Vector3 target = camera.CurrentTarget.position;
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.size = new Vector3(6, 6, 0.2f);
        wall.transform.rotation = camera.transform.rotation;
        wall.transform.position = target - camera.transform.forward * 8;
        Engine.Step();
        Assert.InRange(Vector3.Distance(camera.transform.position, target), 7, 8);
        Assert.Equal(0.35f, camera.transform.position.y, 2);

        // From there too the camera button takes it into the cab.
        Play.Click(GameUI_MainUI.instance.m_cameraSwitch);
        Play.Until(() => camera.cameraMode == FollowCamera.CAMERAMODE.Excavator_INNER, 300);
        Assert.Same(Machine().Find("axis0/car_body_NULL/driverroom/CarInCameraPos"), camera.transform.parent);
    }

    [Fact]
    public void TeethInTheTerrainDigItIntoTheBucketUpToItsLoadAndReportTheSoilDug()
    {
        Enter(EPlayerType.Normal, 1);
        Mode();
        Transform teeth = UnityEngine.Object.FindObjectOfType<ToothTrigger>().transform;
        TerrainData ground = UnityEngine.Object.FindObjectOfType<Terrain>().terrainData;
        var load = UnityEngine.Object.FindObjectOfType<terrainData>();
        // The boom lowered: the teeth reach the ground at about -14.5 degrees.
        Push(-160, Find<HandDrag>("Controllers/Arms1Controller"));
        Play.Until(() => ToothTrigger.isTrigger, 100);
        Play.Frames(10);
        Assert.Equal(125, load.soilAmount);
        // A sample stands for 1/8 m by 1/8 m of ground, 16 m high: 250 litres.
        float dug = 0;
        foreach (float h in ground.GetHeights(0, 0, 257, 257)) dug += (0.5f - h) * 250;
        Assert.Equal(125, dug, 1);
        Assert.True(teeth.position.y < 0);
        Assert.Equal(0.125f, GameSave.instance.waTuAmount, 4);
        Assert.Equal("(25%)", Progress());

        // The machine stays while its teeth are in the ground.
        Lift(0);
        Mode();
        Push(160, GameObject.Find("Controllers/MoveController_Double").GetComponents<HandDrag>());
        Play.Frames(20);
        Assert.Equal(Vector3.zero, Machine().position);
        Lift(0);
        Lift(1);
        // Dug past the target, the row shows the task done.
        GameManager.Instance().DigSoil(400);
        Play.Frames(1);
        Assert.Equal("(100%)", Progress());
    }

    static terrainData Load() { return UnityEngine.Object.FindObjectOfType<terrainData>(); }

    [Fact]
    public void DiggingBetweenTheTwoPoolsDownToTheHiddenWaterShowsItPassesLevel9AndOpensLevel10()
    {
        Enter(EPlayerType.Normal, 8);
        Mode();
        ParticleEmitter water = UnityEngine.Object.FindObjectOfType<WaterFountain>().GetComponent<ParticleEmitter>();
        Hold("Arms1Controller", -160, () => water.emit);
        Assert.Equal(125, Load().soilAmount);
        Assert.Equal(GameSave.ELevelState.Pass, GameSave.instance.GetLevelState(EPlayerType.Normal, 8));
        Assert.Equal(GameSave.ELevelState.Unlock, GameSave.instance.GetLevelState(EPlayerType.Normal, 9));
        Play.Until(() => GameUI_Finish.instance.m_finishMgr.activeSelf, 400);
    }

    /// <summary>A finger on the lever, moved by dy, until the condition holds; then lifted.</summary>
    static void Hold(string lever, float dy, Func<bool> until)
    {
        Push(dy, Find<HandDrag>("Controllers/" + lever));
        Play.Until(until, 500);
        Lift(0);
    }

    /// <summary>A finger on the swing button until the cab faces this way (degrees).</summary>
    static void Swing(string button, float yaw)
    {
        RotateButton b = Find<RotateButton>("Controllers/" + button);
        Input.SetTouch(0, new Vector2(b.DrawRect.center.x, Screen.height - b.DrawRect.center.y));
        Play.Until(() => Mathf.Abs(Mathf.DeltaAngle(Controller().Body_Null.localEulerAngles.y, yaw)) < 0.3f, 300);
        Lift(0);
    }

    /// <summary>Digs a bucketful ahead, curls the bucket in and raises the boom; swings the cab a
    /// quarter turn that way and tips the bucket out there.</summary>
    static void Carry(string button, float yaw)
    {
        Hold("Arms1Controller", -160, () => Load().soilAmount >= 125);
        Hold("Arms3Controller", -160, () => Mathf.DeltaAngle(0, Controller().Axis3.localEulerAngles.z) < -30);
        Hold("Arms1Controller", 160, () => Controller().Axis1.localEulerAngles.z == 40);
        Assert.Equal(125, Load().soilAmount);
        Swing(button, yaw);
        Hold("Arms3Controller", 160, () => Load().soilAmount == 0);
    }

    [Fact]
    public void RaisingTheFullBucketPoursItOnTheTerrainAndFourBucketsPassTheDigLevel()
    {
        Enter(EPlayerType.Normal, 1);
        Mode();
        TerrainData ground = UnityEngine.Object.FindObjectOfType<Terrain>().terrainData;
        Transform bucket = UnityEngine.Object.FindObjectOfType<DirectionDetection>().transform;
        for (int i = 0; i < 3; i++)
        {
            Hold("Arms1Controller", -160, () => Load().soilAmount >= 125);
            // Past 35 degrees of tilt the bucket pours, onto the ground under it.
            Hold("Arms1Controller", 160, () => Load().soilAmount == 0);
            Assert.InRange(Controller().Axis1.localEulerAngles.z, 35, 40);
            Vector3 under = (bucket.position - new Vector3(3, 0, -16)) * 8;
            Assert.True(ground.GetHeights(Mathf.RoundToInt(under.x), Mathf.RoundToInt(under.z), 1, 1)[0, 0] > 0.5f);
        }
        Hold("Arms1Controller", -160, () => GameSave.instance.GetLevelState(EPlayerType.Normal, 1) == GameSave.ELevelState.Pass);
        Assert.Equal(0.5f, GameSave.instance.waTuAmount, 3);
    }

    [Fact]
    public void SoilTippedOnTheHeapGrowsItAndCountsForTheDigAndPutLevel()
    {
        Enter(EPlayerType.Mini, 5);
        Mode();
        var heap = UnityEngine.Object.FindObjectOfType<SoilHeapUp>();
        Carry("LeftRotateButton", 270);
        // The last drop overshoots the load a little, as DirectionDetection pours.
        Assert.InRange(heap.Dimension, 625, 630);
        Assert.Equal(Mathf.Pow(heap.Dimension / 500, 1 / 3f), heap.transform.localScale.x, 4);
        Assert.Equal("(50%)", Progress());
        Swing("RightRotateButton", 0);
        Carry("LeftRotateButton", 270);
        Play.Until(() => GameSave.instance.GetLevelState(EPlayerType.Mini, 5) == GameSave.ELevelState.Pass, 100);
        Assert.Equal("(100%)", Progress());
    }

    [Fact]
    public void BucketAndTruckShowTheirSoilFromEachStagesLowEdgeAndAMoundOnTheTerrainLayerTakesThePour()
    {
        Enter(EPlayerType.Normal, 4);
        Mode();
        var bucket = UnityEngine.Object.FindObjectOfType<DirectionDetection>();
        var truck = UnityEngine.Object.FindObjectOfType<AITrunkCarriage>();
        // 40 litres in the bucket, 20% and 70% of the truck's 500.
        Load().soilAmount = 40;
        Play.Frames(1);
        Assert.True(bucket.soilModeMiddle.gameObject.activeSelf);
        truck.AddSoil(100);
        Assert.True(truck.soil_2.gameObject.activeSelf);
        truck.AddSoil(250);
        Assert.True(truck.soil_3.gameObject.activeSelf);

        // A rock mound on the terrain's layer, with no soil of its own, where the raised bucket pours.
        var mound = new GameObject("Mound");
        mound.layer = LayerMask.NameToLayer("Terrain");
        mound.transform.position = new Vector3(6.5f, 0.5f, 0);
        mound.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        Hold("Arms1Controller", -160, () => Load().soilAmount >= 125);
        Hold("Arms1Controller", 160, () => Load().soilAmount == 0);
    }

    [Fact]
    public void FourBucketsTippedIntoTheTruckFillItAndPassTheLevel()
    {
        Enter(EPlayerType.Normal, 4);
        Mode();
        var truck = UnityEngine.Object.FindObjectOfType<AITrunkCarriage>();
        for (int i = 0; i < 4; i++)
        {
            Swing("LeftRotateButton", 0);
            Carry("RightRotateButton", 90);
        }
        Play.Until(() => GameSave.instance.GetLevelState(EPlayerType.Normal, 4) == GameSave.ELevelState.Pass, 100);
        Assert.True(truck.GetComponent<AICarController>().isBegin);
    }
}
