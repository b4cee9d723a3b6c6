using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The debug, demo and spare scripts, each placed on an object in the frame loop and fed
/// input as the device would.</summary>
public class ExtrasTests
{
    /// <summary>Fresh statics and saves, an empty engine, no axis held.</summary>
    static void Fresh()
    {
        Play.Boot();
        Engine.Reset();
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }

    /// <summary>A finger down at a GUI point (y from the top) for a frame, then lifted.</summary>
    static void Tap(float x, float guiY)
    {
        Input.SetTouch(0, new Vector2(x, Screen.height - guiY));
        Engine.Step();
        Input.EndTouch(0);
        Engine.Step();
    }

    /// <summary>An object whose script wakes after the test has set what the scene would hold.</summary>
    static T Inactive<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void TestCubeButtonsPressAndPaintTheTerrainThatTerrainTestBuilt()
    {
        Fresh();
        new GameObject("TerrainTest").AddComponent<TerrainTest>();
        Engine.Step();
        Terrain terrain = Object.FindObjectOfType<Terrain>();
        TerrainData data = terrain.terrainData;
        // The slope rises from 0 at one corner to nearly the top at the other.
        Assert.Equal(0f, data.GetHeights(0, 0, 1, 1)[0, 0]);
        Assert.True(data.GetHeights(512, 512, 1, 1)[0, 0] > 0.99f);

        data.splatPrototypes = new SplatPrototype[2];
        terrain.gameObject.AddComponent<TerrainTest1>();
        var cube = new GameObject("Cube");
        cube.AddComponent<TestCube>();
        cube.transform.position = new Vector3(25, 60, 25);
        Engine.Step();
        float[,] before = data.GetHeights(0, 0, 513, 513);
        Tap(150, 225);
        float[,] after = data.GetHeights(0, 0, 513, 513);
        // The full depth under the cube, half of it halfway to the radius of 10, none beyond.
        Assert.Equal(0.01f, before[256, 256] - after[256, 256], 4);
        Assert.Equal(0.005f, before[307, 256] - after[307, 256], 3);
        Assert.Equal(before[380, 256], after[380, 256]);

        Tap(150, 125);
        Assert.Equal(new[] { 0f, 1f }, new[] { data.GetAlphamaps(256, 256, 1, 1)[0, 0, 0], data.GetAlphamaps(256, 256, 1, 1)[0, 0, 1] });
        Assert.Equal(1f, data.GetAlphamaps(256, 400, 1, 1)[0, 0, 0]);
    }

    [Fact]
    public void TerrainTest2FlattensItsTerrainAndSphereTestDentsItAndVanishes()
    {
        Fresh();
        GameObject ground = Terrain.CreateTerrainGameObject(new TerrainData { heightmapResolution = 513 });
        ground.AddComponent<TerrainTest2>();
        Engine.Step();
        TerrainData data = ground.GetComponent<Terrain>().terrainData;
        Assert.Equal(0.5f, data.GetHeights(100, 400, 1, 1)[0, 0]);

        var ball = new GameObject("Ball");
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereTest>();
        ball.transform.position = new Vector3(25, 25, 25);
        Engine.Step();
        Assert.All(data.GetHeights(255, 255, 3, 3).Cast<float>(), h => Assert.Equal(0.45f, h));
        Assert.Equal(0.5f, data.GetHeights(258, 256, 1, 1)[0, 0]);
        Assert.True(ball == null);

        // Balls at two far corners dent the heightmap's corners.
        foreach (Vector3 at in new[] { new Vector3(-0.4f, 25, 50.4f), new Vector3(50.4f, 25, -0.4f) })
        {
            var corner = new GameObject("Ball");
            corner.AddComponent<SphereCollider>();
            corner.AddComponent<Rigidbody>();
            corner.transform.position = at;
        }
        Engine.Step();
        Assert.Equal(0.45f, data.GetHeights(0, 512, 1, 1)[0, 0]);
        Assert.Equal(0.45f, data.GetHeights(512, 0, 1, 1)[0, 0]);
    }

    [Fact]
    public void UIAndTestUISlidersDriveTheLerpGroups()
    {
        Fresh();
        LerpTools.list.Clear();
        var parts = new LerpTools[3];
        for (int g = 0; g < 3; g++)
        {
            parts[g] = new GameObject("Part" + g).AddComponent<LerpTools>();
            parts[g].group = g;
            parts[g].position_end = new Vector3(10, 0, 0);
            parts[g].rotation_end = new Vector3(0, 90, 0);
        }
        new GameObject("UI").AddComponent<UI>();
        new GameObject("TestUI").AddComponent<TestUI>();
        Engine.Step();
        // Both scripts lay out from the top left: the first row is UI's group 0 and TestUI's group 1.
        Tap(75, 10);
        Assert.Equal(2.5f, parts[0].transform.localPosition.x, 3);
        Assert.Equal(2.5f, parts[1].transform.localPosition.x, 3);
        Assert.Equal(0f, parts[2].transform.localPosition.x);
        // The second row of each drives group 2.
        Tap(225, 30);
        Assert.Equal(7.5f, parts[2].transform.localPosition.x, 3);
        Assert.Equal(67.5f, parts[2].transform.localEulerAngles.y, 2);
        // A destroyed part leaves its group.
        Object.Destroy(parts[1].gameObject);
        Engine.Step();
        Assert.Empty(LerpTools.list[1]);
    }

    [Fact]
    public void ASceneWithALocationLoadedTwiceKeepsOneLocation()
    {
        Fresh();
        var made = new List<Location>();
        Engine.AddScene("LocationScene", () => made.Add(new GameObject("Location").AddComponent<Location>()));
        for (int i = 0; i < 2; i++)
        {
            Application.LoadLevel("LocationScene");
            Play.Frames(2);
        }
        Assert.Single(made, l => l);
        Assert.Equal(made[0], Location.instance);
    }

    [Fact]
    public void FlyCamFliesAlongWaypointCamsPoints()
    {
        Fresh();
        var path = new GameObject("Path");
        foreach (Vector3 p in new[] { new Vector3(40, 0, 60), new Vector3(-20, 10, 140) })
        {
            var point = new GameObject("Point");
            point.transform.SetParent(path.transform, false);
            point.transform.position = p;
        }
        path.AddComponent<WaypointCam>();
        var cam = new GameObject("FlyCam");
        cam.transform.position = new Vector3(0, 0, -40);
        cam.AddComponent<FlyCam>();
        foreach (Transform point in WaypointCam.waypoints)
            Play.Until(() => Vector3.Distance(cam.transform.position, point.position) < 10, 1500);
    }

    [Fact]
    public void ControllerButtonsSetTheActionAndPlayerControl2TurnsTheAxesIntoSpeedAndDirection()
    {
        Fresh();
        var man = new GameObject("Man");
        Animator animator = man.AddComponent<Animator>();
        man.AddComponent<controller>();
        Engine.Step();
        // At 1280x720 the buttons are 310x110 in cells of 320x120 above the bottom edge.
        Tap(50, 650);
        Assert.Equal(2, animator.GetInteger("action"));
        Tap(1000, 500);
        Assert.Equal(3, animator.GetInteger("action"));
        animator.FireEvent("EndJump");
        Assert.Equal(2, animator.GetInteger("action"));

        var walker = new GameObject("Walker");
        Animator walk = walker.AddComponent<Animator>();
        walker.AddComponent<telvinix.PlayerControl2>();
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", -0.5f);
        Engine.Step();
        Assert.Equal(0.099f, walk.GetFloat("Speed"), 4);
        Assert.Equal(-0.5f, walk.GetFloat("Direction"));
    }

    [Fact]
    public void Test2CountsTheActiveUIComponentsUnderIt()
    {
        Fresh();
        var root = new GameObject("Root");
        root.AddComponent<test2>();
        root.AddComponent<UI>();
        Inactive<UI>("Hidden", root.transform);
        Inactive<UI>("Shown", root.transform).gameObject.SetActive(true);
        var log = new List<string>();
        Application.LogCallback record = (text, trace, type) => log.Add(text);
        Application.logMessageReceived += record;
        try { Engine.Step(); Tap(150, 125); }
        finally { Application.logMessageReceived -= record; }
        Assert.Contains("com.length = 2", log);
    }

    /// <summary>Stands for the control panel's handler of the lever's message.</summary>
    public class TurnReceiver : MonoBehaviour
    {
        public List<float> values = new List<float>();
        void Turn(float value) { values.Add(value); }
    }

    [Fact]
    public void MoveHandLightFlashesWhileHeldAndHandDragTurnSendsWhereItsHandleIs()
    {
        Fresh();
        new GameObject("Sound").AddComponent<SoundController>().ExcavatorOnFirePitchFactorTemp = 1;
        var controllers = new GameObject("Controllers");
        controllers.AddComponent<UIInputController>();
        TurnReceiver receiver = controllers.AddComponent<TurnReceiver>();
        // At 320 dpi the pad spans (32, 496) to (224, 688) and the lever (448, 336) to (832, 464), GUI y.
        MoveHand_Light pad = Inactive<MoveHand_Light>("Pad", controllers.transform);
        pad.pointx = pad.pointy = 0.4f;
        pad.width = pad.height = 0.6f;
        pad.BGTextureNoLightOn = new Texture2D();
        pad.BGTextureLeftLightOn = new Texture2D();
        pad.BGTextureRightLightOn = new Texture2D();
        HandDragTurn lever = Inactive<HandDragTurn>("Lever", controllers.transform);
        lever.normalTexture = new Texture2D(40, 80);
        lever.bgTexture_normal = new Texture2D(200, 50);
        lever.pointx = 2;
        lever.pointy = lever.width = 1;
        lever.callMethods = "Turn";
        pad.gameObject.SetActive(true);
        lever.gameObject.SetActive(true);
        float centre = lever.padelRect.x;

        Input.SetTouch(0, new Vector2(128, 128));
        Input.SetTouch(1, new Vector2(640, 320));
        Engine.Step();
        Input.SetTouch(1, new Vector2(736, 320));
        Play.Until(() => pad.CurrentBGTexture == pad.BGTextureLeftLightOn, 20);
        Play.Until(() => pad.CurrentBGTexture == pad.BGTextureRightLightOn, 20);
        Assert.Equal(0.6f, receiver.values.Last(), 3);
        Assert.Equal(centre + 96, lever.padelRect.x, 3);

        Input.EndTouch(0);
        Input.EndTouch(1);
        Play.Frames(20);
        Assert.Equal(pad.BGTextureNoLightOn, pad.CurrentBGTexture);
        Assert.Equal(0f, SoundController.Instance.ExcavatorOnFirePitchFactorTemp);
        Assert.Equal(0f, receiver.values.Last());
        Assert.Equal(centre, lever.padelRect.x);

        // Held a third of a handle width right of the track's left end, the handle stops at that
        // end, at -1; disabled while held and enabled after the finger lifts, it springs back.
        Input.SetTouch(1, new Vector2(640, 320));
        Engine.Step();
        Input.SetTouch(1, new Vector2(472, 320));
        Engine.Step();
        Assert.Equal(-1f, receiver.values.Last());
        lever.gameObject.SetActive(false);
        Input.EndTouch(1);
        Play.Frames(2);
        lever.gameObject.SetActive(true);
        Play.Frames(20);
        Assert.Equal(centre, lever.padelRect.x);

        // Once the pad is disabled, a finger on its place swipes.
        bool swiped = false;
        EasyTouch.SwipeStartHandler swipe = g => swiped = true;
        EasyTouch.On_SwipeStart += swipe;
        pad.gameObject.SetActive(false);
        Input.SetTouch(0, new Vector2(50, 210));
        Engine.Step();
        Input.SetTouch(0, new Vector2(60, 210));
        Engine.Step();
        EasyTouch.On_SwipeStart -= swipe;
        Assert.True(swiped);
    }
}
