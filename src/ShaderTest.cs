/*
 * Scrolls the sprite material's _Splat0 texture horizontally by speed units per second. Because
 * sharedMaterial is edited, every renderer using that material scrolls too.
 */
using UnityEngine;
using UnityEngine.UI;

//test

public class ShaderTest : UpdateInEditor
{
    public const string K_CONTRAST="CONTRAST";
    public const string CONTRAST = "_Contrast";

    public const string K_GREY = "GREY";
    public const string GREY = "_Grey";

    public const string K_CLIP = "CLIP";
    public const string CLIP = "_Clip";


    Material m;

    public float posX;
    public int angle = 30;
    [Range(-1, 1)]
    public float speed = 10.1f;

    void Start()
    {
        m = GetComponent<SpriteRenderer>().sharedMaterial;
    }


    protected override void Update2()
    {

        posX += GetDeltaTime() * speed;
        m.SetTextureOffset("_Splat0", new Vector2(posX, 0));
    }
}
