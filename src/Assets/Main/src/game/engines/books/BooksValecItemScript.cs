/*
 * Drives one reel cell. SetType picks a sprite for a BooksSymbols code, optionally its F variant,
 * and SetIsStatic moves the cell up in sort order. Animate highlights the cell for a line: it
 * restores full colour, shows Ramcek in the line colour, plays one sound per line and scales the
 * image out and back. Animate's sequence is kept after it finishes, so StopAnimation is what ends
 * it; StopAnimation also hides the flares and resets scale and Ramcek.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.books
{
  public class BooksValecItemScript : MonoBehaviour, IValecItemScript
  {
    public Sprite AckoSprite;
    public Sprite AckoSpriteF;
    public Sprite KackoSprite;
    public Sprite KackoSpriteF;
    public Sprite QckoSprite;
    public Sprite QckoSpriteF;
    public Sprite JeckoSprite;
    public Sprite JeckoSpriteF;
    public Sprite DesinaSprite;
    public Sprite DesinaSpriteF;
    public Sprite VtakSprite;
    public Sprite VtakSpriteF;
    public Sprite ScarabeusSprite;
    public Sprite ScarabeusSpriteF;
    public Sprite TypekSprite;
    public Sprite TypekSpriteF;
    public Sprite SfingaSprite;
    public Sprite SfingaSpriteF;
    public Sprite KnihaSprite;
    public SpriteRenderer ImageRenderer;
    public GameObject Image;
    public GameObject Ramcek;
    /// <summary>
    /// Holds the sequence built by Animate. With auto-kill off it lives on until it is killed
    /// through its Image target.
    /// </summary>
    private Sequence _tweenSequence;

    public int _type { get; set; }

    public bool _isStatic { get; set; }

    public GameObject Item { get; set; }

    public SpriteSheet BigFlare;

    public SpriteSheet CornerFlare;

    private void Awake()
    {
      // Item exposes this same object through the interface.
      Item = gameObject;
      _isStatic = false;
    }

    private void Start()
    {
    }

    public void SetIsStatic(bool isStatic)
    {
      _isStatic = isStatic;
      // Static cells sort at 7, in front of non-static ones at 5.
      ImageRenderer.sortingOrder = _isStatic ? 7 : 5;
    }

    public void SetParams(params object[] initParams)
    {
    }

    public void SetType(int type, params object[] initParams)
    {
      var flag = false;
      // initParams[0], when present, is cast to bool and picks the F variant; the cast throws if
      // it is not a bool. With no params the plain sprite is used.
      if (initParams != null && initParams.Length != 0)
        flag = (bool) initParams[0];
      // _type is stored even for codes with no case, and those codes leave the current sprite
      // unchanged.
      _type = type;
      switch (type)
      {
        case BooksSymbols.Acko :
          ImageRenderer.sprite = flag ? AckoSpriteF : AckoSprite;
          break;
        case BooksSymbols.Kacko :
          ImageRenderer.sprite = flag ? KackoSpriteF : KackoSprite;
          break;
        case BooksSymbols.Qcko :
          ImageRenderer.sprite = flag ? QckoSpriteF : QckoSprite;
          break;
        case BooksSymbols.Jecko :
          ImageRenderer.sprite = flag ? JeckoSpriteF : JeckoSprite;
          break;
        case BooksSymbols.Desina :
          ImageRenderer.sprite = flag ? DesinaSpriteF : DesinaSprite;
          break;
        case BooksSymbols.Vtak :
          ImageRenderer.sprite = flag ? VtakSpriteF : VtakSprite;
          break;
        case BooksSymbols.Scarabeus :
          ImageRenderer.sprite = flag ? ScarabeusSpriteF : ScarabeusSprite;
          break;
        case BooksSymbols.Typek :
          ImageRenderer.sprite = flag ? TypekSpriteF : TypekSprite;
          break;
        case BooksSymbols.Sfinga :
          ImageRenderer.sprite = flag ? SfingaSpriteF : SfingaSprite;
          break;
        case BooksSymbols.Kniha :
          // Kniha has a single sprite, so the flag is ignored.
          ImageRenderer.sprite = KnihaSprite;
          break;
      }
    }

    private void ShowRamcek(bool show, Color lineColor)
    {
      Ramcek.SetActive(show);
      // The colour is set even when hiding, so StopAnimation also resets it to white.
      Ramcek.GetComponent<SpriteRenderer>().color = lineColor;
    }

    public void AnimateBigFlare()
    {
      // Restarting at frame 0 makes every call replay the whole animation.
      BigFlare.GotoAndPlay(0);
      BigFlare.gameObject.SetActive(true);
    }

    public void AnimateCorner()
    {
      // The corner flare starts on a random frame.
      CornerFlare.GotoAndPlayRandom();
      CornerFlare.gameObject.SetActive(true);
    }

    /// <summary>
    /// itemsCount is the number of cells in the line and itemOrder is this cell's index within it.
    /// </summary>
    public void Animate(int type, int itemOrder, int itemsCount, Color lineColor, bool isFeatureWin)
    {
      _tweenSequence = DOTween.Sequence();
      // Targeting Image lets StopAnimation kill the sequence with DOTween.Kill(Image). Auto-kill
      // is off, so the sequence survives its own completion.
      _tweenSequence.target = Image;
      _tweenSequence.SetAutoKill(false);
      var num = 0.0f;
      // All three callbacks fire at time 0, as soon as the sequence starts.
      _tweenSequence.InsertCallback(num, () => SetIsDisabled(false));
      _tweenSequence.InsertCallback(num, () => ShowRamcek(true, lineColor));
      _tweenSequence.InsertCallback(num, () => PrehrajZvuk(type, itemOrder, itemsCount, isFeatureWin));
      // The duration grows with line length: 3 cells give 0.6 s. Yoyo with 2 loops plays it
      // forward and then back, 1.2 s in all.
      var duration = itemsCount * 0.1f * 2f;
      _tweenSequence.Insert(num, Image.transform.DOScale(new Vector3(1f, 1f, 1f), duration).SetLoops(2, LoopType.Yoyo));
      _tweenSequence.OnComplete(SequenceComplete);
    }

    private void SequenceComplete()
    {
    }

    private void PrehrajZvuk(int type, int itemOrder, int itemsCount, bool isFeatureWin)
    {
      // Only the last cell in the line plays a sound, so each line sounds once rather than once
      // per cell.
      if (itemOrder != itemsCount - 1)
        return;
      if (isFeatureWin)
      {
        // When isFeatureWin is set, the sound depends only on line length 2–5, not on the symbol.
        if (itemsCount == 2)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksAnimFeatureWin2, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else if (itemsCount == 3)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksAnimFeatureWin3, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else if (itemsCount == 4)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksAnimFeatureWin4, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else if (itemsCount == 5)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksAnimFeatureWin5, false, 0.0f, float.MaxValue,
            float.MaxValue);
      }
      else if (itemsCount == 2)
      {
        // Two-cell lines play a sound only for 9, 7 and 6 (one shared sound) and for 8; codes 1–5
        // and 10 stay silent.
        if (type == 9 || type == 7 || type == 6)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksSfingyChrobaciVtaci2, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else
        {
          if (type != 8)
            return;
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksPajac2, false, 0.0f, float.MaxValue,
            float.MaxValue);
        }
      }
      else if (itemsCount == 3)
      {
        // Three to five cells use four groups: 1–5, then 9/7/6, then 8, then Kniha (10), which
        // shares one sound for all three lengths. For example, type 10 with 4 cells plays
        // BooksKnihyUniverzal345.
        if (type == 5 || type == 4 || type == 3 || type == 2 || type == 1)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.Books10JQKA3, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else if (type == 9 || type == 7 || type == 6)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksSfingyChrobaciVtaci3, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else if (type == 8)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksPajac3, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else
        {
          if (type != 10)
            return;
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksKnihyUniverzal345, false, 0.0f, float.MaxValue,
            float.MaxValue);
        }
      }
      else if (itemsCount == 4)
      {
        if (type == 5 || type == 4 || type == 3 || type == 2 || type == 1)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.Books10JQKA4, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else if (type == 9 || type == 7 || type == 6)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksSfingyChrobaciVtaci4, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else if (type == 8)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksPajac4, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else
        {
          if (type != 10)
            return;
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksKnihyUniverzal345, false, 0.0f, float.MaxValue,
            float.MaxValue);
        }
      }
      else
      {
        // Line lengths below 2 or above 5 play nothing.
        if (itemsCount != 5)
          return;
        if (type == 5 || type == 4 || type == 3 || type == 2 || type == 1)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.Books10JQKA5, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else if (type == 9 || type == 7 || type == 6)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksSfingyChrobaciVtaci5, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else if (type == 8)
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksPajac5, false, 0.0f, float.MaxValue,
            float.MaxValue);
        else
        {
          if (type != 10)
            return;
          SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksKnihyUniverzal345, false, 0.0f, float.MaxValue,
            float.MaxValue);
        }
      }
    }

    public void SetIsDisabled(bool isDisabled)
    {
      // A disabled cell fades to COLOR_DISABLED over 0.1 s; an enabled one fades back to white.
      if (isDisabled)
        ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
      else
        ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);
    }

    public void StopAnimation()
    {
      BigFlare.gameObject.SetActive(false);
      CornerFlare.gameObject.SetActive(false);
      DOTween.Kill(Image);
      // Scale is reset by hand because the kill can stop the scaling midway.
      Image.transform.localScale = Vector3.one;
      ShowRamcek(false, Color.white);
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
    }
  }
}
