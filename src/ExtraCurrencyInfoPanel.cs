/*
 * Pops up a panel whose fill shows how the current bet ranks in the bet list. ExtraCurrencyEnable
 * stores the top bar, resets the panel, and hooks OnBetChange to three bet buttons.
 * ExtraCurrencyDisable undoes this, but only after an enable. Show moves the panel next to the top
 * bar, scales it in and starts an auto-hide timer. Hide moves it back into the extra-currency
 * container and scales it out, deactivating it at the end. The fill is at least 25%, and it is
 * full on the main menu and for three slot ids.
 */
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ExtraCurrencyInfoPanel : MonoBehaviour
{
    public Image EarnExtraCurProgress;

    /// <summary>
    /// _isEnabled makes ExtraCurrencyDisable do nothing unless ExtraCurrencyEnable ran first.
    /// </summary>
    bool _isEnabled;
    bool _isShown;
    ListaTopScript _listaTop;
    Sequence _autoHideSeq;
    Tweener _fillTween;

    void Awake()
    {
        // The panel starts inactive and only Show activates it.
        gameObject.SetActive(false);
    }

    public void ShowHide()
    {
        if (_isShown)
        {
            Hide();
        }
        else
        {
            Show();
        }

        // Toggling sets the fill at once, while OnBetChange tweens it.
        RefreshProgress(true);
    }

    public void OnBetChange()
    {
        //slots without extra currency, bet change not showing info panel
        if (AllDefinitions.Onboarding.ExtraCurrencyGainInfoExcludeSlots.Contains(LevelScreenView.Instance._CurrentSlotsDefinition._SlotId))
        {
            return;
        }

        Show();
        RefreshProgress(false);
    }

    void Show()
    {
        // Each Show restarts the auto-hide timer even when the panel is already up, so repeated
        // bet changes keep it open.
        _autoHideSeq.Kill();
        _autoHideSeq = DOTween.Sequence().AppendInterval(AllDefinitions.Onboarding.SHOW_DURATION_EXTRA_CURRENCY_INFO).AppendCallback(Hide);

        if (_isShown) return;
        _isShown = true;

        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        // While shown, the panel sits under the top bar's parent as its last sibling, which draws
        // it above the bar.
        transform.SetParent(_listaTop.transform.parent);
        transform.SetAsLastSibling();
        // Killing running scale tweens drops a pending hide OnComplete, so a show started mid-hide
        // is not deactivated afterwards.
        transform.DOKill();
        transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetId(this);
    }

    void Hide()
    {
        if (_autoHideSeq != null)
        {
            _autoHideSeq.Kill();
        }

        if (!_isShown) return;
        _isShown = false;
        // The scale-out always starts from full size, even if the show tween was still running.
        transform.localScale = Vector3.one;
        transform.SetParent(_listaTop._ExtraCurrencyContainer.transform);
        transform.SetAsLastSibling();
        transform.DOKill();
        transform.DOScale(0f, 0.5f).SetEase(Ease.OutQuart).SetId(this).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    void RefreshProgress(bool quick)
    {
        // On the main menu the fill is always full and no bet lookup is done.
        if (ScreenHolder.Instance._currentScreenItem.IsScreen<MainMenuScreenView>())
        {
            EarnExtraCurProgress.fillAmount = 1;
            return;
        }

        var betActual = ProfileHelper.GetAcutalBetListWithoutSuperBet(ProfileHelper.GetPlayerLevel(), ProfileHelper.GetSoftCurrency(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
        // max is the last index of the bet list.
        long max = betActual.Count - 1;
        long lastBetIndex = betActual.IndexOf(LevelEngine.Instance.Bet);
        // A bet missing from the list counts as the top bet.
        if (lastBetIndex == -1)
        {
            lastBetIndex = max;
        }

        // For example, with 5 bets and the bet at index 2, the value is 2/4 = 0.5. With a single
        // bet, 0/0 gives NaN without throwing, and the max == 0 case then replaces it with 1.
        float value = (float)(lastBetIndex / (double)max);
        if (IsProgressOverride() || max == 0)
        {
            value = 1;
        }
        // Low bets still show a quarter fill, so index 0 of 5 gives 0.25 rather than 0.
        if(value <= 0.25)
        {
            value = 0.25f;
        }
        if (quick)
        {
            EarnExtraCurProgress.fillAmount = value;
        }
        else
        {
            // The tween runs from the current fill to the value over 0.4 s. It is kept in
            // _fillTween so ResetToDefaultState can kill it.
            _fillTween = DOTween.To(() => { return EarnExtraCurProgress.fillAmount; }, x => { EarnExtraCurProgress.fillAmount = x; }, value, 0.4f).SetId(this);
        }
    }

    public void ExtraCurrencyEnable(ListaTopScript listaTop)
    {
        _listaTop = listaTop;
        _isEnabled = true;

        ResetToDefaultState();

        // Without a LevelEngine the panel is still reset and enabled, but no bet buttons are
        // hooked.
        if (LevelEngine.Instance == null) return;

        LevelEngine.Instance.ListaBot.BetMinusButton.onClick.AddListener(OnBetChange);
        LevelEngine.Instance.ListaBot.BetPlusButton.BlusBetBonusButton.onClick.AddListener(OnBetChange);
        LevelEngine.Instance.ListaBot.BetPlusButton.BlusSpecialBetButton.onClick.AddListener(OnBetChange);
    }

    public void ExtraCurrencyDisable()
    {
        if (!_isEnabled) return;
        _isEnabled = false;

        ResetToDefaultState();

        if (LevelEngine.Instance == null) return;

        LevelEngine.Instance.ListaBot.BetMinusButton.onClick.RemoveListener(OnBetChange);
        LevelEngine.Instance.ListaBot.BetPlusButton.BlusBetBonusButton.onClick.RemoveListener(OnBetChange);
        LevelEngine.Instance.ListaBot.BetPlusButton.BlusSpecialBetButton.onClick.RemoveListener(OnBetChange);
    }

    private void ResetToDefaultState()
    {
        _isShown = false;
        _autoHideSeq.Kill();
        _fillTween.Kill();
        // Completing the scale tweens runs any pending hide OnComplete before the panel is
        // deactivated below.
        transform.DOKill(true);
        gameObject.SetActive(false);
    }

    bool IsProgressOverride()
    {
        var id = LevelScreenView.Instance._CurrentSlotsDefinition._SlotId;
        // These three slot ids always get a full fill.
        return id.Equals("SlotDefSocial") || id.Equals("SlotRoulette") || id.Equals("SlotRouletteLiveOps");
    }
}
