/*
 * Serializable record of a special offer's id and its impression count.
 */
using System;
using UnityEngine;

namespace Assets.Main.src.app.model
{
    [Serializable]
    public class SpecialOfferVO
    {
        public string _SpecialOfferId;

        public int _Impresions;
    }
}
