/*
 * Shows remaining lives as the child icons of LifeHolder. Init collects and activates them once,
 * and RefreshLife shows the first value icons and fades out the rest. Every tween is tagged with
 * the GameObject's name so OnDestroy can kill them all together.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.devil
{
	public class LifeComponentScript : MonoBehaviour, IInspectable
	{
		private void Start()
		{
		}

		public void Init()
		{
			this.LivesList = new List<GameObject>(base.transform.childCount);
			for (int i = 0; i < this.LifeHolder.transform.childCount; i++)
			{
				GameObject child = this.LifeHolder.transform.GetChild(i).gameObject;
				child.SetActive(true);
				this.LivesList.Add(child);
			}
		}

		/// <summary>
		/// Refreshes with animation. If a callback is given, it is scheduled 3.3 seconds later,
		/// independent of the actual tween lengths.
		/// </summary>
		public void Set(int value, Action AnimationCompleted)
		{
			this.RefreshLife(value, false, true);
			if (AnimationCompleted != null)
			{
				CallBackManager.Instance.AddCallBack(3.3f, AnimationCompleted, 0);
			}
		}

		[ShowAsButton]
		public void RefreshLife(int value, bool FirstSet = false, bool animate = true)
		{
			// Icon i stays visible when value > i. For example, value 3 with five icons keeps
			// icons 0–2 and removes icons 3 and 4.
			for (int i = 0; i < this.LivesList.Count; i++)
			{
				GameObject go = this.LivesList[i];
				Image image = go.GetComponent<Image>();
				DynamicMaterialAnimator matAnim = go.GetComponent<DynamicMaterialAnimator>();
				DynamicMaterial matMap = go.GetComponent<DynamicMaterial>();
				bool isAlive = value > i;
				if (isAlive)
				{
					go.SetActive(true);
					bool hasAnimator = matAnim != null;
					if (hasAnimator)
					{
						matAnim.enabled = false;
					}
					bool hasMaterial = matMap != null;
					if (hasMaterial)
					{
						matMap.enabled = false;
					}
					// Killing the icon's running tweens stops a pending fade-out from deactivating
					// an icon that is alive again.
					image.DOKill(false);
					if (animate)
					{
						image.DOColor(Color.white, 1.5f).SetId(base.gameObject.name);
					}
					else
					{
						image.color = Color.white;
					}
				}
				else
				{
					// Only an icon that is currently fully white fades out, and only when
					// animating. Any other icon is made transparent and deactivated at once.
					bool fadeOut = ColorHelper.IsEqualTo(image.color, Color.white) && animate;
					if (fadeOut)
					{
						bool hasAnimator = matAnim != null;
						if (hasAnimator)
						{
							matAnim.enabled = true;
						}
						bool hasMaterial = matMap != null;
						if (hasMaterial)
						{
							matMap.enabled = true;
						}
						// The fade waits 4 seconds, or 1 second on a first set. The OnStart
						// callback runs when that delay ends, turning the material effects off and
						// deactivating the icon.
						image.DOColor(this.WhiteNotAlpha, 1.5f).SetId(base.gameObject.name).SetDelay((!FirstSet) ? 4 : 1).OnStart(delegate
						{
							bool animatorPresent = matAnim != null;
							if (animatorPresent)
							{
								matAnim.enabled = false;
							}
							bool materialPresent = matMap != null;
							if (materialPresent)
							{
								matMap.enabled = false;
							}
							go.SetActive(false);
						});
					}
					else
					{
						image.color = this.WhiteNotAlpha;
						bool hasAnimator = matAnim != null;
						if (hasAnimator)
						{
							matAnim.enabled = false;
						}
						bool hasMaterial = matMap != null;
						if (hasMaterial)
						{
							matMap.enabled = false;
						}
						go.SetActive(false);
					}
				}
			}
		}

		private void OnDestroy()
		{
			DOTween.Kill(base.gameObject.name, false);
		}

		private void Update()
		{
		}

		public GameObject LifeHolder;

		/// <summary>
		/// White with zero alpha, the color used for a lost life.
		/// </summary>
		public Color WhiteNotAlpha = new Color(1f, 1f, 1f, 0f);

		public List<GameObject> LivesList = new List<GameObject>();
	}
}
