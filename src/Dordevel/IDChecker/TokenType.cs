/*
 * Lists the kinds of identifiers and settings the checker handles, one member per key. No member
 * sets a value, so values count up from zero in the order they are declared.
 */
using UnityEngine;

namespace Dordevel.IDChecker
{
    public enum TokenType
    {
        Amplitude,
        /// <summary>
        /// These six per-platform app GUID members share one line, but each is a separate value.
        /// </summary>
        Kochava_appGUID_UnityEditor, Kochava_appGUID_iOS, Kochava_appGUID_Android, Kochava_appGUID_WindowsPC, Kochava_appGUID_Linux, Kochava_appGUID_WebGL,
        Kochava_partnerName,
        AdMob_Banner,
        AdMob_Interstitial,
        AdMob_Rewarded,
        Unity,
        Dordevel_Token,
        Adcolony_app_id, Adcolony_interstitial, Adcolony_rewarded,
        Vungle_app_id, Vungle_interstitial, Vungle_rewarded,
        Facebook_banner, Facebook_interstitial,
        Chartboost_app_id, Chartboost_app_secret,
        App_version,
        Queue_interstitial, Queue_banner, Queue_rewarded,
        Tapjoy_app_id, Tapjoy_rewarded_id,
        Ironsource_appkey,
        Appnext_interstitial_id, Appnext_rewarded_id,
        Queue_rewarded_for_fill, Queue_interstitial_for_fill, Queue_banner_for_fill,
        Queue_native,
        AdMob_Native,
        Admob_app_id,
        Mopub_interstitial, Mopub_rewarded,
        /// <summary>
        /// Add new members after this one: inserting a member earlier changes the number of every
        /// member below it.
        /// </summary>
        Tenjin
    }
}
