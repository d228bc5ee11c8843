/*
 * Three values with explicit numbers, zero meaning Undefined.
 */
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined = 0,
        male = 1,
        female = 2,
    }
}
