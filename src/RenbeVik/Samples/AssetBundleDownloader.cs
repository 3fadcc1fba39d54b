/*
 * Declares two plain data holders: one pairing a Sprite with the URL it came from, the other
 * bundling a WWW request with a download time and a retry count set by its constructor.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using RenbeVik.Samples;



namespace RenbeVik.Samples
{
    public class CustomSpriteData
    {
        public Sprite sprite;
        public string url;
    }

    public class ExtraInfoDownload {
        public WWW www;
        public float timeDownload;

        public int retryTime;

        public ExtraInfoDownload(WWW _www, float _timeDownload, int _retryTime)
        {
            this.www = _www;
            this.timeDownload = _timeDownload;
            this.retryTime = _retryTime;
        }
    }
}
