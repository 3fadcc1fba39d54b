/*
 * Shows the tiger jackpot amount and an eye count out of 20, both read from the shared user
 * profile. Start fills both displays and hides the big animation. AddTigerEye raises the counter
 * and schedules a sequence: the tiger sound and big animation at 0, then refreshed text and reset
 * material animations at 1.8. SetupOnIcon, when called while the main menu is current, listens for
 * screen changes so that on each return to the main menu the icon is shown with a quick refresh if
 * the counter is above zero, or hidden otherwise.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.model.user;
using Assets.External_Assets.Utils;
using UnityEngine;
using DG.Tweening;
using Assets.Main.src.app.utils;

namespace Assets.Main.src.game.engines.tigers
{
    public class TigerEyeScript : MonoBehaviour
    {
        public TextHelper JackpotText;
        public TextHelper EyeCountText;
        public TigerBigAnimation _TigerBigAnimation;
        public DynamicMaterialAnimator _Animator;

        private void Awake()
        {
        }

        // Use this for initialization
        private void Start()
        {
            // The jackpot hides a zero value, while the eye count sets this false so that "0/20"
            // still appears.
            JackpotText._clearZero = true;
            JackpotText.SetPrefix("$");
            // Setting 0 first makes the animated call below start from zero rather than from
            // whatever the text held.
            JackpotText.SetNumber(0);
            JackpotText.SetNumberWithAnimation(UserModel.Instance.UserProfileVo.TigersJackpot, 10f);

            EyeCountText._clearZero = false;
            EyeCountText.SetSuffix("/20");
            EyeCountText.SetNumber(UserModel.Instance.UserProfileVo.TigersJackpotCounter);
            // The big animation is optional here; when present it starts hidden.
            if (_TigerBigAnimation!=null)
            {
                _TigerBigAnimation.Clear();
            }
        }

        public void SetupOnIcon()
        {
            // The listener is only registered if the main menu is current at call time; on any
            // other screen nothing subscribes.
            if ( !ScreenHolder.Instance._currentScreenItem.IsScreen<MainMenuScreenView>())
            {
                return;
            }
            ScreenHolder.Instance.SIGNAL_SCREEN_CHANGED.AddListener((ScreenItem screenItem) =>
            {
                if (!screenItem.IsScreen<MainMenuScreenView>())
                {
                    return;
                }

                if (UserModel.Instance.UserProfileVo.TigersJackpotCounter > 0)
                {
                    if (!gameObject.activeSelf)
                    {
                        gameObject.SetActive(true);
                    }
                    RefreshClear();
                }
                else
                {
                    if (gameObject.activeSelf)
                    {
                        gameObject.SetActive(false);
                    }
                }
            });
        }

        public void AddTigerEye()
        {
            // The counter changes at once, but the eye count text keeps its old value until the
            // callback at 1.8 updates it after the animation.
            UserModel.Instance.UserProfileVo.TigersJackpotCounter++;
            
            Sequence tSequence = DOTween.Sequence();
            // Tagging the sequence with this id lets DOTween calls made by id, such as killing all
            // tweens with it, also reach this sequence.
            tSequence.SetId<Sequence>("LevelEngineTweensId");

            tSequence.InsertCallback(0, ShowTigerAnimation);
            tSequence.InsertCallback(1.8f, ShowTigerAnimationRefreshText);
        }

        private void ShowTigerAnimation()
        {
            SoundManager.PlaySFX(SoundModel.Instance.SlotTiger.TigersTigerSound);
            _TigerBigAnimation.Animate();
        }

        private void ShowTigerAnimationRefreshText()
        {
            JackpotText.SetNumberWithAnimation(UserModel.Instance.UserProfileVo.TigersJackpot, 10f);
            EyeCountText.SetNumber(UserModel.Instance.UserProfileVo.TigersJackpotCounter);
            _Animator.ResetBrightnessAnimation();
            _Animator.ResetShinyAnimation();
        }
        public void RefreshJackpot()
        {
            // Only the jackpot is refreshed here; the eye count text is left as it is.
            JackpotText.SetNumberWithAnimation(UserModel.Instance.UserProfileVo.TigersJackpot, 6f);
        }
        public void RefreshClear()
        {
            JackpotText.SetNumberWithAnimation(UserModel.Instance.UserProfileVo.TigersJackpot, 0.1f);
            EyeCountText.SetNumberWithAnimation(UserModel.Instance.UserProfileVo.TigersJackpotCounter, 0.1f);
        }

        // Update is called once per frame
        private void Update()
        {

        }
    }
}
