// Stands in for the ByteDance.Union (GroMore) reward video ad SDK: an ad loads at once and, when shown, plays 15 s of frames, then rewards and closes.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public interface ABURewardVideoAdCallback
    {
        void OnRewardVideoAdLoad(object ad);
        void OnRewardVideoAdCached();
    }

    public interface ABURewardAdInteractionCallback
    {
        void OnAdShow();
        void OnAdClose();
        void OnVideoComplete();
        void OnRewardVerify(bool rewardVerify);
        void OnAdShowFailed(int errcode, string errorMsg);
    }

    public enum ABURitSceneType
    {
        ABURitSceneType_game_finish_rewards,
        BURitSceneType_custom
    }

    public static class ABUConstantHelper
    {
        public const string ABUShowExtroInfoKeySceneType = "ritSceneType";
        public const string ABUShowExtroInfoKeySceneDescription = "ritSceneDescribe";
    }

    public class ABUAdUnit
    {
        public string codeId;

        // 只有广告位id用得到，其余设置本地广告源不读
        public class Builder
        {
            private ABUAdUnit adUnit = new ABUAdUnit();

            public Builder SetCodeId(string codeId)
            {
                adUnit.codeId = codeId;
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                return this;
            }

            public Builder SetRewardName(string rewardName)
            {
                return this;
            }

            public Builder SetRewardAmount(int rewardAmount)
            {
                return this;
            }

            public Builder SetUserID(string userId)
            {
                return this;
            }

            public Builder SetMediaExtra(string mediaExtra)
            {
                return this;
            }

            public Builder SetExpressIfCan(bool value)
            {
                return this;
            }

            public ABUAdUnit Build()
            {
                return adUnit;
            }
        }
    }

    // 一条广告是一个物体：加载后隐藏，展示时显示，播放 playTime 秒后发奖励并关闭
    public class ABURewardVideoAd : MonoBehaviour
    {
        const string adnName = "local";
        const float playTime = 15f;
        static ABURewardVideoAd loadedAd;
        static ABURewardVideoAd shownAd;
        ABUAdUnit adUnit;
        ABURewardAdInteractionCallback interactionCallback;
        float playedTime;

        public static void LoadRewardVideoAd(ABUAdUnit adUnit, ABURewardVideoAdCallback callback)
        {
            GameObject adObj = new GameObject("ABURewardVideoAd");
            adObj.SetActive(false);
            loadedAd = adObj.AddComponent<ABURewardVideoAd>();
            loadedAd.adUnit = adUnit;
            callback.OnRewardVideoAdLoad(loadedAd);
            callback.OnRewardVideoAdCached();
        }

        public static bool isReady()
        {
            return loadedAd != null;
        }

        public static void ShowRewardVideoAd(ABURewardAdInteractionCallback callback)
        {
            if (loadedAd == null)
            {
                callback.OnAdShowFailed(40001, "广告未加载");
                return;
            }
            shownAd = loadedAd;
            loadedAd = null;
            shownAd.interactionCallback = callback;
            shownAd.gameObject.SetActive(true);
            callback.OnAdShow();
        }

        public static double GetPreEcpm()
        {
            // 本地广告源不出价，没有收益
            return 0;
        }

        public static string GetAdNetworkRitId()
        {
            return shownAd.adUnit.codeId;
        }

        public static IDictionary<string, object> GetAdRitInfoAdnName()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("adnName", adnName);
            info.Add("ritId", shownAd.adUnit.codeId);
            return info;
        }

        void Update()
        {
            playedTime += Time.deltaTime;
            if (playedTime >= playTime)
            {
                gameObject.SetActive(false);
                interactionCallback.OnVideoComplete();
                interactionCallback.OnRewardVerify(true);
                interactionCallback.OnAdClose();
            }
        }
    }
}
