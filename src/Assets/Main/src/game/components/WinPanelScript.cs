/*
 * Empty MonoBehaviour kept only as a type; its Obsolete attribute has error set to true, so any
 * code referencing it fails to compile.
 */
using DG.Tweening.Core;
using Assets.Main.src.app.utils;
using Assets.External_Assets.Utils;
using DG.Tweening;
using System;
using Assets.Main.src.app.model;
using Assets.Main.src.app.definitions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.components
{
    [System.Obsolete("XZ Not used anymore", true)]
    public class WinPanelScript : MonoBehaviour
    {
        public WinPanelScript()
        {
        }
    }
}
