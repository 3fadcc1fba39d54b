/*
 * Coordinates the prompt to update the app and the reward for having updated, as a lazily created
 * singleton. The two show checks compare versions from the server config and from the user profile
 * against the running app's version. The two click handlers rewrite the profile's update fields
 * and save the profile, so clicking update arms the reward and collecting it disarms it. Each path
 * reports a different label to analytics.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model.user;

namespace Assets.Main.src.app.checkUpdate
{
    public class UpdateMediator
    {
        private static UpdateMediator instance;

        public static UpdateMediator Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UpdateMediator();
                }
                return instance;
            }
        }

        public bool TryToShowUpdateVersionWindow()
        {
            ServerConfingVO configuration = ServerModel.Instance.CurrentServerConfig;
            // The window is wanted, and an impression is tracked, only when the server requires a
            // version newer than the running one; for example, required 120 against app 110
            // returns true.
            if (configuration.UpdateRequiredVersion > SettingsConstats.APP_VERSION)
            {
                AnalyticsWrapper.TrackUpdateNewVersion("impresion");
                return true;
            }
            return false;
        }

        public bool TryToShowRewardFromUpdate()
        {
            // This passes once the running version reaches the threshold stored at update click.
            // After a collect the threshold is long.MaxValue, so the check fails for any smaller
            // app version.
            if (UserModel.Instance.UserProfileVo.UpdateCanBeRewardedVersion <= SettingsConstats.APP_VERSION)
            {
                AnalyticsWrapper.TrackUpdateNewVersion("reward");
                return true;
            }
            return false;
        }

        /// <summary>
        /// User tap on button on UpdatePopup
        /// </summary>
        public void OnUpdateButtonClick()
        {
            ServerConfingVO configuration = ServerModel.Instance.CurrentServerConfig;
            UserModel.Instance.UserProfileVo.UpdateStartVersion = SettingsConstats.APP_VERSION;
            // The server's current required version becomes the threshold that
            // TryToShowRewardFromUpdate waits for. The reward appears once an app at that version
            // or a later one starts.
            UserModel.Instance.UserProfileVo.UpdateCanBeRewardedVersion = configuration.UpdateRequiredVersion;
            UserModel.Instance.SaveProfile();
            UserModel.Instance.SaveUserProfile();
            AnalyticsWrapper.TrackUpdateNewVersion("click");
        }

        /// <summary>
        /// The tip is showed after comming back to App from update
        /// </summary>
        public void OnCollectRewardClick()
        {
            ServerConfingVO configuration = ServerModel.Instance.CurrentServerConfig;
            UserModel.Instance.UserProfileVo.UpdateStartVersion = SettingsConstats.APP_VERSION;
            // Raising the threshold to long.MaxValue disarms the reward so it is not offered
            // again.
            UserModel.Instance.UserProfileVo.UpdateCanBeRewardedVersion = long.MaxValue;
            // The payout is the server's UpdateReward multiplied by ProfileHelper's basic hourly
            // credits, added as soft currency under the "UPDATE_VERSION" source.
            ProfileHelper.AddSoftCurrency(configuration.UpdateReward * ProfileHelper.GetIncomecHourlyCreditsBasic(), "UPDATE_VERSION");
            UserModel.Instance.SaveProfile();
            UserModel.Instance.SaveUserProfile();
        }
    }
}
