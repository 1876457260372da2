/*
 * A state machine that moves the rabbit around a closed track. It runs a straight leg up the right
 * side, a half circle over the top, a straight leg down the left, and a half circle under the
 * bottom back to the start. RabbitStateContext holds one IRabbitState and ends the old one before
 * starting the new. Each state writes NowState on start and, on update, either moves the rabbit or
 * asks Rabbit.SetState for the next leg.
 */
using UnityEngine;

public class RabbitStateContext
{
    private IRabbitState RabbitState;

    public RabbitStateContext()
    {

    }

    /// <summary>
    /// The first call has no old state to end, so it only starts the new one.
    /// </summary>
    public void SetState(IRabbitState rabbitState)
    {
        if (RabbitState != null)
        {
            RabbitState.StateEnd();
        }

        RabbitState = rabbitState;
        RabbitState.StateStart();
    }

    /// <summary>
    /// Needs a prior SetState, since the held state is null until then.
    /// </summary>
    public void StateUpdate()
    {
        RabbitState.StateUpdate();
    }
}

/// <summary>
/// Base for the states; each keeps the Rabbit it moves and reads Speed and TransformRabbit from it.
/// </summary>
public abstract class IRabbitState
{
    protected Rabbit Rabbit;

    public IRabbitState(Rabbit rabbit)
    {
        Rabbit = rabbit;
    }

    public abstract void StateStart();
    public abstract void StateUpdate();
    public abstract void StateEnd();
}

/// <summary>
/// Sets NowState and does nothing on update, so the rabbit stays put until another SetState.
/// </summary>
public class RabbitStateIdle : IRabbitState
{
    public RabbitStateIdle(Rabbit rabbit) : base(rabbit)
    {

    }

    public override void StateStart()
    {
        Rabbit.NowState = RabbitStateNow.Idle;
    }

    public override void StateUpdate()
    {

    }

    public override void StateEnd()
    {
    }
}

public class RabbitStateLineUp : IRabbitState
{
    private Vector3 Target = new Vector3(4.6f, 3.2f);

    public RabbitStateLineUp(Rabbit rabbit) : base(rabbit)
    {

    }

    public override void StateStart()
    {
        Rabbit.NowState = RabbitStateNow.LineUp;
    }

    public override void StateUpdate()
    {
        // MoveTowards never overshoots, so the position lands exactly on Target. The following
        // update then switches to CircleUp, which starts at this same point.
        if (Rabbit.transform.position == Target)
        {
            Rabbit.SetState(RabbitStateNow.CircleUp);
        }
        else
        {
            Rabbit.TransformRabbit.position = Vector3.MoveTowards(Rabbit.TransformRabbit.position, Target, Rabbit.Speed * Time.deltaTime);
            Rabbit.TransformRabbit.rotation = Quaternion.identity;
        }
    }

    public override void StateEnd()
    {
    }
}

public class RabbitStateCircleUp : IRabbitState
{
    /// <summary>
    /// Target only supplies the exit height. The circle has radius 4.6 around Center, so angle 0 is
    /// (4.6, 3.2), the end of LineUp.
    /// </summary>
    private Vector3 Target = new Vector3(-4.6f, 3.2f);
    private Vector3 Center = new Vector3(0, 3.2f);
    private float Speed;
    private float Angle;

    public RabbitStateCircleUp(Rabbit rabbit) : base(rabbit)
    {

    }

    public override void StateStart()
    {
        Rabbit.NowState = RabbitStateNow.CircleUp;
    }

    public override void StateUpdate()
    {
        // Leaves once the arc passes angle π and dips below the centre line on the left, just past
        // (-4.6, 3.2).
        if (Rabbit.TransformRabbit.position.y < Target.y)
        {
            Rabbit.SetState(RabbitStateNow.LineDown);
        }
        else
        {
            // Angular speed is 2π / (25 / Rabbit.Speed). With Speed 10 a full turn takes 2.5 s,
            // about 2.51 rad/s, so this half circle lasts about 1.25 s.
            Speed = ((Mathf.PI * 2) / (5f / Rabbit.Speed * 5));
            Angle += Speed * Time.deltaTime;

            var newX = Center.x + (Mathf.Cos(Angle) * 4.6f);
            var newY = Center.y + (Mathf.Sin(Angle) * 4.6f);
            Rabbit.TransformRabbit.position = Vector3.right * newX + Vector3.up * newY;
            Vector3 _dir = Vector3.Normalize(Rabbit.TransformRabbit.position - Center);
            // Vector3.Angle is unsigned, 0 to 180°, which covers the upper half: 0° at the right
            // end, 90° at the top and 180° at the left.
            Rabbit.TransformRabbit.rotation = Quaternion.Euler(0f, 0f, Vector3.Angle(Vector3.right, _dir));
        }
    }

    public override void StateEnd()
    {
    }
}

public class RabbitStateLineDown : IRabbitState
{
    /// <summary>
    /// Straight down the left side from the end of CircleUp, held at z rotation 180°.
    /// </summary>
    private Vector3 Target = new Vector3(-4.6f, -2.7f);

    public RabbitStateLineDown(Rabbit rabbit) : base(rabbit)
    {

    }

    public override void StateStart()
    {
        Rabbit.NowState = RabbitStateNow.LineDown;
    }

    public override void StateUpdate()
    {
        if (Rabbit.transform.position == Target)
        {
            Rabbit.SetState(RabbitStateNow.CircleDown);
        }
        else
        {
            Rabbit.TransformRabbit.position = Vector3.MoveTowards(Rabbit.TransformRabbit.position, Target, Rabbit.Speed * Time.deltaTime);
            Rabbit.TransformRabbit.rotation = Quaternion.Euler(0, 0, 180);
        }
    }

    public override void StateEnd()
    {
    }
}

public class RabbitStateCircleDown : IRabbitState
{
    private Vector3 Target = new Vector3(4.6f, -2.7f);
    private Vector3 Center = new Vector3(0, -2.7f);
    private float Speed;
    private float Angle;

    public RabbitStateCircleDown(Rabbit rabbit) : base(rabbit)
    {

    }

    public override void StateStart()
    {
        Rabbit.NowState = RabbitStateNow.CircleDown;
    }

    public override void StateUpdate()
    {
        // Leaves once the arc rises back above the centre line on the right; LineUp then climbs to
        // the start of CircleUp.
        if (Rabbit.TransformRabbit.position.y > Target.y)
        {
            Rabbit.SetState(RabbitStateNow.LineUp);
        }
        else
        {
            Speed = ((Mathf.PI * 2) / (5f / Rabbit.Speed * 5));
            Angle += Speed * Time.deltaTime;

            // The negative radius mirrors the circle. Angle 0 is (-4.6, -2.7), the end of
            // LineDown, and as sin grows, y drops below Center. The rabbit passes (0, -7.3) at π/2
            // and reaches (4.6, -2.7) at π.
            var newX = Center.x + (Mathf.Cos(Angle) * -4.6f);
            var newY = Center.y + (Mathf.Sin(Angle) * -4.6f);
            Rabbit.TransformRabbit.position = Vector3.right * newX + Vector3.up * newY;
            Vector3 _dir = Vector3.Normalize(Rabbit.TransformRabbit.position - Center);
            // Rotation runs from 180° at the left end to 270° at the bottom and 360° at the right
            // end.
            Rabbit.TransformRabbit.rotation = Quaternion.Euler(0f, 0f, 180+ Vector3.Angle(Vector3.left, _dir));


        }
    }

    public override void StateEnd()
    {
    }
}
