using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class MovementTests : GameTest
{
    MovingEntity2D Entity(float x, float maxSpeed, float mass = 1f)
    {
        MovingEntity2D e = Make<MovingEntity2D>("Entity");
        e.transform.position = new Vector3(x, 0, 0);
        e.mfMaxSpeed = maxSpeed;
        e.mfMass = mass;
        e.mbConstantVelocity = true;
        // One step lets the entity set itself up before mSteerBehavior is used.
        Engine.Step();
        return e;
    }

    [Fact]
    public void SeekAndArriveMoveTheEntityTowardTheTargetWithinMaxSpeed()
    {
        MovingEntity2D e = Entity(0f, 2f);
        // The huge force is cut to the maximum speed of 2. One step of 1/30 s moves the entity
        // 2/30, about 0.067.
        e.mSteerBehavior.AddForce(e.mSteerBehavior.Seek(new Vector2(10, 0)) * 1000f);
        Engine.Step();
        Assert.Equal(2f, e.ENTITY_VELOCITY.x, 3);
        Assert.Equal(2f / 30f, e.transform.position.x, 3);
        Assert.Equal(new Vector2(1, 0), e.ENTITY_HEADING);

        Vector2 arrive = e.mSteerBehavior.Arrive(new Vector2(e.ENTITY_POSITION.x + 1, 0), EnumDeceleration.slow);
        Assert.True(arrive.x < 0, "one unit away at max speed, arriving brakes");
        // At the target itself, Arrive gives no force.
        Assert.Equal(Vector2.zero, e.mSteerBehavior.Arrive(e.ENTITY_POSITION, EnumDeceleration.fast));

        e.mSteerBehavior.AddForce(new Vector2(1, 0));
        e.mSteerBehavior.AddForce(new Vector2(0, 2));
        Assert.Equal(new Vector2(1, 2), e.mSteerBehavior.Calculate());
        // Calculate clears the forces it summed, so a second call returns zero.
        Assert.Equal(Vector2.zero, e.mSteerBehavior.Calculate());
        // The static Flee returns the unit vector pointing away: (0 - 4) / 4 = -1.
        Assert.Equal(new Vector3(-1, 0, 0), SteeringBehaviors.Flee(Vector3.zero, new Vector3(4, 0, 0)));

        // Flee, truncation and pursuit measure from the entity, not the origin.
        MovingEntity2D away = Entity(10f, 2f);
        // An entity at 10 fleeing from 5 heads right at its maximum speed, 2. A target far away
        // gives no force.
        Assert.Equal(new Vector2(2, 0), away.mSteerBehavior.Flee(new Vector2(5, 0), true));
        Assert.Equal(Vector2.zero, away.mSteerBehavior.Flee(new Vector2(100, 0), true));
        away.mSteerBehavior.AddForce(new Vector2(-90, 0));
        Engine.Step();
        // The -90 push is cut to the maximum speed of 2.
        Assert.Equal(new Vector2(-2, 0), away.ENTITY_VELOCITY);
        away.mSteerBehavior.AddForce(new Vector2(0, 90));
        Engine.Step();
        // A sideways push still keeps the speed at the cap of 2.
        Assert.Equal(2f, away.ENTITY_VELOCITY.magnitude, 3);

        // The target 10 ahead moves up at 2: look-ahead 10 / (2 + 2), so the chaser seeks 5 above it.
        MovingEntity2D chaser = Entity(10f, 2f);
        MovingEntity2D target = Entity(20f, 2f);
        // A force of 60 for one step at mass 1 gives 60 / 30 = 2 upward.
        target.mSteerBehavior.AddForce(new Vector2(0, 60));
        Engine.Step();
        Vector2 toPrediction = (target.ENTITY_POSITION + new Vector2(0, 5) - chaser.ENTITY_POSITION).normalized * 2f;
        Vector2 pursuit = chaser.mSteerBehavior.Pursuit(target);
        Assert.Equal(toPrediction.x, pursuit.x, 3);
        Assert.Equal(toPrediction.y, pursuit.y, 3);
    }

    [Fact]
    public void ElasticCollisionGivesTheVelocityAfterTheHit()
    {
        MovingEntity2D a = Entity(0f, 100f, 1f);
        MovingEntity2D b = Entity(5f, 100f, 3f);
        a.mSteerBehavior.AddForce(new Vector2(60, 0));
        Engine.Step();
        // Here too, 60 for 1/30 s at mass 1 gives a speed of 2.
        Assert.Equal(2f, a.ENTITY_VELOCITY.x, 3);
        // (1-3)/4 * 2 + 0 = -1: the light one bounces back.
        Assert.Equal(-1f, Physics.ElasticCollisionEntities(a, b).x, 3);
        // 0 + 2*1/4 * 2 = 1: the heavy one is pushed on.
        Assert.Equal(1f, Physics.ElasticCollisionEntities(b, a).x, 3);
    }

    [Fact]
    public void MMsTartRunsItsJobOnABackgroundThreadAndLogsTheProgressEachFrame()
    {
        Make<MMsTART>("Loader");
        Engine.Frames(3);
        // The job's scene is not in the build, so the load fails and progress 0 is logged once on
        // each of the three frames.
        Assert.Contains("Error: Scene 'Mexico' couldn't be loaded because it has not been added to the build settings", Logs);
        Assert.Equal(3, Logs.Count(l => l == "Log: 0"));
    }
}

public class HelperTests : GameTest
{
    class Counter : State<string>
    {
        public string log = string.Empty;
        readonly string name;
        public Counter(string name) { this.name = name; }
        public override void Enter() { log += name + ".enter "; }
        public override void Execute(float delta) { log += name + ".run "; }
        public override void Exit() { log += name + ".exit "; }
    }

    [Fact]
    public void RotateAssignLayerConvertersAndTheStateMachine()
    {
        Rotate spinner = Make<Rotate>("Spinner");
        AssignLayer layered = Make<AssignLayer>("Layered");
        layered.LayerToAssign = 12;
        Engine.Frames(30);
        Assert.Equal(12, layered.gameObject.layer);
        // After 30 frames, Rotate has turned the object 100 degrees about y.
        Assert.Equal(100f, spinner.transform.eulerAngles.y, 0);

        Assert.Equal(new Vector2(1, 2), new Vector3(1, 2, 3).convertTo());
        Assert.Equal(new Vector3(4, 5, 0), new Vector2(4, 5).convertTo());
        Assert.Equal(new Vector3(2, 3, 0), new Vector3(1, 1, 9).sum(new Vector2(1, 2)));
        // The point (1, 1) lies at atan2(1, 1) = 45 degrees.
        Assert.Equal(45f, Quaternion.identity.GetRotationInBaseToPosition(1, 1, Vector3.forward).eulerAngles.z, 3);

        Counter a = new Counter("a"), b = new Counter("b");
        FSM<string, string> fsm = new FSM<string, string>("owner");
        fsm.AddState("A", a);
        fsm.AddState("B", b);
        // The first state added is current without an Enter, so a logs a run but no enter.
        fsm.Update(0.1f);
        fsm.ChangeState("B");
        // Changing to an unknown key is ignored, so B stays current.
        fsm.ChangeState("missing");
        fsm.Update(0.1f);
        Assert.Equal("a.run a.exit ", a.log);
        Assert.Equal("b.enter b.run ", b.log);
        Assert.Same(a, fsm.GetLastState);
        Assert.NotEqual(a.Id, b.Id);
        Assert.Equal(a.Id, a.Id);
    }
}
