/*
 * Answers the game's feature, price, reward and sale questions by reading a StrategyBean held in
 * _strategy along with player state from GameDataManager. Most answers depend on IsWillingPayUser,
 * and GetUser uses it to pick the pay or no-pay user bean again on every call, so one player can
 * switch groups as purchases, levels or days played change. The holiday calendars for US, German
 * and French players are static fields built once from the time captured when the type
 * initializes. The three DaySaleType values are built from _strategy on first access and then kept
 * on the instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using valnoVex;
using Model.Data;

namespace Model
{
    public class GameStrady : Singleton<GameStrady>
    {
        public static readonly int COIN_INIT_COUNT = 200;
        /// <summary>
        /// Every rule below reads this bean and dereferences it without a null check, so it must be
        /// assigned before any query method is called.
        /// </summary>
        internal StrategyBean _strategy;

        internal UpdateBean UpdateBean;

        /// <summary>
        /// Captured once when the type initializes, and every holiday window and list below is
        /// built from it. A running process therefore keeps the same calendar year until it
        /// restarts. Static initializers run in textual order, so this field must stay declared
        /// above the fields that read it.
        /// </summary>
        private static DateTime Now = DateTime.Now;
        /// <summary>The year whose winter holidays are current: in January, the one before.</summary>
        private static int winterYear = Now.Month == 1 ? Now.Year - 1 : Now.Year;
        /// <summary>
        /// With winterYear taken from the captured time, a January run gets a start on Dec 23 of
        /// the year before.
        /// </summary>
        private static DateTime usHolidayStart = new DateTime(winterYear,12,23);
        /// <summary>
        /// Runs from Dec 23 to the end of Jan 5 of the next year. In January the window is the
        /// winter that has begun, so Jan 1-5 of the current year fall inside it.
        /// </summary>
        private static DateTime usHolidayEnd = new DateTime(winterYear + 1, 1, 5, 23, 59, 59);
        /// <summary>
        /// Fixed-date entries use the captured year. Weekday-based entries come from
        /// GetSpecficWeekDayInMonth, where a positive index counts from the start of the month and
        /// -1 means the last such weekday of the month.
        /// </summary>
        private static List<DateTime> _usHolidayDateTimes = new List<DateTime>()
        {
            new DateTime(Now.Year, 11, 11),  //Veterans Day (USA)
            new DateTime(Now.Year, 7, 4),  //Independence Day
            new DateTime(Now.Year, 1, 15), //MartinLutherKing day
            GetSpecficWeekDayInMonth(Now.Year, 2, 3, DayOfWeek.Monday), //PresidentsDay
            GetSpecficWeekDayInMonth(Now.Year, 9, 1, DayOfWeek.Monday), //LaborDay
            GetSpecficWeekDayInMonth(Now.Year, 10, 2, DayOfWeek.Monday), //ColumbusDay
            GetSpecficWeekDayInMonth(Now.Year, 5, -1, DayOfWeek.Monday), //MemorialDay
            GetSpecficWeekDayInMonth(Now.Year, 11, -1, DayOfWeek.Thursday), //ThanksgivingDay
        };

        private Dictionary<string, List<int>> _wordFlyBonusMap;
        private Dictionary<string, List<int>> _letterLeftCountMap;

        /// <summary>
        /// Same shape as the US window: Dec 31 through the end of Jan 2 of the following year, the
        /// winter that has begun when in January.
        /// </summary>
        private static DateTime deNewYearHolidayStart = new DateTime(winterYear, 12, 31);
        /// <summary>
        /// Ends one second before midnight so the whole of Jan 2 falls inside the inclusive range
        /// check in GetDaySaleType.
        /// </summary>
        private static DateTime deNewYearHolidayEnd = new DateTime(winterYear + 1, 1, 2, 23, 59, 59);
        /// <summary>
        /// Entries built from Now.Year match only in the captured year. Entries written with a
        /// literal year can only match in that year.
        /// </summary>
        private static List<DateTime> _deHolidayDateTimes = new List<DateTime>()
        {
            new DateTime(Now.Year, 5, 1),
            new DateTime(Now.Year, 10, 3), //German National holiday
            new DateTime(Now.Year, 1, 15),  //MartinLutherKing day 
            
            new DateTime(Now.Year, 12, 24),  //Christmas
            new DateTime(Now.Year, 12, 25),  //Christmas
            new DateTime(Now.Year, 12, 26),  //Christmas

            new DateTime(2018, 4, 2), //Ostermontag
            new DateTime(2018, 5, 10), //Himmelfahrt
            new DateTime(2018, 5, 21), //Pfingstmontag
            
            new DateTime(2019, 4, 22), //Ostermontag
            new DateTime(2019, 5, 30), //Himmelfahrt
            new DateTime(2019, 6, 10), //Pfingstmontag
            
            new DateTime(2020, 4, 13), //Ostermontag
            new DateTime(2020, 5, 21), //Himmelfahrt
            new DateTime(2020, 6, 1), //Pfingstmontag
        };

        /// <summary>
        /// Same window as the German one: Dec 31 through the end of Jan 2, taken from winterYear.
        /// </summary>
        private static DateTime frNewYearHolidayStart = new DateTime(winterYear, 12, 31);
        private static DateTime frNewYearHolidayEnd = new DateTime(winterYear + 1, 1, 2, 23, 59, 59);
        /// <summary>
        /// Mixes yearly fixed dates from the captured year with entries written for specific years,
        /// like the German list.
        /// </summary>
        private static List<DateTime> _frHolidayDateTimes = new List<DateTime>()
        {
            new DateTime(Now.Year, 5, 1),
            new DateTime(Now.Year, 5, 8), //French Victory in Europe Day
            new DateTime(Now.Year, 7, 14), //Bastille DAY
            new DateTime(Now.Year, 8, 15), //Assumption Day
            new DateTime(Now.Year, 11, 1), //All Saints’ Day
            new DateTime(Now.Year, 11, 11), //Armistice Day
            
            
            
            new DateTime(Now.Year, 12, 24),  //Christmas
            new DateTime(Now.Year, 12, 25),  //Christmas
            new DateTime(Now.Year, 12, 26),  //Christmas

            new DateTime(2018, 4, 2), //Ostermontag
            new DateTime(2018, 5, 10), //Himmelfahrt
            new DateTime(2018, 5, 21), //Pfingstmontag
            
            new DateTime(2019, 4, 22), //Ostermontag
            new DateTime(2019, 5, 30), //Himmelfahrt
            new DateTime(2019, 6, 10), //Pfingstmontag
            
            new DateTime(2020, 4, 13), //Ostermontag
            new DateTime(2020, 5, 21), //Himmelfahrt
            new DateTime(2020, 6, 1), //Pfingstmontag
        };

        
        /// <summary>
        /// Cached by init. IsWillingPayCountry, IsOnlyShowCommonRate and IsFirstCommonRateCountry
        /// read this copy, while the sale and reward checks call CommonUtil.GetISOCountryCode
        /// again.
        /// </summary>
        private string _isoCountryCode;

        /// <summary>
        /// Set only by GetHintPrice, and IsHalfPrice compares against it. Before the first
        /// GetHintPrice call it is 0.
        /// </summary>
        private int hintPrice;

        /// <summary>
        /// Runs as the Singleton's init hook. The country-based pay and review checks depend on it
        /// having run, or they read a null code.
        /// </summary>
        protected override void init()
        {
            _isoCountryCode = CommonUtil.GetISOCountryCode();
        }

        /// <summary>
        /// Returns 0 for hidden, 1 for shown and paid, or 2 for shown and free. Only US players are
        /// considered. A level in the strategy's letter-count list is free. Past the tutorial, any
        /// level above the list's first entry is paid, and the first entry and below stay hidden.
        /// The list must not be empty once the tutorial flag is set, because index 0 is read.
        /// </summary>
        public int IsShowLetterLeftCount(int level)
        {
            if (GameDataManager.getInstance().languageType != LanguageType.US)
            {
                return 0;
            }

            int look = _strategy.getLettercnt_levels().IndexOf(level);

            if (look != -1)
            {
                return 2;
            }
            // For example, with the list [5, 12] and the tutorial already shown, level 12 returns
            // 2, level 8 returns 1 and level 5 returns 2 through the earlier check.
            if (GameDataManager.getInstance().IsLetterLeftCountTutorialShowed())
            {
                return level <= _strategy.getLettercnt_levels()[0] ? 0 : 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Uses the same 0/1/2 scheme as IsShowLetterLeftCount, but applies only at the player's
        /// latest level and has no tutorial gate. With fillletter_levels [10, 20], level 20 gives
        /// 2, level 15 gives 1 and level 7 gives 0. A replayed older level always gives 0.
        /// </summary>
        public int IsShowFillLetter(int level)
        {
            if (GameDataManager.getInstance().languageType != LanguageType.US || GameDataManager.getInstance().GetLatestLevel() != level)
            {
                return 0;
            }
            int look = _strategy.fillletter_levels.IndexOf(level);
            return look == -1 ? (level <= _strategy.fillletter_levels[0] ? 0 : 1) : 2;
        }

        public bool IsShowWordFlyBonus(int level)
        {
            if (GameDataManager.getInstance().languageType != LanguageType.US)
            {
                return false;
            }

            return _strategy.getUfo_levels().Contains(level);
        }

        /// <summary>
        /// Finds the weekIndex-th given weekday of a month, or the last one when weekIndex is
        /// negative. Positive case: if the 1st is a Wednesday (3) and the target is Monday (1), the
        /// else branch gives 1 + 3*7 + (1-3) = day 20, the third Monday. If the 1st is itself a
        /// Monday, it gives 1 + (3-1)*7 + 0 = day 15.
        /// </summary>
        private static DateTime GetSpecficWeekDayInMonth(int year, int month, int weekIndex, DayOfWeek week)
        {

            var firstDay = new DateTime(year, month, 1);

            if (weekIndex >= 0)
            {
                var firstWeekDay = (int)firstDay.DayOfWeek;
                var weekDay = (int)week;
                return firstWeekDay <= weekDay ? firstDay.AddDays((weekIndex - 1) * 7).AddDays(weekDay - firstWeekDay) : firstDay.AddDays((weekIndex) * 7).AddDays(weekDay - firstWeekDay);
            }
            else
            {
                // Last-weekday case: if the month ends on Tuesday the 31st (2) and the target is
                // Thursday (4), 2 < 4 gives 31 - 7 + 2 = 26. If it ends on Friday the 30th (5),
                // the else branch gives 30 + 0 + (4-5) = 29.
                var lastDay = firstDay.AddMonths(1).AddDays(-1);

                var lastWeekDay = (int)lastDay.DayOfWeek;
                var weekDay = (int)week;
                return lastWeekDay < weekDay ? lastDay.AddDays((weekIndex) * 7).AddDays(weekDay - lastWeekDay) : lastDay.AddDays((weekIndex + 1) * 7).AddDays(weekDay - lastWeekDay);
            }
        }

        private bool IsWillingPayCountry()
        {
            // The cached code is lowercased first, so entries in the pay-country list must be
            // lowercase to match.
            return _strategy.getPay_or_nopay().getPay_country().Contains(_isoCountryCode.ToLower());
        }

        

        /// <summary>
        /// A player who has bought anything is always treated as paying. Otherwise only players in
        /// a pay country count, and only while both the latest level is below no_pay_levels and the
        /// days since first launch are below no_pay_days. For example, with limits 20 levels and 3
        /// days, a level-10 player on day 1 is paying, but reaching level 20 or day 3 turns them
        /// into a no-pay user for good.
        /// </summary>
        public bool IsWillingPayUser()
        {
            if (GameDataManager.getInstance().HasInAppPurchased())
            {
                return true;
            }

            if (!IsWillingPayCountry())
            {
                return false;
            }

            var payOrNopayBean = _strategy.getPay_or_nopay();
            // Convert.ToDateTime throws on an unparsable first-in string. Unlike ShowBigSale, this
            // method has no catch around it.
            var parseFirstInDate = System.Convert.ToDateTime(GameDataManager.getInstance().GetFirstIn());
            // The ToShortDateString round trip truncates today to midnight, so Days counts
            // calendar days since the first-in date rather than elapsed 24-hour periods.
            var playDays = (DateTime.Parse(DateTime.Now.ToShortDateString()) - parseFirstInDate).Days;
            return !(GameDataManager.getInstance().GetLatestLevel() >= payOrNopayBean.getNo_pay_levels() ||
            playDays >= payOrNopayBean.getNo_pay_days());
        }

        public bool CanCompleteMeaningByWatchingVideo()
        {

            // Pay users are excluded when enable_in_payuser is 0. Everyone else needs both a coin
            // balance below coins_less_than and a random draw below prob, so a prob of 0.3 passes
            // about 30% of qualifying calls.
            if (IsWillingPayUser() && _strategy.completed_definition_reward_video.enable_in_payuser == 0)
            {
                Debug.Log("CompleteMeaningByWatchingVideo is not enable for pay user");
                return false;
            }

            var completed_definition_reward_video = _strategy.completed_definition_reward_video;
            var random = new System.Random();

            return CoinRecorder.coin < completed_definition_reward_video.coins_less_than &&
               random.NextDouble() < completed_definition_reward_video.prob;
        }

        /// <summary>
        /// Returns the wait between reward videos in seconds. The configured minutes are multiplied
        /// by 60, so 5 gives 300. The result is 0 when no_time_reward is enabled for this country
        /// (an empty country means any) and the flag for the player's pay group is set.
        /// </summary>
        public int GetRewardVideoInterval()
        {
            if (_strategy.no_time_reward.enable == 1 && (string.IsNullOrEmpty(_strategy.no_time_reward.country) ||
                CommonUtil.GetISOCountryCode() == _strategy.no_time_reward.country))
            {
                if (_strategy.no_time_reward.enable_pay == 1 && IsWillingPayUser())
                {
                    return 0;
                }

                if (_strategy.no_time_reward.enable_nopay == 1 && !IsWillingPayUser())
                {
                    return 0;
                }
               
            }
            return GetUser().getReward_video().getShow_time_interval() * 60;
        }

        /// <summary>
        /// Returns the big-sale tier 0, 1 or 2, or -1 for no sale. It stops early for buyers, when
        /// HasBuyBigSale returns anything but -1, when the sale is disabled, or when a configured
        /// country does not match.
        /// </summary>
        public int ShowBigSale()
        {
            if (GameDataManager.getInstance().HasInAppPurchased())
            {
                return -1;
            }

            var bigSalePopCount = GameDataManager.getInstance().HasBuyBigSale();
            if (bigSalePopCount != -1)
            {
                return -1;
            }

            if (_strategy.big_sale.enable != 1)
            {
                return -1;
            }

            if (!string.IsNullOrEmpty(_strategy.big_sale.country) &&
                _strategy.big_sale.country != CommonUtil.GetISOCountryCode())
            {
                return -1;
            }

			DateTime dtStart;
			try{
				// Unlike IsWillingPayUser, a first-in string that cannot be parsed is logged here
				// and means no sale.
				dtStart = DateTime.Parse(GameDataManager.getInstance().GetFirstIn());
			}catch (Exception e){
				Debug.LogError(e.Message);
				return -1;
			}
            TimeSpan span = DateTime.Now - dtStart;
            int days = span.Days;
            // Walks the tiers from 2 down to 0 and returns the first one reached by either days or
            // level, so the highest qualifying tier wins. With after_day [1,3,7], after_level
            // [5,15,30], 4 days and level 10, tier 2 fails and tier 1 passes on days. Both arrays
            // need at least three entries.
            for (int i = 2; i >= 0; i--)
            {
                if (days >= _strategy.big_sale.after_day[i])
                {
                    return i;
                }
                if (GameDataManager.getInstance().GetLatestLevel() >= _strategy.big_sale.after_level[i])
                {
                    return i;
                }
            }
            return -1;
        }

        public bool IsShowFreeCoin()
        {
            int level = GameDataManager.getInstance().GetLatestLevel();
            var user = GetUser();
            // The comparison is strict, so the free-coin offer starts only after show_from_level,
            // not at it.
            return level > user.getReward_video().getShow_from_level();
        }

        /// <summary>
        /// Assigns the star-words A/B group once; later calls return at the guard. Returning
        /// players and a disabled feature get type 0 and min level 0. An empty country gives
        /// everyone type 0 with after_level_show. In the configured country a coin flip gives type
        /// 1 (off, min 0) or type 2 (on, after_level_show). Any other country gets type 0 and 0.
        /// </summary>
        public void SpecialWordStartMinLevelTestInit()
        {
        

            if (GameDataManager.getInstance().IsSpecialWordStartMinLevelInit())
            {
                return;
            }

            if (!GameDataManager.getInstance().IsFirstIn() || _strategy.star_words.enable == 0)
            {
                GameDataManager.getInstance().SetSpecialWordTestUserType(0);
                GameDataManager.getInstance().SetSpecialWordStartMinLevel(0);
                return;
            }

            if (string.IsNullOrEmpty(_strategy.star_words.country))
            {
                GameDataManager.getInstance().SetSpecialWordTestUserType(0);
                GameDataManager.getInstance().SetSpecialWordStartMinLevel(_strategy.star_words.after_level_show);
                return;
            }

            int startMinLevel = 0;
            int userType = 0;
            if (_strategy.star_words.country == CommonUtil.GetISOCountryCode())
            {
                userType = UnityEngine.Random.Range(0f, 1f) < 0.5f ? 1 : 2;
                if (userType == 2)
                {
                    startMinLevel = _strategy.star_words.after_level_show;
                }
            }

            GameDataManager.getInstance().SetSpecialWordTestUserType(userType);
            if (userType > 0)
            {
                CommonUtil.FlurryAndLog(true, string.Format("[Test][StarWords][{0}]", userType == 2 ? "On" : "Off"));
            }
            
            GameDataManager.getInstance().SetSpecialWordStartMinLevel(startMinLevel);
        }

        /// <summary>
        /// Only paying players see it, only when the level is no more than one behind the latest
        /// level, and only at levels 20, 25 or 30.
        /// </summary>
        internal bool IsShowRemoveAdDialog(int level)
        {
            if (!IsWillingPayUser())
            {
                return false;
            }
            Debug.Log("IsShowRemoveAdDialog willing");
            var latest = GameDataManager.getInstance().GetLatestLevel();
            Debug.Log(string.Format("IsShowRemoveAdDialog {0}:{1}", level, latest));
            if (level < latest - 1)
            {
                return false;
            }
            return level == 20 || level == 25 || level == 30;
        }

        /// <summary>
        /// The word length picks an index: 3 letters or fewer give 0, 4 letters give 1, and 5 or
        /// more give 2. Paying players get levelLimit[index] for a new word and the repeat amount
        /// for a word already found, or 1 when the list is too short. No-pay players get
        /// nopay[index] whatever the word's history, or 1 when the list is too short. For example,
        /// "HOUSE" with nopay [1,2] gives 1.
        /// </summary>
        public int GetBonusCoin(string bonusWord, int level)
        {
            var bonusCoinBean = _strategy.getBonus_coin();
            int coin = 0;
            var wordLen = bonusWord.Length < 5 ? (bonusWord.Length == 4 ? 1 : 0) : 2;
            if (IsWillingPayUser())
            {
                var payBean = bonusCoinBean.getPay();
                // The pay level boundary is inclusive: levels up to and including getLevel() use
                // the before_level amounts.
                List<int> levelLimit = level <= bonusCoinBean.getPay().getLevel() ? payBean.getBefore_level() : payBean.getAfter_level();
                if (wordLen >= levelLimit.Count)
                {
                    coin =  1;
                }
                else
                {
                    coin = !BonusWordModel.getInstance().IsBonusWordFound(bonusWord) ? levelLimit[wordLen] : payBean.getRepeat();
                }
            }
            else
            {
                var nopayLevelCount = bonusCoinBean.getNopay();
                if (bonusWord.Length <= 3)
                {
                    return nopayLevelCount.Count <= 0 ? 1 : bonusCoinBean.getNopay()[0];
                }
                if (bonusWord.Length == 4)
                {
                    return nopayLevelCount.Count <= 1 ? 1 : bonusCoinBean.getNopay()[1];
                }
                return nopayLevelCount.Count <= 2 ? 1 : bonusCoinBean.getNopay()[2];
            }
            return coin;
        }

        private bool IsOnlyShowCommonRate()
        {
            return _strategy.getReview().getOnly_common_country().Contains(_isoCountryCode);
        }

        private bool IsFirstCommonRateCountry()
        {
            return _strategy.getReview().getFirst_common_country().Contains(_isoCountryCode);
        }

        /// <summary>
        /// A first_show_level match, or other_country_add_level for a country in neither common
        /// list, makes type 0. other_show_levels makes type 1. Only-common countries always get
        /// COMMON_NO_FIVE_STAR. Type 0 gives COMMON in first-common countries and BONUS elsewhere,
        /// and type 1 always gives BONUS.
        /// </summary>
        public RateMode GetReviewType(int level)
        {
            var reviewBean = _strategy.getReview();
            int rateType = -1;
            if (reviewBean.getFirst_show_level() == level || (level == reviewBean.getOther_country_add_level() &&
                (!valnoVex.Singleton<GameStrady>.getInstance().IsOnlyShowCommonRate()
                && !valnoVex.Singleton<GameStrady>.getInstance().IsFirstCommonRateCountry())))
            {
                rateType = 0;
            }
            else if (reviewBean.getOther_show_levels().Contains(level))
            {
                rateType = 1;
            }

            if (rateType == -1)
            {
                return RateMode.NONE;
            }

            if (valnoVex.Singleton<GameStrady>.getInstance().IsOnlyShowCommonRate())
            {
                return RateMode.COMMON_NO_FIVE_STAR;
            }

            if (rateType == 0)
            {
                return IsFirstCommonRateCountry() ? RateMode.COMMON : RateMode.BONUS;
            }

            return RateMode.BONUS;
        }

        /// <summary>
        /// Checks in order and returns the first match: the configured special sale day (compared
        /// by year, month and day), then the country's holiday window or list, then Saturday or
        /// Sunday, then the default. Countries other than us, de and fr skip the holiday step, and
        /// an unparsable special day is ignored.
        /// </summary>
        public DaySaleType GetDaySaleType(DateTime now)
        {
            DateTime specifyDayTime;
            bool isValidSpecifyDate = DateTime.TryParse(_strategy.getSpecial_sale().getSpecial_sale_day(), out specifyDayTime);
            if (isValidSpecifyDate && now.Year == specifyDayTime.Year && now.Month == specifyDayTime.Month && now.Day == specifyDayTime.Day)
            {
                return HolidayDaySaleType;
            }

            string country_code =  CommonUtil.GetISOCountryCode();
            if ("us".Equals(country_code, StringComparison.OrdinalIgnoreCase))
            {
                // The window comparison includes its end second. The list check uses DateTime
                // equality, which compares the time of day as well as the date.
                if ((now >= usHolidayStart && now <= usHolidayEnd) || _usHolidayDateTimes.Contains(now))
                {
                    return HolidayDaySaleType;
                }
            }
            else if  ("de".Equals(country_code, StringComparison.OrdinalIgnoreCase))
            {
                if ((now >= deNewYearHolidayStart && now <= deNewYearHolidayEnd) || _deHolidayDateTimes.Contains(now))
                {
                    return HolidayDaySaleType;
                }
            }
            else if ("fr".Equals(country_code, StringComparison.OrdinalIgnoreCase))
            {
                if ((now >= frNewYearHolidayStart && now <= frNewYearHolidayEnd) || _frHolidayDateTimes.Contains(now))
                {
                    return HolidayDaySaleType;
                }
            }

            if (now.DayOfWeek == DayOfWeek.Saturday || now.DayOfWeek == DayOfWeek.Sunday)
            {
                return WeekendDaySaleType;
            }

            return DefaultDaySaleType;
        }

        /// <summary>
        /// Shows only for US players who have not seen it, and only when exactly one word of the
        /// level has been found. It then needs either a level order of 6 or a latest level past 6.
        /// </summary>
        public static bool IsShowWordDefinationTutorial(int levelItemOrder, int levelItemFoundCount)
        {
            if (!GameDataManager.getInstance().IsWordDefinationTutorialShowed() &&
                IsWordDefinationEnable() && levelItemFoundCount == 1)
            {
                return levelItemOrder == 6 || GameDataManager.getInstance().GetLatestLevel() > 6;
            }
            return false;
        }

        public static bool IsWordDefinationEnable()
        {
            return GameDataManager.getInstance().languageType == LanguageType.US;
        }

        /// <summary>
        /// A word that is finished, or fully revealed by hints, costs the flat completed price.
        /// Otherwise each unhinted letter costs the uncompleted price, so a 5-letter word with 2
        /// hints at 10 per letter costs 30.
        /// </summary>
        public int GetWordMeaningCoin(PuzzleItem puzzle)
        {
            var isAlreadCompleted = puzzle.IsFinished || puzzle.HintCount == puzzle.puzzle.Length;
            int hinDiff = puzzle.puzzle.Length - puzzle.HintCount;
            var wordBean = GetUser().getWord_definition();
            return isAlreadCompleted ? wordBean.getCompleted_price() : wordBean.getUncompleted_price() * hinDiff;
        }

        /// <summary>
        /// Calls IsWillingPayUser each time, so prices and rewards follow the player's current
        /// group rather than one fixed at startup.
        /// </summary>
        private StrategyBean.UserBean GetUser()
        {
            return (!IsWillingPayUser()) ? _strategy.getNopay_user() : _strategy.getPay_user();
        }

        /// <summary>
        /// Maps pack to a reward index with the same bands as GetPackTreeReward: below 2 gives 0, 2
        /// gives 1, 3 gives 2, 4-11 gives 3, 12-23 gives 4 and 24 or more gives 5. An index past
        /// the configured list falls back to 0, so the list needs at least one entry.
        /// </summary>
        public void GetPackReward(int pack, out int treeNumReward, out int packCompletedCoins)
        {
            treeNumReward = GetPackTreeReward(pack);

            int index;
            StrategyBean.UserBean user = GetUser();
            if (pack < 2)
            {
                index = 0;
            }
            else if (pack == 2)
            {
                index = 1;
            }
            else if (pack == 3)
            {
                index = 2;
            }
            else if (pack < 12)
            {
                index = 3;
            }
            else if (pack < 24)
            {
                index = 4;
            }
            else
            {
                index = 5;
            }
            if (index >= user.getPackage_reward().Count)
            {
                index = 0;
            }

            packCompletedCoins = user.getPackage_reward()[index];
        }

        /// <summary>
        /// Static, so callers can read the tree count without the singleton. For example, pack 15
        /// falls in the 12-23 band and gives 6.
        /// </summary>
        public static int GetPackTreeReward(int pack)
        {
            int treeNumReward;
            if (pack < 2)
            {
                treeNumReward = 2;
            }
            else if (pack == 2)
            {
                treeNumReward = 3;
            }
            else if (pack == 3)
            {
                treeNumReward = 3;
            }
            else if (pack < 12)
            {
                treeNumReward = 4;
            }
            else if (pack < 24)
            {
                treeNumReward = 6;
            }
            else
            {
                treeNumReward = 8;
            }
            return treeNumReward;
        }

        public bool IsShowRemoveAdDialogWithCount(int count)
        {
            return _strategy.getRemove_ad_dialog().getShow_at_times().Contains(count);
        }

        /// <summary>
        /// A roll of 0-99 picks a band: 60% get 80-120 for no-pay or 30-60 for pay players, 15% get
        /// the lower band, 15% the higher and 10% the top. The final integer Range excludes
        /// maxCount, so the 60% no-pay band yields 80 to 119.
        /// </summary>
        public int GetDailyRewardCoins()
        {
            var isWillingPayUser = IsWillingPayUser();
            var random = UnityEngine.Random.Range(0, 100);
            int minCount = 0, maxCount = 0;
            if (random < 60)
            {
                minCount = isWillingPayUser ? 30 : 80;
                maxCount = isWillingPayUser ? 60 : 120;
            }
            else if (random < 75)
            {
                minCount = isWillingPayUser ? 10 : 50;
                maxCount = isWillingPayUser ? 30 : 80;
            }
            else if (random < 90)
            {
                minCount = isWillingPayUser ? 60 : 120;
                maxCount = isWillingPayUser ? 100 : 140;
            }
            else
            {
                minCount = isWillingPayUser ? 100 : 140;
                maxCount = isWillingPayUser ? 120 : 160;
            }

            return UnityEngine.Random.Range(minCount, maxCount);
        }

        /// <summary>
        /// Converts each configured reward into RewardData with its probability scaled to an
        /// integer weight, truncating so 0.255 becomes 25. It returns the first item that
        /// GetRandomList gives back for a count of 1. The full list goes out through the parameter
        /// so the caller can show every option.
        /// </summary>
        public RewardData GetDailyReward(out List<RewardData> list)
        {
            var items = GetUser().getDaily_reward();
            list = new List<RewardData>();
            foreach (var item in items)
            {
                list.Add(new RewardData()
                {
                    Weight = (int) (item.getProb() * 100),
                    rewardType = RewardData.ParseRewardType(item.getType()),
                    count = item.getNum()
                });
            }
            return list.GetRandomList<RewardData>(1)[0];
        }

        /// <summary>
        /// Same build-and-pick as GetDailyReward, reading from the spin-reward items of the current
        /// user bean.
        /// </summary>
        public RewardData GetSpinReward(out List<RewardData> list)
        {
            var items = GetUser().getSpin_reward().getItems();
            list = new List<RewardData>();
            foreach (var item in items)
            {
                list.Add(new RewardData()
                {
                    Weight = (int)(item.getProb() * 100),
                    rewardType = RewardData.ParseRewardType(item.getType()),
                    count = item.getNum()
                });
            }
            return list.GetRandomList<RewardData>(1)[0];
        }

        


        /// <summary>
        /// Changes the list in place, swapping position 0 with a random later index and then
        /// position 2 with any index. The list needs at least three items, or indexing position 2
        /// throws.
        /// </summary>
        private void RandomSort( ref List<RewardData> rewardList)
        {
            Swap(ref rewardList, 0, UnityEngine.Random.Range(1, rewardList.Count));
            Swap(ref rewardList, 2, UnityEngine.Random.Range(0, rewardList.Count));
        }

        private void Swap(ref List<RewardData> list, int i, int j)
        {
            var temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }

        

        public bool IsFloatNotificationEnable()
        {
            return _strategy.getNotification().getEnable_float() == 1;
        }

        public int GetSpecialWordCoin()
        {
            return GetUser().getStar_coins();
        }

        public int GetInitCoin()
        {
            return GetUser().getInit_coins();
        }

        public int GetFlyBonusCoin()
        {
            return GetUser().getUfo_reward_coins();
        }

        public int GetRewardVideoCoins()
        {
            return GetUser().getReward_video_coins();
        }

        public int GetLetterCountPrice(int level)
        {
            switch (IsShowLetterLeftCount(level))
            {
                case 1:
                    return GetUser().getLetter_count_price();
                case 2:
                    return 0;
            }
            Debug.Log("Unknown error");
            return 120;
        }

        /// <summary>
        /// Compares against the full price cached by the last GetHintPrice call, so any price other
        /// than that one counts as half. GetHintPrice must run first for the answer to mean
        /// anything.
        /// </summary>
        internal bool IsHalfPrice(int price)
        {
            return !(hintPrice == price);
        }

        /// <summary>
        /// Refreshes the cached full price and halves it while the hint sale end time is in the
        /// future. Integer division rounds down, so 25 becomes 12.
        /// </summary>
        internal int GetHintPrice()
        {
            var endTime = GameDataManager.getInstance().GetHintSaleEndTime();
            var timeSpan = endTime - DateTime.Now;
            
            hintPrice = GetUser().getHint_price();

            return timeSpan.TotalSeconds > 0 ? hintPrice/2 : hintPrice;
            
        }

        /// <summary>
        /// Built on first access and cached in the public field below, so later changes to
        /// _strategy are not seen unless the field is set back to null. Default limits are
        /// configured in days and multiplied by 24 into hours, while the holiday and weekend limits
        /// are already hours.
        /// </summary>
        public DaySaleType DefaultDaySaleType
        {
            get
            {
                return _defaultDaySaleType == null
                  ? (_defaultDaySaleType = new DaySaleType()
                  {
                      SaleIntervalUpperLimit = _strategy.getSpecial_sale().getDefault_upper_day() * 24
                      ,
                      SaleIntervalLowerLimit = _strategy.getSpecial_sale().getDefault_lower_day() * 24
                  })
                   : _defaultDaySaleType;
            }

        }

        public DaySaleType HolidayDaySaleType
        {
            get
            {
                return _holidayDaySaleType == null
                  ? (_holidayDaySaleType = new DaySaleType()
                  {
                      SaleIntervalUpperLimit = _strategy.getSpecial_sale().getHoliday_upper_hour(),
                      SaleIntervalLowerLimit = _strategy.getSpecial_sale().getHoliday_lower_hour(),
                  })
                   : _holidayDaySaleType;
            }
        }

        public DaySaleType WeekendDaySaleType
        {
            get
            {
                return _weekendDaySaleType == null
                  ? (_weekendDaySaleType = new DaySaleType()
                  {
                      SaleIntervalUpperLimit = _strategy.getSpecial_sale().getWeekend_upper_hour(),
                      SaleIntervalLowerLimit = _strategy.getSpecial_sale().getWeekend_lower_hour(),
                  })
                   : _weekendDaySaleType;
            }
        }

        public DaySaleType _defaultDaySaleType;
        public DaySaleType _holidayDaySaleType;
        public DaySaleType _weekendDaySaleType;

        public int GetSaleOnTime()
        {
            return _strategy.getSpecial_sale().getSale_on_time_hour();
        }

        public bool IsFacebookEnable()
        {
            return _strategy.facebook_enable == 1;
        }

        public int GetAdFirstShowLevel()
        {
            return GetUser().ads_show.after_level;
        }

        public int GetAdShowLevelInterval()
        {
            return GetUser().ads_show.every_x_levels;
        }

        /// <summary>
        /// Sums all chapter_beat entries and adds the first latestFinishedChapter + 1 of them to
        /// the finished total. For example, [10,20,30,40] with chapter 1 gives 30 of 100, which is
        /// 30%. A negative chapter gives 0, and an empty list divides 0 by 0, which yields NaN for
        /// float.
        /// </summary>
        public float GetDefeatedPeoplePercent(int latestFinishedChapter)
        {
            int totalLevel = 0;
            int finishLevel = 0;
            foreach (var value in _strategy.chapter_beat)
            {
                totalLevel += value;
                if (latestFinishedChapter >= 0)
                {
                    finishLevel += value;
                    latestFinishedChapter--;
                }
            }

            return finishLevel * 100f / totalLevel;
        }

        /// <summary>
        /// Passes when a fresh draw is at or below prob_with_video, so a prob of 0 still passes
        /// when the draw is exactly 0.
        /// </summary>
        public bool IsShowSpinReward()
        {
            var random = new System.Random();
            var randomNum = random.NextDouble();
            var prob = GetUser().getSpin_reward().getProb_with_video();

            return randomNum <= prob;
        }

        public int GetSpinRewardPrice()
        {
            return GetUser().getSpin_reward().getPrice();
        }

        /// <summary>
        /// Always sets price, even when returning false. Levels up to and including after_level
        /// never show it. Past that, it shows only when the error count exactly equals word count
        /// times a multiplier: with 4 words and multipliers [2,3] it fires at 8 or 12 errors but
        /// not at 9.
        /// </summary>
        public bool IsShowSkipLevel(int level, int targetWordsCount, int connectWordErrorCount, out int price)
        {
            var skip_level = GetUser().skip_level;
            price = skip_level.price;
            if (skip_level.after_level >= level)
            {
                return false;
            }

            foreach (var multipiler in skip_level.show_after_wrong_times_multi)
            {
                if ((targetWordsCount * multipiler) == connectWordErrorCount)
                {
                    return true;
                }
            }

            return false;
        }

        public int GetFillLetterPrice()
        {
            return GetUser().fill_letter_price;
        }

        public bool IsShowDictionaryInGame()
        {
            if (GameDataManager.getInstance().languageType != LanguageType.US)
            {
                return false;
            }

            return _strategy.dictionary.show_button_in_game == 1;
        }

        public bool IsShowDictionaryInWin()
        {
            if (GameDataManager.getInstance().languageType != LanguageType.US)
            {
                return false;
            }

            return _strategy.dictionary.show_button_in_win == 1;
        }

        /// <summary>
        /// Strict comparison: a balance equal to coin_lower_than does not qualify.
        /// </summary>
        public bool IsShowSaleCoinQualified(int coins)
        {
            return coins < _strategy.popup_sale_in_game.coin_lower_than;
        }

        /// <summary>
        /// Needs an exact match, so only the listed play counts trigger the popup, not every count
        /// past them.
        /// </summary>
        public bool IsShowSale(int levelPlayedCount)
        {
            foreach (var level in _strategy.popup_sale_in_game.show_after_levels)
            {
                if (levelPlayedCount == level)
                {
                    return true;
                }
            }
            return false;
        }


        
    }
}

/// <summary>
/// Pair of interval limits in hours that GetDaySaleType returns, built by the DefaultDaySaleType,
/// HolidayDaySaleType and WeekendDaySaleType getters.
/// </summary>
public class DaySaleType
{
    public int SaleIntervalUpperLimit;
    public int SaleIntervalLowerLimit;
}
