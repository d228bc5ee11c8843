/*
 * Serializable classes giving the shape of a configuration tree. UpdateConfig holds an update
 * section and a StrategyBean, which nests beans for review prompts, notifications, sales, bonus
 * coins, pay and nonpay user economies, and several feature switches. None carry logic: each get
 * or set method only returns or assigns a field that is also public, so both routes reach the same
 * data. Serializers that match members by name see these exact snake_case field names, so renaming
 * a field changes what it maps to. Reference fields start null until assigned.
 */
using System;
using System.Collections.Generic;
namespace Model.Data
{
    [Serializable]
    public class UpdateConfig
    {

        public UpdateBean update;
        public StrategyBean strategy;

        /// <summary>
        /// Returns the stored reference itself, so changes made through it alter this config.
        /// </summary>
        public UpdateBean getUpdate()
        {
            return update;
        }

        /// <summary>
        /// Replaces the reference wholesale; nothing is merged with the previous section.
        /// </summary>
        public void setUpdate(UpdateBean update)
        {
            this.update = update;
        }

        public StrategyBean getStrategy()
        {
            return strategy;
        }

        public void setStrategy(StrategyBean strategy)
        {
            this.strategy = strategy;
        }
    }

    /// <summary>
    /// Read through StrategyBean.popup_sale_in_game: an int threshold and a list of ints. There are
    /// no accessors, so callers use the fields directly.
    /// </summary>
    [Serializable]
    public class PopupSaleInGame
    {
        public int coin_lower_than;
        public List<int> show_after_levels;
    }

    /// <summary>
    /// Two settings held as int rather than bool, so any integer in the source data is kept as is.
    /// </summary>
    [Serializable]
    public class WordDictionary
    {
        public int show_button_in_game;
        public int show_button_in_win;
    }

    /// <summary>
    /// prob is a float here, while the spin and daily reward beans hold their prob as double.
    /// </summary>
    [Serializable]
    public class CompletedDefinitionRewardVideo
    {
        public int enable_in_payuser;
        public int coins_less_than;
        public float prob;
    }

    /// <summary>
    /// A holder only: its single field is reached as strategy.test_something.test_wordscapeslevels.
    /// </summary>
    [Serializable]
    public class TestSomething
    {
        public WordScapeLevelTest test_wordscapeslevels;
    }

    /// <summary>
    /// Holds one country string and two int lists. Unlike ReviewBean, which keeps countries in
    /// lists, this holds a single string.
    /// </summary>
    [Serializable]
    public class BigSale
    {
        public int enable;
        public string country;
        public List<int> after_day;
        public List<int> after_level;
    }

    /// <summary>
    /// Has the same two fields as NewLevels but is a distinct type, so adding a field to one leaves
    /// the other unchanged.
    /// </summary>
    [Serializable]
    public class WordScapeLevelTest
    {
        public int enable;
        public string country;
    }

    /// <summary>
    /// Keeps separate int switches for pay and nopay users beside the general enable and country
    /// fields.
    /// </summary>
    [Serializable]
    public class NoTimeReward
    {
        public int enable;
        public string country;
        public int enable_pay;
        public int enable_nopay;
    }
    /// <summary>
    /// Adds after_level_show to the enable and country pair that several switches in this file
    /// share.
    /// </summary>
    [Serializable]
    public class StarWords
    {
        public int enable;
        public string country;
        public int after_level_show;
    }


    [Serializable]
    public class NewLevels
    {
        public int enable;
        public string country;
    }


    /// <summary>
    /// Accessors exist only for review through lettercnt_levels. facebook_enable and every field
    /// from fillletter_levels on have none and are read as public fields.
    /// </summary>
    [Serializable]
    public class StrategyBean
    {
        public int facebook_enable;

        public ReviewBean review;
        public NotificationBean notification;
        public RemoveAdDialogBean remove_ad_dialog;
        public BonusCoinBean bonus_coin;
        public PayOrNopayBean pay_or_nopay;
        public SpecialSaleBean special_sale;
        /// <summary>
        /// pay_user and nopay_user share the UserBean shape; nothing in this file picks between
        /// them.
        /// </summary>
        public UserBean pay_user;
        public UserBean nopay_user;

        /// <summary>
        /// Three separate int lists, each assigned on its own, so one can be null while another is
        /// filled.
        /// </summary>
        public List<int> ufo_levels;
        public List<int> lettercnt_levels;
        public List<int> fillletter_levels;

        public PopupSaleInGame popup_sale_in_game;
        public WordDictionary dictionary;
        public CompletedDefinitionRewardVideo completed_definition_reward_video;

        public List<int> chapter_beat;
        public TestSomething test_something;

        public BigSale big_sale;
        public NoTimeReward no_time_reward;
        public StarWords star_words;
        public NewLevels new_levels;

        public ReviewBean getReview()
        {
            return review;
        }

        public void setReview(ReviewBean review)
        {
            this.review = review;
        }

        public NotificationBean getNotification()
        {
            return notification;
        }

        public void setNotification(NotificationBean notification)
        {
            this.notification = notification;
        }

        public RemoveAdDialogBean getRemove_ad_dialog()
        {
            return remove_ad_dialog;
        }

        public void setRemove_ad_dialog(RemoveAdDialogBean remove_ad_dialog)
        {
            this.remove_ad_dialog = remove_ad_dialog;
        }

        public BonusCoinBean getBonus_coin()
        {
            return bonus_coin;
        }

        public void setBonus_coin(BonusCoinBean bonus_coin)
        {
            this.bonus_coin = bonus_coin;
        }

        public PayOrNopayBean getPay_or_nopay()
        {
            return pay_or_nopay;
        }

        public void setPay_or_nopay(PayOrNopayBean pay_or_nopay)
        {
            this.pay_or_nopay = pay_or_nopay;
        }

        public SpecialSaleBean getSpecial_sale()
        {
            return special_sale;
        }

        public void setSpecial_sale(SpecialSaleBean special_sale)
        {
            this.special_sale = special_sale;
        }

        public UserBean getPay_user()
        {
            return pay_user;
        }

        public void setPay_user(UserBean pay_user)
        {
            this.pay_user = pay_user;
        }

        public UserBean getNopay_user()
        {
            return nopay_user;
        }

        public void setNopay_user(UserBean nopay_user)
        {
            this.nopay_user = nopay_user;
        }

        /// <summary>
        /// Hands out the live list, so adding to or clearing it changes this bean.
        /// </summary>
        public List<int> getUfo_levels()
        {
            return ufo_levels;
        }

        public void setUfo_levels(List<int> ufo_levels)
        {
            this.ufo_levels = ufo_levels;
        }

        public List<int> getLettercnt_levels()
        {
            return lettercnt_levels;
        }

        public void setLettercnt_levels(List<int> lettercnt_levels)
        {
            this.lettercnt_levels = lettercnt_levels;
        }

        /// <summary>
        /// Two ints, two lists of country strings and a list of ints; all five have accessor pairs.
        /// </summary>
        [Serializable]
        public class ReviewBean
        {
            public int first_show_level;
            public int other_country_add_level;
            public List<string> only_common_country;
            public List<string> first_common_country;
            public List<int> other_show_levels;

            public int getFirst_show_level()
            {
                return first_show_level;
            }

            public void setFirst_show_level(int first_show_level)
            {
                this.first_show_level = first_show_level;
            }

            public int getOther_country_add_level()
            {
                return other_country_add_level;
            }

            public void setOther_country_add_level(int other_country_add_level)
            {
                this.other_country_add_level = other_country_add_level;
            }

            public List<string> getOnly_common_country()
            {
                return only_common_country;
            }

            public void setOnly_common_country(List<string> only_common_country)
            {
                this.only_common_country = only_common_country;
            }

            public List<string> getFirst_common_country()
            {
                return first_common_country;
            }

            public void setFirst_common_country(List<string> first_common_country)
            {
                this.first_common_country = first_common_country;
            }

            public List<int> getOther_show_levels()
            {
                return other_show_levels;
            }

            public void setOther_show_levels(List<int> other_show_levels)
            {
                this.other_show_levels = other_show_levels;
            }
        }

        /// <summary>
        /// Seven ints: enable_float, then three float_* and three normal_* values for matching
        /// daily, words and puzzle kinds.
        /// </summary>
        [Serializable]
        public class NotificationBean
        {
            public int enable_float;
            public int float_daily_days;
            public int float_words_days;
            public int float_puzzle_days;
            public int normal_daily_days;
            public int normal_words_days;
            public int normal_puzzle_days;

            public int getEnable_float()
            {
                return enable_float;
            }

            public void setEnable_float(int enable_float)
            {
                this.enable_float = enable_float;
            }

            public int getFloat_daily_days()
            {
                return float_daily_days;
            }

            public void setFloat_daily_days(int float_daily_days)
            {
                this.float_daily_days = float_daily_days;
            }

            public int getFloat_words_days()
            {
                return float_words_days;
            }

            public void setFloat_words_days(int float_words_days)
            {
                this.float_words_days = float_words_days;
            }

            public int getFloat_puzzle_days()
            {
                return float_puzzle_days;
            }

            public void setFloat_puzzle_days(int float_puzzle_days)
            {
                this.float_puzzle_days = float_puzzle_days;
            }

            public int getNormal_daily_days()
            {
                return normal_daily_days;
            }

            public void setNormal_daily_days(int normal_daily_days)
            {
                this.normal_daily_days = normal_daily_days;
            }

            public int getNormal_words_days()
            {
                return normal_words_days;
            }

            public void setNormal_words_days(int normal_words_days)
            {
                this.normal_words_days = normal_words_days;
            }

            public int getNormal_puzzle_days()
            {
                return normal_puzzle_days;
            }

            public void setNormal_puzzle_days(int normal_puzzle_days)
            {
                this.normal_puzzle_days = normal_puzzle_days;
            }
        }

        /// <summary>
        /// Holds only show_at_times, a list of ints, behind one accessor pair.
        /// </summary>
        [Serializable]
        public class RemoveAdDialogBean
        {
            public List<int> show_at_times;

            public List<int> getShow_at_times()
            {
                return show_at_times;
            }

            public void setShow_at_times(List<int> show_at_times)
            {
                this.show_at_times = show_at_times;
            }
        }

        /// <summary>
        /// Pay and nopay differ in shape: pay is a PayBean object with its own fields, while nopay
        /// is a bare int list.
        /// </summary>
        [Serializable]
        public class BonusCoinBean
        {
            public PayBean pay;
            public List<int> nopay;

            public PayBean getPay()
            {
                return pay;
            }

            public void setPay(PayBean pay)
            {
                this.pay = pay;
            }

            public List<int> getNopay()
            {
                return nopay;
            }

            public void setNopay(List<int> nopay)
            {
                this.nopay = nopay;
            }

            /// <summary>
            /// Two ints, level and repeat, and two int lists; all four have accessor pairs.
            /// </summary>
            [Serializable]
            public class PayBean
            {
                public int level;
                public int repeat;
                public List<int> before_level;
                public List<int> after_level;

                public int getLevel()
                {
                    return level;
                }

                public void setLevel(int level)
                {
                    this.level = level;
                }

                public int getRepeat()
                {
                    return repeat;
                }

                public void setRepeat(int repeat)
                {
                    this.repeat = repeat;
                }

                public List<int> getBefore_level()
                {
                    return before_level;
                }

                public void setBefore_level(List<int> before_level)
                {
                    this.before_level = before_level;
                }

                public List<int> getAfter_level()
                {
                    return after_level;
                }

                public void setAfter_level(List<int> after_level)
                {
                    this.after_level = after_level;
                }
            }
        }

        /// <summary>
        /// Two int thresholds and a list of country strings.
        /// </summary>
        [Serializable]
        public class PayOrNopayBean
        {
            public int no_pay_days;
            public int no_pay_levels;
            public List<string> pay_country;

            public int getNo_pay_days()
            {
                return no_pay_days;
            }

            public void setNo_pay_days(int no_pay_days)
            {
                this.no_pay_days = no_pay_days;
            }

            public int getNo_pay_levels()
            {
                return no_pay_levels;
            }

            public void setNo_pay_levels(int no_pay_levels)
            {
                this.no_pay_levels = no_pay_levels;
            }

            public List<string> getPay_country()
            {
                return pay_country;
            }

            public void setPay_country(List<string> pay_country)
            {
                this.pay_country = pay_country;
            }
        }

        /// <summary>
        /// special_sale_day is kept as a string, so any parsing of it is left to its readers. The
        /// other six fields are ints in lower and upper pairs, and nothing here checks that a lower
        /// value is below its upper one.
        /// </summary>
        [Serializable]
        public class SpecialSaleBean
        {
            public string special_sale_day;
            public int sale_on_time_hour;
            public int default_lower_day;
            public int default_upper_day;
            public int holiday_lower_hour;
            public int holiday_upper_hour;
            public int weekend_lower_hour;
            public int weekend_upper_hour;

            public string getSpecial_sale_day()
            {
                return special_sale_day;
            }

            public void setSpecial_sale_day(string special_sale_day)
            {
                this.special_sale_day = special_sale_day;
            }

            public int getSale_on_time_hour()
            {
                return sale_on_time_hour;
            }

            public void setSale_on_time_hour(int sale_on_time_hour)
            {
                this.sale_on_time_hour = sale_on_time_hour;
            }

            public int getDefault_lower_day()
            {
                return default_lower_day;
            }

            public void setDefault_lower_day(int default_lower_day)
            {
                this.default_lower_day = default_lower_day;
            }

            public int getDefault_upper_day()
            {
                return default_upper_day;
            }

            public void setDefault_upper_day(int default_upper_day)
            {
                this.default_upper_day = default_upper_day;
            }

            public int getHoliday_lower_hour()
            {
                return holiday_lower_hour;
            }

            public void setHoliday_lower_hour(int holiday_lower_hour)
            {
                this.holiday_lower_hour = holiday_lower_hour;
            }

            public int getHoliday_upper_hour()
            {
                return holiday_upper_hour;
            }

            public void setHoliday_upper_hour(int holiday_upper_hour)
            {
                this.holiday_upper_hour = holiday_upper_hour;
            }

            public int getWeekend_lower_hour()
            {
                return weekend_lower_hour;
            }

            public void setWeekend_lower_hour(int weekend_lower_hour)
            {
                this.weekend_lower_hour = weekend_lower_hour;
            }

            public int getWeekend_upper_hour()
            {
                return weekend_upper_hour;
            }

            public void setWeekend_upper_hour(int weekend_upper_hour)
            {
                this.weekend_upper_hour = weekend_upper_hour;
            }
        }

        /// <summary>
        /// Economy settings, with one instance each for pay_user and nopay_user. Accessors stop at
        /// daily_reward; ads_show, skip_level, fill_letter_price, facebook_reward_coin and
        /// super_hint_price are read as public fields.
        /// </summary>
        [Serializable]
        public class UserBean
        {
            public int init_coins;
            public int star_coins;
            public int hint_price;
            public RewardVideoBean reward_video;
            public WordDefinitionBean word_definition;
            public SpinRewardBean spin_reward;
            public int ufo_reward_coins;
            public int letter_count_price;
            public int reward_video_coins;
            public List<int> package_reward;
            /// <summary>
            /// Each DailyRewardBean entry carries its own type, num and prob.
            /// </summary>
            public List<DailyRewardBean> daily_reward;
            public AdsShowBean ads_show;
            /// <summary>
            /// SkipLevel is declared at namespace level rather than nested here, so it is named
            /// without the StrategyBean.UserBean prefix.
            /// </summary>
            public SkipLevel skip_level;
            public int fill_letter_price;
            public int facebook_reward_coin;
            public int super_hint_price;

            public int getInit_coins()
            {
                return init_coins;
            }

            public void setInit_coins(int init_coins)
            {
                this.init_coins = init_coins;
            }

            public int getStar_coins()
            {
                return star_coins;
            }

            public void setStar_coins(int star_coins)
            {
                this.star_coins = star_coins;
            }

            public int getHint_price()
            {
                return hint_price;
            }

            public void setHint_price(int hint_price)
            {
                this.hint_price = hint_price;
            }

            public RewardVideoBean getReward_video()
            {
                return reward_video;
            }

            /// <summary>
            /// Stores the given reference, so later edits to that object show through this
            /// UserBean.
            /// </summary>
            public void setReward_video(RewardVideoBean reward_video)
            {
                this.reward_video = reward_video;
            }

            public WordDefinitionBean getWord_definition()
            {
                return word_definition;
            }

            public void setWord_definition(WordDefinitionBean word_definition)
            {
                this.word_definition = word_definition;
            }

            public SpinRewardBean getSpin_reward()
            {
                return spin_reward;
            }

            public void setSpin_reward(SpinRewardBean spin_reward)
            {
                this.spin_reward = spin_reward;
            }

            public int getUfo_reward_coins()
            {
                return ufo_reward_coins;
            }

            public void setUfo_reward_coins(int ufo_reward_coins)
            {
                this.ufo_reward_coins = ufo_reward_coins;
            }

            public int getLetter_count_price()
            {
                return letter_count_price;
            }

            public void setLetter_count_price(int letter_count_price)
            {
                this.letter_count_price = letter_count_price;
            }

            public int getReward_video_coins()
            {
                return reward_video_coins;
            }

            public void setReward_video_coins(int reward_video_coins)
            {
                this.reward_video_coins = reward_video_coins;
            }

            public List<int> getPackage_reward()
            {
                return package_reward;
            }

            public void setPackage_reward(List<int> package_reward)
            {
                this.package_reward = package_reward;
            }

            public List<DailyRewardBean> getDaily_reward()
            {
                return daily_reward;
            }

            public void setDaily_reward(List<DailyRewardBean> daily_reward)
            {
                this.daily_reward = daily_reward;
            }

            /// <summary>
            /// Two ints with no accessors, reached as ads_show on a UserBean.
            /// </summary>
            [Serializable]
            public class AdsShowBean
            {
                public int after_level;
                public int every_x_levels;
            }

            [Serializable]
            public class RewardVideoBean
            {
                public int show_from_level;
                public int show_time_interval;

                public int getShow_from_level()
                {
                    return show_from_level;
                }

                public void setShow_from_level(int show_from_level)
                {
                    this.show_from_level = show_from_level;
                }

                public int getShow_time_interval()
                {
                    return show_time_interval;
                }

                public void setShow_time_interval(int show_time_interval)
                {
                    this.show_time_interval = show_time_interval;
                }
            }

            /// <summary>
            /// A completed and an uncompleted price, held as two ints with accessors.
            /// </summary>
            [Serializable]
            public class WordDefinitionBean
            {
                public int completed_price;
                public int uncompleted_price;

                public int getCompleted_price()
                {
                    return completed_price;
                }

                public void setCompleted_price(int completed_price)
                {
                    this.completed_price = completed_price;
                }

                public int getUncompleted_price()
                {
                    return uncompleted_price;
                }

                public void setUncompleted_price(int uncompleted_price)
                {
                    this.uncompleted_price = uncompleted_price;
                }
            }

            /// <summary>
            /// price and prob_with_video sit beside the item list; prob_with_video is a double, as
            /// are the item probs.
            /// </summary>
            [Serializable]
            public class SpinRewardBean
            {
                public int price;
                public double prob_with_video;
                public List<ItemsBean> items;

                public int getPrice()
                {
                    return price;
                }

                public void setPrice(int price)
                {
                    this.price = price;
                }

                public double getProb_with_video()
                {
                    return prob_with_video;
                }

                public void setProb_with_video(double prob_with_video)
                {
                    this.prob_with_video = prob_with_video;
                }

                public List<ItemsBean> getItems()
                {
                    return items;
                }

                public void setItems(List<ItemsBean> items)
                {
                    this.items = items;
                }

                /// <summary>
                /// Its full name is StrategyBean.UserBean.SpinRewardBean.ItemsBean. If type is
                /// passed to RewardData.ParseRewardType, "coin", "time" and "hint" map to their
                /// reward types and anything else maps to COIN.
                /// </summary>
                [Serializable]
                public class ItemsBean
                {
                    public string type;
                    public int num;
                    public double prob;

                    public string getType()
                    {
                        return type;
                    }

                    public void setType(string type)
                    {
                        this.type = type;
                    }

                    public int getNum()
                    {
                        return num;
                    }

                    public void setNum(int num)
                    {
                        this.num = num;
                    }

                    public double getProb()
                    {
                        return prob;
                    }

                    public void setProb(double prob)
                    {
                        this.prob = prob;
                    }
                }
            }

            /// <summary>
            /// Has the same three fields as ItemsBean but is a separate type, so one cannot stand
            /// in for the other.
            /// </summary>
            [Serializable]
            public class DailyRewardBean
            {
                public string type;
                public int num;
                public double prob;

                public string getType()
                {
                    return type;
                }

                public void setType(string type)
                {
                    this.type = type;
                }

                public int getNum()
                {
                    return num;
                }

                public void setNum(int num)
                {
                    this.num = num;
                }

                public double getProb()
                {
                    return prob;
                }

                public void setProb(double prob)
                {
                    this.prob = prob;
                }
            }
        }
    }

    /// <summary>
    /// Reached through UserBean.skip_level: two ints and a list of ints, with no accessors.
    /// </summary>
    [Serializable]
    public class SkipLevel
    {
        public int after_level;
        public List<int> show_after_wrong_times_multi;
        public int price;
    }
}
