/*
 * Runs the popups of the books feature: a panel that cycles through symbols and stops on one, a
 * more-spins panel and a final-win panel. Each Show method calls RenderBackground to put a tinted
 * screenshot behind the popup and activates only its own panel. It then builds a DOTween sequence
 * that slides the panel in and later enables that panel's claim button. The claim buttons are
 * wired in Start. Each one calls HideAll, which destroys the screenshot sprite and its texture,
 * and then raises the matching public Action if one is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.screenshot;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.books
{
  public class BooksFeautureGamesWindowsScript : MonoBehaviour
  {
    public Image Background;

    private Material m_ShaderedMaterial;

    public GameObject KnihyWindow;

    public GameObject MoreSpinsWindows;

    public GameObject FinalWinWindow;

    public Button ClaimKnihaButton;

    public Button ClaimSpinButton;

    public Button ClaimWinButton;

    public Image KnihyWindowImage;

    public Text WinCreditText;

    public Sprite EmptySprite;

    public Sprite AckoSprite;

    public Sprite KackoSprite;

    public Sprite QckoSprite;

    public Sprite JeckoSprite;

    public Sprite DesinaSprite;

    public Sprite VtakSprite;

    public Sprite ScarabeusSprite;

    public Sprite TypekSprite;

    public Sprite SfingaSprite;

    /// <summary>
    /// The three Actions are raised after the matching claim; if one is left null, the claim only
    /// hides the windows.
    /// </summary>
    public Action OnBooksWindowComplete;

    public Action OnMoreSpinsWindowComplete;

    public Action OnFinalWinWindowComplete;

    private void Start()
    {
      // The popup hides itself at start and stays invisible until a Show method reactivates it.
      gameObject.SetActive(false);

      // funkcia pre Text objekty sluziaca na naformatovanie a pridanie hodnot. WinCreditText
      // je text Objekt pre vyhru. 
      WinCreditText.gameObject.GetComponent<TextHelper>().SetPrefix("$");

      // Listeners are added once here, and every later claim runs HideAll before its callback.
      ClaimKnihaButton.onClick.AddListener(OnClaimKnihaClick);
      ClaimSpinButton.onClick.AddListener(OnClaimSpinClick);
      ClaimWinButton.onClick.AddListener(OnClaimWinClick);
    }
/*!
 * \brief Funkcia, ktora ma za ulohu prekryt vsetko nasledovnou windowou.
 */
    public virtual void RenderBackground()
    {
      // Without a Background image no screenshot is taken and ListaBot stays as it was.
      if (Background != null)
      {
        // Each call makes a new screenshot sprite, and HideAll destroys it together with its
        // texture. So each show should be followed by a hide before the next one.
        Background.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);
        // The tint material is fetched once and cached for later calls.
        if (m_ShaderedMaterial == null)
        {
          m_ShaderedMaterial = Assets.External_Assets.DORDELIX.core.SharedMST.Instance.MATERIAL_BASIC_TINT;
        }

        Background.material = m_ShaderedMaterial;
        LevelEngine.Instance.ListaBot.gameObject.SetActive(false);
        Background.gameObject.SetActive(true);
      }
    }

    /// <summary>
    /// Cycles through all nine codes in shuffled order and returns the last one, which is the one
    /// left on screen. Symbols change at 0.5 s and then every 0.2 s (0.5, 0.7 … 2.1 s). num2 ends
    /// at 2.3 s, so the claim button unlocks at 3.1 s.
    /// </summary>
    public int ShowKnihyWindow()
    {
      RenderBackground();
      gameObject.SetActive(true);
      KnihyWindow.SetActive(true);
      MoreSpinsWindows.SetActive(false);
      FinalWinWindow.SetActive(false);
      // The claim button stays disabled until ShowKnihyWindowComplete, so the player cannot claim
      // during the animation.
      ClaimKnihaButton.interactable = false;
      var list = new List<int> { 1, 5, 4, 2, 3, 7, 9, 8, 6 };
      Randomizer.ShuffleList(list);
      Sequence sequence = DOTween.Sequence();
      sequence.SetId("LevelEngineTweensId");
      // From() starts the panel at y 800 and slides it over 0.4 s to its layout position.
      sequence.Insert(0f, KnihyWindow.transform.DOMoveY(800f, 0.4f).From());
      float num = 0.2f;
      float num2 = 0.5f;
      foreach (int symbol in list)
      {
        // Each callback captures its own copy, so it shows its own symbol.
        int symbol1 = symbol;
        sequence.InsertCallback(num2, () => VylosujSymbol(symbol1));
        num2 += num;
      }

      sequence.InsertCallback(num2 + 0.8f, ShowKnihyWindowComplete);
      return list.Last();
    }

    /// <summary>
    /// Same animation, but with a chosen result. symbolType is removed, the rest are shuffled, and
    /// symbolType is appended so it is shown last. A value outside 1–9 is not in the list, so
    /// Remove does nothing, the run has ten steps and it ends on EmptySprite through SetType's
    /// default.
    /// </summary>
    public void ShowKnihyWindow(int symbolType)
    {
      RenderBackground();
      gameObject.SetActive(true);
      KnihyWindow.SetActive(true);
      MoreSpinsWindows.SetActive(false);
      FinalWinWindow.SetActive(false);
      ClaimKnihaButton.interactable = false;
      var list = new List<int> { 1, 5, 4, 2, 3, 7, 9, 8, 6 };
      list.Remove(symbolType);
      Randomizer.ShuffleList(list);
      list.Add(symbolType);
      Sequence sequence = DOTween.Sequence();
      sequence.SetId("LevelEngineTweensId");
      sequence.Insert(0f, KnihyWindow.transform.DOMoveY(800f, 0.4f).From());
      float num = 0.2f;
      float num2 = 0.5f;
      foreach (int symbol in list)
      {
        int symbol1 = symbol;
        sequence.InsertCallback(num2, () => VylosujSymbol(symbol1));
        num2 += num;
      }

      sequence.InsertCallback(num2 + 0.8f, ShowKnihyWindowComplete);
    }
    // typ symbolu, ktory je vylosovany
    private void VylosujSymbol(int type)
    {
      SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksAnimLosovanieSymbolu, false, 0.0f,
        float.MaxValue, float.MaxValue);
      SetType(type);
    }
/*!
* \brief Funkcia pre nastavenie typu symbolu
*/
    public void SetType(int type)
    {
      // Codes follow BooksSymbols 1–9; any other value, Kniha included, shows EmptySprite.
      switch (type)
      {
        case 1:
          SetSprite(AckoSprite);
          break;
        case 2:
          SetSprite(KackoSprite);
          break;
        case 3:
          SetSprite(QckoSprite);
          break;
        case 4:
          SetSprite(JeckoSprite);
          break;
        case 5:
          SetSprite(DesinaSprite);
          break;
        case 6:
          SetSprite(VtakSprite);
          break;
        case 7:
          SetSprite(ScarabeusSprite);
          break;
        case 8:
          SetSprite(TypekSprite);
          break;
        case 9:
          SetSprite(SfingaSprite);
          break;
        default:
          SetSprite(null);
          break;
      }
    }

    public void SetSprite(Sprite sprite)
    {
      // A null sprite falls back to EmptySprite.
      KnihyWindowImage.sprite = sprite ?? EmptySprite;
    }

    private void OnClaimKnihaClick()
    {
      HideAll();
      if (OnBooksWindowComplete == null)
        return;
      OnBooksWindowComplete();
    }

    private void ShowKnihyWindowComplete()
    {
      ClaimKnihaButton.interactable = true;
    }

    public void ShowMoreSpinsWindow()
    {
      RenderBackground();
      gameObject.SetActive(true);
      KnihyWindow.SetActive(false);
      MoreSpinsWindows.SetActive(true);
      FinalWinWindow.SetActive(false);
      ClaimSpinButton.interactable = false;
      Sequence sequence = DOTween.Sequence();
      sequence.SetId("LevelEngineTweensId");
      sequence.Insert(0f, MoreSpinsWindows.transform.DOMoveY(800f, 0.4f).From());
      // This panel has a fixed 2.5 s lock before the claim button becomes usable.
      sequence.InsertCallback(2.5f, ShowMoreSpinsWindowComplete);
    }

    private void ShowMoreSpinsWindowComplete()
    {
      ClaimSpinButton.interactable = true;
    }

    private void OnClaimSpinClick()
    {
      HideAll();
      if (OnMoreSpinsWindowComplete == null)
        return;
      OnMoreSpinsWindowComplete();
    }

    public void ShowFinalWinWindow(long winCredit)
    {
      RenderBackground();
      gameObject.SetActive(true);
      KnihyWindow.SetActive(false);
      MoreSpinsWindows.SetActive(false);
      FinalWinWindow.SetActive(true);
      ClaimWinButton.interactable = false;
      Sequence sequence = DOTween.Sequence();
      sequence.SetId("LevelEngineTweensId");
      sequence.Insert(0f, FinalWinWindow.transform.DOMoveY(800f, 0.4f).From());
      // At 0.5 s, after the slide-in, the counter is reset and counts up; the claim button unlocks
      // at 4 s.
      sequence.InsertCallback(0.5f, () => SetFinalWinCredit(winCredit));
      sequence.InsertCallback(4f, ShowFinalWinWindowComplete);
    }

    private void OnClaimWinClick()
    {
      HideAll();
      if (OnFinalWinWindowComplete == null)
        return;
      OnFinalWinWindowComplete();
    }

    private void ShowFinalWinWindowComplete()
    {
      ClaimWinButton.interactable = true;
    }

    private void SetFinalWinCredit(long winCredit)
    {
      // The counter is reset to 0 first, so the animation always counts up from zero, even if an
      // earlier amount is still shown.
      WinCreditText.gameObject.GetComponent<TextHelper>().SetNumber(0);
      WinCreditText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(winCredit, 1f);
    }

    /// <summary>
    /// Hides all three panels and the backdrop but leaves this object itself active.
    /// </summary>
    public void HideAll()
    {
      KnihyWindow.SetActive(false);
      MoreSpinsWindows.SetActive(false);
      FinalWinWindow.SetActive(false);
      if (Background == null)
        return;
      if (Background.sprite != null)
      {
        // Both objects came from the screenshot; destroying only the sprite would leave its
        // texture in memory.
        UnityEngine.Object.Destroy(Background.sprite.texture);
        UnityEngine.Object.Destroy(Background.sprite);
      }

      Background.gameObject.SetActive(false);
    }
  }
}
