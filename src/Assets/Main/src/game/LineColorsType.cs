/*
 * Line colour mode: Single is 0 and so the default, Manual is 1.
 */
using Assets.Main.src.game.common;
using Assets.Main.src.game.engines;
using Assets.Main.src.app.definitions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game
{
    public enum LineColorsType
    {
        Single = 0,
        Manual = 1
    }
}
