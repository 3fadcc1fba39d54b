/*
 * Manages one prize box that shows a win amount and fills with fruit icons. Init sets the amount
 * and hides every icon and the frame. Each AddFruit call shows the next icon at the given world
 * position and animates it into its parent. Once every entry in FruitImages has been used, further
 * calls do nothing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.miniGames.kosiky
{
public class FruitContainerScript : MonoBehaviour
{
    public List<GameObject> FruitImages;
    int FruitCount;
    public Text WinCreditsText;
    public long WinCredits;
    public Image Ramcek;
    
    public void Init(long winCredits)
    {
        WinCredits = winCredits;
        // Formats the amount with thousands separators, for example 12345 becomes "$12,345".
        WinCreditsText.text = string.Format("${0:#,##0}", winCredits);
        FruitCount = 0;
        foreach (var image in FruitImages)
        {
            image.SetActive(false);
        }
        
        Ramcek.gameObject.SetActive(false);
    }

    public void AddFruit(Vector3 fromPosition)
    {
        if (FruitCount >= FruitImages.Count)
            return;
        
        FruitImages[FruitCount].SetActive(true);
        FruitImages[FruitCount].transform.position = fromPosition;
        FruitImages[FruitCount].transform.localScale = Vector3.one;
                    
        Sequence sequence = DOTween.Sequence();
        // Timeline: the icon goes transparent at once, fades in from 0.1 s to 0.5 s, then from 0.6
        // s moves to its parent's position and shrinks to half size over 1 s.
        sequence.Insert(0f, FruitImages[FruitCount].GetComponent<Image>().DOFade(0, 0.01f));
        sequence.Insert(0.1f, FruitImages[FruitCount].GetComponent<Image>().DOFade(1, 0.4f));
        sequence.Insert(0.6f, FruitImages[FruitCount].transform.DOMove(FruitImages[FruitCount].transform.parent.position, 1f));
        sequence.Insert(0.6f, FruitImages[FruitCount].transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 1f));
                    
        // FruitCount is both the number of icons shown and the index of the next one.
        FruitCount += 1;
    }
}
}
