/*
 * Scrolls a texture on each update by adding uvAnimationRate times Time.deltaTime to uvOffset. The
 * result is written as the offset of textureName on whichever Renderer, SpriteRenderer, Image or
 * RawImage the object has.
 */
using UnityEngine;

public class ScrollingUVs : UpdateInEditor
{

    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;

    protected override void Update2()
    {
        base.Update2();
        uvOffset += (uvAnimationRate * Time.deltaTime);
        if (GetComponent<Renderer>() != null)
        {
            // sharedMaterial is the material asset itself, so every object using it scrolls too; a
            // SpriteRenderer also matches this Renderer check.
            GetComponent<Renderer>().sharedMaterial.SetTextureOffset(textureName, uvOffset);
        }

        //ak je to 2D sprite renderer
        if (GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().material.SetTextureOffset(textureName, uvOffset);
        }

        if (GetComponent<UnityEngine.UI.Image>() != null)
        {
            GetComponent<UnityEngine.UI.Image>().materialForRendering.SetTextureOffset(textureName, uvOffset);
            GetComponent<UnityEngine.UI.Image>().material.SetTextureOffset(textureName, uvOffset);

        }

        if (GetComponent<UnityEngine.UI.RawImage>() != null)
        {
            GetComponent<UnityEngine.UI.RawImage>().materialForRendering.SetTextureOffset(textureName, uvOffset);
        }
    }

}
