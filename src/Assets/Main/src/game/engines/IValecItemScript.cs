/*
 * Contract for a script on an item GameObject: an int type set with optional parameters, a static
 * flag with its own setter, and StopAnimation.
 */
using Assets.Main.src.app.definitions;
using UnityEngine;

namespace Assets.Main.src.game.engines
{
    public interface IValecItemScript
    {
        GameObject Item { get; set; }
        int _type { get; set; }
        void SetParams(params object[] initParams);
        void SetType(int type, params object[] initParams);
        bool _isStatic { get; set; }
        void SetIsStatic(bool tyisStatic);
        void StopAnimation();
    }
}
