/*
 * Models a wheel spin as three phases: constant acceleration from rest, constant speed, and
 * constant deceleration back to rest. Each factory derives every phase's time, acceleration and
 * distance from its four inputs. ComputeRotate then reads those fields to turn elapsed time into
 * an angle. Distances are negated, so the returned angle falls as time passes.
 */
using UnityEngine;

public class ComputeWheelParams
{
    public float baseD;

    public float speedupT; // seconds
    public float speedupA;
    private float speedupD;
    public float uniformT; // seconds
    private float uniformV;
    private float uniformD;
    public float slowdownT; // seconds
    private float slowdownA;
    private float slowdownD;
    public float totalD;
    public float totalT;

    public static ComputeWheelParams GetParams1(float speedupT, float speedupD, float uniformT, float slowdownT)
    {
        ComputeWheelParams p = new ComputeWheelParams();
        p.speedupT = speedupT;
        p.speedupD = speedupD;
        p.uniformT = uniformT;
        p.slowdownT = slowdownT;

        p.speedupA = p.ComputeA(p.speedupT, p.speedupD);
        p.uniformV = p.speedupA * p.speedupT;
        p.uniformD = p.uniformV * p.uniformT;
        // This deceleration brings uniformV exactly to zero at slowdownT, so the slowdown distance
        // works out to half of uniformV times slowdownT.
        p.slowdownA = -(p.uniformV / p.slowdownT);
        p.slowdownD = p.ComputeD(p.slowdownA, p.slowdownT, p.uniformV);
        p.totalD = -(p.speedupD + p.uniformD + p.slowdownD);
        p.totalT = p.speedupT + p.uniformT + p.slowdownT;
        return p;
    }

    /// <summary>
    /// Solves the phase times from distances. With speedupT 0.3 and speedupD 90, acceleration is
    /// 2000 and top speed 600. A uniformD of 30 then lasts 0.05 s, and a slowdownD of 300 lasts 1.0
    /// s, since braking to rest averages half the top speed. That gives totalD -420 and totalT
    /// 1.35.
    /// </summary>
    public static ComputeWheelParams GetParams2(float speedupT, float speedupD, float uniformD, float slowdownD)
    {
        ComputeWheelParams p = new ComputeWheelParams();
        p.speedupT = speedupT;
        p.speedupD = speedupD;
        p.uniformD = uniformD;
        p.slowdownD = slowdownD;

        p.speedupA = p.ComputeA(p.speedupT, p.speedupD);
        p.uniformV = p.speedupA * p.speedupT;
        p.uniformT = uniformD / p.uniformV;
        p.slowdownT = slowdownD * 2 / p.uniformV;
        p.slowdownA = -(p.uniformV / p.slowdownT);
        p.totalD = -(p.speedupD + p.uniformD + p.slowdownD);
        p.totalT = p.speedupT + p.uniformT + p.slowdownT;
        return p;
    }

    public float ComputeA(float t, float d)
    {
        return 2 * d / (t * t);
    }

    public float ComputeD(float a, float t)
    {
        return 0.5f * a * t * t;
    }

    public float ComputeD(float a, float t, float v)
    {
        return ComputeD(a, t) + v * t;
    }

    public float ComputeRotate(float time)
    {
        // Outside the spin the angle is clamped: 0 before it starts and totalD once it has ended.
        if (time <= 0)
            return 0;

        if (time < speedupT)
        {
            return -ComputeD(speedupA, time);
        }
        else if (time < speedupT + uniformT)
        {
            return -(speedupD + uniformV * (time - speedupT));
        }
        else if (time < speedupT + uniformT + slowdownT)
        {
            return -(speedupD + uniformD + ComputeD(slowdownA, time - speedupT - uniformT, uniformV));
        }
        else
        {
            return totalD;
        }
    }

    public float ComputeEase(float time, float duration, float overshootOrAmplitude, float period)
    {
        // Divides the angle by the span from baseD to totalD; WheelRewardLayout sets baseD to the
        // wheel's angle when a spin starts.
        float d = ComputeRotate(time);
        float t = d / (totalD - baseD);
        return t;
    }
}
