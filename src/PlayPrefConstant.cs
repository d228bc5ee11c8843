/*
 * Central list of storage key strings, plus builders for keys kept separately per language. For
 * any key used with PlayerPrefs, as ThemeManager does with KEY_CURRENT_THEME, the string value is
 * what is saved on the device. Changing that string leaves values saved earlier unreachable. The
 * constant names may differ from their strings and are not what is stored.
 */
using UnityEngine;
using valnoVex;
using Model;

public class PlayPrefConstant
    {
    public   PlayPrefConstant()
        {
        }
	
	    /// <summary>
	    /// Each of the four turn-table keys needs its own string; two constants with the same
	    /// string would read and write one shared stored value.
	    /// </summary>
	    public static  readonly string KEY_LAST_DAY_SHOW_FREE_BALL_TURN_TABLE  = "lastday" ;
	    public static  readonly string KEY_FREE_LUCKY_BALL_TURN_TABLE_COUNT  = "free_luck_turntable_count" ;
	    public static  readonly string KEY_LIFE_LAST_DAY_SHOW_FREE_TURN_TABLE  = "lastday_life" ;
	    public static  readonly string KEY_LIFE_FREE_LUCKY_TURN_TABLE_COUNT  = "free_luck_turntable_count_life" ;
	    /// <summary>
	    /// Keys like this one carry no language prefix, so they hold one value for all languages,
	    /// unlike the keys built by the methods below.
	    /// </summary>
	    public static  readonly string KEY_COIN  = "coin" ;
	    public static  readonly string KEY_FIRST_IN  = "first_in_time" ;
	    public static  readonly string KEY_TOTAL_LOGIN_COUNT  = "total_login_count" ;
	    public static  readonly string KEY_LANUCH_COUNT  = "lanuch_count" ;
	    public static  readonly string KEY_ONLY_SHOW_WORD_CROSS  = "only_show_word_cross" ;
	    public static  readonly string KEY_WORD_DEFINATION_TUTORIAL  = "word_defination_tutorial" ;
	    public static  readonly string KEY_NEW_BONUS_STRAGDY  = "new_bonus_stragdy" ;
	    public static  readonly string KEY_HINT_SALE_END_TIME  = "hint_sale_end_time" ;
	    public static  readonly string KEY_DEFAULT_AD  = "ad" ;
	    public static  readonly string KEY_NO_BANNER_AD  = "nobannerads" ;
	    /// <summary>
	    /// The stored string is hsales, not a form of the constant name; search saved data by the
	    /// string.
	    /// </summary>
	    public static  readonly string KEY_NO_AD  = "hsales" ;
	    public static  readonly string KEY_SALE_ITEM_INDEX  = "sales_item_index" ;
	    public static  readonly string KEY_AD_INTERSTITIAL_ID  = "ad_id_i" ;
	    public static  readonly string KEY_CHARTBOOST_ID  = "cb_id_a" ;
	    public static  readonly string KEY_CHARTBOOST_SIGN  = "cb_id_s" ;
	    public static  readonly string KEY_NO_HINT_TIMES  = "no_hint_times" ;
	    public static  readonly string KEY_REMOVE_AD_DIALOG  = "remove_ad_dialog_show" ;
	    public static  readonly string KEY_RATE_IN_SHOP_COUNT  = "rate_in_shop_count" ;
	    public static  readonly string KEY_OPEN_SHOP  = "open_shop" ;
	    public static  readonly string KEY_SOUND  = "Sound" ;
	    public static  readonly string KEY_RATED  = "rted" ;
	    public static  readonly string KEY_ALREADY_NOTIFY_THEME_FOR_OLD_USER  = "already_notify_theme_for_old_user" ;
	    public static  readonly string KEY_CURRENT_LEVEL_USED_HINT_COUNT = "current_level_used_hint_count";
	    public static  readonly string KEY_SUPER_HINT_USED_COUNT = "super_hint_used_count";
	    public static  readonly string KEY_IS_SUPER_HINT_TUTORIAL_SHOWED = "is_super_hint_tutorial_showed";
	    public static  readonly string KEY_SPECIAL_WORD_MIN_START_LEVEL = "special_word_min_start_level";
	    public static  readonly string KEY_IS_SPECIAL_WORD_TEST_USER = "is_special_word_test_user";
	    public static  readonly string KEY_HAS_BUY_BIG_SALE = "has_buy_big_sale";
	    public static  readonly string KEY_WORD_SCAPE_TEST_USER_TYPE  = "key_word_scape_test_user_type" ;
	    public static  readonly string KEY_NEW_LEVEL_TEST_USER_TYPE  = "key_new_level_test_user_type" ;
	    public static  readonly string KEY_PAY_FOR_SPIN_TIMES  = "pay_for_spin_times" ;
	    public static  readonly string KEY_TOTAL_PURCHASE_TIMES  = "total_purchase_times" ;
	    public static  readonly string KEY_CURRENT_THEME  = "current_theme" ;
	    public static  readonly string KEY_HELP_SHOW  = "help_show" ;
	    public static  readonly string KEY_HINT_TUTORIAL_SHOW = "hint_tutorial_show";
	    public static  readonly string KEY_FLY_BONUS_TUTORIAL_SHOW = "bonus_fly_tutorial_show";
	    public static  readonly string KEY_FILL_LETTER_TUTORIAL_SHOW = "fill_letter_tutorial_show";
	    public static  readonly string KEY_FACEBOOK_LOGIN_ID = "facebook_login_id";
	    public static  readonly string KEY_LETTER_LEFT_COUNT_TUTORIAL_SHOW  = "letter_left_count_tutorial_show" ;
	    public static  readonly string KEY_LAST_SALE_ON_TIME  = "last_sale_on_time" ;
	    public static  readonly string KEY_SALE_DATE  = "sale_date" ;
	    public static  readonly string KEY_SHOP_SHOW_TIME  = "shop_show_time" ;
	    public static  readonly string KEY_FREE_HINT_SHOW_TIME  = "free_hint_show_time" ;
	    public static  readonly string KEY_DAILY_REWARD_TIME  = "daily_reward_time" ;
	    public static  readonly string KEY_RATE_LEVEL  = "rate_level" ;
	    public static  readonly string KEY_LAST_PURCHASE_LEVEL  = "latest_purchased_level" ;
	    public static  readonly string KEY_VERSION  = "version" ;
	    public static  readonly string KEY_LANGUAGE_TYPE  = "language_type" ;
	    /// <summary>
	    /// Unlike the others, this field is not readonly, so an assignment anywhere changes the key
	    /// for every later reader and writer.
	    /// </summary>
	    public static string KEY_LAST_FILL_LETTER_LEVEL = "key_last_fill_letter_level";

	    /// <summary>
	    /// Builds {name}_latest_level from language.GetName(). Passing NONE, the default,
	    /// substitutes the current language from GameDataManager, so the same call yields a
	    /// different key after a language switch.
	    /// </summary>
	    public static string KEY_LATEST_LEVEL(LanguageType language = LanguageType.NONE){
		if(language == LanguageType.NONE){
			language = GameDataManager.getInstance().languageType;
		}
		return string.Format("{0}_latest_level" , language.GetName());
	}

	/// <summary>
	/// Same pattern as KEY_LATEST_LEVEL; a value stored under one language's key is never read
	/// under another language's key.
	/// </summary>
	public static string KEY_SPECIAL_WORD_FOUND(LanguageType language = LanguageType.NONE){
		if(language == LanguageType.NONE){
			language = GameDataManager.getInstance().languageType;
		}
		return string.Format("{0}_special_word_found" , language.GetName());
	}
	/// <summary>
	/// The _special infix keeps this key apart from the plain latest-level key, so both can be
	/// stored for one language.
	/// </summary>
	public static string KEY_LATEST_SPECIAL_LEVEL(LanguageType language = LanguageType.NONE){
		if(language == LanguageType.NONE){
			language = GameDataManager.getInstance().languageType;
		}
		return string.Format("{0}_latest_special_level" , language.GetName());
	}


	/// <summary>
	/// For a language whose GetName() returns XX, the result is XX_bonus_word_found.
	/// </summary>
	public static string KEY_BONUS_WORD_FOUND(LanguageType language = LanguageType.NONE){
		if(language == LanguageType.NONE){
			language = GameDataManager.getInstance().languageType;
		}
		return string.Format("{0}_bonus_word_found" , language.GetName());
	}

	/// <summary>
	/// NONE is the marker that switches to the current language, so it can never name a key of its
	/// own.
	/// </summary>
	public static string KEY_LAST_LEVEL_PLAY_DATA(LanguageType language = LanguageType.NONE){
		if(language == LanguageType.NONE){
			language = GameDataManager.getInstance().languageType;
		}
		return string.Format("{0}_last_play_data" , language.GetName());
	}
}
