// The level scenes "level01".."level32" (Normal 1-16, Mini 17-32), "level00mini" and "level00big"
// (the trial runs): the level UI ("UI Root" with GameUI and its pages), "Main" (GameManager), the
// ground, the player's excavator with the child paths the scripts find, "FollowCamera", the
// on-screen "Controllers", the "Waypoint System", the checkpoints, and the objects the level's task
// needs. The excavator starts at the origin facing +X, the task's place is 30 ahead.
using IxdaRen.DynamicWaterSystem;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Per task key (type * 16 + level): T a target to drive to, C a truck to fill with a
    /// box or soil (standing beside the machine until it is full), D the same truck, which drives in
    /// when the player comes near, P a pool of floaters to clear, W a hidden water source under a
    /// pool that rises, F two pools either side of the dig with a hidden water source low in the
    /// ground between them, G the girl whose hat is to be knocked off, H a heap to put soil on, - none
    /// (the task is judged by other means).</summary>
    const string TaskObjects = "T-TTCDTTFTTTPWTG" + "TTTTTHTTTPTTWTTT";

    static readonly Vector3 Goal = new Vector3(30, 0, 0);

    static partial void AddLevelScenes()
    {
        // GameUI_Finish.Start finds "Controllers", which every screen sends to; WalkCircle.Start
        // takes the camera over from FollowCamera.Start.
        Engine.SetExecutionOrder(typeof(GameUI_Finish), -1);
        Engine.SetExecutionOrder(typeof(WalkCircle), 1);
        for (int key = 0; key < 32; key++)
        {
            string excavator = key < 16 ? "Excavator" : "Excavator_Small";
            char task = TaskObjects[key];
            Scene("level" + (key + 1).ToString("D2"), () => Level(excavator, task));
        }
        Scene("level00mini", () => Level("Excavator_Small", ' '));
        Scene("level00big", () => Level("Excavator_Big", ' '));
    }

    static void Level(string excavator, char task)
    {
        GameObject camera = Add("FollowCamera", typeof(Camera), typeof(FollowCamera), typeof(WalkCircle));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(-15, 8, 0);
        camera.transform.rotation = Quaternion.Euler(25, 90, 0);
        LevelUI();
        Add("Main", typeof(GameManager));
        Add("Ground", typeof(GroundSound));
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400), "Ground", false);
        Get<GroundSound>("Ground").GroundMusic = new[] { new AudioClip() };
        Controllers();
        Excavator(excavator);
        DigSite();

        Add("ResetPoints", typeof(ResetPointManager));
        for (int i = 0; i < 2; i++)
        {
            Add("ResetPoints/" + i, typeof(ResetPoint)).transform.position = Goal * (i / 2f);
            Box("ResetPoints/" + i, new Vector3(0, 1, 0), new Vector3(2, 2, 6), null, true);
        }

        Add("Waypoint System", typeof(WaypointSystem), typeof(WayPointSystemSetting), typeof(Waypoints));
        GameObject waypoint = Add("Waypoint System/Waypoint", typeof(Waypoint));
        waypoint.transform.position = Goal;
        Get<Waypoints>("Waypoint System").m_waypoints = new[] { waypoint };

        switch (task)
        {
            case 'T':
                Add("Target", typeof(TargetPosition)).transform.position = Goal;
                Box("Target", new Vector3(0, 1, 0), new Vector3(4, 2, 4), null, true);
                break;
            case 'C':
            case 'D':
                // Right of the machine, where the cab swings the bucket a quarter turn from the dig.
                Truck(task == 'C' ? new Vector3(0, 0, -7) : Goal - new Vector3(0, 0, 40));
                Add("Truck/Bed", typeof(AICarFillInBox)).transform.localPosition = new Vector3(0, 1.5f, 0);
                Box("Truck/Bed", Vector3.zero, new Vector3(3, 1, 2), null, true);
                Add("Box", typeof(Rigidbody)).transform.position = new Vector3(20, 0.5f, 6);
                Box("Box", Vector3.zero, Vector3.one, "TaskProps", false);
                TruckTakesSoil();
                if (task == 'C') break;
                Add("BeginAiCar", typeof(BeginAiCarTrigger)).transform.position = new Vector3(15, 0, 0);
                Box("BeginAiCar", new Vector3(0, 1, 0), new Vector3(2, 2, 20), null, true);
                Get<BeginAiCarTrigger>("BeginAiCar").aiCarController = Get<AICarController>("Truck");
                break;
            case 'G':
                Walker();
                break;
            case 'H':
                // Left of the machine, where the cab swings the bucket a quarter turn from the dig.
                Add("Heap", typeof(SoilHeapUp)).transform.position = new Vector3(0, 0, 7);
                Box("Heap", new Vector3(0, 0.5f, 0), new Vector3(2, 1, 2), "Soil", false);
                break;
            case 'P':
            case 'W':
                Pool("Pool", Goal + new Vector3(0, task == 'W' ? -3 : 0, 10));
                if (task == 'P')
                {
                    Add("Pool", typeof(FloatingObjects));
                    Add("Pool/Water", typeof(WaterIsTrigger));
                    for (int i = 0; i < 3; i++)
                    {
                        Add("Pool/Floater" + i, typeof(Rigidbody)).transform.localPosition = new Vector3(2 * i - 2, 0.5f, 0);
                        Box("Pool/Floater" + i, Vector3.zero, Vector3.one * 0.5f, "Water", false);
                    }
                    waypoint.transform.position = Get<Transform>("Pool").position;
                    break;
                }
                Add("Pool", typeof(Pool));
                iTweenPath rise = Add("PoolRise", typeof(iTweenPath)).GetComponent<iTweenPath>();
                rise.pathName = "PoolRise";
                rise.nodes.Add(Get<Transform>("Pool").position);
                rise.nodes.Add(Get<Transform>("Pool").position + new Vector3(0, 3, 0));
                Fountain(Goal);
                break;
            case 'F':
                // Sunk level with the ground either side of where the bucket digs; the water 0.5 m
                // down between them.
                Pool("Pool1", new Vector3(9, -1, -7));
                Pool("Pool2", new Vector3(9, -1, 7));
                Fountain(new Vector3(9.25f, -2.5f, 0));
                waypoint.transform.position = Get<Transform>("Fountain").position;
                break;
        }
    }

    /// <summary>A pool at the position: its water (a trigger 1 m deep, 8 m square) and the DynamicWater
    /// surface over it.</summary>
    static void Pool(string name, Vector3 position)
    {
        Add(name).transform.position = position;
        Box(name + "/Water", new Vector3(0, 0.5f, 0), new Vector3(8, 1, 8), "DynamicWaterPlaneCollider", true);
        GameObject surface = Add(name + "/Surface", typeof(MeshFilter), typeof(DynamicWater));
        surface.tag = "DynamicWater";
        surface.transform.localPosition = new Vector3(0, 1, 0);
        surface.GetComponent<DynamicWater>().Size = new Vector2(8, 8);
    }

    /// <summary>The hidden water source: its emitter off, its trigger 2 m high above the position.</summary>
    static void Fountain(Vector3 position)
    {
        Add("Fountain", typeof(WaterFountain), typeof(ParticleEmitter)).transform.position = position;
        Get<ParticleEmitter>("Fountain").emit = false;
        Box("Fountain", new Vector3(0, 1, 0), new Vector3(3, 2, 3), null, true);
    }

    /// <summary>The truck, an AI car facing +Z from its start (four wheels, three sensors ahead, the
    /// sensor cube in front), and its route "AICar_WayPoints": a stop of 2 s to its front left, then
    /// 40 ahead.</summary>
    static void Truck(Vector3 start)
    {
        Add("Truck", typeof(Rigidbody), typeof(AICarEngine), typeof(AICarSensors), typeof(AICarController)).transform.position = start;
        Box("Truck", new Vector3(0, 1.5f, 0), new Vector3(2.5f, 2, 6), "AICar", false);
        var engine = Get<AICarEngine>("Truck");
        var wheels = new WheelCollider[4];
        var meshes = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Each wheel's mesh turns on a pivot of its own (AICarEngine steers the front ones' pivots).
            string name = "Truck/Wheel" + i;
            Add(name).transform.localPosition = new Vector3(i % 2 == 0 ? -1.2f : 1.2f, 0.5f, i < 2 ? 2 : -2);
            wheels[i] = Add(name + "/Collider", typeof(WheelCollider)).GetComponent<WheelCollider>();
            meshes[i] = Add(name + "/Mesh").transform;
        }
        engine.wFL = wheels[0]; engine.wFR = wheels[1]; engine.wRL = wheels[2]; engine.wRR = wheels[3];
        engine.wheelFL = meshes[0]; engine.wheelFR = meshes[1]; engine.wheelRL = meshes[2]; engine.wheelRR = meshes[3];
        var sensors = Get<AICarSensors>("Truck");
        sensors.sensor_Left = Add("Truck/SensorLeft").transform;
        sensors.sensor_Left.localPosition = new Vector3(-1, 1, 3.2f);
        sensors.sensor_Center = Add("Truck/SensorCenter").transform;
        sensors.sensor_Center.localPosition = new Vector3(0, 1, 3.2f);
        sensors.sensor_Right = Add("Truck/SensorRight").transform;
        sensors.sensor_Right.localPosition = new Vector3(1, 1, 3.2f);
        Add("Truck/CubeSensor", typeof(AICubeSensor)).transform.localPosition = new Vector3(0, 1.2f, 4.5f);
        Box("Truck/CubeSensor", Vector3.zero, new Vector3(2.5f, 2, 3), null, true);

        Get<AICarController>("Truck").wayPointsRoot = Add("AICar_WayPoints").transform;
        Vector3[] route = { new Vector3(-6, 0, 20), new Vector3(0, 0, 40) };
        for (int i = 0; i < route.Length; i++)
        {
            string point = "AICar_WayPoints/" + i;
            Add(point, typeof(AIWayPoint)).transform.position = start + route[i];
            Box(point, new Vector3(0, 1, 0), new Vector3(6, 2, 6), null, true);
        }
        Get<AIWayPoint>("AICar_WayPoints/0").aiCarWaitTime = 2;
        Get<AIWayPoint>("AICar_WayPoints/1").aiCarMaxSpeed = 10;
    }

    /// <summary>The girl (on the AICar layer, so that the points of "AI_WayPoints" steer her) who walks
    /// toward three points ahead, the hat on her head (a body of its own, held until knocked off), and
    /// the blank clip of her win state with the event GameWin at its end.</summary>
    static void Walker()
    {
        GameObject girl = Add("Girl", typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator), typeof(AIPersonController));
        girl.layer = LayerMask.NameToLayer("AICar");
        girl.transform.position = Goal + new Vector3(0, 0, -10);
        girl.GetComponent<Rigidbody>().isKinematic = true;
        var body = girl.GetComponent<CapsuleCollider>();
        body.center = new Vector3(0, 0.8f, 0);
        body.radius = 0.3f;
        body.height = 1.6f;
        girl.GetComponent<Animator>().AddClip("isWin", 2, "GameWin");
        Add("Girl/Show").transform.localPosition = new Vector3(0, 1, 3);
        GameObject hat = Add("Girl/maozi", typeof(Rigidbody), typeof(MaoziCollider));
        hat.transform.localPosition = new Vector3(0, 1.75f, 0);
        hat.GetComponent<Rigidbody>().isKinematic = true;
        hat.GetComponent<Rigidbody>().useGravity = false;
        Box("Girl/maozi", Vector3.zero, new Vector3(0.5f, 0.2f, 0.5f), null, false);
        var person = Get<AIPersonController>("Girl");
        person.maozi = hat.transform;
        person.wayPointsRoot = Add("AI_WayPoints").transform;
        Vector3[] route = { new Vector3(0, 0, -4), new Vector3(4, 0, 2), new Vector3(0, 0, 8) };
        for (int i = 0; i < route.Length; i++)
        {
            string point = "AI_WayPoints/" + i;
            Add(point, typeof(AIPersonWayPoint)).transform.position = Goal + route[i];
            Get<AIPersonWayPoint>(point).speed = 1;
            Box(point, new Vector3(0, 1, 0), new Vector3(1, 2, 1), null, true);
        }
    }

    /// <summary>The soil ahead of the machine, where it digs: a terrain 32 m square from 3 m ahead,
    /// 8 m deep, its surface level with the ground.</summary>
    static void DigSite()
    {
        var data = new TerrainData { heightmapResolution = 257, size = new Vector3(32, 16, 32) };
        var heights = new float[257, 257];
        for (int i = 0; i < heights.Length; i++) heights[i / 257, i % 257] = 0.5f;
        data.SetHeights(0, 0, heights);
        GameObject terrain = Add("Terrain", typeof(Terrain), typeof(TerrainCollider), typeof(terrainData), typeof(TerrainTrigger));
        terrain.tag = "Terrain";
        terrain.layer = LayerMask.NameToLayer("Terrain");
        terrain.transform.position = new Vector3(3, -8, -16);
        Get<Terrain>("Terrain").terrainData = Get<TerrainCollider>("Terrain").terrainData = data;
    }

    /// <summary>A box collider on the object at the path, on the named layer (if any).</summary>
    static void Box(string path, Vector3 center, Vector3 size, string layer, bool trigger)
    {
        BoxCollider box = Add(path, typeof(BoxCollider)).GetComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        if (layer != null) box.gameObject.layer = LayerMask.NameToLayer(layer);
    }

    /// <summary>The player's machine: the body turns on axis0/car_body_NULL, the arm's joints are
    /// axis1..axis3 (boom 4 m, stick 3 m, level and ahead at first), the bucket (arm3, solid from its
    /// joint to its edge) has its teeth a metre from its joint and its pouring soil "silt"; the two
    /// tracks touch the ground and the body sits above it.</summary>
    static void Excavator(string name)
    {
        string B = name + "/axis0/car_body_NULL/", A = B + "axis1/arm1/axis2/arm2/axis3/";
        GameObject root = Add(name, typeof(Rigidbody), typeof(ExcavatorTrackMove), typeof(ExcavatorController), typeof(SoundController));
        root.tag = "Player";
        root.layer = LayerMask.NameToLayer("Player");
        Add(name + "/MassOfCenter").transform.localPosition = new Vector3(0, 1, 0);
        Add(name + "/FloorOffer");
        Box(B + "car_body", new Vector3(0, 1.6f, 0), new Vector3(4, 1.4f, 3), "Player", false);
        Add(B + "car_body", typeof(BodyTouchWater));
        Add(B + "driverroom", typeof(BodyShake));
        var move = Get<ExcavatorTrackMove>(name);
        move.followCamera = Get<FollowCamera>("FollowCamera");
        move.leftTrack = Track(name + "/LeftTrack", 1.2f);
        move.rightTrack = Track(name + "/RightTrack", -1.2f);
        var controller = Get<ExcavatorController>(name);
        controller.Body_Null = Add(B.TrimEnd('/')).transform;
        controller.Axis1 = Add(B + "axis1").transform;
        controller.Axis1.localPosition = new Vector3(1.5f, 2, 0);
        controller.Axis2 = Add(B + "axis1/arm1/axis2").transform;
        controller.Axis2.localPosition = new Vector3(4, 0, 0);
        controller.Axis3 = Add(A.TrimEnd('/')).transform;
        controller.Axis3.localPosition = new Vector3(3, 0, 0);
        Box(A + "arm3", new Vector3(0.5f, 0, 0), new Vector3(1, 0.6f, 1.2f), "arm3", false);
        Add(A + "arm3/Tooth", typeof(ToothTrigger)).transform.localPosition = new Vector3(1, 0, 0);
        Box(A + "arm3/Tooth", Vector3.zero, new Vector3(0.2f, 0.2f, 1.2f), "arm3", true);
        Add(A + "arm3/silt", typeof(ParticleSystem), typeof(SiltParticle));
        Get<SiltParticle>(A + "arm3/silt").dustStormParticle = Add(A + "arm3/silt/DustStorm", typeof(ParticleEmitter));
        Add(A + "arm3", typeof(DirectionDetection)).GetComponent<DirectionDetection>().siltParticle = Get<SiltParticle>(A + "arm3/silt");
        Add(A + "arm3/TouchWater", typeof(TouchWater)).transform.localPosition = new Vector3(0.5f, 0, 0);
        Box(A + "arm3/TouchWater", Vector3.zero, new Vector3(0.6f, 0.6f, 1.2f), "arm3", true);
        Get<TouchWater>(A + "arm3/TouchWater").droppingWater = Add(A + "arm3/DroppingWater", typeof(ParticleSystem), typeof(DroppingWater)).GetComponent<DroppingWater>();
        var camera = Get<FollowCamera>("FollowCamera");
        camera.excavatorController = controller;
        camera.target_body = Add(B + "BodyTarget").transform;
        camera.target_arms = Add(A + "arm3/ArmsTarget").transform;
        camera.CurrentTarget = Add(B + "CurrentTarget").transform;
        camera.CarInCameraPos = Add(B + "driverroom/CarInCameraPos").transform;
    }

    /// <summary>Soil poured on the truck's bed (layer AICar) loads the truck: 0.5 m3 fills it.</summary>
    static void TruckTakesSoil()
    {
        Add("Truck", typeof(AITrunkCarriage));
        Get<AITrunkCarriage>("Truck").maxLoadingCapacity = 500;
        Add("Truck/Bed").layer = LayerMask.NameToLayer("AICar");
    }

    static TrackRotate Track(string path, float side)
    {
        Add(path, typeof(TrackRotate), typeof(MeshRenderer)).transform.localPosition = new Vector3(0, 0.5f, side);
        Box(path, Vector3.zero, new Vector3(4, 1, 0.8f), "Player", false);
        return Get<TrackRotate>(path);
    }

    /// <summary>The on-screen controls under "Controllers" (FollowCamera finds them there), each
    /// sending UIInputController the message its callMethods or messageString names: the track
    /// levers at the bottom corners, the boom, stick and bucket levers on the right, the swing
    /// buttons on the left.</summary>
    static void Controllers()
    {
        Add("Controllers", typeof(UIInputController));
        Lever(Add("Controllers/Arms1Controller", typeof(HandDrag)).GetComponent<HandDrag>(), 1.4f, true, "Arms1");
        Lever(Add("Controllers/Arms2Controller", typeof(HandDrag)).GetComponent<HandDrag>(), 0.9f, true, "Arms2");
        Lever(Add("Controllers/Arms3Controller", typeof(HandDrag)).GetComponent<HandDrag>(), 0.4f, true, "Arms3");
        HandDrag[] tracks = Add("Controllers/MoveController_Double", typeof(HandDrag), typeof(HandDrag)).GetComponents<HandDrag>();
        Lever(tracks[0], 0.4f, false, "LeftTrack");
        Lever(tracks[1], 0.4f, true, "RightTrack");
        SwingButton(Add("Controllers/LeftRotateButton", typeof(RotateButton)).GetComponent<RotateButton>(), 0.3f, "RotateLeft");
        SwingButton(Add("Controllers/RightRotateButton", typeof(RotateButton)).GetComponent<RotateButton>(), 0.8f, "RotateRight");
        var camera = Get<FollowCamera>("FollowCamera");
        camera.handDrag1 = Get<HandDrag>("Controllers/Arms1Controller");
        camera.handDrag2 = Get<HandDrag>("Controllers/Arms2Controller");
        camera.handDrag3 = Get<HandDrag>("Controllers/Arms3Controller");
        camera.moveTrack1 = Add("Controllers/MoveController_Double").GetComponents<HandDrag>()[0];
        camera.moveTrack2 = Add("Controllers/MoveController_Double").GetComponents<HandDrag>()[1];
        camera.leftButton = Get<RotateButton>("Controllers/LeftRotateButton");
        camera.rightButton = Get<RotateButton>("Controllers/RightRotateButton");
    }

    /// <summary>A lever (HandDrag) with blank textures: its centre x inches from the left edge (or
    /// the right one), an inch above the bottom, a quarter inch wide.</summary>
    static void Lever(HandDrag lever, float x, bool fromRight, string message)
    {
        lever.pointx = x;
        lever.pointy = 1;
        lever.width = 0.25f;
        lever.isLeftBegin = fromRight;
        lever.normalTexture = lever.dragTexture = new Texture2D(64, 32);
        lever.bgTexture_normal = lever.bgTexture_Drag = new Texture2D(32, 128);
        lever.callMethods = message;
    }

    static void SwingButton(RotateButton button, float x, string message)
    {
        button.pointx = x;
        button.pointy = 0.5f;
        button.width = 0.4f;
        button.normalTexture = button.touchTexture = new Texture2D(64, 64);
        button.SendToObject = Add("Controllers").transform;
        button.messageString = message;
    }

    /// <summary>The level's NGUI pages, each a component on "UI Root/Camera/Page" that shows and hides
    /// its "Mgr"; GameUI's background is the shared mask behind them.</summary>
    static void LevelUI()
    {
        // Out of the level's way: the pages' colliders must not touch the machine.
        Add("UI Root", typeof(UIRoot)).transform.position = new Vector3(0, 1000, 0);
        Add("UI Root/Camera", typeof(UICamera));
        Panel<GameUI>("GameUI").m_background.AddComponent<UIPlayTween>();

        const string M = Panels + "MainUI/Mgr/";
        var hud = Page<GameUI_MainUI>("MainUI");
        hud.m_mainUIMgr = Add(Panels + "MainUI/Mgr");
        hud.m_pause = Btn(M + "Pause");
        hud.m_taskBtn = Btn(M + "Task");
        hud.m_helpBtn = Btn(M + "Help");
        hud.m_modeBtn = Btn(M + "Mode");
        hud.m_cameraSwitch = Btn(M + "CameraSwitch");
        hud.m_taskPrompt = Add(M + "TaskPrompt", typeof(UILabel), typeof(TweenPosition), typeof(UIPlayTween));
        hud.m_timeMgr = Add(M + "Time");
        hud.m_timeIcon = Sprite(M + "Time/Icon");
        hud.m_timeLabel = Label(M + "Time/Label");
        hud.m_taskMgr = Add(M + "Progress");
        hud.m_taskBg = Sprite(M + "Progress/Bg");
        hud.m_taskFg = Sprite(M + "Progress/Fg");
        hud.m_taskBoarder = Sprite(M + "Progress/Boarder");
        hud.m_taskTitle = Sprite(M + "Progress/Title");
        hud.m_followCamera = Get<FollowCamera>("FollowCamera");

        const string B = Panels + "TaskBoard/Mgr/", I = Panels + "TaskBoard/Templates/Item";
        var board = Page<GameUI_TaskBoard>("TaskBoard");
        board.m_taskBoardMgr = Hidden("TaskBoard");
        board.m_taskBoardBackground = Add(B + "Background", typeof(UISprite), typeof(UIPlayTween));
        board.m_taskBoardOK = Btn(B + "OK");
        board.m_taskTitle = Sprite(B + "Title");
        board.m_taskTitleBg = Sprite(B + "TitleBg");
        var item = Template<GameUI_TaskItem>(I);
        item.m_content = Add(I + "/Content", typeof(UILabel), typeof(TypewriterEffect));
        item.m_percent = Label(I + "/Percent");
        board.m_taskItemContentPrefab = item.gameObject;

        const string F = Panels + "Finish/Mgr/";
        var finish = Page<GameUI_Finish>("Finish");
        finish.m_finishMgr = Add(Panels + "Finish/Mgr");
        finish.m_finishTitle = Tweened(F + "Title");
        finish.m_finishStars = Add(F + "Stars");
        finish.m_finishStar0 = Tweened(F + "Stars/0"); finish.m_finishStar00 = Tweened(F + "Stars/00");
        finish.m_finishStar1 = Tweened(F + "Stars/1"); finish.m_finishStar11 = Tweened(F + "Stars/11");
        finish.m_finishStar2 = Tweened(F + "Stars/2"); finish.m_finishStar22 = Tweened(F + "Stars/22");
        finish.m_finishStar3 = Tweened(F + "Stars/3"); finish.m_finishStar33 = Tweened(F + "Stars/33");
        finish.m_finishStar4 = Tweened(F + "Stars/4"); finish.m_finishStar44 = Tweened(F + "Stars/44");
        finish.m_finishOK = Btn(F + "OK");
        finish.m_finishNext = Btn(F + "Next");
        finish.m_finishAgain = Btn(F + "Again");
        finish.m_share = Btn(F + "Share");
        finish.m_comment = Btn(F + "Comment");
        finish.m_timeMgr = Add(F + "Time");
        finish.m_timeIcon = Sprite(F + "Time/Icon");
        finish.m_timeLabel = Label(F + "Time/Label");
        finish.m_goldLabel = Label(F + "Gold/Label");
        finish.m_rankScoreLabel = Label(F + "Rank/Score");
        finish.m_rankIcon = Sprite(F + "Rank/Icon");

        const string H = Panels + "Help/Mgr/";
        var help = Page<GameUI_Help>("Help");
        help.m_helpMgr = Add(Panels + "Help/Mgr");
        help.m_bg = Add(H + "Bg", typeof(UISprite), typeof(UIPlayTween), typeof(TweenAlpha), typeof(BoxCollider));
        help.m_helpItem = Add(H + "Pages", typeof(UIScrollView), typeof(UIPanel));
        help.m_grid = Add(H + "Pages/Grid", typeof(UIGrid), typeof(UICenterOnChild));
        help.m_page1_CN = Sprite(H + "Pages/Grid/1/CN"); help.m_page1_EN = Sprite(H + "Pages/Grid/1/EN");
        help.m_page2_CN = Sprite(H + "Pages/Grid/2/CN"); help.m_page2_EN = Sprite(H + "Pages/Grid/2/EN");
        help.m_page3_CN = Sprite(H + "Pages/Grid/3/CN"); help.m_page3_EN = Sprite(H + "Pages/Grid/3/EN");
        help.m_pageIndicate1 = Sprite(H + "Dots/1");
        help.m_pageIndicate2 = Sprite(H + "Dots/2");
        help.m_pageIndicate3 = Sprite(H + "Dots/3");
        help.m_return = Btn(H + "Return");

        var hint = Page<GameUI_Hint>("Hint");
        hint.m_hintMgr = Hidden("Hint");
        hint.m_hintPicture = Tweened(Panels + "Hint/Mgr/Picture");
        hint.m_closeBtn = Btn(Panels + "Hint/Mgr/Close");

        const string P = Panels + "Pause/Mgr/";
        var pause = Page<GameUI_Pause>("Pause");
        pause.m_pauseMgr = Add(Panels + "Pause/Mgr");
        pause.m_pauseTitle = Tweened(P + "Title");
        pause.m_pauseContinueBtn = Btn(P + "Continue");
        pause.m_pauseAgainBtn = Btn(P + "Again");
        pause.m_pauseMainBtn = Btn(P + "Main");

        const string A = Panels + "Prestige/Mgr/";
        var prestige = Page<GameUI_Prestige>("Prestige");
        prestige.m_prestigeMgr = Add(Panels + "Prestige/Mgr");
        prestige.m_prestigeBackground = Sprite(A + "Background");
        prestige.m_prestigeContent = Label(A + "Content");
        prestige.m_prestigeScore = Label(A + "Score");
        prestige.m_prestigeSeal = Sprite(A + "Seal");

        const string C = Panels + "Collider/Mgr/";
        var crash = Page<GameUI_Collider>("Collider");
        crash.m_colliderMgr = Hidden("Collider");
        crash.m_bg = Tweened(C + "Bg");
        crash.m_title = Sprite(C + "Title");
        crash.m_slider = Sprite(C + "Slider");
        crash.m_continue = Btn(C + "Continue");
        crash.m_exit = Btn(C + "Exit");
        crash.m_ContinueByMedia_CN = Btn(C + "VideoCN");
        crash.m_ContinueByMedia_EN = Btn(C + "VideoEN");

        const string L = Panels + "Fail/Mgr/";
        var fail = Page<GameUI_Fail>("Fail");
        fail.m_failMgr = Add(Panels + "Fail/Mgr");
        fail.m_title = Tweened(L + "Title");
        fail.m_yes = Btn(L + "Yes");
        fail.m_no = Btn(L + "No");
        fail.m_share = Btn(L + "Share");
        fail.m_comment = Btn(L + "Comment");

        const string T = Panels + "Trial/Mgr/";
        var trial = Page<GameUI_Trial>("Trial");
        trial.m_trialMgr = Hidden("Trial");
        trial.m_bg = Add(T + "Bg", typeof(UISprite), typeof(UIPlayTween), typeof(TweenAlpha));
        trial.m_title = Sprite(T + "Title");
        trial.m_money = Sprite(T + "Money");
        trial.m_unlock = Btn(T + "Unlock");
        trial.m_exit = Btn(T + "Exit");

        const string Y = Panels + "BuyPrompt/Mgr/";
        var buy = Page<GameUI_BuyPrompt>("BuyPrompt");
        buy.m_mgr = Hidden("BuyPrompt");
        buy.m_bg = Sprite(Y + "Bg");
        buy.m_content = Label(Y + "Content");
        buy.m_buy = Btn(Y + "Buy");
        buy.m_cancel = Btn(Y + "Cancel");
    }

    static T Page<T>(string name) where T : Component { return Add(Panels + name, typeof(T)).GetComponent<T>(); }

    /// <summary>A page's "Mgr" that nothing hides when the level opens: it starts hidden.</summary>
    static GameObject Hidden(string page)
    {
        GameObject mgr = Add(Panels + page + "/Mgr");
        mgr.SetActive(false);
        return mgr;
    }

    static GameObject Tweened(string path) { return Add(path, typeof(UISprite), typeof(UIPlayTween)); }
}
