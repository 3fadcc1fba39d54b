/*
 * Wraps one AdColony zone as an interstitial AdUnit. The constructor hooks AdColony's shared
 * request and expiry events, keeps only the ad for its own zone and re-requests when that ad
 * expires, then asks for the first ad. Show plays the kept ad if it has not expired; otherwise it
 * requests a new one and returns false.
 */
using Assets.Main.src.app.model.server;
using Assets.External_Assets.Utils.time;
using AdColony;
using Assets.External_Assets.Utils.extensions;

namespace Assets.Main.src.app.components.ads
{
    public class AdColonyInterest : AdUnit
    {
        private InterstitialAd m_AdColonyIterestial;
        private string zoneId;
        public AdColonyInterest(string adUnitId, string unitType) : base(unitType)
        {
            zoneId = adUnitId;
            // This handler is on a static AdColony event, so it fires for every zone and must
            // filter by id.
            Ads.OnRequestInterstitial += ad =>
            {
                if(ad.ZoneId == adUnitId)
                {
                    m_AdColonyIterestial = ad;
                }
            };
            Ads.OnExpiring += ad => {
                if(ad.ZoneId == adUnitId)
                {
                    LoadAd();
                }
            };

            LoadAd();
        }

        public bool ShowAd()
        {
            if (IsAdReady())
            {
                Ads.ShowAd(m_AdColonyIterestial);
                return true;
            }
            LoadAd();
            return false;
        }

        public void LoadAd()
        {
            if (!IsAdReady())
            {
                // A request is made only when no usable ad is held, with AdColony's pre- and
                // post-ad popups turned off.
                Ads.RequestInterstitialAd(zoneId, new AdOptions() { ShowPostPopup = false, Metadata = null, ShowPrePopup = false });
            }
        }

        public bool IsAdReady()
        {
            return m_AdColonyIterestial != null && !m_AdColonyIterestial.Expired;
        }

        public override bool IsReady()
        {
            return IsAdReady();
        }

        public override void Load()
        {
            LoadAd();
        }

        public override bool Show()
        {
            if (IsReady())
            {
                ShowAd();
                return true;

            }
            Load();
            return false;
        }
    }
}
