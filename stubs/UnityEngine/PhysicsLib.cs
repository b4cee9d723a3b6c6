// Stand-in for the Unity engine: the physics names the project's uPhysics and IxdaRen libraries use
// beside those in Physics.cs: PhysicMaterialCombine and the UnityEngine.Profiling namespace
// (imported, nothing in it used).
namespace UnityEngine
{
    public enum PhysicMaterialCombine { Average = 0, Multiply = 1, Minimum = 2, Maximum = 3 }
}

namespace UnityEngine.Profiling
{
    /// <summary>Unity's profiler; nothing here samples.</summary>
    public static class Profiler { }
}
