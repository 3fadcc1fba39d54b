/*
 * Builds the game's global configuration as static objects, then picks variants by the user's test
 * group. Init must run after the user profile is available, because SetupGroups and
 * PostSetupGroups read and write it. Defaults are built first, SetupGroups gives a group to
 * profiles without one, and PostSetupGroups swaps in the Economy and InAppPurchases variants for
 * that group before seeding the stored free-spin bet from the final Economy.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model.user;

using Assets.Main.src.app.definitions.Default;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.components;

namespace Assets.Main.src.app.definitions
{
    public class AllDefinitions
    {

        /// <summary>
        /// Set by Init; null until it runs.
        /// </summary>
        public static Economy Economy;
        public static Onboarding Onboarding;
        public static Advertisements Advertisements;
        public static InAppPurchases InAppPurchases;
        public static PlayerRideOld PlayerRideOld;
        public static JackpotSlot JackpotSlot;
        public static AngelSlot AngelSlot;
        public static DevilSlot DevilSlot;
        public static BooksOfRa BooksOfRa;


        public static int FACEBOOK_LOGIN_SKIP_LEVEL = 120;
        public static string FACEBOOK_LOGIN_SKIP_LEVEL_ID = "FACEBOOK_LOGIN_SKIP_LEVEL_ID";

        /// <summary>
        /// Order matters: PostSetupGroups reads the TestGroup that SetupGroups may have just
        /// assigned, and the bet seed must use the Economy left after any group override.
        /// </summary>
        public static void Init()
        {
            Economy = new Economy().Init();
            Onboarding = new Onboarding().Init();
            Advertisements = new Advertisements().Init();
            InAppPurchases = new InAppPurchases().Init();
            PlayerRideOld = new PlayerRideOld().Init();
            JackpotSlot = new JackpotSlot().Init();
            AngelSlot = new AngelSlot().Init();
            DevilSlot = new DevilSlot().Init();
            BooksOfRa = new BooksOfRa();

            SetupGroups();

            PostSetupGroups();
        }

        /// <summary>
        /// Groups 3 and 5 get the EconomyA and InAppPurchasesA variants; any other group keeps the
        /// defaults built in Init.
        /// </summary>
        static void OverrideConfigsForGroup(int group)
        {
            switch (group)
            {
                case 3:
                    //group3 advance group
                    Economy = new EconomyA().Init();
                    InAppPurchases = new InAppPurchasesA().Init();
                    break;
                
                    //group 5 medium group
                case 5:
                    Economy = new EconomyA().Init();
                    InAppPurchases = new InAppPurchasesA().Init();
                    break;
            }
        }

        static void SetupGroups()
        {
            // A TestGroup of -1 marks a profile without a group; it is set to 5 and reported to
            // analytics whatever the session count, and any other value is left as stored.
            if (UserModel.Instance.UserProfileVo.TestGroup == -1 && UserModel.Instance.UserProfileVo.SessionCounter == 1) {
                UserModel.Instance.UserProfileVo.TestGroup = 5;

                AnalyticsWrapper.TrackGroup(UserModel.Instance.UserProfileVo.TestGroup.ToString());
            }else if (UserModel.Instance.UserProfileVo.TestGroup == -1)
            {
                UserModel.Instance.UserProfileVo.TestGroup = 5;

                AnalyticsWrapper.TrackGroup(UserModel.Instance.UserProfileVo.TestGroup.ToString());
            }
        }

        /// <summary>
        /// Moves groups 1 and 2 to group 0 and reports each move with its own analytics label.
        /// </summary>
        static void MigrateGroups()
        {
            if (UserModel.Instance.UserProfileVo.TestGroup == 1)
            {
                UserModel.Instance.UserProfileVo.TestGroup = 0;

                AnalyticsWrapper.TrackGroup("1_to_0");
            }


            if (UserModel.Instance.UserProfileVo.TestGroup == 2)
            {
                UserModel.Instance.UserProfileVo.TestGroup = 0;

                AnalyticsWrapper.TrackGroup("2_to_0");
            }
        }

        static void PostSetupGroups()
        {
            int group = UserModel.Instance.UserProfileVo.TestGroup;
            OverrideConfigsForGroup(group);

            // -1 means the bet was never set, so it is seeded once here and later runs keep the
            // stored bet.
            if(UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsBet == -1)
            {
                //first value is min bet 
                UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsBet = Economy.GetBetsConfigList("SlotDefSizzlingJackpot", false)[0].MinBet;

            }
        }

    }



    /// <summary>
    /// Plain value holder; the constructor copies its three arguments without checks.
    /// </summary>
    public class BestDealDefinition
    {
        /// <summary>
        /// productId
        /// </summary>
        public string GameProductId;
        /// <summary>
        /// offer multiplier min
        /// </summary>
        public float MultiplierMin;
        /// <summary>
        /// offer multiplier max
        /// </summary>
        public float MultiplierMax;

        public BestDealDefinition(string gameProductId, float multiplierMin, float multiplierMax)
        {
            GameProductId = gameProductId;
            MultiplierMin = multiplierMin;
            MultiplierMax = multiplierMax;
        }
    }
}
