using Assets.Main.src.app.components;
using System;

using UnityEngine;

namespace Assets.External_Assets.Utils.time.timeoutManager
{
    /// <summary>
    /// A struct, so it is copied; the engine finds and removes it by its callback and delay.
    /// </summary>
    public struct TimeoutElement
    {
        public Action _CallBack;
        public float _Delay;
        public int _RepeatTimes;
        public float _ExecuteTime;

        public void Remove()
        {
            CallBackManager.Instance.RemoveCallBack(this);
        }
    }
}
