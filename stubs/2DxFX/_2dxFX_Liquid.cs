// Stand-in for the 2DxFX asset (_2dxFX_Liquid, a liquid distortion effect on a sprite or image): only what the game calls; nothing is drawn.
using UnityEngine;

public class _2dxFX_Liquid : MonoBehaviour
{
}
