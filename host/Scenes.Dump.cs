// The parts of the level scenes that build once AICarController is in (AITrunkCarriage starts it,
// and DirectionDetection pours into AITrunkCarriage): the bucket's DirectionDetection and the
// truck's AITrunkCarriage. Named in Host.csproj's Compile Remove until then.
using UnityEngine;

public static partial class Scenes
{
    static partial void BucketPours(string bucket)
    {
        Add(bucket, typeof(DirectionDetection)).GetComponent<DirectionDetection>().siltParticle = Get<SiltParticle>(bucket + "/silt");
    }

    /// <summary>Soil poured on the truck's bed (layer AICar) loads the truck: 0.5 m3 fills it.</summary>
    static partial void TruckTakesSoil()
    {
        Add("Truck", typeof(AITrunkCarriage), typeof(AICarController));
        Get<AITrunkCarriage>("Truck").maxLoadingCapacity = 500;
        Add("Truck/Bed").layer = LayerMask.NameToLayer("AICar");
    }
}
