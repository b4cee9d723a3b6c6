// The pouring jobs: they build once AICarController is in (DirectionDetection pours into
// AITrunkCarriage, which starts it). Named in Tests.csproj's Compile Remove until then.
using System;
using UnityEngine;
using Xunit;

public partial class DrivingTests
{
    static terrainData Load() { return UnityEngine.Object.FindObjectOfType<terrainData>(); }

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
