using System;
using System.Collections;
using UnityEngine;

namespace RenbeVik.Samples
{
    /// <summary>
    /// Downloads pictures from URLs and hands them back as sprites.
    /// </summary>
    public class ResourceLoaderManager : SingletonMono<ResourceLoaderManager>
    {
        /// <summary>
        /// Calls back with the URL and the sprite, or with a null sprite when the download failed.
        /// </summary>
        public void DownloadSpriteCustom(string url, Action<CustomSpriteData> callback)
        {
            StartCoroutine(Download(url, callback));
        }

        private IEnumerator Download(string url, Action<CustomSpriteData> callback)
        {
            WWW www = new WWW(url);
            yield return www;

            CustomSpriteData data = new CustomSpriteData { url = url };
            Texture2D texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
            if (texture != null)
            {
                data.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }

            callback(data);
        }
    }
}
