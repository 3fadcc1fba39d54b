/*
 * Supplies display names and avatar sprites for opponents and for the local player, from one
 * component kept alive across scenes as a singleton. The first Awake fills built-in male and
 * female name lists and subscribes to Facebook profile changes, which refresh the cached player
 * name and icon from UserModel and FacebookScript. GetRandomName either draws an unused built-in
 * entry, recycling all of them once every one is used, or creates an "Anonymous_NNNN" entry with a
 * random default icon in a separate list. GetPlayerIcon later turns any such name into a sprite:
 * the player's cached icon, a fake entry's icon, or a built-in entry's cached icon. When a
 * built-in entry has no icon yet and the shared isLoading counter is under MAX_LOADING_ITEMS, it
 * starts a delayed download through LoadAvatar instead. Callers need the instance after its Awake
 * has run, because the lists are filled and the profile subscription made there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.model.facebook;
using Assets.Main.src.app.model.user;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using RenbeVik.Samples;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.NordeDor.Unity.Framework.MonoBehaviours
{
    /// <summary>
    /// One shared component holds all state: the static instance set in Awake is what Instance()
    /// returns, and the name lists, fake list, cached player data and isLoading counter live on
    /// that object. Entries are handed around by reference, so marking one used or caching its icon
    /// changes the object inside its list, not a copy.
    /// </summary>
    public class OponentsHelper : MonoBehaviour, IInspectable
    {
        /// <summary>
        /// Upper limit on isLoading checked in GetPlayerIcon: a built-in name without a cached icon
        /// starts a download only while fewer than four loads are counted. GetRandomPlayerInfo
        /// starts its preview download without consulting this value.
        /// </summary>
        public const int MAX_LOADING_ITEMS = 4;
        /// <summary>
        /// Name given to the local player by RefreshPlayerData when the user profile is anonymous.
        /// It does not contain "Anonymous", so IsTrueName classes it as a true name; GetPlayerIcon
        /// compares against playerName before that test, so it still resolves to playerIcon.
        /// </summary>
        public const string DEFAULT_PLAYER_NAME = "PLAYER";

        /// <summary>
        /// Set only by the first Awake and not cleared anywhere in this class, so Instance()
        /// returns null until that Awake has run.
        /// </summary>
        private static OponentsHelper instance;
        /// <summary>
        /// Last name computed by RefreshPlayerData: DEFAULT_PLAYER_NAME for anonymous users,
        /// otherwise the Facebook first and last name joined by a space. Null until the first
        /// refresh, which happens on the first GetPlayerName call or the first profile-change
        /// signal.
        /// </summary>
        private string playerName;
        /// <summary>
        /// Sprite shown for the player's own name. It is replaced but never cleared here: an
        /// anonymous refresh fills it with a default icon only when it is empty, and a
        /// non-anonymous refresh overwrites it only when a profile picture exists, so an older icon
        /// can remain after the profile changes.
        /// </summary>
        private Sprite playerIcon;

        /// <summary>
        /// Pool for fake-opponent icons and the anonymous player's icon; GetRandomDefaultIcon
        /// indexes it directly, so it needs at least one sprite before any fake name is created or
        /// an anonymous profile is refreshed.
        /// </summary>
        [Header("Setup")]
        public List<Sprite> DefaultIcons;
        /// <summary>
        /// Preview targets read and written only by GetRandomPlayerInfo; the rest of the class
        /// never touches them, so they may stay unassigned if that preview is not used.
        /// </summary>
        public Text PreviewText;
        public Image PreviewImage;
        /// <summary>
        /// Count of avatar downloads in progress: LoadAvatar adds one after its start delay and the
        /// download callback subtracts one. Being a public field it is serialized and shown in the
        /// Inspector, and GetPlayerIcon compares it with MAX_LOADING_ITEMS before starting a load.
        /// </summary>
        public int isLoading;

        /// <summary>
        /// Built-in opponent entries, filled once by FillNames. The pickers combine the two lists
        /// with Union; since the entry class keeps default reference equality, two entries with the
        /// same name text are still separate items and both stay in the pool.
        /// </summary>
        private List<TrueNameDefinition> m_MaleNames = new List<TrueNameDefinition>();
        private List<TrueNameDefinition> m_FemaleNames = new List<TrueNameDefinition>();
        /// <summary>
        /// Generated "Anonymous_NNNN" entries with random default icons, appended by GetRandomName
        /// and GetPlayerIcon. Nothing in this class removes entries from it, so it grows with each
        /// fake created, and RenewNames does not reset its flags.
        /// </summary>
        private List<TrueNameDefinition> m_FakeNames = new List<TrueNameDefinition>();

        #region Mono

        /// <summary>
        /// Singleton setup: only the first component to wake claims the static slot, survives scene
        /// loads, fills the built-in names and subscribes to profile changes. A later copy skips
        /// all of it, so its own lists stay empty and it gets no profile signals, although it is
        /// not destroyed.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                // Keeping the whole GameObject across scene changes preserves the lists, the
                // cached icons and any running LoadAvatar coroutines, which run on this component.
                DontDestroyOnLoad(transform.gameObject);
                // Filling only inside the first-instance branch means FillNames runs once and the
                // entries are not appended twice; any picker called before this Awake finds both
                // lists empty.
                FillNames();
                // FacebookScript.Instance must already exist when this Awake runs, or the call
                // throws; afterwards every profile-change signal reaches RefreshPlayerData through
                // OnProfileChanged.
                FacebookScript.Instance.SignalFbProfileChanged.AddListener(OnProfileChanged);
            }
        }

        /// <summary>
        /// Preview helper: shows a random built-in entry and loads its avatar into PreviewImage.
        /// Unlike GetTrueRandomName it neither checks nor sets isUsed, and unlike GetPlayerIcon it
        /// starts a download without looking at a cached icon or at MAX_LOADING_ITEMS.
        /// </summary>
        [ShowAsButton]
        public void GetRandomPlayerInfo()
        {
            // Union yields the female entries first, then the male ones, removing only repeats of
            // the very same object.
            IEnumerable<OponentsHelper.TrueNameDefinition> pool = m_FemaleNames.Union(m_MaleNames);
            // Random.Range with int arguments excludes the upper bound, so the index runs from 0
            // to Count minus one; with 10 entries it is 0 to 9. With both lists empty Range(0, 0)
            // returns 0 and ElementAt throws ArgumentOutOfRangeException.
            TrueNameDefinition trueName = pool.ElementAt(Random.Range(0, pool.Count()));
            // The Graph API profile-picture address is built from the entry's id; the fixed prefix
            // makes the string non-empty, so LoadAvatar's length check lets it through.
            var path = "http://graph.facebook.com/" + trueName.id + "/picture?type=normal";
            StartCoroutine(LoadAvatar(path, trueName, PreviewImage));
            // The text changes at once while the image changes only after LoadAvatar's delay and
            // download, so for up to a second the new name sits beside the previous image. An
            // entry named "A B" with id "7" shows "A B | 7".
            PreviewText.text = trueName.name + " | " + trueName.id;
        }
        #endregion Mono

        /// <summary>
        /// Static accessor for the singleton. It returns null until the first Awake, and code that
        /// dereferences it, such as RefreshPlayerData writing playerName, throws in that window.
        /// </summary>
        public static OponentsHelper Instance()
        {
            return instance;
        }

        /// <summary>
        /// Refreshes on every call, so the result follows the current UserModel and FacebookScript
        /// state even if no profile-change signal has arrived yet; it also updates the cached name
        /// that GetPlayerIcon compares against.
        /// </summary>
        public string GetPlayerName()
        {
            RefreshPlayerData();
            return playerName;
        }

        /// <summary>
        /// Classifies by substring: any name containing "Anonymous" (ordinal, case-sensitive) is
        /// fake, and everything else, including DEFAULT_PLAYER_NAME and the empty string, counts as
        /// true. A null name throws NullReferenceException from Contains.
        /// </summary>
        public bool IsTrueName(string name)
        {
            return name.Contains("Anonymous") ? false : true;
        }

        /// <summary>
        /// Returns an opponent name, built-in with probability trueNameProbability and fake
        /// otherwise. Random.value lies in 0..1, so a probability of 0 or less always yields a fake
        /// and one above 1 always a built-in name; 0.25 gives roughly one built-in name in four
        /// calls.
        /// </summary>
        public string GetRandomName(float trueNameProbability)
        {
            if (Random.value < trueNameProbability)
            {
                return GetTrueRandomName();
            }
            else
            {
                // Looks for the first fake whose isUsed flag is clear, with an empty list going
                // straight to null. Fakes created in this class are flagged used at creation, so
                // they are skipped by this search and a null result leads to a new entry.
                TrueNameDefinition trueName = m_FakeNames.Count > 0 ? m_FakeNames.Find((TrueNameDefinition d) => { return d.isUsed == false; }) : null;
                if (trueName == null)
                {
                    // Range(1, 9999) excludes 9999, giving 1 to 9998, and the 0000 format pads to
                    // four digits: 7 becomes "Anonymous_0007" and 1234 stays "Anonymous_1234".
                    // Draws can repeat, so two fakes may share a name, and lookups by name then
                    // return the earlier entry.
                    trueName = new TrueNameDefinition(string.Format("Anonymous_{0:0000}", UnityEngine.Random.Range(1, 9999)), string.Empty);
                    trueName.icon = GetRandomDefaultIcon();
                    trueName.isUsed = true;
                    // Storing the entry lets GetPlayerIcon find this name later and assign the
                    // same icon, so one fake opponent keeps one face across calls instead of
                    // getting a new random icon each time.
                    m_FakeNames.Add(trueName);
                }
                // Only the name leaves this method; callers pass it back to GetPlayerIcon to get
                // the matching sprite, so the name text is the key that links the two calls.
                return trueName.name;
            }
        }
        /// <summary>
        /// Resolves a name produced earlier to a sprite on targetImage, checking in order: the
        /// player's own name, a fake name, then the built-in lists. Built-in entries get their
        /// cached icon or a delayed download; a name found nowhere leaves the image as it was.
        /// </summary>
        public void GetPlayerIcon(string targetName, Image targetImage)
        {
            // Compared with the name cached by the last refresh; this method does not refresh it,
            // so if the profile may have changed, GetPlayerName must run first for the player's
            // name to match here.
            if (targetName == playerName)
            {
                targetImage.sprite = playerIcon;
                return;
            }

            // Fake names never take the download path; they always end with a default-icon sprite
            // from the fake list.
            if (IsTrueName(targetName) == false)
            {
                // Lookup is by exact name text and returns the first match, so when two fakes
                // share a name the earlier entry's icon is used.
                TrueNameDefinition trueName = m_FakeNames.Count > 0 ? m_FakeNames.Find((TrueNameDefinition d) => { return d.name == targetName; }) : null;
                // When no fake matches, a fresh entry with its own generated name and a random
                // default icon is stored, and that icon is what the caller gets.
                if (trueName == null)
                {
                    trueName = new TrueNameDefinition(string.Format("Anonymous_{0:0000}", UnityEngine.Random.Range(1, 9999)), string.Empty);
                    trueName.icon = GetRandomDefaultIcon();
                    trueName.isUsed = true;
                    m_FakeNames.Add(trueName);
                }
                // Assigns the found or newly created entry's icon and ends, so the built-in search
                // below is never reached for fake names.
                targetImage.sprite = trueName.icon;
                return;
            }

            //search name in lsit
            TrueNameDefinition foundName = null;
            // Female entries are searched first, so a name present in both lists resolves to the
            // female entry; within a list First returns the earliest match. Exists followed by
            // First scans the list twice when the name is present.
            if (m_FemaleNames.Exists(n => n.name == targetName))
            {
                foundName = m_FemaleNames.First(n => n.name == targetName);
            }
            else if(m_MaleNames.Exists(n => n.name == targetName))
            {
                foundName = m_MaleNames.First(n => n.name == targetName);
            }
            // A name found in neither list returns without touching targetImage, which keeps
            // whatever sprite it already showed.
            if(foundName == null)
            {
                return;
            }
            //get icon
            if (foundName.icon == null && isLoading < MAX_LOADING_ITEMS)
            {
                var path = "http://graph.facebook.com/" + foundName.id + "/picture?type=normal";
                StartCoroutine(LoadAvatar(path, foundName, targetImage));
            }
            else
            {
                // Either a cached icon from an earlier download or null when the load cap stopped
                // the first download; with null the image's sprite is cleared, and a later call
                // below the cap can still start the download.
                targetImage.sprite = foundName.icon;
            }
        }

        /// <summary>
        /// Recomputes the player name and icon from the user model and Facebook data. The name is
        /// written through Instance(), which on the singleton is this same object, while playerIcon
        /// is written on this component directly.
        /// </summary>
        private void RefreshPlayerData()
        {
            // UserModel.Instance and its UserProfileVo must be available here; the anonymous flag
            // chooses between the default name with a default icon and the Facebook name with the
            // profile picture.
            if (UserModel.Instance.UserProfileVo.IsAnonymous == true)
            {
                Instance().playerName = OponentsHelper.DEFAULT_PLAYER_NAME;
                // A default icon is drawn only when none is cached, so repeated anonymous
                // refreshes keep the same random icon rather than reshuffling it.
                if (playerIcon.IsNullOrDestroyed())
                {
                    playerIcon = GetRandomDefaultIcon();
                }
            }
            else
            {
                // Joins first and last name with one space: "First" and "Last" give "First Last";
                // an empty last name leaves a trailing space in the result.
                Instance().playerName = FacebookScript.Instance.FirstName + " "
                        + FacebookScript.Instance.LastName;

                // Without a profile picture the previous playerIcon stays, which may be a default
                // icon picked while the profile was anonymous, or null if none was ever set.
                if (!FacebookScript.Instance.ProfilePictureSprite.IsNullOrDestroyed())
                {
                    playerIcon = FacebookScript.Instance.ProfilePictureSprite;
                }
            }
        }

        /// <summary>
        /// Listener registered in Awake on the Facebook profile signal; it only forwards to
        /// RefreshPlayerData so the cached name and icon follow profile changes without waiting for
        /// GetPlayerName.
        /// </summary>
        private void OnProfileChanged()
        {
            RefreshPlayerData();
        }

        /// <summary>
        /// Random.Range(0, Count) excludes Count, so with three icons the index is 0, 1 or 2. With
        /// an empty DefaultIcons list Range(0, 0) returns 0 and indexing it throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private Sprite GetRandomDefaultIcon()
        {
            return DefaultIcons[Random.Range(0, DefaultIcons.Count)];
        }

        /// <summary>
        /// Draws a built-in name without repeats: each pick marks its entry used, and only when
        /// every entry is used are all flags cleared and the draw restarted. Entries with equal
        /// name text are separate objects, so the same text can come back twice in one cycle.
        /// </summary>
        private string GetTrueRandomName()
        {
            string name = string.Empty;
            // The query is lazy: Count() and ElementAt each run it again over the current flags,
            // which gives consistent results here because nothing changes isUsed between those two
            // calls.
            IEnumerable<TrueNameDefinition> pool = m_FemaleNames.Union(m_MaleNames).Where(d => { return d.isUsed == false; });

            if(pool.Count() == 0)
            {
                // Clearing every flag and re-running the query refills the pool with all entries;
                // if both lists are empty it stays empty and the ElementAt below throws.
                RenewNames();
                pool = m_FemaleNames.Union(m_MaleNames).Where(d => { return d.isUsed == false; });
            }

            // Uniform pick over the unused entries: with five unused, Range(0, 5) gives 0 to 4,
            // and ElementAt walks the query to that position.
            TrueNameDefinition trueName = pool.ElementAt(Random.Range(0, pool.Count()));
            name = trueName.name;
            // Marking the entry object used keeps it out of later pools until RenewNames runs;
            // GetRandomPlayerInfo and GetPlayerIcon ignore this flag.
            trueName.isUsed = true;

            return name;
        }

        /// <summary>
        /// Clears isUsed on every built-in entry, leaving fake entries as they are. Union removes
        /// only identical objects, so each entry in both lists is reached and reset.
        /// </summary>
        private void RenewNames()
        {
            foreach (TrueNameDefinition trueName in m_MaleNames.Union(m_FemaleNames))
                trueName.isUsed = false;
        }

        /// <summary>
        /// Appends the built-in opponent entries, male first and then female, each created with the
        /// same id argument, no icon and isUsed false. The picture address built from that id is
        /// therefore the same for every entry, while each entry caches its downloaded sprite
        /// separately.
        /// </summary>
        private void FillNames()
        {
            // List order is the call order here; the pickers' random index is applied to the Union
            // of female then male entries, so these male entries follow all female ones.
            m_MaleNames.Add(new TrueNameDefinition("Alric Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Ashcombe", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Birchfield", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Elmstead", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Hollowell", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Fernlow", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Ironwood", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Dunmore", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Kestrelby", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Coldwater", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Greyholt", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Larkspur", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Millbrook", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Merrick Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Norwin Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Osric Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Alric Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Bramwell Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Caddock Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Dorian Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Eldon Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Farrin Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Garrick Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Halden Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Northcote", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Ivor Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Jarrow Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Kelvin Oakhurst", "FACEBOOK_USER_ID"));
            m_MaleNames.Add(new TrueNameDefinition("Lorcan Oakhurst", "FACEBOOK_USER_ID"));

            // Female entries come first in every Union the pickers use and are searched first by
            // GetPlayerIcon, so a name here takes precedence over an equal name in the male list.
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Dovecote", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Glenmoor", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Hawthorne", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Ivywood", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Juniper", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Lindenhall", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Marchbank", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Ambervale", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Nettlefield", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Everleigh", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Bellmont", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Orchardson", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Foxglove", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Primrose", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Jessamy Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Linnet Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Nerys Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Oriel Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Perpetua Quillfeather", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Maelis Clearbrook", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Aveline Rosewell", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Briony Rosewell", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Calla Rosewell", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Delphine Rosewell", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Elowen Rosewell", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Fenella Rosewell", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Gwenna Rosewell", "FACEBOOK_USER_ID"));
            m_FemaleNames.Add(new TrueNameDefinition("Hesper Rosewell", "FACEBOOK_USER_ID"));
            // Nothing sorts or deduplicates the lists after this point, so their contents and
            // order are exactly those of the Add calls above.
            m_FemaleNames.Add(new TrueNameDefinition("Isolde Rosewell", "FACEBOOK_USER_ID"));
        }

        /// <summary>
        /// Coroutine that waits a random 0.5 to 1 second, counts itself in isLoading, then asks
        /// ResourceLoaderManager for the sprite at path. On a matching result it caches the sprite
        /// on target and shows it on image; the counter is lowered in the callback whether the
        /// result was used or not.
        /// </summary>
        IEnumerator LoadAvatar(string path, TrueNameDefinition target, Image image)
        {
            // Random.Range with float arguments includes both ends, so the extra wait is 0 to 0.5
            // and the total 0.5 to 1 second; a draw of 0.2 gives 0.7 seconds. Loads started in the
            // same frame are spread out this way.
            yield return new WaitForSeconds(0.5f + Random.Range(0,0.5f));
            // Counting starts only after the wait, so a coroutine still waiting is not yet
            // included in isLoading.
            isLoading++;

            // An empty path skips the request while isLoading stays raised; a null path would
            // throw on Length.
            if (path.Length > 0)
            {
                // The result arrives through this callback whenever ResourceLoaderManager supplies
                // it; the coroutine itself ends right after making the request.
                ResourceLoaderManager.Instance.DownloadSpriteCustom(path, (CustomSpriteData res) =>
                {
                    // Accepts the result only when it exists, belongs to this exact path, carries
                    // a sprite, and the target Image still exists; Unity's overloaded null
                    // comparison also treats a destroyed Image as null, so a screen closed during
                    // the load is skipped.
                    if (res != null && res.url.Equals(path) && res.sprite != null && image != null)
                    {
                        // Caching on the entry lets later GetPlayerIcon calls for this name assign
                        // the sprite directly, with no new download and no use of a loading slot.
                        target.icon = res.sprite;
                        image.sprite = res.sprite;
                    }
                    // Placed outside the check, so a rejected or empty result still lowers the
                    // count and frees its slot under MAX_LOADING_ITEMS.
                    isLoading--;
                });
            }
        }

        /// <summary>
        /// Mutable record for one opponent: display name, id for the picture address, cached
        /// sprite, and the used flag for the no-repeat draw. Being a class, list entries and LINQ
        /// results share the same objects, and equality is by reference.
        /// </summary>
        public class TrueNameDefinition
        {
            /// <summary>
            /// Text the pickers return and GetPlayerIcon matches exactly; fake entries start with
            /// "Anonymous_", which is what IsTrueName looks for.
            /// </summary>
            public string name;
            /// <summary>
            /// Inserted into the Graph API picture address; fake entries get an empty id and never
            /// reach the download path.
            /// </summary>
            public string id;
            /// <summary>
            /// For built-in entries null until a download succeeds; fake entries get a default icon
            /// when they are created.
            /// </summary>
            public Sprite icon;
            /// <summary>
            /// Set by GetTrueRandomName when an entry is drawn and cleared by RenewNames for
            /// built-in entries; fake entries are created with it already set.
            /// </summary>
            public bool isUsed;

            /// <summary>
            /// Starts each entry with no icon and unused, which makes every built-in entry eligible
            /// for the first draw and for a first download in GetPlayerIcon.
            /// </summary>
            public TrueNameDefinition(string myName, string myId)
            {
                name = myName;
                id = myId;
                icon = null;
                isUsed = false;
            }
        }
    }
}
