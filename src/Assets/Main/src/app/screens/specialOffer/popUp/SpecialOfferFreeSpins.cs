/*
 * Popup offering free spins in one slot game, shown either as a single slot button or as three.
 * Init picks the layout with an even random roll. InitView shuffles FreeSpinsAllowedSlots, giving
 * the first id to the single button and the next three to the three buttons, so the list needs at
 * least four entries. Clicking a button grants free spins for that slot, with the count and bet
 * taken from the purchase definitions, and opens the slot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.screens.slotGamesScroller;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.model.user;

namespace Assets.Main.src.app.screens.specialOffer.popUp
{
    [Assets.External_Assets.Utils.EditorAtributes.ScreenViewPath("SpecialOffer/FreeSpinsGamesPopup")]
    public class SpecialOfferFreeSpins : ScreenView
    {

        [Header("One Slot")]
        public GameObject OneSlotHolder;
        public Button OneSlotButton;
        string _oneSlotId;

        [Header("Three Slots")]
        public GameObject ThreeSlotsHolder;
        public Button ThreeSlotsButton1;
        public Button ThreeSlotsButton2;
        public Button ThreeSlotsButton3;
        string _treeSlotsId1;
        string _treeSlotsId2;
        string _treeSlotsId3;

        protected override void Awake()
        {
            base.Awake();

            // The lambdas read the id fields at click time, so they pick up the ids InitView
            // assigns later.
            OneSlotButton.onClick.AddListener(() => { AddSpinsOpenSlot(_oneSlotId); });

            ThreeSlotsButton1.onClick.AddListener(() => { AddSpinsOpenSlot(_treeSlotsId1); });
            ThreeSlotsButton2.onClick.AddListener(() => { AddSpinsOpenSlot(_treeSlotsId2); });
            ThreeSlotsButton3.onClick.AddListener(() => { AddSpinsOpenSlot(_treeSlotsId3); });
        }

        public override void Init()
        {
            base.Init();

            // Even odds between the one-slot and three-slot layouts.
            bool showOneSlot = UnityEngine.Random.value >= 0.5f;

            InitView(showOneSlot);
        }

        public void InitView(bool showOneSlot)
        {
            string[] slots = Randomizer.ShuffleArraySafe(AllDefinitions.InAppPurchases.FreeSpinsAllowedSlots);

            // Both layouts are filled every time; only the holder toggling below decides which one
            // is visible.
            SetupSlotButton(OneSlotButton.image, _oneSlotId = slots[0]);

            SetupSlotButton(ThreeSlotsButton1.image, _treeSlotsId1 = slots[1]);
            SetupSlotButton(ThreeSlotsButton2.image, _treeSlotsId2 = slots[2]);
            SetupSlotButton(ThreeSlotsButton3.image, _treeSlotsId3 = slots[3]);

            OneSlotHolder.SetActive(showOneSlot);
            ThreeSlotsHolder.SetActive(!showOneSlot);
        }

        void SetupSlotButton(Image image, string slotId)
        {
            SlotsDefinition def = SlotsFactory.GetDefinition(slotId);
            Sprite s = Assets.External_Assets.Utils.LoadResourcesCache.Instance.Load<Sprite>(def._SpriteIconURL);
            image.sprite = s;
        }

        void AddSpinsOpenSlot(string slotId)
        {
            long freeSpinsActualBet = AllDefinitions.InAppPurchases.FreeSpinsActualBet(slotId);
            // Whole hours since the last login by integer division, e.g. 7200 s gives 2 and 5399 s
            // gives 1. This selects the interval in the FreeSpinsCount table.
            long freeSpinsViewTime = UserModel.Instance.LastLoginDelaySeconds/3600;
            int freeSpinsCount = IntervalHelper.GetBaseValue<int>(freeSpinsViewTime, AllDefinitions.InAppPurchases.FreeSpinsCount());

            ProfileHelper.FreeSpinsAdd(slotId, freeSpinsCount, freeSpinsActualBet, true);

            SlotGameItem.OpenSlot(slotId);
        }
    }
}
