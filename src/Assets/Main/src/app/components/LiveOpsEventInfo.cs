/*
 * Small value type pairing an int index with the DateTime of the next event start; being internal,
 * it is usable only within this assembly.
 */
using System;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.popup;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Main.src.app.components
{
    internal struct LiveOpsEventInfo
    {
        public int Index;
        public DateTime NextEventStart;
    }
}
