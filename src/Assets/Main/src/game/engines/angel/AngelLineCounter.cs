/*
 * Shows and stores, for each of the eight symbols, which line numbers have been collected. The
 * data lives in the profile's AngelCollectedLines; the visuals live in ItemList, where symbol s
 * uses index s - 1. Init repaints from the saved data, CollectLine records and animates a new
 * line, and ClearAll wipes a symbol after its payout.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.model.user;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;

namespace Assets.Main.src.game.engines.angel
{
    public class AngelLineCounter : MonoBehaviour
    {
        public GameObject SelectorGameObject;

        public List<AngelLineCouterItem> ItemList = new List<AngelLineCouterItem>();

        /// <summary>
        /// Every row is cleared first, then the saved lines are lit without animation. Looping over
        /// symbols 1 to 8 also creates any missing profile entry as a side effect, but does not
        /// save it.
        /// </summary>
        public void Init()
        {
            foreach (var v in ItemList)
            {
                v.ClearAll();
            }

            for (int i = 1; i <= 8; i++)
            {
                var angelLineVo = GetAngelLineBySymbolType(i);

                foreach (var lineNumber in angelLineVo.CollectedLines)
                {
                    ItemList[angelLineVo.SymbolType - 1].InitLine(lineNumber);
                }
            }
        }

        /// <summary>
        /// Finds the symbol's entry or adds an empty one to the profile when none matches, so
        /// callers always receive an entry; a newly added entry is persisted only by a later Save.
        /// </summary>
        public AngelLineVo GetAngelLineBySymbolType(int symbolType)
        {
            var lineVo = UserModel.Instance.UserProfileVo.AngelCollectedLines.Find(x => x.SymbolType == symbolType);

            if (lineVo.IsNullOrDestroyed())
            {
                lineVo = new AngelLineVo(symbolType, new List<int>());
                UserModel.Instance.UserProfileVo.AngelCollectedLines.Add(lineVo);
            }

            return lineVo;
        }

        /// <summary>
        /// Lights all lines of the symbol's row and moves the selector onto that row.
        /// </summary>
        public void ShowCollectAnimation(int symbolType)
        {
            ItemList[symbolType - 1].ShowCollect();
            SelectorGameObject.SetActive(true);
            SelectorGameObject.transform.localPosition = ItemList[symbolType - 1].transform.localPosition;
        }

        /// <summary>
        /// Returns the row's world position, while the overload below returns the transforms of one
        /// line within the row.
        /// </summary>
        public Vector3 GetPosition(int symbolType)
        {
            return ItemList[symbolType - 1].transform.position;
        }

        public Transform[] GetPosition(int symbolType, int line)
        {
            return ItemList[symbolType - 1].GetLinePosition(line);
        }

        /// <summary>
        /// A line number already recorded is not added again, so the count reaches five only with
        /// five distinct lines; the row animation plays either way.
        /// </summary>
        public void CollectLine(int symbolType, int lineNumber, float delayAnimation)
        {
            var index = symbolType - 1;

            var angelLineVo = GetAngelLineBySymbolType(symbolType);

            if (!angelLineVo.CollectedLines.Contains(lineNumber))
            {
                angelLineVo.CollectedLines.Add(lineNumber);
                UserModel.Instance.UserProfileVo.Save();
            }

            ItemList[index].CollectLine(lineNumber, delayAnimation);
        }

        /// <summary>
        /// Hides the selector, clears the row visuals and empties the symbol's saved lines, then
        /// saves.
        /// </summary>
        public void ClearAll(int symbolType)
        {
            SelectorGameObject.SetActive(false);
            var index = symbolType - 1;
            ItemList[index].ClearAll();

            var angelLineVo = GetAngelLineBySymbolType(symbolType);
            angelLineVo.CollectedLines = new List<int>();
            UserModel.Instance.UserProfileVo.Save();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
