namespace Assets.Main.src.app.model.user
{
    public static class SettingsConstats
    {
        /// <summary>
        /// Build number of the app, compared with the server's required version.
        /// </summary>
        public const int APP_VERSION = 1;

        public const string APPLOVIN_SDK_KEY = "APPLOVIN_SDK_KEY";
    }
}
