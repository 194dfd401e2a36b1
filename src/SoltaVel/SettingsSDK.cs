using System;
using System.Collections.Generic;
using Dordevel.IDChecker;

namespace SoltaVel
{
    public static class SettingsSDK
    {
        public enum AdTypes
        {
            Interstitial,
            Rewarded
        }

        /// <summary>
        /// Reads the queue token of that ad type, a comma-separated list of network names. A name
        /// that is not an AdNetwork is skipped.
        /// </summary>
        public static List<AdNetwork> GetAdsNetworksQueue(AdTypes type)
        {
            var token = type == AdTypes.Interstitial ? TokenType.Queue_interstitial : TokenType.Queue_rewarded;
            var queue = new List<AdNetwork>();

            foreach (var name in DordevelIDChecker.GetTokenByType(token).Split(','))
            {
                if (Enum.TryParse(name.Trim(), out AdNetwork network))
                {
                    queue.Add(network);
                }
            }

            return queue;
        }
    }
}
