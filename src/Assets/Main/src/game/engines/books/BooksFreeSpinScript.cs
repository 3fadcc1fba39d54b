/*
 * Shows one symbol image and an animated spin count. SetType maps BooksSymbols codes 1–9 to
 * sprites, Show slides the panel in, and Hide simply deactivates it.
 */
using Assets.External_Assets.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.books
{
  public class BooksFreeSpinScript : MonoBehaviour
  {
    public Image Image;

    public Text Text;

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

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void SetType(int type)
    {
      // Same mapping as the popup window; any code outside 1–9, Kniha included, shows EmptySprite.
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
      Image.sprite = sprite ?? EmptySprite;
    }

    public void SetSpins(int spins)
    {
      // The counter animates to the new value over 0.4 s instead of jumping.
      Text.GetComponent<TextHelper>().SetNumberWithAnimation(spins, 0.4f, 0.0f);
    }

    public void Show()
    {
      gameObject.SetActive(true);
      // From() starts the panel at y -800 and moves it up to its layout position over 0.5 s.
      gameObject.transform.DOMoveY(-800f, 0.5f).From();
    }

    public void Hide()
    {
      gameObject.SetActive(false);
    }
  }
}
