/*
 * Shows a remote image as a sprite on this object's SpriteRenderer and/or UI Image.
 * SetTextureAsych shows the default sprite, then either reuses a sprite from a cache shared by
 * every instance or starts a download coroutine. When the download finishes, the result is cached
 * and applied. If it failed while the internet checker reported a connection, Update counts down a
 * retry delay and restarts the download. Enabling the component loads the current URL, and
 * disabling it stops any download in flight.
 */
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.External_Assets.Utils
{
    public class LoadExternalTexture : MonoBehaviour
    {
		private bool m_Loaded = false;
		/// <summary>
		/// Static, so every instance shares it, keyed by the URL string; an entry is added only
		/// after a successful download.
		/// </summary>
		public static Dictionary<string, Sprite> _CachedSprites = new Dictionary<string, Sprite>();
		private const float TIME_TO_CHECK_ITERNET = 7f;

		public Sprite SpriteDefault;
		public string URL = "http://images.earthcam.com/ec_metros/ourcams/fridays.jpg";
		public float pixelToUnits = 1f;

		private float m_RefreshConection = -1f;
		private float m_CheckInternetConection = TIME_TO_CHECK_ITERNET;

		void OnEnable()
		{
			SetTextureAsych(URL);
		}
		void OnDisable()
		{
			StopAllCoroutines();
		}

		public void SetSprite(Sprite sprite)
		{
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			Image image = GetComponent<Image>();
			if (spriteRenderer != null)
			{
				spriteRenderer.sprite = sprite;
			}
			if (image != null)
			{
				image.sprite = sprite;
				image.SetNativeSize();
                // The UI rect is set explicitly to the sprite's pixel size after SetNativeSize.
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
		}
		IEnumerator LoadTextureAsynch()
		{
			string requestUrl = URL;
			UnityWebRequest www = UnityWebRequestTexture.GetTexture(requestUrl);
			yield return www.SendWebRequest();
			// URL may have changed through SetTextureAsych while the request was pending; the
			// stale result is discarded so it cannot replace the newer image or be cached under
			// the new key.
			if (requestUrl != URL)
			{
				www.Dispose();
				yield break;
			}

			Texture2D texture = DownloadHandlerTexture.GetContent(www);
			if (String.IsNullOrEmpty(www.error) && texture != null)
			{
				Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), pixelToUnits);
				_CachedSprites[URL] = sprite;
				m_Loaded = true;
				SetSprite(sprite);
			}
			else if(!String.IsNullOrEmpty(www.error) && InternetChecker.Instance.IsInternetAvailable)
			{
				// Arms a five-second retry that Update counts down only while the connection is
				// reported available and nothing has loaded since.
				m_RefreshConection = 5;
			}
		}

		public void SetTextureAsych(string url)
		{
            m_Loaded = false;
            if (SpriteDefault != null)
			{
				SetSprite(SpriteDefault);
			}
			URL = url;
			if (String.IsNullOrEmpty(URL))
			{
				m_Loaded = true;
				return;
			}
			Sprite sprite = null;
			if (_CachedSprites.ContainsKey(url))
			{
				sprite = _CachedSprites[url];
				m_Loaded = true;
				SetSprite(sprite);
			}
			else
			{
				// When inactive no coroutine can start; OnEnable later calls this again with the
				// stored URL, so the load happens then.
				if (isActiveAndEnabled)
				{
					StartCoroutine(LoadTextureAsynch());
				}
			}
		}

		void Update()
		{
			// The countdown only runs while positive, so once it reaches zero and restarts the
			// download, another failure must re-arm it.
			if (m_RefreshConection>0 && !m_Loaded)
			{
				if (InternetChecker.Instance.IsInternetAvailable)
				{
					m_RefreshConection -= Time.deltaTime;
					if(m_RefreshConection <= 0)
					{
						StartCoroutine(LoadTextureAsynch());
					}
				}
				else
				{
					m_CheckInternetConection -= Time.deltaTime;
					if(m_CheckInternetConection <= 0)
					{
						m_CheckInternetConection = TIME_TO_CHECK_ITERNET;
					}
				}
			}
		}
	}
}
