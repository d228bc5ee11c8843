/*
 * Decides whether a free rewarded video may be offered. It returns false when no video is cached
 * or the strategy turns free coins off, and otherwise returns true with leftTime set to the
 * seconds still to wait after the stored show time.
 */
using System;
using valnoVex;

namespace Model
{
    public class RewardVideoModel
    {
        public static bool IsShowRewardVideo(out int leftTime)
        {
            leftTime = 0;
            if (!ADManager.Instance.IsRewardedVideoCached)
            {
                return false;
            }
            if (!GameStrady.getInstance().IsShowFreeCoin())
            {
                return false;
            }
            string freeHintShowTime = GameDataManager.getInstance().GetFreeHintShowTime();
            if (!string.IsNullOrEmpty(freeHintShowTime))
            {
                DateTime lastTime = Convert.ToDateTime(freeHintShowTime);
                TimeSpan span = DateTime.Now - lastTime;
                int v = GameStrady.getInstance().GetRewardVideoInterval();
                // A stored time in the future restarts the wait at the full interval and stamps
                // the stored time with now.
                if (span.TotalSeconds < 0)
                {
                    leftTime = v;
                    string timeString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    GameDataManager.getInstance().SetFreeHintShowTime(timeString);
                }
                else
                {
                    // Example: an interval of 300 with 120 seconds elapsed gives 180; after 400
                    // seconds it gives -100, which is clamped to 0 below.
                    leftTime = (int)(v - span.TotalSeconds);
                }
                if (leftTime < 0)
                {
                    leftTime = 0;
                }
            }
            return true;
        }
    }
}
