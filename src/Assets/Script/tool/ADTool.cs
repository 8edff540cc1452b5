/*
 * Wraps rewarded-video ads from the ad SDK behind static calls and reports the results through the
 * event bus. LoadRewardAd asks for an ad with RewardVideoAdListener, and that listener's cache
 * callback raises the ready flag. ShowRewardAd plays only when that flag and the SDK both report
 * ready, then clears the flag, so each show needs a fresh load. resetReward should run before a
 * show, because a verified reward posts AD_jl with the name and count it stored. Failures post
 * AD_loading with "error", closing posts it with "close", and isShowAD and adTime follow the ad
 * while it is on screen.
 */
using System.Collections;
using System.Collections.Generic;
using ByteDance.Union;
using UnityEngine;

public class ADTool
{
    /// <summary>
    /// Load callbacks: only a finished cache marks the ad as playable, and a load error reaches
    /// AD_loading listeners as "error".
    /// </summary>
    class RewardVideoAdListener : ABURewardVideoAdCallback
    {
        public void OnError(int code, string message)
        {
            BaseEventVo baseEvent = new BaseEventVo();
            baseEvent.valstr = "error";
            EventBus.Instance().post(new BaseEvent(GameEvent.AD_loading, baseEvent));
        }

        public void OnRewardVideoAdLoad(object ad)
        {
        }

        public void OnRewardVideoAdCached()
        {
            // Set here rather than in OnRewardVideoAdLoad, so isReady and ShowRewardAd wait until
            // the video is cached, not just loaded.
            rewardVideoAdLoadSuccess = true;
            cacheTime = GameTool.GetTimeStamp();
        }
    }

    /// <summary>
    /// Playback callbacks for one show; every failure path posts the same "error" event, so
    /// listeners cannot tell which step failed.
    /// </summary>
    class RewardAdInteractionListener : ABURewardAdInteractionCallback
    {
        public void OnAdShow()
        {
            double ecpm = ABURewardVideoAd.GetPreEcpm();
            string networkRitId = ABURewardVideoAd.GetAdNetworkRitId();
            IDictionary<string, object> ritInfo = ABURewardVideoAd.GetAdRitInfoAdnName();
            isShowAD = true;
            // Start time of the show; OnAdClose turns adTime into the elapsed time.
            adTime = GameTool.GetTimeStamp();
        }

        public void OnViewRenderFail(int code, string message)
        {
            BaseEventVo baseEvent = new BaseEventVo();
            baseEvent.valstr = "error";
            EventBus.Instance().post(new BaseEvent(GameEvent.AD_loading, baseEvent));
        }

        public void OnRewardVerifyFail()
        {
            BaseEventVo baseEvent = new BaseEventVo();
            baseEvent.valstr = "error";
            EventBus.Instance().post(new BaseEvent(GameEvent.AD_loading, baseEvent));
        }

        public void OnAdVideoBarClick()
        {
        }

        public void OnAdClose()
        {
            isShowAD = false;
            // adTime becomes the duration: shown at 1000 and closed at 1030 gives 30, in
            // GetTimeStamp's units.
            adTime = GameTool.GetTimeStamp() - adTime;
            BaseEventVo baseEvent = new BaseEventVo();
            baseEvent.valstr = "close";
            EventBus.Instance().post(new BaseEvent(GameEvent.AD_loading, baseEvent));
        }

        public void OnVideoComplete()
        {
        }

        public void OnVideoError(int errCode, string errMsg)
        {
            BaseEventVo baseEvent = new BaseEventVo();
            baseEvent.valstr = "error";
            EventBus.Instance().post(new BaseEvent(GameEvent.AD_loading, baseEvent));
        }

        public void OnRewardVerify(bool rewardVerify)
        {
            // A false result posts nothing here; only a true verification grants the reward.
            if (rewardVerify)
            {
                BaseEventVo baseEvent = new BaseEventVo();
                // name and num come from the last resetReward call, so the reward is whatever was
                // set before ShowRewardAd.
                baseEvent.valstr = name;
                baseEvent.valint = num;
                EventBus.Instance().post(new BaseEvent(GameEvent.AD_jl, baseEvent));
            }
        }

        public void OnSkippedVideo()
        {
        }

        public void OnWaterfallRitFillFail(string fillFailMessageInfo)
        {
            BaseEventVo baseEvent = new BaseEventVo();
            baseEvent.valstr = "error";
            EventBus.Instance().post(new BaseEvent(GameEvent.AD_loading, baseEvent));
        }

        public void OnAdShowFailed(int errcode, string errorMsg)
        {
            BaseEventVo baseEvent = new BaseEventVo();
            baseEvent.valstr = "error";
            EventBus.Instance().post(new BaseEvent(GameEvent.AD_loading, baseEvent));
        }
    }

    /// <summary>
    /// Raised by the cache callback and cleared by ShowRewardAd, so a single load is shown at most
    /// once.
    /// </summary>
    static bool rewardVideoAdLoadSuccess = false;
    static ABURewardVideoAd rewardAd;
    public static bool isShowAD = false;
    /// <summary>
    /// Timestamp of the last finished cache.
    /// </summary>
    public static int cacheTime = 0;
    /// <summary>
    /// Holds the show's start time while an ad is up and the show's duration after it closes.
    /// </summary>
    public static int adTime = 0;

    static string name = "";
    static int num = 0;
    static string unitID = "";

    /// <summary>
    /// Starts an asynchronous load; nothing can be played until OnRewardVideoAdCached fires.
    /// </summary>
    public static void LoadRewardAd(string unitID)
    {
        ADTool.unitID = unitID;
        ABURewardVideoAd.LoadRewardVideoAd(
            new ABUAdUnit.Builder()
                .SetCodeId(unitID)
                .SetImageAcceptedSize(1080, 1920) //单位px
                .SetRewardName("奖励") // 奖励的名称
                .SetRewardAmount(1) // 奖励的数量
                .SetUserID("user1") // 用户id,必传参数
                .SetMediaExtra("media_extra") // 附加参数，可选
                .SetExpressIfCan(false)
                .Build(),
            new RewardVideoAdListener());
    }

    /// <summary>
    /// Sets the reward that the next verified view will post; call it before ShowRewardAd.
    /// </summary>
    public static void resetReward(string name, int num)
    {
        ADTool.name = name;
        ADTool.num = num;
    }

    public static bool isReady()
    {
        // Ready only when the cache callback has fired since the last show and the SDK also
        // reports an ad.
        if (!rewardVideoAdLoadSuccess || !ABURewardVideoAd.isReady())
        {
            return false;
        }

        return true;
    }

    public static void ShowRewardAd()
    {
        // Same test as isReady; a show with no cached ad is only logged and posts no event, so
        // callers waiting on AD_loading hear nothing.
        if (!rewardVideoAdLoadSuccess || !ABURewardVideoAd.isReady())
        {
            string noticeStr = "请先加载广告或等广告加载完成";
            Debug.Log("<Unity Log>..." + noticeStr);

            return;
        }

        Dictionary<string, object> extraInfomation = new Dictionary<string, object>();
        extraInfomation.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneType,
            ABURitSceneType.ABURitSceneType_game_finish_rewards);

        Dictionary<string, object> extraInfomation2 = new Dictionary<string, object>();
        extraInfomation2.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneType, ABURitSceneType.BURitSceneType_custom);
        extraInfomation2.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneDescription, "custom info");

        // Clearing the flag after the show means the next show needs another LoadRewardAd and
        // cache callback.
        ABURewardVideoAd.ShowRewardVideoAd(new RewardAdInteractionListener());
        rewardVideoAdLoadSuccess = false;
    }
}
