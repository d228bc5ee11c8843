/*
 * Holds a reward's type and count, and turns a config string into a RewardType.
 */
using valnoVex;

namespace Model.Data
{
    public class RewardData : RandomObject
    {
        internal RewardType rewardType;
        public int count;

        public enum RewardType
        {
            COIN,//金币
            HINT_SALE_TIME,//打折时间
            HINT,//道具,提示
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Null, empty, "coin" and any unknown string such as
        /// "Hint" all give COIN; only "time" and "hint" select the other two types.
        /// </summary>
        public static RewardType ParseRewardType(string str)
        {
            if (string.IsNullOrEmpty(str) || str.Equals("coin"))
            {
                return RewardType.COIN;
            }
            if (str.Equals("time"))
            {
                return RewardType.HINT_SALE_TIME;
            }
            if (str.Equals("hint"))
            {
                return RewardType.HINT;
            }
            return RewardType.COIN;
        }

        public override string ToString()
        {
            return string.Format("RewardData:type:{0},count:{1}", rewardType, count);
        }
    }
}
