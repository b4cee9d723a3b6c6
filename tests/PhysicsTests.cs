// uPhysics: the simulation steps itself in the frame loop; triggers, contacts, hulls, the load
// balancer and the constraints, on objects built here.
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using uPhysics;
using uPhysics.Collision;
using uPhysics.Convex;
using uPhysics.Dynamics;
using uPhysics.Dynamics.Constraints;
using uPhysics.Shapes;
using Xunit;

/// <summary>
/// Builds small scenes of uPhysics colliders and bodies and advances them one step at a time with
/// Engine.Step, or a frame at a time with Play.Frames. Most tests call Engine.Reset first and then
/// create only what they check. The shape, narrowphase and bounds tests use shape objects directly,
/// without a scene.
/// </summary>
public class PhysicsTests
{
    /// <summary>
    /// Same as the overload below, with no rotation.
    /// </summary>
    static T Make<T>(string name, Vector3 at, bool body = false) where T : Component
    {
        return Make<T>(name, at, Quaternion.identity, body);
    }

    /// <summary>
    /// Places a new GameObject, adds a uPRigidbody first when body is true, then adds the collider
    /// T and returns it. Tests reach the body through the collider's uPRigidbody.
    /// </summary>
    static T Make<T>(string name, Vector3 at, Quaternion rotation, bool body = false) where T : Component
    {
        var go = new GameObject(name);
        go.transform.position = at;
        go.transform.rotation = rotation;
        if (body) go.AddComponent<uPRigidbody>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A static 20×1×20 box at the origin. Its top face lies at y = 0.5, so a body one unit tall
    /// resting on it has its centre at y = 1.
    /// </summary>
    static uPBoxCollider Ground()
    {
        var ground = Make<uPBoxCollider>("ground", Vector3.zero);
        ground.size = new Vector3(20, 1, 20);
        return ground;
    }

    [Fact]
    public void TriggerReportsEnterStayAndLeaveAsAColliderPassesThrough()
    {
        Engine.Reset();
        var zone = Make<uPBoxCollider>("zone", Vector3.zero);
        zone.isTrigger = true;
        zone.sendTriggerStayEvents = true;
        var events = new List<TriggerEvent>();
        var ball = Make<uPSphereCollider>("ball", new Vector3(-3, 0, 0));
        // Only changes are kept: an event equal to the last one is dropped, so the repeated Stay
        // reports collapse to one entry. Events from other colliders are ignored.
        zone.OnTrigger += (other, e) => { if (other == ball && (events.Count == 0 || events[events.Count - 1] != e)) events.Add(e); };
        // The ball has no rigidbody and is moved by hand 0.25 per step. Thirty steps take it from
        // x = −3 to x = 4.5, right through the zone.
        for (int i = 0; i < 30; i++) { ball.uPTransform.position += new Vector3(0.25f, 0, 0); Engine.Step(); }
        Assert.Equal(new[] { TriggerEvent.Enter, TriggerEvent.Stay, TriggerEvent.Leave }, events);
    }

    [Fact]
    public void TriggersHonourTheLayerMatrixAndRecognitionMode()
    {
        Engine.Reset();
        // Layers 0 and 20 are set to ignore each other, and the finally turns the pair back on so
        // later tests see the default matrix.
        Physics.IgnoreLayerCollision(0, 20);
        try
        {
            var seen = new List<string>();
            foreach (RecognitionMode mode in new[] { RecognitionMode.Normal, RecognitionMode.Trigger })
            {
                // Each mode's group sits at its own x, ten times the mode's value, so a zone only
                // overlaps the spheres made with it.
                var at = new Vector3((int)mode * 10, 0, 0);
                var zone = Make<uPBoxCollider>("zone", at);
                zone.isTrigger = true;
                zone.recognitionMode = mode;
                // mode is a fresh variable on each pass of the foreach, so each handler labels
                // events with its own zone's mode.
                zone.OnTrigger += (other, e) => seen.Add(mode + " " + other.name);
                Make<uPSphereCollider>("solid", at);
                // Every zone overlaps a solid sphere, a trigger sphere and a sphere on the ignored
                // layer. The expected list has Normal reporting only the solid one, Trigger only
                // the trigger one, and the ignored layer never.
                Make<uPSphereCollider>("trigger", at).isTrigger = true;
                var ignored = new GameObject("ignored");
                ignored.layer = 20;
                ignored.transform.position = at;
                ignored.AddComponent<uPSphereCollider>();
            }
            Play.Frames(3);
            Assert.Equal(new[] { "Normal solid", "Trigger trigger" }, seen);
        }
        finally { Physics.IgnoreLayerCollision(0, 20, false); }
    }

    [Fact]
    public void ElasticityBouncesAndFrictionRolls()
    {
        Engine.Reset();
        // The ground keeps the lower elasticity and multiplies frictions; "springy" asks for the
        // larger elasticity, which wins over the ground's way.
        Ground().physicsMaterial = new PhysicsMaterial { elasticity = 1, friction = 1, elasticityCombine = PhysicMaterialCombine.Minimum, frictionCombine = PhysicMaterialCombine.Multiply };
        var springy = Make<uPSphereCollider>("springy", new Vector3(-7, 3, 0), true);
        springy.radius = 0.5f;
        springy.physicsMaterial = new PhysicsMaterial { elasticityCombine = PhysicMaterialCombine.Maximum };
        var bouncy = Make<uPSphereCollider>("bouncy", new Vector3(-5, 3, 0), true);
        // dead keeps the default material, and the ground's Minimum gives it the lower elasticity.
        // It must settle at about y = 1, the ground's top plus its 0.5 radius.
        var dead = Make<uPSphereCollider>("dead", new Vector3(-3, 3, 0), true);
        // rough and smooth start resting on the ground and sliding at 5 along x. Multiply gives
        // rough a friction of 1 × 1 = 1, and 5 × 5/7 ≈ 3.57 sits inside the expected range. smooth
        // keeps nearly all its speed.
        var rough = Make<uPSphereCollider>("rough", new Vector3(0, 1, 5), true);
        var smooth = Make<uPSphereCollider>("smooth", new Vector3(0, 1, -5), true);
        bouncy.radius = dead.radius = rough.radius = smooth.radius = 0.5f;
        bouncy.physicsMaterial = new PhysicsMaterial { elasticity = 1 };
        dead.physicsMaterial = new PhysicsMaterial();
        rough.physicsMaterial = new PhysicsMaterial { friction = 1 };
        smooth.physicsMaterial = new PhysicsMaterial();
        rough.uPRigidbody.velocity = smooth.uPRigidbody.velocity = new Vector3(5, 0, 0);
        Play.Frames(50);
        // Both elastic balls are dropped from y = 3, 2 above where they would rest, and are still
        // above y = 2 after 50 frames.
        Assert.True(bouncy.uPTransform.position.y > 2f && springy.uPTransform.position.y > 2f);
        Assert.InRange(dead.uPTransform.position.y, 0.95f, 1.02f);
        // Friction turns the rough ball's slide into rolling at 5/7 of the speed.
        Assert.InRange(rough.uPRigidbody.velocity.x, 3.4f, 3.8f);
        Assert.True(smooth.uPRigidbody.velocity.x > 4.9f);
    }

    [Fact]
    public void ContactsSeparateBodiesReportTheCollisionAndHoldThemOnTheGround()
    {
        Engine.Reset();
        Ground();
        // The ball and the box start 4 apart on the ground and close on each other at 4 each.
        var ball = Make<uPSphereCollider>("ball", new Vector3(-2, 1, 0), true);
        ball.radius = 0.5f;
        var box = Make<uPBoxCollider>("box", new Vector3(2, 1, 0), true);
        ball.uPRigidbody.velocity = new Vector3(4, 0, 0);
        box.uPRigidbody.velocity = new Vector3(-4, 0, 0);
        CollisionResult hit = null;
        // Only the ball's report about the box is kept. It gives the ball as source and a normal
        // along −x, pointing from the box back toward the ball.
        ball.OnCollision += r => { if (r.target.collider == box) hit = r; };
        Play.Frames(100);
        Assert.NotNull(hit);
        Assert.Same(ball, hit.source.collider);
        Assert.True(hit.collisionData.contactNormal.x < -0.9f);
        // Both bodies have turned back, and neither was pushed into or off the ground, so both
        // centres stay near y = 1.
        Assert.True(ball.uPRigidbody.velocity.x < 0 && box.uPRigidbody.velocity.x > 0);
        Assert.InRange(ball.uPTransform.position.y, 0.95f, 1.02f);
        Assert.InRange(box.uPTransform.position.y, 0.95f, 1.02f);
    }

    [Fact]
    public void FallingBallsBounceApartAsFastAsTheyMetAndAPointApartIsSettled()
    {
        Engine.Reset();
        // Gravity pulls both balls alike, so it leaves their bounce alone, whichever the pair takes
        // first: the high ball comes down on the low one from either side.
        var pairs = new List<uPSphereCollider[]>();
        // Pairs are placed at z = side × 10, so they are 6 apart. Each high ball is shifted 0.6
        // sideways from its low one, so they meet off-centre, and the offset is mirrored between
        // the pairs.
        foreach (float side in new[] { -0.3f, 0.3f })
        {
            var low = Make<uPSphereCollider>("low", new Vector3(-side, 0, side * 10), true);
            var high = Make<uPSphereCollider>("high", new Vector3(side, 2, side * 10), true);
            foreach (var b in new[] { low, high }) { b.radius = 0.5f; b.physicsMaterial = new PhysicsMaterial { elasticity = 1 }; }
            // Only the high ball moves at first, falling at 5, so with full elasticity their speed
            // apart after the bounce should also be 5.
            high.uPRigidbody.velocity = new Vector3(0, -5, 0);
            pairs.Add(new[] { low, high });
        }
        Play.Frames(20);
        foreach (var pair in pairs) Assert.InRange((pair[1].uPRigidbody.velocity - pair[0].uPRigidbody.velocity).magnitude, 4.9f, 5.1f);
        // A point 5 m apart needs no push, so it does not hold the position passes back.
        uPSphereCollider a = pairs[0][0], c = pairs[1][0];
        var apart = new ContactData(Vector3.forward * 0.5f, Vector3.back * 0.5f, Vector3.back);
        var contact = new ContactConstraint();
        // The two-body and one-body constraints are built on the same data, then prepared with
        // PreProcess before ProcessPosition, using the same 0.02 step.
        contact.BuildContact(apart, a.shape, c.shape, a.uPRigidbody, c.uPRigidbody);
        var single = new SingleContactConstraint();
        single.BuildContact(apart, a.shape, c.shape, a.uPRigidbody);
        contact.PreProcess(0.02f);
        single.PreProcess(0.02f);
        Assert.True(contact.ProcessPosition(0.02f) && single.ProcessPosition(0.02f));
    }

    [Fact]
    public void BodiesDroppedOnABoxFloorComeToRest()
    {
        Engine.Reset();
        Ground();
        // The box is dropped from y = 2 and falls onto the ground's top.
        var box = Make<uPBoxCollider>("box", new Vector3(0, 2, 0), true);
        // An upright cylinder lands flat and stands on its cap. A lying capsule and a ball sliding
        // slowly, pushed only through their centres and with no friction, do not turn.
        var cylinder = Make<uPCylinderCollider>("cylinder", new Vector3(4, 4, 0), true);
        var ball = Make<uPSphereCollider>("ball", new Vector3(0, 4, 4), true);
        ball.radius = 0.5f;
        ball.uPRigidbody.velocity = new Vector3(0.02f, 0, 0);
        uPCollider[] round = { Make<uPCapsuleCollider>("capsule", new Vector3(-4, 4, 0), Quaternion.Euler(0, 0, 90), true), ball };
        Play.Frames(100);
        // The ground's top (0.5) plus half the box (0.5).
        Assert.InRange(box.uPTransform.position.y, 0.998f, 1.002f);
        Assert.True(box.uPRigidbody.velocity.magnitude < 1e-3f);
        // turn collects the largest change in direction of the up and right axes of the capsule
        // and the ball over any single step.
        float turn = 0;
        for (int i = 0; i < 300; i++)
        {
            // Rotations are copied before each step, so each one is compared with its own value
            // from just before that step.
            var was = System.Array.ConvertAll(round, c => c.shape.rotation);
            Engine.Step();
            // The i >= 280 check in the loop condition skips the measurement for all but the last
            // 20 of the 300 steps, after the bodies have had time to settle.
            for (int j = 0; i >= 280 && j < round.Length; j++)
                foreach (var axis in new[] { Vector3.up, Vector3.right })
                    turn = Mathf.Max(turn, Vector3.Angle(was[j] * axis, round[j].shape.rotation * axis));
        }
        Assert.True(turn < 0.2f, "turned " + turn + " degrees a step");
        // 1.5 is the ground's top at 0.5 plus 1 for the upright cylinder's lower half. The lying
        // capsule rests with its centre at about y = 1.
        Assert.InRange(cylinder.uPTransform.position.y, 1.49f, 1.51f);
        Assert.InRange(round[0].uPTransform.position.y, 0.99f, 1.01f);
        foreach (var c in round) Assert.True(c.uPRigidbody.velocity.magnitude < 0.05f, c.name + " " + c.uPRigidbody.velocity.magnitude);
    }

    [Fact]
    public void CapsulesAndCylindersTouchWhereTheyStand()
    {
        Engine.Reset();
        // The post, knob, log and beam have no rigidbody and stay put; only the bodies above them
        // fall.
        Make<uPCapsuleCollider>("post", new Vector3(5, 1, 0));
        var stacked = Make<uPCapsuleCollider>("stacked", new Vector3(5, 4, 0), true);
        Make<uPSphereCollider>("knob", new Vector3(-5, 1, 8));
        var onKnob = Make<uPCapsuleCollider>("onKnob", new Vector3(-5, 4, 8), true);
        var lying = Quaternion.Euler(0, 0, 90);
        Make<uPCylinderCollider>("log", new Vector3(-5, 1, 0), lying);
        var onLog = Make<uPSphereCollider>("onLog", new Vector3(-5, 3, 0), true);
        onLog.radius = 0.5f;
        // The beam lies along x and is 4 long. The test takes its inner axis segment to end at x =
        // 1.5, and the ball starts at x = 1.8, past that end and above the rounded cap.
        Make<uPCapsuleCollider>("beam", new Vector3(0, 1, 8), lying).height = 4;
        var offBeam = Make<uPSphereCollider>("offBeam", new Vector3(1.8f, 3, 8), true);
        offBeam.radius = 0.5f;
        float nearest = 9;
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            Vector3 p = offBeam.uPTransform.position;
            // Distance from the ball's centre to the nearest point of that segment (y = 1, z = 8,
            // x capped at 1.5). It must never drop much under 1, the two 0.5 radii, while the ball
            // rolls off beyond x = 2.5.
            nearest = Mathf.Min(nearest, (p - new Vector3(Mathf.Min(p.x, 1.5f), 1, 8)).magnitude);
        }
        // The stacked capsule and the capsule on the knob both end 2 above their support's centre.
        // The ball on the lying log ends at y = 2, the log's top at 1.5 plus its 0.5 radius.
        Assert.InRange(stacked.uPTransform.position.y, 2.95f, 3.02f);
        Assert.InRange(onKnob.uPTransform.position.y, 2.95f, 3.02f);
        Assert.InRange(onLog.uPTransform.position.y, 1.95f, 2.02f);
        Assert.True(nearest > 0.95f && offBeam.uPTransform.position.x > 2.5f);
    }

    [Fact]
    public void ABallDroppedOffTheAxisRestsOnAFlatCylinder()
    {
        Engine.Reset();
        var disc = Make<uPCylinderCollider>("disc", Vector3.zero);
        disc.radius = 1.5f;
        disc.height = 0.4f;
        // x = 1 puts the ball off the disc's axis but inside its 1.5 rim, so it lands on the flat
        // top, not on the edge.
        var ball = Make<uPSphereCollider>("ball", new Vector3(1, 2, 0), true);
        ball.radius = 0.5f;
        Play.Frames(60);
        // The disc's top (0.2) plus the ball's radius.
        Assert.InRange(ball.uPTransform.position.y, 0.65f, 0.72f);
    }

    [Fact]
    public void ShapesBoundSupportAndWeighThemselvesAsTheyStand()
    {
        // Passes when two vectors are within a millimetre of each other, and names both otherwise.
        System.Action<Vector3, Vector3> near = (want, got) => Assert.True((want - got).magnitude < 1e-3f, want + " != " + got);
        var moved = new Transformation(new Vector3(5, 0, 0), Quaternion.identity, Vector3.one);
        var turned = new Transformation(Vector3.zero, Quaternion.Euler(0, 0, 45), Vector3.one);
        var upright = new Transformation(Vector3.zero, Quaternion.Euler(0, 0, 90), Vector3.one);
        var stretched = new Transformation(Vector3.zero, Quaternion.identity, new Vector3(2, 1, 1));
        // Turned boxes' bounds reach their corners; a cached box keeps its corners with its pose and size.
        var box = new BoxShape(Vector3.one, Vector3.zero);
        box.SetTransformation(ref turned);
        // A unit box turned 45° about z reaches x = √2/2 ≈ 0.707 at a corner.
        Assert.InRange(box.CalculateBounds().maxBB.x, 0.7f, 0.72f);
        var cached = new CachedBoxShape(new Vector3(10, 0.2f, 0.2f), Vector3.zero);
        // The cached box keeps its corners in world space. Before any pose is set, max is the
        // half-size (5, 0.1, 0.1).
        near(new Vector3(5, 0.1f, 0.1f), cached.max);
        cached.SetTransformation(ref turned);
        // Turned 45°, the highest corner sits at (5 + 0.1)·sin 45° ≈ 3.606.
        Assert.InRange(cached.CalculateBounds().maxBB.y, 3.6f, 3.62f);
        cached.SetTransformation(ref upright);
        // Turned 90° about z, the long side lies along y, so the farthest point toward +x is only
        // the 0.1 half-thickness.
        Assert.InRange(cached.SupportMapping(Vector3.right).x, 0.099f, 0.101f);
        cached.SetTransformation(ref moved);
        near(new Vector3(10, 0.1f, 0.1f), cached.max);
        // Moved by 5 along x, the corner became (10, 0.1, 0.1). Changing localSize then updates it
        // without another SetTransformation: a half-size of 1 gives (6, 1, 1).
        cached.localSize = Vector3.one * 2;
        near(new Vector3(6, 1, 1), cached.max);
        // A moved cached capsule's caps go with it; capsules and cylinders along x stretch with x.
        var capsule = new CachedCapsuleShape(2, 0.5f, 1, Vector3.zero);
        capsule.SetTransformation(ref moved);
        // The capsule, 2 tall around (5, 0, 0), reaches y = 1 at the top of its cap.
        near(new Vector3(5, 1, 0), capsule.SupportMapping(Vector3.up));
        var cachedCapsule = new CachedCapsuleShape(4, 0.5f, 1, Vector3.zero);
        var cachedCylinder = new CachedCylinderShape(4, 0.5f, 1, Vector3.zero);
        CollisionShape[] alongX = { new CapsuleShape(4, 0.5f, 0, Vector3.zero), new CylinderShape(4, 0.5f, 0, Vector3.zero), cachedCapsule, cachedCylinder };
        foreach (var shape in alongX) shape.SetTransformation(ref stretched);
        // The cached pair are built with 1 and only set to axis 0 after the stretch, so their
        // support must follow an axis changed after the pose was set.
        cachedCapsule.axis = cachedCylinder.axis = 0;
        // Half of the length 4, stretched twice along x, gives x = 4 for every shape.
        foreach (var shape in alongX) near(new Vector3(4, 0, 0), shape.SupportMapping(Vector3.right));
        // A flat cached disc's bounds reach its rim; a cylinder's margin shrinks its radius.
        Assert.True(new CachedCylinderShape(0.4f, 1.5f, 1, Vector3.zero).CalculateBounds().radius > 1.5f);
        // With a 0.1 margin the rim used here lies at 0.9 instead of 1, while the top stays at y =
        // 1.
        near(new Vector3(0.9f, 1, 0), new CylinderShape(2, 1, 1, Vector3.zero, 0.1f).SupportMappingWithMargin(new Vector3(1, 1e-3f, 0)));
        // Solid inertia per unit mass about each shape's own axis.
        near(new Vector3(0.5f, 7 / 12f, 7 / 12f), new CylinderShape(2, 1, 0, Vector3.zero).CalculateLocalInertiaTensor());
        near(new Vector3(0.11875f, 0.665625f, 0.665625f), new CapsuleShape(3, 0.5f, 0, Vector3.zero).CalculateLocalInertiaTensor());
        // A capsule whose height is twice its radius is a solid ball, so every axis gets 2/5·r² =
        // 0.4.
        near(Vector3.one * 0.4f, new CapsuleShape(2, 1, 1, Vector3.zero).CalculateLocalInertiaTensor());
    }

    [Fact]
    public void NarrowphaseAnswersInTheCallersOrderWithAUnitNormalAndFindsDeepOverlaps()
    {
        // A capsule first: the normal points from the sphere beside it to the capsule.
        var capsule = new CapsuleShape(3, 0.5f, 1, Vector3.zero);
        // The sphere at x = 0.8 overlaps the capsule's 0.5 radius by 0.2. contactA is the point on
        // the capsule, the first argument, at its surface x = 0.5.
        var data = NarrowphaseDispatcher.Overlap(capsule, new SphereShape(0.5f, new Vector3(0.8f, 0, 0)));
        Assert.True(data.normal == Vector3.left && data.contactA == new Vector3(0.5f, 0, 0));
        // A sphere centred on the capsule's axis, or on another sphere, still gets a unit normal.
        var onAxis = new SphereShape(0.5f, new Vector3(0, 0.3f, 0));
        var twin = new SphereShape(0.5f, onAxis.center);
        foreach (var d in new[] { NarrowphaseDispatcher.Overlap(onAxis, capsule), NarrowphaseDispatcher.Sweep(onAxis, capsule, Vector3.right),
                                  NarrowphaseDispatcher.Overlap(onAxis, twin), ConvexConvex.Overlap(onAxis, twin) })
            Assert.InRange(d.normal.magnitude, 0.999f, 1.001f);
        // A ball 2 m deep in a tall drum.
        Assert.NotNull(NarrowphaseDispatcher.Overlap(new SphereShape(5, Vector3.zero), new CylinderShape(20, 5, 1, new Vector3(7, 9, 4))));
    }

    [Fact]
    public void SweepsHitWhatTheyApproachAndMissWhatTheyLeave()
    {
        var capsule = new CapsuleShape(3, 0.5f, 1, Vector3.zero);
        var sphere = new SphereShape(0.5f, new Vector3(2, 0, 0));
        // The capsule's surface is 1 from the sphere's. Moving 1.5 toward it hits, with the same
        // normal Overlap would give, while moving away finds nothing for either shape.
        Assert.Equal(Vector3.left, NarrowphaseDispatcher.Sweep(capsule, sphere, new Vector3(1.5f, 0, 0)).normal);
        Assert.Null(NarrowphaseDispatcher.Sweep(capsule, sphere, new Vector3(-1.5f, 0, 0)));
        Assert.Null(NarrowphaseDispatcher.Sweep(new SphereShape(0.5f, Vector3.zero), sphere, new Vector3(-1, 0, 0)));
        // A box's corner driven at a ball off its diagonal: 0.53 m along the normal closes the 0.49 m gap.
        var box = new BoxShape(Vector3.one, Vector3.zero);
        var ball = new SphereShape(0.5f, new Vector3(1.2f, 1.2f, 0));
        Assert.NotNull(NarrowphaseDispatcher.Sweep(box, ball, new Vector3(0.45f, 0.3f, 0)));
        // The opposite move carries the corner away from the ball, so there is no hit.
        Assert.Null(NarrowphaseDispatcher.Sweep(box, ball, new Vector3(-0.7f, -0.5f, 0)));
    }

    /// <summary>
    /// A unit cube around the origin: bits 0, 1 and 2 of i pick the x, y and z sides. The 24
    /// vertices list each of the 8 corners three times, so a hull built from it has repeats to
    /// drop.
    /// </summary>
    static Mesh Cube()
    {
        var mesh = new Mesh();
        var v = new List<Vector3>();
        for (int i = 0; i < 24; i++) v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
        mesh.vertices = v.ToArray();
        return mesh;
    }

    /// <summary>
    /// A unit octahedron plus an inner point at its centre.
    /// </summary>
    static Mesh Octahedron()
    {
        var mesh = new Mesh();
        mesh.vertices = new[] { Vector3.up, Vector3.left, Vector3.back, Vector3.right, Vector3.forward, Vector3.down, Vector3.zero };
        return mesh;
    }

    /// <summary>A decomposition of box hulls, each given by its lowest and highest corner in the object's own space.</summary>
    static uPConvexDecompositionCollider Decomposition(Vector3 at, params Vector3[] corners)
    {
        var go = new GameObject("decomposition");
        go.transform.position = at;
        var col = go.AddComponent<uPConvexDecompositionCollider>();
        var hulls = new List<uPCollisionMesh>();
        // Corners are taken in pairs, so an even count is needed. Each cube vertex shifted by half
        // a unit runs from 0 to 1 and is scaled into the box between the pair's corners.
        for (int i = 0; i < corners.Length; i += 2)
        {
            var hull = uPCollisionMesh.Create();
            foreach (var corner in Cube().vertices) hull.AddVertex(corners[i] + Vector3.Scale(corners[i + 1] - corners[i], corner + Vector3.one * 0.5f));
            hulls.Add(hull.ComputeConvexHull());
        }
        col.convexHulls = hulls.ToArray();
        return col;
    }

    [Fact]
    public void ADecompositionAwayFromTheOriginMeetsAProbeAroundIt()
    {
        Engine.Reset();
        var at = new Vector3(10, 0, 11.2f);
        // Two boxes span x −1.5 to −0.5 and 0.5 to 1.5, leaving a gap at the centre. The 4-wide
        // probe covers both, far from the origin.
        Decomposition(at, new Vector3(-1.5f, -0.5f, -0.5f), new Vector3(-0.5f, 0.5f, 0.5f), new Vector3(0.5f, -0.5f, -0.5f), new Vector3(1.5f, 0.5f, 0.5f));
        var probe = Make<uPBoxCollider>("probe", at);
        probe.isTrigger = true;
        probe.size = new Vector3(4, 2, 2);
        bool entered = false;
        probe.OnTrigger += (other, e) => entered |= e == TriggerEvent.Enter;
        Play.Frames(3);
        Assert.True(entered);
    }

    [Fact]
    public void ABallDroppedIntoABowlRestsOnItsFloorBelowTheBowlsPosition()
    {
        Engine.Reset();
        // The floor fills y −1.5 to −1 within x and z of ±2, and four walls rising to y = 1 close
        // it in. The bowl sits at z = 100.
        Decomposition(new Vector3(0, 0, 100),
            new Vector3(-2, -1.5f, -2), new Vector3(2, -1, 2),
            new Vector3(-2.5f, -1.5f, -2.5f), new Vector3(-2, 1, 2.5f), new Vector3(2, -1.5f, -2.5f), new Vector3(2.5f, 1, 2.5f),
            new Vector3(-2, -1.5f, -2.5f), new Vector3(2, 1, -2), new Vector3(-2, -1.5f, 2), new Vector3(2, 1, 2.5f));
        var ball = Make<uPSphereCollider>("ball", new Vector3(0.5f, 0.5f, 100), true);
        ball.radius = 0.5f;
        Play.Frames(120);
        // The ball rests at the floor's top, −1, plus its 0.5 radius, which is below the bowl's
        // own position at y = 0.
        Assert.InRange(ball.uPTransform.position.y, -0.52f, -0.48f);
        Assert.True(ball.uPRigidbody.velocity.magnitude < 0.1f);
        // Rolled at a wall, it stops there: the wall's normal is its own, not mixed with the floor's.
        ball.uPRigidbody.velocity = new Vector3(3, 0, 0);
        Play.Frames(30);
        // The inner wall is at x = 2, so the ball stops with its centre near 2 − 0.5 = 1.5, still
        // at floor height.
        Assert.InRange(ball.uPTransform.position.x, 1.4f, 1.52f);
        Assert.InRange(ball.uPTransform.position.y, -0.52f, -0.48f);
    }

    [Fact]
    public void ConvexHullAndKDopCollidersCollideLikePrimitives()
    {
        Engine.Reset();
        var dop = new GameObject("dop");
        // The octahedron is flattened to 10 wide with its top at y = 0.5, and serves as a static
        // floor.
        dop.transform.localScale = new Vector3(10, 0.5f, 10);
        dop.AddComponent<MeshFilter>().sharedMesh = Octahedron();
        dop.AddComponent<uPkDOPCollider>();
        var hullObject = new GameObject("hull");
        hullObject.transform.position = new Vector3(0.5f, 3, 0);
        hullObject.AddComponent<MeshFilter>().sharedMesh = Cube();
        hullObject.AddComponent<uPRigidbody>();
        var hull = hullObject.AddComponent<uPConvexHullCollider>();
        // The cube's 24 vertices reduce to its 8 corners, and each corner's normal points straight
        // out from the centre.
        Assert.Equal(8, hull.convexHull.vertices.Length);
        foreach (var corner in hull.convexHull.vertices) Assert.True((corner.normal - corner.position.normalized).magnitude < 1e-3f);
        // A hull and a k-DOP whose mesh comes after them take their shape then, fall with their
        // rigidbody and land on the floor.
        int landed = 0;
        for (int i = 0; i < 2; i++)
        {
            var go = new GameObject("late");
            go.transform.position = new Vector3(-0.6f, 3, i * 1.2f - 0.6f);
            go.AddComponent<uPRigidbody>();
            // The collider is added before the MeshFilter, so it has no mesh yet when it is
            // created.
            uPCollider late = i == 0 ? go.AddComponent<uPConvexHullCollider>() : go.AddComponent<uPkDOPCollider>();
            go.AddComponent<MeshFilter>().sharedMesh = Cube();
            // bit is declared inside the loop, so each handler sets its own bit, and both landing
            // gives 1 | 2 = 3.
            int bit = 1 << i;
            late.OnCollision += r => landed |= bit;
        }
        Play.Frames(150);
        // The cube hull rests with its centre at about y = 1: the floor's top at 0.5 plus half the
        // cube.
        Assert.InRange(hull.uPTransform.position.y, 0.95f, 1.02f);
        Assert.Equal(3, landed);
    }

    [Fact]
    public void HullShapesReachTheirFarthestScaledAndTurnedPointsWithinTheirBounds()
    {
        // An octahedron around (5, 0, 0), its largest x listed first.
        var mesh = uPCollisionMesh.Create();
        foreach (var v in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back }) mesh.AddVertex(v + new Vector3(5, 0, 0));
        var dop = new kDOPShape(mesh, kDOPType.DOP14, Vector3.zero);
        // The farthest DOP14 point toward +x is the first vertex, at x = 6.
        Assert.Equal(6, dop.SupportMapping(Vector3.right).x, 3);
        // Half a turn about y sends x to −x, and y is stretched tenfold.
        var t = new Transformation(Vector3.zero, Quaternion.Euler(0, 180, 0), new Vector3(1, 10, 1));
        dop.SetTransformation(ref t);
        // So (6, 0, 0) becomes (−6, 0, 0).
        Assert.Equal(-6, dop.SupportMapping(Vector3.left).x, 3);
        var hull = new ConvexHullShape(mesh.ComputeConvexHull(), Vector3.zero);
        hull.SetTransformation(ref t);
        // Toward (−2, 1, 0), the top vertex (−5, 10, 0) scores 20 against 12 for (−6, 0, 0), so
        // both shapes answer with y = 10.
        foreach (var shape in new CollisionShape[] { dop, hull }) Assert.Equal(10, shape.SupportMapping(new Vector3(-2, 1, 0)).y, 3);
        var composed = new ComposedConvexShape(new[] { hull.convexHull }, Vector3.zero);
        composed.SetTransformation(ref t);
        // The bounds of all three shapes must reach the stretched top at y = 10.
        foreach (CollisionShape shape in new CollisionShape[] { dop, hull, composed })
            Assert.True(shape.CalculateBounds().maxBB.y > 9.99f);
    }

    [Fact]
    public void MovementDriftsObjectsOnTheWorkerThreadAndTheBalancerWritesThemBack()
    {
        Engine.Reset();
        var go = new GameObject("mover");
        go.AddComponent<uPSphereCollider>();
        go.AddComponent<Movement>();
        // workerThread starts equal to mainThread, so the NotEqual check below passes only once
        // the balancer has run on another thread.
        int mainThread = Thread.CurrentThread.ManagedThreadId, workerThread = mainThread, passes = 0;
        uPLoadBalancer.GetLoadBalancer("Default").OnLoadBalance += () => { workerThread = Thread.CurrentThread.ManagedThreadId; passes++; };
        var pose = go.GetComponent<uPTransform>();
        // The frames wait a little each, so the worker thread keeps up however busy the machine is.
        System.Func<bool> drifted = () => pose.position.magnitude > 2.5f && go.transform.position == pose.position;
        // Runs at most 500 steps, each followed by a 1 ms pause.
        for (int i = 0; i < 500 && !drifted(); i++) { Engine.Step(); Thread.Sleep(1); }
        Assert.True(drifted());
        Assert.NotEqual(mainThread, workerThread);

        // Destroyed, it drifts no more while the balancer runs on for another object (two passes:
        // one may have begun before).
        new GameObject("other").AddComponent<uPSphereCollider>();
        // The second object keeps the balancer busy after the mover is destroyed.
        Object.Destroy(go);
        Vector3 left = pose.position;
        for (int pass = 0; pass < 2; pass++)
        {
            int seen = passes;
            left = pose.position;
            // Each round waits until at least two passes beyond its starting count have run. left
            // holds the mover's position when the last round began, and it must be unchanged at
            // the end.
            Play.Until(() => { Thread.Sleep(1); return passes > seen + 1; });
        }
        Assert.Equal(left, pose.position);
    }

    [Fact]
    public void ABalancerMadeForAPrefixIsFoundByIt()
    {
        Engine.Reset();
        // Asking for "Slow" again returns the same balancer object rather than a new one.
        var slow = uPLoadBalancer.GetLoadBalancer("Slow");
        Assert.Same(slow, uPLoadBalancer.GetLoadBalancer("Slow"));
    }

    [Fact]
    public void SweptBoundsExtendAsFarAsTheirBox()
    {
        var bounds = new uPBounds();
        // After the box is swept 4 along −x, extends must equal the full span from minBB to maxBB.
        bounds.UpdateBounds(Vector3.zero, Vector3.zero, 1, Vector3.one);
        bounds.Sweep(new Vector3(-4, 0, 0));
        Assert.Equal(bounds.maxBB - bounds.minBB, bounds.extends);
    }

    [Fact]
    public void GrabPullsTheAnchorToThePointAndWorldPointPinsIt()
    {
        Engine.Reset();
        var grabbed = Make<uPSphereCollider>("grabbed", Vector3.zero, true);
        // Without gravity, the only pull on the grabbed ball is toward (3, 4, 0), 5 from where it
        // starts.
        grabbed.uPRigidbody.useGravity = false;
        var grab = new GameObject("grab").AddComponent<GrabConstraintHandler>();
        grab.rigidbody = grabbed.uPRigidbody;
        grab.worldPoint = new Vector3(3, 4, 0);
        // A bob on an anchor 2 m from its centre, level with it, swings down and holds the distance.
        var pinned = Make<uPSphereCollider>("pinned", new Vector3(10, 0, 0), true);
        pinned.radius = 0.25f;
        var pin = new GameObject("pin").AddComponent<WorldPointConstraintHandler>();
        pin.rigidbody = pinned.uPRigidbody;
        // The local anchor, 2 along x, puts the pin point at (12, 0, 0), where worldPoint is. The
        // ball therefore starts level with the pin and swings down on a 2 m arm.
        pin.anchor = new Vector3(2, 0, 0);
        pin.worldPoint = new Vector3(12, 0, 0);
        float lowest = 0;
        for (int i = 0; i < 100; i++)
        {
            Engine.Step();
            lowest = Mathf.Min(lowest, pinned.uPTransform.position.y);
            // On every step the ball's centre stays within 5 mm of 2 m from the pin.
            Assert.InRange((pinned.uPTransform.position - pin.worldPoint).magnitude, 1.995f, 2.005f);
        }
        Assert.True((grabbed.uPTransform.position - grab.worldPoint).magnitude < 0.05f);
        // Reaching below −1.9 means the ball swung almost to the bottom of its arc, 2 below the
        // pin.
        Assert.True(lowest < -1.9f);
    }

    [Fact]
    public void SimulationHostsItselfAgainAfterAReset()
    {
        // Two resets in a row. Each time the ball must fall, and the uPSimulation object and the
        // Default balancer must be there again.
        for (int run = 0; run < 2; run++)
        {
            Engine.Reset();
            var ball = Make<uPSphereCollider>("ball", new Vector3(0, 5, 0), true);
            Play.Frames(10);
            Assert.True(ball.uPTransform.position.y < 4.9f);
            Assert.NotNull(GameObject.Find("uPSimulation"));
            Assert.True(uPLoadBalancer.GetLoadBalancer("Default"));
        }
    }
}
