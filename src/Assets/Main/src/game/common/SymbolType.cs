/*
 * Feature game kinds (None, Books) and symbol kinds; ESymbolType is [Flags] with powers of two, so
 * Scatter | Wild equals 6.
 */
using System;
using Assets.Main.src.game.common;
using Assets.Main.src.game.engines;
using Assets.Main.src.app.definitions;

namespace Assets.Main.src.game.common
{
    [Serializable]
    public enum EFeatureGameType
    {
        None = 0,
        Books = 1,
    }

    [Flags]
    public enum ESymbolType { Classic = 1, Scatter = 2, Wild = 4 }
}
