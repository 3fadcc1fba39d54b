/*
 * Serializable pair of an int key and a float value; the attribute lets Unity serialize it as a
 * field or in arrays.
 */
using System;
using Assets.Main.src.game.common;
using Assets.Main.src.game.engines;
using Assets.Main.src.app.model;
using System.Security.Cryptography;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Main.src.game.common
{
    [Serializable]
    public struct Parameter
    {
        public int Key;
        public float Value;
    }
}
