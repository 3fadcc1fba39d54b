/*
 * Shows a progress value as a percentage label, an animated fill and a text mask whose width
 * follows the value, and SetText writes the same string to both experience labels. Refresh
 * animates the fill over 0.3 seconds, and each tween step resizes the mask from the stored
 * progress.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.Main.src.app.screens.levelScreen;
using DG.Tweening;

public class ProgressBarTextMask : MonoBehaviour, IInspectable
{
    [SerializeField]
    private Text PercentageText;
    [SerializeField]
    private Text ExperienceText;
    [SerializeField]
	private Text ExperienceText2;
    [SerializeField]
    private Image ProgressBar;
    [SerializeField]
    private RectMask2D RectMask2D;

    private float progress;
    private RectTransform maskRectTran;
    /// <summary>
    /// Starts at -1 so the first Refresh always animates unless progress is also -1.
    /// </summary>
    private float progressLastValue = -1;


    private void Awake()
    {
        maskRectTran = RectMask2D.GetComponent<RectTransform>();
    }

    public void Refresh(float doProgress, bool animateFromZero = false)
    {

        // For example, 0.5 shows "50%".
        PercentageText.text = doProgress * 100 + "%";
        progress = doProgress;

        if(animateFromZero)
        {
            ProgressBar.fillAmount = 0f;
            maskRectTran.sizeDelta = new Vector2(0.001f, maskRectTran.sizeDelta.y);
        }

        // The animation restarts only when the value changes or when animating from zero; the mask
        // stays off until the first tween update.
        if(animateFromZero || progress != progressLastValue)
        {
            RectMask2D.enabled = false;
            ProgressBar.DOFillAmount(progress, 0.3f).OnUpdate(SetNumberWithAnimationUpdate);
            progressLastValue = progress;
        }
       
    }

     public void SetText(string text)
    {
        ExperienceText.text =text;
        ExperienceText2.text =text;
    }

    private void SetNumberWithAnimationUpdate()
    {
        RectMask2D.enabled = true;

        // Width is progress times 135, so 0.5 gives 67.5 by 32, and zero uses 0.001 instead of 0.
        // It uses the target value, so the mask reaches its final width on the first update while
        // the fill is still easing.
        maskRectTran.sizeDelta = new Vector2(progress == 0 ? 0.001f : (progress) *9*15, 32); // 30*4.5 Max Size
    }
}
