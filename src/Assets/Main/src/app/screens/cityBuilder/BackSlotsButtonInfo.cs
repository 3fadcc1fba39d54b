/*
 * Hint bubble that Show pops in and Hide shrinks away, shown only in early player sessions and a
 * limited number of times per component lifetime. ShowHide toggles between the two using isShown,
 * and any left mouse press hides it through Update.
 */
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using DG.Tweening;


using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder
{
    public class BackSlotsButtonInfo : MonoBehaviour
    {
        private bool isShown = false;
        /// <summary>
        /// Counts shows since this component was created; the count is not persisted.
        /// </summary>
        private int currentSessionShowCount = 0;

        private void Awake()
        {
            this.gameObject.SetActive(false);
        }

        public void ShowHide()
        {
            if (isShown)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        public void Show()
        {
            // Sessions past the onboarding limit never show the hint.
            if (ProfileHelper.GetPlayerSession() > AllDefinitions.Onboarding.GO_BACK_TO_MENU_FROM_CITY_INFO_SESSIONS)
            {
                return;
            }

            // Checked with >, so the hint can appear one more time than the constant: a limit of 2
            // lets counts 0, 1 and 2 through, which is three shows.
            if (currentSessionShowCount > AllDefinitions.Onboarding.GO_BACK_TO_MENU_FROM_CITY_INFO_IMPRESSIONS_PER_SESSION)
            {
                return;
            }

            if (isShown)
            {
                return;
            }

            currentSessionShowCount++;
            isShown = true;
            this.gameObject.SetActive(true);
            this.transform.localScale = Vector3.zero;
            // Killing the running tween first stops a pending Hide from deactivating the object
            // after it has been shown again.
            this.transform.DOKill();
            this.transform.DOScale(1, 0.5f).SetId(this).SetEase(Ease.OutBack);
        }

        public void Hide()
        {
            if (!isShown)
            {
                return;
            }

            isShown = false;
            this.transform.localScale = Vector3.one;
            this.transform.DOKill();
            // The object is deactivated only when the shrink finishes, and a DOKill from Show
            // cancels that callback if Show runs first.
            this.transform.DOScale(0, 0.5f).SetId(this).SetEase(Ease.OutQuart).OnComplete(() =>
            {
                this.gameObject.SetActive(false);
            });
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Hide();
            }
        }

    }
}
