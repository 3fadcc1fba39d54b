/*
 * Debug panel that shows city income plus the balance and amount spent of currency 1, and adds
 * 1000 of currency 1 each time the button is pressed.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.view;
using Assets.Main.src.app.utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityRandom = UnityEngine.Random;

public class CityValueInfo : MonoBehaviour
{
    public Text _ExtraCurrencySpentText;
    public Text _ExtraCurrencyText;
    public Text _CityIncomeText;
    
    public Button AddExtraCurrency;

    private void Start()
    {
        AddExtraCurrency.onClick.AddListener(() =>
        {
            ProfileHelper.AddCurrencyById(1, 1000);
        });
    }

    private void Update()
    {
        // The texts are rebuilt every frame, so they follow profile changes without needing
        // events.
        _CityIncomeText.text = "City Income:" + CityHelper.GetCityInfo().GetDailyInComeSoftCurrencyWithLuckyWheel().FormatCurrency();
        _ExtraCurrencySpentText.text = "Extra 1 Spent:" + ProfileHelper.GetCurrencyById(1, true).FormatCurrency();
        _ExtraCurrencyText.text = "Extra 1 Currenty:" + ProfileHelper.GetCurrencyById(1).FormatCurrency();
    }
}
