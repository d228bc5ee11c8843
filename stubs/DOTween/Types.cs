// DOTween stand-in: the enums and delegates of DG.Tweening that the game names, the ease curves
// and the shortest-way rotation.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutBack, InOutCirc }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public delegate void TweenCallback();
}

namespace DG.Tweening.Core.Easing
{
    static class EaseManager
    {
        const float Overshoot = 1.70158f;

        // Robert Penner's easing equations on t in [0, 1].
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutCirc:
                    t *= 2f;
                    if (t < 1f) return -0.5f * (System.MathF.Sqrt(1f - t * t) - 1f);
                    t -= 2f;
                    return 0.5f * (System.MathF.Sqrt(1f - t * t) + 1f);
                default: return t;
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    static class RotateOptions
    {
        // RotateMode.Fast: the end angle on each axis is moved to within 180 degrees of the start.
        internal static Vector3 Shortest(Vector3 start, Vector3 end) =>
            start + new Vector3(Shortest(end.x - start.x), Shortest(end.y - start.y), Shortest(end.z - start.z));

        static float Shortest(float d)
        {
            d %= 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
