using UnityEngine;

/// <summary>
/// Members are declared in order of progress: played, current, then locked.
/// </summary>
public enum PlayState
{
    played,//已经通过
    current,//当前关卡
    locked//锁住的关卡
}
