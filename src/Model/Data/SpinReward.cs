/*
 * Pairs a wheel reward with the position its confirm message started from.
 */
using UnityEngine;

namespace Model.Data
{
    public class SpinReward
    {
        public RewardData Reward;
        public Vector3 StartPosition;
    }
}
