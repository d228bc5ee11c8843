/*
 * Keeps the game's persistent player state in Unity PlayerPrefs behind one singleton. That state
 * covers tutorial flags, counters, time strings, coins, levels, the login id, test-group types and
 * serialized level progress. Some values are cached in fields with a sentinel (-1, NONE, MinValue)
 * meaning "not read yet". Others are loaded once in init and then served from memory. Writes that
 * go through SaveInt or an explicit Save are flushed at once; the other setters only call SetInt
 * or SetString and rely on a later flush. Level progress, special-word and bonus-word state are
 * packed into delimited strings by the Set* methods and parsed back by the matching Get* methods.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using valnoVex;
using OT.Foundation;

namespace Model
{
    /// <summary>
    /// 游戏相关数据管理
    /// </summary>
    public class GameDataManager : Singleton<GameDataManager>
    {
        /// <summary>
        /// Loaded in init as true when the KEY_NO_AD value is 1 or 2, and set by both purchase
        /// setters.
        /// </summary>
        private bool hasPurchased = false;
        /// <summary>
        /// True only when KEY_NO_AD holds 2, the value SetRemoveAd writes; a value of 1 means a
        /// purchase without ad removal.
        /// </summary>
        public bool RemoveAd = false;

        /// <summary>
        /// -1 means not read yet. If the stored value is itself -1, the getter reads PlayerPrefs
        /// again on every call.
        /// </summary>
        [Header("活动道具促销索引")]
        int _saleItemIndex = -1;

        public int SaleItemIndex {
            get {
                if (_saleItemIndex == -1) {
                    // The first read falls back to 0 when the key has never been written.
                    _saleItemIndex = PlayerPrefs.GetInt (PlayPrefConstant.KEY_SALE_ITEM_INDEX, 0);
                }
                return _saleItemIndex; 
            }
            set { 
                _saleItemIndex = value;
                // Writes through without PlayerPrefs.Save, so the value reaches disk only at the
                // next flush.
                PlayerPrefs.SetInt (PlayPrefConstant.KEY_SALE_ITEM_INDEX, _saleItemIndex);
            }
        }

        /// <summary>
        /// In-memory mirror of KEY_OPEN_SHOP, read once in init; PlusOpenShopCount increments this
        /// copy and stores it, not the value on disk.
        /// </summary>
        int _openShopCount = 0;

        LanguageType _languageType = LanguageType.NONE;

        public LanguageType languageType {
            get {
                // NONE is the not-loaded sentinel. A stored int that casts to NONE leaves the
                // cache unset, so the next get reads PlayerPrefs again.
                if (_languageType == LanguageType.NONE) {
                    _languageType= (LanguageType)PlayerPrefs.GetInt (PlayPrefConstant.KEY_LANGUAGE_TYPE, 0);
                }
                return _languageType; 
            }
            set { 
                _languageType = value;
                PlayerPrefs.SetInt (PlayPrefConstant.KEY_LANGUAGE_TYPE, (int)value);
            }
        }

        bool launchedLoged = false;

        /// <summary>
        /// Fixed for the life of the singleton; computed once in init from the device model string.
        /// </summary>
        bool SonyDevice;

        /// <summary>
        /// Runs from the Singleton base when the instance is created and fills every field that
        /// later getters serve from memory. KEY_NO_AD encodes purchase state as 0 (none), 1
        /// (purchased) or 2 (ads removed). For example, a stored 1 gives hasPurchased true and
        /// RemoveAd false.
        /// </summary>
        protected override void init()
        {
            // Upper-casing makes the XPERIA/SONY match case-insensitive.
            string model = CommonUtil.GetDeviceModel().ToUpper();
            SonyDevice = model.Contains("XPERIA") || model.Contains("SONY");
            int _noAd = PlayerPrefs.GetInt(PlayPrefConstant.KEY_NO_AD, 0);
            RemoveAd = _noAd == 2;
            hasPurchased = _noAd >= 1;
            _openShopCount = GetOpenShopCount();
            _wordDefinationTutorialShow = PlayerPrefs.GetInt(PlayPrefConstant.KEY_WORD_DEFINATION_TUTORIAL, 0) == 1;
            // Only SaveFullScreenAdShowCount writes this count back; increments between the two
            // stay in memory.
            FullScreenAdShowCount = PlayerPrefs.GetInt(PlayPrefConstant.KEY_REMOVE_AD_DIALOG, 0);
            // An empty id means logged out, as IsLogined checks.
            _loginId = PlayerPrefs.GetString(PlayPrefConstant.KEY_FACEBOOK_LOGIN_ID, string.Empty);
        }

        private bool _wordDefinationTutorialShow = false;

        /// <summary>
        /// Flushes at once, unlike the setters that call PlayerPrefs.SetInt directly.
        /// </summary>
        private void SaveInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public int GetLanuchCount()
        {
            // Returns 0 when the key is missing, the GetInt default.
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_LANUCH_COUNT);
        }

        public void SetLanuchCount(int lauchCount)
        {
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_LANUCH_COUNT, lauchCount);
        }

        internal bool IsShowTwoMode()
        {
            // Once the marker key exists the answer is false for good. Otherwise the answer is
            // true when KEY_FIRST_IN exists or a "Totalcoin" key exists. When neither exists, the
            // marker is written and saved so later calls stay false. Example: on a fresh install
            // the marker is written and false returned; a user who already has KEY_FIRST_IN gets
            // true and no marker.
            bool result = PlayerPrefs.HasKey(PlayPrefConstant.KEY_ONLY_SHOW_WORD_CROSS);
            if (result) return false;
            result = !IsFirstIn() || PlayerPrefs.HasKey("Totalcoin");
            if (!result) {
                PlayerPrefs.SetInt(PlayPrefConstant.KEY_ONLY_SHOW_WORD_CROSS,1);
                PlayerPrefs.Save();
            }
            return result;
        }

        public bool IsWordDefinationTutorialShowed()
        {
            return _wordDefinationTutorialShow;
        }

        public void SetWordDefinationShowed()
        {
            _wordDefinationTutorialShow = true;
            // Updates the cache read by IsWordDefinationTutorialShowed, then persists 1 so init
            // restores it next launch.
            SaveInt(PlayPrefConstant.KEY_WORD_DEFINATION_TUTORIAL, 1);
        }

        public int GetPayForSpinTimes()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_PAY_FOR_SPIN_TIMES, 0);
        }

        public void AddPayForSpinTimes()
        {
            // Read-modify-write of the stored count; each call adds exactly one.
            SaveInt(PlayPrefConstant.KEY_PAY_FOR_SPIN_TIMES, GetPayForSpinTimes() + 1);
        }

        public bool IsSuperHintTutorialShowed()
        {
            // Only the key's presence counts, not its value.
            return PlayerPrefs.HasKey(PlayPrefConstant.KEY_IS_SUPER_HINT_TUTORIAL_SHOWED);
        }

        public void SetSuperHintTutorialShowed()
        {
            SaveInt(PlayPrefConstant.KEY_IS_SUPER_HINT_TUTORIAL_SHOWED, 1);
        }

        public int GetSuperHintUsedCount()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_SUPER_HINT_USED_COUNT, 0);
        }

        public void AddSuperHintUsedCount()
        {
            SaveInt(PlayPrefConstant.KEY_SUPER_HINT_USED_COUNT, GetSuperHintUsedCount() + 1);
        }

        public int GetSuperHintCoin()
        {
            // The first super hint is free. After that the price comes from the strategy tier: for
            // example, used count 0 gives 0, and used count 3 for a willing-pay user gives
            // pay_user.super_hint_price.
            if (GetSuperHintUsedCount() == 0) return 0;
            else if (Singleton<GameStrady>.getInstance().IsWillingPayUser()) {
                return Singleton<GameStrady>.getInstance()._strategy.pay_user.super_hint_price;
            }
            return Singleton<GameStrady>.getInstance()._strategy.nopay_user.super_hint_price;
        }

        internal bool IsNewBonusCoinStragdy()
        {
            // Presence-only flag; setNewBonusCoinStragdy writes it and nothing shown clears it.
            bool result = PlayerPrefs.HasKey(PlayPrefConstant.KEY_NEW_BONUS_STRAGDY);
            return result;
        }

        internal void setNewBonusCoinStragdy()
        {
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_NEW_BONUS_STRAGDY,1);
            PlayerPrefs.Save();
        }

        private bool isFirstInstalledAfterVersion(int targetVersion)
        {
            // An empty stored version converts to 0, so the check is false for any positive
            // target.
            var currenVersion = Singleton<GameDataManager>.getInstance().GetVersion();
            int loaclCode = versionStingToVersionCode(currenVersion);
            return loaclCode >= targetVersion;
        }

        int versionStingToVersionCode(string version)
        {
            // Dots are removed and each remaining digit i is weighted by 10^(length - i), which
            // gives the digit string read as a number times ten. For example "1.2.3" becomes "123"
            // and then 1*1000 + 2*100 + 3*10 = 1230, while "1.10.0" becomes 11000. Targets passed
            // to isFirstInstalledAfterVersion must use the same scale.
            string no  = version.Replace(".", string.Empty);
                 char[] chars = no.ToCharArray();
                int platform = 0;
                for (int i = 0; i < chars.Length; i++){
                  platform +=  (int)(ToInt(chars[i])* System.Math.Pow(10,(chars.Length - i)));
                 }
            return platform;
        }

        private static int ToInt(char c)
        {
            // Meaningful only for '0'..'9'; any other character yields its offset from '0'.
            return (int)(c - '0');
        }

        internal bool IsUser()
        {
            // Same rule as IsShowTwoMode, except that the marker written here is not followed by
            // PlayerPrefs.Save.
            var result = PlayerPrefs.HasKey(PlayPrefConstant.KEY_ONLY_SHOW_WORD_CROSS);
            if (result) return false;
            result = !IsFirstIn() || PlayerPrefs.HasKey("Totalcoin");
            if (!result) {
                PlayerPrefs.SetInt(PlayPrefConstant.KEY_ONLY_SHOW_WORD_CROSS,1);
            }
            return result;
        }

        public bool IsFirstIn()
        {
            // True until SetFirstIn has stored any value under KEY_FIRST_IN; the stored text is
            // not inspected.
            return !PlayerPrefs.HasKey(PlayPrefConstant.KEY_FIRST_IN);
        }

        internal bool isSonyDevice()
        {
            return SonyDevice;
        }

        public void SetFirstIn(string firstin)
        {
            PlayerPrefs.SetString(PlayPrefConstant.KEY_FIRST_IN, Convert.ToString(firstin));
            PlayerPrefs.Save();
        }

        public string GetFirstIn()
        {
            return PlayerPrefs.GetString(PlayPrefConstant.KEY_FIRST_IN);
        }

        public bool IsSoundOn()
        {
            // Defaults to 1, so sound is on before the player changes it.
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_SOUND, 1) == 1;
        }

        public void SetSound(bool sound)
        {
            SaveInt(PlayPrefConstant.KEY_SOUND, sound ? 1 : 0);
        }

        public int HasBuyBigSale()
        {
            // Returns -1 when never set, which callers can tell apart from any value they stored.
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_HAS_BUY_BIG_SALE, -1);
        }

        public void SetHasBuyBigSale(int i)
        {
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_HAS_BUY_BIG_SALE, i);
        }

        public bool IsHelpShow()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_HELP_SHOW, 0) == 1;
        }

        public void SetHelpShowed()
        {
            SaveInt(PlayPrefConstant.KEY_HELP_SHOW, 1);
        }

        public int GetTotalPurchaseTime()
        {
            // Defaults to 0; AddTotalPurchaseTime increments and flushes it.
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_TOTAL_PURCHASE_TIMES, 0);
        }

        public void AddTotalPurchaseTime()
        {
            SaveInt(PlayPrefConstant.KEY_TOTAL_PURCHASE_TIMES, GetTotalPurchaseTime() + 1);
        }

        public bool IsHintTutorialShowed()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_HINT_TUTORIAL_SHOW, 0) == 1;
        }

        public void SetHintTutorialShowed()
        {
            SaveInt(PlayPrefConstant.KEY_HINT_TUTORIAL_SHOW, 1);
        }

        public bool IsFlyBonusTutorialShowed()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_FLY_BONUS_TUTORIAL_SHOW, 0) == 1;
        }

        public void SetFlyBonusTutorialShowed()
        {
            SaveInt(PlayPrefConstant.KEY_FLY_BONUS_TUTORIAL_SHOW, 1);
        }

        public bool IsFillLetterTutorialShowed()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_FILL_LETTER_TUTORIAL_SHOW, 0) == 1;
        }

        public void SetFillLetterTutorialShowed()
        {
            SaveInt(PlayPrefConstant.KEY_FILL_LETTER_TUTORIAL_SHOW, 1);
        }

        public bool IsLetterLeftCountTutorialShowed()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_LETTER_LEFT_COUNT_TUTORIAL_SHOW, 0) == 1;
        }

        public void SetLetterLeftCountTutorialShowed()
        {
            SaveInt(PlayPrefConstant.KEY_LETTER_LEFT_COUNT_TUTORIAL_SHOW, 1);
        }

        public string GetSaleDate()
        {
            // Time strings are stored as the caller formats them and come back as an empty string
            // when never set, as do the shop, free-hint, daily-reward and sale-on getters below.
            return PlayerPrefs.GetString(PlayPrefConstant.KEY_SALE_DATE,string.Empty);
        }

        public void SetSaleDatee(string time)
        {
            PlayerPrefs.SetString(PlayPrefConstant.KEY_SALE_DATE, time);
            PlayerPrefs.Save();
        }

        public string GetShopShowTime()
        {
            return PlayerPrefs.GetString(PlayPrefConstant.KEY_SHOP_SHOW_TIME, string.Empty);
        }

        public void SetShopShowTime(string time)
        {
            PlayerPrefs.SetString(PlayPrefConstant.KEY_SHOP_SHOW_TIME, time);
            PlayerPrefs.Save();
        }

        public string GetFreeHintShowTime()
        {
            return PlayerPrefs.GetString(PlayPrefConstant.KEY_FREE_HINT_SHOW_TIME, string.Empty);
        }

        public void SetFreeHintShowTime(string time)
        {
            PlayerPrefs.SetString(PlayPrefConstant.KEY_FREE_HINT_SHOW_TIME, time);
            PlayerPrefs.Save();
        }

        public string GetDailyRewardTime()
        {
            return PlayerPrefs.GetString(PlayPrefConstant.KEY_DAILY_REWARD_TIME, string.Empty);
        }

        public void SetDailyRewardTime(string time)
        {
            PlayerPrefs.SetString(PlayPrefConstant.KEY_DAILY_REWARD_TIME, time);
            PlayerPrefs.Save();
        }

        public string GetLastSalesOnTime()
        {
            return PlayerPrefs.GetString(PlayPrefConstant.KEY_LAST_SALE_ON_TIME, string.Empty);
        }

        public void SetLastSalesOnTime(string time)
        {
            PlayerPrefs.SetString(PlayPrefConstant.KEY_LAST_SALE_ON_TIME, time);
            PlayerPrefs.Save();
        }

        public bool IsRate()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_RATED, 0) == 1;
        }

        public void SetRated()
        {
            SaveInt(PlayPrefConstant.KEY_RATED, 1);
        }

        public bool AlreadyNotifyThemeForOldUser()
        {
            // Presence-only flag; SetNotifyThemeForOldUser writes it without a Save.
            return PlayerPrefs.HasKey(PlayPrefConstant.KEY_ALREADY_NOTIFY_THEME_FOR_OLD_USER);
        }

        public void SetNotifyThemeForOldUser()
        {
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_ALREADY_NOTIFY_THEME_FOR_OLD_USER, 1);
        }
        /// <summary>
        /// 当前关卡已使用提示次数
        /// </summary>
        /// <returns>The level use hint.</returns>
        public int GetCurrentLevelUsedHintCount()
        {
            // A single counter shared by whatever level is current; ResetCurrentLevelUsedHintCount
            // sets it back to 0 between levels.
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_CURRENT_LEVEL_USED_HINT_COUNT, 0);
        }

        public void AddCurrentLevelUsedHintCount()
        {
            SaveInt(PlayPrefConstant.KEY_CURRENT_LEVEL_USED_HINT_COUNT, GetCurrentLevelUsedHintCount() + 1);
        }

        public void ResetCurrentLevelUsedHintCount()
        {
            SaveInt(PlayPrefConstant.KEY_CURRENT_LEVEL_USED_HINT_COUNT, 0);
        }

        public int GetLatestLevel()
        {
            // Uses the NONE language key and defaults to level 1 when nothing is stored.
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_LATEST_LEVEL(LanguageType.NONE), 1);
        }

        public int GetLatestLevel(LanguageType language)
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_LATEST_LEVEL(language), 1);
        }

        public void SetLatestLevel(int level, LanguageType language)
        {
            // Unlike the one-argument overload, this writes any level without checking maxLevel.
            SaveInt(PlayPrefConstant.KEY_LATEST_LEVEL(language), level);
        }

        /// <summary>
        /// 保存最近关卡
        /// </summary>
        /// <param name="level">Level.</param>
        public void SetLatestLevel(int level)
        {
            // maxLevel + 1 is accepted, which marks all levels done; for example with maxLevel
            // 100, level 101 is saved and 102 is dropped.
            if (level > SingletonMono<LevelManager>.Instance.maxLevel + 1) {
                return;//最大的关卡
            }
            SaveInt(PlayPrefConstant.KEY_LATEST_LEVEL(LanguageType.NONE),level);
        }

        string _loginId;

        public string GetLoginId()
        {
            return _loginId;
        }

        public bool IsLogined()
        {
            return !string.IsNullOrEmpty(_loginId);
        }

        public void ClearLoginId()
        {
            _loginId = string.Empty;
            // A stored id with a zero login count means the login predates the counter, so it is
            // recorded as one login before the id is removed. No Save follows.
            if(GetTotalLoginCount() == 0 && PlayerPrefs.HasKey(PlayPrefConstant.KEY_FACEBOOK_LOGIN_ID))
            {
                PlayerPrefs.SetInt(PlayPrefConstant.KEY_TOTAL_LOGIN_COUNT, 1);
            }
            PlayerPrefs.DeleteKey(PlayPrefConstant.KEY_FACEBOOK_LOGIN_ID);
        }

        public void SetLoginId(string loginId)
        {
            // The count goes up only on a change from logged out to logged in; setting a new id
            // while logged in does not count again.
            if(!IsLogined())
            {
                PlayerPrefs.SetInt(PlayPrefConstant.KEY_TOTAL_LOGIN_COUNT, GetTotalLoginCount() + 1);
            }
            _loginId = loginId;
            PlayerPrefs.SetString(PlayPrefConstant.KEY_FACEBOOK_LOGIN_ID, loginId);
            PlayerPrefs.Save();
        }

        public int GetTotalLoginCount()
        {
            // Returns 0 explicitly when the count has never been written.
            if(PlayerPrefs.HasKey(PlayPrefConstant.KEY_TOTAL_LOGIN_COUNT))
            {
                return PlayerPrefs.GetInt(PlayPrefConstant.KEY_TOTAL_LOGIN_COUNT);
            }
            return 0;
        }

        public int GetOpenShopCount()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_OPEN_SHOP, 0);
        }

        public void PlusOpenShopCount()
        {
            // Increments the copy loaded in init and overwrites the stored value with it.
            _openShopCount++;
            SaveInt(PlayPrefConstant.KEY_OPEN_SHOP, _openShopCount);
        }

        public int GetLatestSpecialLevel()
        {
            // Defaults to 0, unlike GetLatestLevel, which defaults to 1.
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_LATEST_SPECIAL_LEVEL(LanguageType.NONE), 0);
        }

        public void SetLatestSpecialLevel(int level)
        {
            SaveInt(PlayPrefConstant.KEY_LATEST_SPECIAL_LEVEL(LanguageType.NONE), level);
        }

        public int GetRateLevel()
        {

            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_RATE_LEVEL,0);
        }

        public void SetRateLevel(int level)
        {
            SaveInt(PlayPrefConstant.KEY_RATE_LEVEL, level);
        }

        /// <summary>
        /// 特殊词分组测试用户类型
        /// </summary>
        /// <returns>The special word test user type.</returns>
        public int GetSpecialWordTestUserType()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_IS_SPECIAL_WORD_TEST_USER, 0);
        }

        public void SetSpecialWordTestUserType(int i)
        {
            // Stored without Save.
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_IS_SPECIAL_WORD_TEST_USER, i);
        }

        /// <summary>
        /// -1 means not read yet; IsSpecialWordStartMinLevelInit checks the key on disk, not this
        /// cache.
        /// </summary>
        int specialWordStartMinLevel = -1;
        /// <summary>
        /// 两个版本通用
        /// </summary>
        public bool IsSpecialWordStartMinLevelInit()
        {
            return PlayerPrefs.HasKey(PlayPrefConstant.KEY_SPECIAL_WORD_MIN_START_LEVEL);
        }

        public int GetSpecialWordStartMinLevel()
        {
            if (specialWordStartMinLevel == -1) {
                // The first read caches the stored value, or 0 when the key is missing.
                specialWordStartMinLevel = PlayerPrefs.GetInt(PlayPrefConstant.KEY_SPECIAL_WORD_MIN_START_LEVEL, 0);
            }
            return specialWordStartMinLevel;
        }

        public void SetSpecialWordStartMinLevel(int level)
        {
            specialWordStartMinLevel = level;
            // Updates the cache and the key without a Save.
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_SPECIAL_WORD_MIN_START_LEVEL, specialWordStartMinLevel);
        }

        /// <summary>
        /// 最后购买关卡
        /// </summary>
        /// <returns>The last purchase level.</returns>
        public int GetLastPurchaseLevel()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_LAST_PURCHASE_LEVEL, 0);
        }

        public void SetLastPurchaseLevel(int level)
        {
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_LAST_PURCHASE_LEVEL,level);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 单词探险分组测试
        /// 1 不动 2 1/3弹出关闭 3 UI隐藏
        /// </summary>
        /// <returns></returns>
        public int GetWordScapeTestUserType()
        {

            // Returns 0 when no group has been assigned yet.
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_WORD_SCAPE_TEST_USER_TYPE,0);
        }

        /// <summary>
        /// 只有在第一次启动游戏时生效
        /// </summary>
        /// <param name="type">Type.</param>
        public bool  SetWordScapeTestUserType(int type)
        {
            // The first assignment wins; later calls return false and leave the stored group
            // unchanged. The write is not followed by Save.
            if(PlayerPrefs.HasKey(PlayPrefConstant.KEY_WORD_SCAPE_TEST_USER_TYPE)) return false;
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_WORD_SCAPE_TEST_USER_TYPE, type);
            return true;
        }

        public int  GetNewLevelTestUserType()
        {

            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_NEW_LEVEL_TEST_USER_TYPE,0);
        }

        /// <summary>
        /// 只有在第一次启动游戏时生效
        /// </summary>
        /// <param name="type">Type.</param>
        public bool SetNewLevelTestUserType(int type)
        {
            // Same first-write-wins rule as SetWordScapeTestUserType.
            if(PlayerPrefs.HasKey(PlayPrefConstant.KEY_NEW_LEVEL_TEST_USER_TYPE)) return false;
            PlayerPrefs.SetInt(PlayPrefConstant.KEY_NEW_LEVEL_TEST_USER_TYPE, type);
            return true;
        }

        public bool  HasInAppPurchased()
        {

            return hasPurchased;
        }
        /// <summary>
        /// 只有消耗品！ 这个是0.99单个温度购买完成调用
        /// </summary>
        public void SetInAppPurchased()
        {
            // Stores 1 whatever KEY_NO_AD held before and leaves RemoveAd as it is in memory.
            hasPurchased = true;
            SaveInt(PlayPrefConstant.KEY_NO_AD, 1);
        }

        public void SetRemoveAd()
        {
            hasPurchased = true;
            RemoveAd = true;
            // Value 2 makes init set both RemoveAd and hasPurchased next launch.
            SaveInt(PlayPrefConstant.KEY_NO_AD, 2);
        }

        /// <summary>
        /// -1 means not loaded; the first read defaults to GameStrady.COIN_INIT_COUNT for a new
        /// player.
        /// </summary>
        int _coins = -1;

        public int GetCoins()
        {
            if (_coins!= -1) return _coins;
            _coins = PlayerPrefs.GetInt(PlayPrefConstant.KEY_COIN, GameStrady.COIN_INIT_COUNT);
            return _coins;
        }

        public void SetCoins(int coins)
        {
            // Callers pass the new total, not a delta; the cache and the flushed value always
            // match after this call.
            _coins = coins;
            SaveInt(PlayPrefConstant.KEY_COIN, coins);
        }


        public string GetVersion()
        {
            // Empty when never set, which versionStingToVersionCode turns into 0.
            return PlayerPrefs.GetString(PlayPrefConstant.KEY_VERSION, string.Empty);
        }

        public void SetVersion(string version)
        {
            PlayerPrefs.SetString(PlayPrefConstant.KEY_VERSION, version);
            PlayerPrefs.Save();
        }

        public int GetNoHintCount()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_NO_HINT_TIMES, 0);
        }

        public void SetNoHintCount(int count)
        {
            SaveInt(PlayPrefConstant.KEY_NO_HINT_TIMES,count);
        }

        /// <summary>
        /// 商店中推荐评价的弹出次数，最多提示一次
        /// </summary>
        /// <returns>The rate in shop count.</returns>
        public int GetRateInShopCount()
        {
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_RATE_IN_SHOP_COUNT,0);
        }

        /// <summary>
        /// 商店中推荐评价的弹出次数
        /// </summary>
        public void SetRateInShopCount(int count)
        {
            SaveInt(PlayPrefConstant.KEY_RATE_IN_SHOP_COUNT,count);
        }



        public void SetLastPlayData (LevelItem levelItem) {
            // Packs progress as "order|puzzle,hints;puzzle,hints". Hints are 1/0 joined by dots,
            // with a trailing "e" for a finished puzzle. For example, order 12 with CAT hinted
            // [1,0,0] and DOG finished gives "12|CAT,1.0.0;DOG,0.0.0e". The key depends on the
            // level's language.
            string puzzelItemFormat = "{0},{1};";

            StringBuilder builder = new StringBuilder (string.Format ("{0}|", levelItem.order));
            for (int i = 0; i < levelItem.PuzzleItems.Count; i++) {
                PuzzleItem item = levelItem.PuzzleItems [i];
                bool[] booArray = item.HintArray;
                StringBuilder tempBuilder = new StringBuilder ();
                for (int j = 0; j < booArray.Length; j++) {
                    tempBuilder.Append (booArray [j] ? 1 : 0);
                    if (j != booArray.Length - 1) {
                        tempBuilder.Append ('.');
                    }
                }
                if (item.IsFinished) {
                    tempBuilder.Append ("e");
                }
                builder.Append (string.Format (puzzelItemFormat, item.puzzle, tempBuilder.ToString ()));
            }
            // Drops the trailing ';'. With no puzzle items it drops the '|' instead, leaving only
            // the order.
            builder.Remove (builder.Length - 1, 1);
            PlayerPrefs.SetString (PlayPrefConstant.KEY_LAST_LEVEL_PLAY_DATA(levelItem.Language), builder.ToString ());
            PlayerPrefs.Save ();
        }

        public void ClearLastPlayData (LanguageType languageType) {
            PlayerPrefs.DeleteKey (PlayPrefConstant.KEY_LAST_LEVEL_PLAY_DATA(languageType));
        }

        public void GetLastPlayData (ref LevelItem levelItem, bool delete = true) {
            // Reads the NONE-language key. IsRestore starts false and becomes true only when the
            // stored order matches this level.
            string data = PlayerPrefs.GetString (PlayPrefConstant.KEY_LAST_LEVEL_PLAY_DATA(LanguageType.NONE), string.Empty);
            levelItem.IsRestore = false;
            if (!string.IsNullOrEmpty (data)) {
                string[] splitArray = data.Split ('|');
                int levelOrder = int.Parse (splitArray [0]);
                // Saved progress for another level is dropped when delete is true, or kept and
                // ignored otherwise.
                if (levelItem.order != levelOrder) {
                    if (delete) {
                        PlayerPrefs.DeleteKey (PlayPrefConstant.KEY_LAST_LEVEL_PLAY_DATA(LanguageType.NONE));
                    }
                    return;
                }
                string[] items = splitArray [1].Split (';');
                levelItem.IsRestore = true;
                for (int i = 0; i < items.Length; i++) {
                    string eachDat = items [i];
                    string[] itemStr = eachDat.Split (',');
                    string puzzleStr = itemStr [0];
                    string dataStr = itemStr [1];
                    // Puzzles missing from this level are skipped. int.Parse above throws if the
                    // order part is not a number.
                    PuzzleItem item = levelItem.GetPuzzleItem (puzzleStr);
                    if (item != null) {
                        // Finished puzzles add to FoundCount and skip hint restoration; unfinished
                        // ones re-apply each "1" by its letter index.
                        item.IsFinished = dataStr.Contains ("e");
                        if (item.IsFinished) {
                            levelItem.FoundCount += 1;
                        } else {
                            string[] booStrArray = dataStr.Split ('.');
                            for (int j = 0; j < booStrArray.Length; j++) {
                                if (booStrArray [j].Equals ("1")) {
                                    item.SetLetterHinted (j);
                                }
                            }
                        }
                    }
                }

            }
        
        }

        internal bool[] GetLastSpecailWordFound(string specialWord)
        {
            bool[] fond = new bool[specialWord.Length];
            var data = PlayerPrefs.GetString(PlayPrefConstant.KEY_SPECIAL_WORD_FOUND(LanguageType.NONE), string.Empty);
            DebugerExtension.LogError(this, "speicalWord " + specialWord);
            DebugerExtension.LogError(this, "speicalWord " + data);
            // Returns all-false when nothing is saved or the saved string does not contain the
            // upper-cased word. The check looks anywhere in the string.
            if (data == null || !data.Contains(specialWord.ToUpper())) return fond;
            var splitArray = data.Split('|');
            // Bits after '|' map by position; for example "APPLE|1.0.1.0.0" gives
            // [true,false,true,false,false].
            var booSplit = splitArray[1].Split('.');
            for (int index = 0; index < booSplit.Length; index++)
            {
                if (booSplit[index].Equals("1"))
                {
                    fond[index] = true;
                }
            }
            return fond;
        }

        internal void SetLastSpecailWordFound(PuzzleItem item)
        {
            var booArray = item.SpecialWordArray;
            // Stores "puzzle|bits" under one key, so only the latest special word is kept. The
            // reader's match uses the upper-cased word, so item.puzzle must be stored in upper
            // case to be found.
            var builder = new StringBuilder(item.puzzle).Append("|");
            for (int i = 0; i < booArray.Length; i++)
            {
                builder.Append(booArray[i] ? 1 : 0);
                if (i != booArray.Length - 1)
                {
                    builder.Append('.');
                }
            }
            PlayerPrefs.SetString(PlayPrefConstant.KEY_SPECIAL_WORD_FOUND(LanguageType.NONE), builder.ToString());
            DebugerExtension.LogError(this, "speicalWord save" + builder.ToString());
            PlayerPrefs.Save();
        }

        internal void SetLastBonusWordFound(LevelItem levelItem)
        {
            // Nothing is written when no bonus words were found, so an earlier level's entry stays
            // until overwritten.
            if (levelItem.finishedBonusWords == null || levelItem.finishedBonusWords.Count == 0)
            {
                return;
            }
            // Format is "order|word1,word2"; the order lets the reader reject words saved for
            // another level.
            var builder = new StringBuilder().Append(levelItem.order).Append("|");
            builder.Append(string.Join(",", levelItem.finishedBonusWords.ToArray()));
            PlayerPrefs.SetString(PlayPrefConstant.KEY_BONUS_WORD_FOUND(levelItem.Language), builder.ToString());
            DebugerExtension.LogError(this, "bonus word save" + builder.ToString());
            PlayerPrefs.Save();
        }

        internal void GetLastBonusWordFound(ref LevelItem levelItem)
        {
            var data = PlayerPrefs.GetString(PlayPrefConstant.KEY_BONUS_WORD_FOUND(levelItem.Language), string.Empty);
            if (!string.IsNullOrEmpty(data))
            {
                // The list is replaced before the order check, so a stored entry for another level
                // still leaves this level with an empty list. With no stored data the list is
                // untouched.
                levelItem.finishedBonusWords = new List<string>();
                string[] splitArray = data.Split('|');
                if (int.Parse(splitArray[0]) != levelItem.order)
                {
                    return;
                }
                // An empty word part leaves the list empty instead of adding one empty string.
                if (string.IsNullOrEmpty(splitArray[1])) return;
                var wordSplit = splitArray[1].Split(',');
                foreach (var item in wordSplit)
                {
                    levelItem.finishedBonusWords.Add(item);
                }
            }

        }

        public void TransferUserDataToMultipleLanguageVersion(){
            // Copies the single-language legacy keys into the US-language keys and then deletes
            // the legacy ones. A second run finds nothing to copy and overwrites nothing.
            var oldLevelKey = "latest_level";
            var latest_special_level = "latest_special_level";
            var special_word_found = "special_word_found";
            var key_last_level_data = "last_play_data";
            var level = -1;
            if (PlayerPrefs.HasKey(oldLevelKey))
            {
                level = PlayerPrefs.GetInt(oldLevelKey);
                SaveInt(PlayPrefConstant.KEY_LATEST_LEVEL(LanguageType.US),level);
            }
            if(PlayerPrefs.HasKey(latest_special_level)){
                SaveInt(PlayPrefConstant.KEY_LATEST_SPECIAL_LEVEL(LanguageType.US), PlayerPrefs.GetInt(latest_special_level));
            }
            if (PlayerPrefs.HasKey(special_word_found))
            {
                PlayerPrefs.SetString(PlayPrefConstant.KEY_SPECIAL_WORD_FOUND(LanguageType.US), PlayerPrefs.GetString(special_word_found));
            }
            if (PlayerPrefs.HasKey(key_last_level_data))
            {
                PlayerPrefs.SetString(PlayPrefConstant.KEY_LAST_LEVEL_PLAY_DATA(LanguageType.US), PlayerPrefs.GetString(key_last_level_data));
            }

            // Legacy bonus words are keyed by the old level, with "Ew-1" when no old level exists.
            // The copy prefixes the level to match the "order|words" layout.
            string wordFoundKey = "Ew" + level.ToString();
            if (PlayerPrefs.HasKey(wordFoundKey))
            {
                var builder = new StringBuilder().Append(level).Append("|");
                string value = PlayerPrefs.GetString(wordFoundKey);
                builder.Append(value);
                PlayerPrefs.SetString(PlayPrefConstant.KEY_BONUS_WORD_FOUND(LanguageType.US), builder.ToString());
            }
            // DeleteKey on a key that is absent does nothing, so these deletions run
            // unconditionally.
            PlayerPrefs.DeleteKey(oldLevelKey);
            PlayerPrefs.DeleteKey(latest_special_level);
            PlayerPrefs.DeleteKey(special_word_found);
            PlayerPrefs.DeleteKey(key_last_level_data);
            PlayerPrefs.DeleteKey(wordFoundKey);


        }

        public int FullScreenAdShowCount;

        public void PlusFullScreenAdShowCount()
        {
            // Memory only; SaveFullScreenAdShowCount must be called to persist the count.
            FullScreenAdShowCount++;
        }

        public void SaveFullScreenAdShowCount()
        {
            SaveInt(PlayPrefConstant.KEY_REMOVE_AD_DIALOG, FullScreenAdShowCount);
        }

        /// <summary>
        /// MinValue means not loaded.
        /// </summary>
        DateTime _hintSaleEndTime = DateTime.MinValue;

        public DateTime GetHintSaleEndTime()
        {
            if (_hintSaleEndTime == DateTime.MinValue)
            {
                string value = PlayerPrefs.GetString(PlayPrefConstant.KEY_HINT_SALE_END_TIME, string.Empty);
                // If parsing fails, the current time is cached but not stored, so that moment
                // becomes the fixed end time for the rest of the session.
                var result = DateTime.TryParse(value, out _hintSaleEndTime);
                if (!result)
                {
                    _hintSaleEndTime = DateTime.Now;
                }
            }
            return _hintSaleEndTime;
        }

        public void UpdateHintSaleEndTime(int mins)
        {
            DateTime endTime;
            // Calls back into this same singleton, whose cache keeps the end time consistent with
            // SetHintSaleEndTime.
            DateTime lastHintSaleEndTime = GameDataManager.getInstance().GetHintSaleEndTime();
            // An active sale is extended and an expired one restarts from now. For example, with
            // now 10:00 and mins 60, an end of 10:30 becomes 11:30 and an end of 9:00 becomes
            // 11:00.
            if (lastHintSaleEndTime > DateTime.Now)
            {
                endTime = lastHintSaleEndTime.AddMinutes(mins);
            }
            else
            {
                endTime = DateTime.Now.AddMinutes(mins);
            }
            GameDataManager.getInstance().SetHintSaleEndTime(endTime);
        }

        public void SetHintSaleEndTime(DateTime dateTime)
        {
            _hintSaleEndTime = dateTime;
            // Stored to the second with no time-zone part and no Save. GetHintSaleEndTime reads it
            // back with DateTime.TryParse on a later launch.
            string value = dateTime.ToString("yyyy-MM-dd HH:mm:ss");
            PlayerPrefs.SetString(PlayPrefConstant.KEY_HINT_SALE_END_TIME, value);
        }

        public int GetLastFillLetterLevel()
        {
            // Defaults to 0 when no fill-letter level has been stored.
            return PlayerPrefs.GetInt(PlayPrefConstant.KEY_LAST_FILL_LETTER_LEVEL, 0);
        }

        public void SetLastFillLetterLevel(int level)
        {
            SaveInt(PlayPrefConstant.KEY_LAST_FILL_LETTER_LEVEL, level);
        }
    }
}
