/*
 * Holds a line's renderer and image, and sets the image tint for preview, normal or
 * ready-to-deploy, each colour given as a packed unsigned integer.
 */
using Assets.Main.src.app.specialOffer;
using Assets.External_Assets.Utils;
using UnityEngine;
using UnityEngine.UI;

public class LinePrototype : MonoBehaviour
{
    public CustomLineRenderer _LineRenderer;
    public Image _Image;

    void Awake()
    {
    }

    public void Preview(){
        _Image.color = ColorHelper.UIntToColor(4294967125u);
    }

    public void Normal()
    {
        _Image.color = ColorHelper.UIntToColor(4294967295);
    }

    public void ReadyToDeploy()
    {
        _Image.color = ColorHelper.UIntToColor(1431699455u);
    }
}
