/*
 * Shows a price as up to three currency blocks, one each for currency ids 0, 1 and 2. Each call
 * hides every block, then shows and fills the block for each entry in the list, and finally
 * refreshes whichever alignment helpers are assigned so the layout fits the visible blocks. An
 * empty list leaves all blocks hidden. Entries with other ids are ignored, and a repeated id
 * overwrites the earlier text.
 */
namespace Assets.Main.src.app.screens.cityBuilder.popUp
{
    using Assets.External_Assets.Utils;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.utils;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class CurrencyViewScript : MonoBehaviour
    {
        public GameObject _SoftCurrencyContaner;
        public Text _SoftCurrencyText;
        public GameObject _ExtraCurrency1Contaner;
        public Text _ExtraCurrency1Text;
        public GameObject _ExtraCurrency2Contaner;
        public Text _ExtraCurrency2Text;
        public AlignFormater _AlignFormater;
        public AlignFormaterVertical _AlignVerticalFormater;
        /// <summary>
        /// Built on the first SetDefinition call; unassigned containers stay null in it.
        /// </summary>
        private GameObject[] m_AllObjects;

        public void SetDefinition(List<Currency> list)
        {
            if (this.m_AllObjects == null)
            {
                // The null checks let prefabs omit any currency block.
                this.m_AllObjects = new GameObject[] { ((this._SoftCurrencyContaner != null) ? this._SoftCurrencyContaner.gameObject : null), ((this._ExtraCurrency1Contaner != null) ? this._ExtraCurrency1Contaner.gameObject : null), ((this._ExtraCurrency2Contaner != null) ? this._ExtraCurrency2Contaner.gameObject : null) };
            }
            foreach (GameObject obj2 in this.m_AllObjects)
            {
                bool flag = obj2 != null;
                if (flag)
                {
                    obj2.SetActive(false);
                }
            }
            // For example, [{id 0, 500}, {id 2, 3}] shows the soft and second extra blocks and
            // leaves the first extra block hidden.
            for (int i = 0; i < list.Count; i++)
            {
                Currency currency = list[i];
                bool flag2 = currency._CurrencyId == 0;
                if (flag2)
                {
                    this.TryToSet(this._SoftCurrencyContaner, this._SoftCurrencyText, currency._Value);
                }
                bool flag3 = currency._CurrencyId == 1;
                if (flag3)
                {
                    this.TryToSet(this._ExtraCurrency1Contaner, this._ExtraCurrency1Text, currency._Value);
                }
                bool flag4 = currency._CurrencyId == 2;
                if (flag4)
                {
                    this.TryToSet(this._ExtraCurrency2Contaner, this._ExtraCurrency2Text, currency._Value);
                }
            }
            // Realignment runs after all the toggles so it lays out only the blocks now active.
            bool flag5 = this._AlignFormater != null;
            if (flag5)
            {
                this._AlignFormater.RefreshPosition();
            }
            bool flag6 = this._AlignVerticalFormater != null;
            if (flag6)
            {
                this._AlignVerticalFormater.RefreshPosition();
            }
        }

        /// <summary>
        /// Null-tolerant: a missing container or text is skipped and the other is still set.
        /// </summary>
        private void TryToSet(GameObject container, Text text, long value)
        {
            bool flag = container != null;
            if (flag)
            {
                container.SetActive(true);
            }
            bool flag2 = text != null;
            if (flag2)
            {
                text.text = StringHelper.FormatCurrency(value, false);
            }
        }
    }
}
