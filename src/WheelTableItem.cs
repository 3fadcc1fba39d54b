/*
 * Holds the references for one wheel table row: a text helper, an icon material animator, a number
 * label, an id, a currency amount and a height defaulting to 50.
 */
using Assets.External_Assets.Utils;
using TMPro;
using UnityEngine;

public class WheelTableItem : MonoBehaviour
{
    public TextHelper _TextHelper;

    public DynamicMaterialAnimator _IconDynamicMaterialAnimator;
    public TextMeshProUGUI _TextNumberLeft;

    public int _Id;
    public long _Currency;

    public float _height = 50f;

    void Update()
    {
        
    }
}
