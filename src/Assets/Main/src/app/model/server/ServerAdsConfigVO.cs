/*
 * Holds serializable ad timing and gating settings. The field initializers give the values a
 * deserialized config gets when its JSON leaves a field out.
 */
using System;

namespace Assets.Main.src.app.model.server
{
    [Serializable]
    public class ServerAdsConfigVO
    {
        public float BannerDelayFromStart;

        public int InterestialPlayerLevelEnabled = 10;

        public int InterestialDelay = 90;

        public int InterestialExitGame = 40;

        public int InterestialBackButton = 50;

        public int BannerSessionEnabled = 1;
    }
}
