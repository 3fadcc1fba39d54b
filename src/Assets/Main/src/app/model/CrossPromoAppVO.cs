/*
 * Serializable data for one cross-promoted app: package, link, impressions, last reward and
 * picture, reward and install flags, allowed countries and priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Main.src.app.model
{
    [Serializable]
    public class CrossPromoAppVO
    {
        public string _PackageName;
        public string _UrlCustomLink;
        public int _Impressions;
        public int _LastServerReward;
        public string _LastServerPictureURL;
        public bool _IsRewarded;
        public bool _InstallAccepted;
        public List<string> _AllowedCountries = new List<string>();
        public int _Priority;
    }
}
