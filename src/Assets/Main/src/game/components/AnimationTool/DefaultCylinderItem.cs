/*
 * Plays the animations and sounds of one reel item, using settings picked from the AnimObjects and
 * AllSoundData lists. Both lookups filter by kind, symbol type and a threshold at or below the
 * given value, take the highest threshold, and fall back to symbol type -1. Animate activates the
 * listed objects and hands ScriptableData configs to the child IAnimToolCylinder components.
 * StopAnimation undoes this by disabling those components, deactivating the direct children and
 * showing Image again. Awake must run first because it caches the renderer and child components
 * that the other methods use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.components.AnimationTool
{
    public class DefaultCylinderItem : MonoBehaviour
    {
        [HideInInspector]
        public string LevelPrefabId;
        [HideInInspector]
        public Type SymbolsDef;
        [Header("Change Color of item by line")]
        public List<SpriteRenderer> ChangeColorByLineSpriteRenderers;
        public List<Image> ChangeColorByLineImages;

        [HideInInspector]
        public List<CylinderItemAnimData> AnimObjects = new List<CylinderItemAnimData>();

        [HideInInspector]
        public List<CylinderItemSoundData> AllSoundData = new List<CylinderItemSoundData>();

        [Header("Default Settings")]
        public SpriteRenderer ImageRenderer;
        public GameObject Image;
        private SpriteRenderer _imageRenderer;
        private IAnimToolCylinder[] _configurable;

        public virtual void Awake()
        {
            // Animate and StopAnimation toggle this cached renderer of Image.
            _imageRenderer = Image.GetComponent<SpriteRenderer>();
            _configurable = GetComponentsInChildren<IAnimToolCylinder>();
        }

        public void PlayAudio(int itemsCount, int symbolType, CylinderItemSoundData.SoundType soundType, Action<AudioData> onPlayed = null)
        {
            // Pre-animation sounds ignore symbol and count. They are forced to -1 and 0, so only
            // PreAnim entries with SymbolType -1 and ItemsCount 0 or less can match.
            if (soundType == CylinderItemSoundData.SoundType.PreAnim)
            {
                 symbolType = -1;
                 itemsCount = 0;
            }
            
            var soundSettings = GetSoundSettingsFinal(itemsCount, symbolType, soundType);
            if (soundSettings == null) return;

            foreach (var sound in soundSettings.Sounds)
            {
                // Every sound in the chosen entry is played, and the same onPlayed callback goes
                // to each one.
                SoundModelNew.Instance.Play(sound.Id, onPlayed);
            }
        }

        public bool IsPlayingAudio()
        {
            // Checks every sound of every entry, not only those played last. True if any of them
            // is still playing.
            foreach (var soundSettings in AllSoundData)
            {
                foreach (var sound in soundSettings.Sounds)
                {
                    if(SoundModelNew.Instance.IsPlaying(sound.Id))
                        return true;
                }
            }
            return false;
        }

        public CylinderItemSoundData GetSoundSettingsFinal(int itemsCount, int symbolType, CylinderItemSoundData.SoundType soundType)
        {
            // If no entry exists for the exact symbol, the symbol -1 entries are searched with the
            // same count and type. Null means neither search matched.
            var finalSettings = GetSoundSettings(itemsCount, symbolType, soundType) ?? GetSoundSettings(itemsCount, -1, soundType);
            return finalSettings;
        }

        private CylinderItemSoundData GetSoundSettings(int itemsCount, int symbolType, CylinderItemSoundData.SoundType soundType)
        {
            // Sorting ascending and then reversing gives the highest ItemsCount first. With
            // entries at 3 and 5, a count of 4 picks 3, a count of 6 picks 5, and a count of 2
            // picks nothing. For equal thresholds, Reverse puts the later-listed entry first.
            var settings = AllSoundData.Where(a => a.SymbolType == symbolType && a.ItemsCount <= itemsCount && a.Type == soundType).OrderBy(x => x.ItemsCount).Reverse().ToList();
            return settings.Count == 0 ? null : settings[0];
        }

        public virtual void PreAnimate(float winMultiplier, int symbolType)
        {
            CylinderItemAnimData anim = GetAnimSettingsFinal(winMultiplier, symbolType, CylinderItemAnimData.AnimType.PreAnim);
            Animate(anim);
        }

        public virtual void PostAnimate(float winMultiplier, int symbolType)
        {
            var anim = GetAnimSettingsFinal(winMultiplier, symbolType, CylinderItemAnimData.AnimType.Normal);
            Animate(anim);
        }

        public enum AllowedAnimType
        {
            All,
            ObjectsOnly,
            AnimationSoOnly,
        }

        public void Animate(CylinderItemAnimData cylinderAnimData, AllowedAnimType allowedAnimType = AllowedAnimType.All)
        {
            // A null setting, meaning no entry matched, leaves the item unchanged.
            if (cylinderAnimData == null) return;
            // With DefaultImageEnabled false, the base sprite is hidden and the ScriptableData
            // animations are skipped, but the listed objects are still activated.
            _imageRenderer.enabled = cylinderAnimData.DefaultImageEnabled;

            if (allowedAnimType == AllowedAnimType.ObjectsOnly || allowedAnimType == AllowedAnimType.All)
                AnimateObjects(cylinderAnimData);

            if (!cylinderAnimData.DefaultImageEnabled) return;

            if (allowedAnimType == AllowedAnimType.AnimationSoOnly || allowedAnimType == AllowedAnimType.All)
                AnimateSo(cylinderAnimData);
        }

        private void AnimateObjects(CylinderItemAnimData cylinderAnimData)
        {
            if (cylinderAnimData == null) return;
            foreach (var animation in cylinderAnimData.Animations)
            {
                if (animation.ActivateObject != null)
                    animation.ActivateObject.SetActive(true);
            }
        }

        private void AnimateSo(CylinderItemAnimData cylinderAnimData)
        {
            if (cylinderAnimData == null) return;
            List<IAnimToolCylinder> toAnimate = new List<IAnimToolCylinder>();

            foreach (var anims in cylinderAnimData.AnimateDefaultSo)
            {
                // Each config is offered to every child animator, and those whose SetConfig
                // returns true are enabled only after all configs are processed. A component
                // accepted by several configs is added, and enabled, once per config.
                if (anims.PlayAnim == null) continue;
                
                foreach (var animation in _configurable)
                {
                    var isValid =  animation.SetConfig(anims.PlayAnim);
                    if(isValid)
                        toAnimate.Add(animation);
                }
            }

            foreach (var animation in toAnimate)
            {
                animation.Enable(true);
            }
        }

        public void SetIsDisabled(bool isDisabled, float totalMultiplier = -1)
        {
            // Disabling plays only the ScriptableData part of the NonWin setting; the objects are
            // left alone. With the default multiplier of -1, only entries with WinMultiplier of -1
            // or less can match.
            if (isDisabled)
            {
                AnimateNonWin(totalMultiplier);
            }
            else
            {
                StopAnimationNonWin();
            }
        }

        private void AnimateNonWin(float totalMultiplier)
        {
            // The symbol is already -1 here, so the fallback lookup repeats the same query.
            AnimateSo(GetAnimSettingsFinal(totalMultiplier, -1, CylinderItemAnimData.AnimType.NonWin));
        }

        private void StopAnimationNonWin()
        {
            StopAnimationSo();
        }

        public virtual void StopAnimation()
        {
            _imageRenderer.enabled = true;
            StopAnimationSo();
            // Every direct child is deactivated, including objects no setting activated, and then
            // Image is shown again.
            StopAnimationObjects();
        }

        private void StopAnimationSo()
        {
            foreach (var animation in _configurable)
            {
                animation.Enable(false);
            }
        }

        private void StopAnimationObjects()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }

            Image.SetActive(true);
        }

        public float GetAnimationDuration(WinLineVo winline)
        {
            // The result is positions × Delay + Duration. For example, 3 positions with Delay 0.2
            // and Duration 0.3 give 0.9. With no positions, or no matching Normal setting, the
            // result is 0.
            var f = winline._winningPositions.Count;
            if (f == 0) return 0;

            var anim = this.GetAnimSettingsFinal(winline._betWinMultiplier, winline._symbolType, CylinderItemAnimData.AnimType.Normal);
            if (anim == null) return 0f;

            return f * anim.Delay + anim.Duration;
        }

        public CylinderItemAnimData GetAnimSettingsFinal(float winMultiplier, int symbolType, CylinderItemAnimData.AnimType animType)
        {
            var finalSettings = GetAnimSettings(winMultiplier, symbolType, animType) ?? GetAnimSettings(winMultiplier, -1, animType);
            return finalSettings;
        }

        private CylinderItemAnimData GetAnimSettings(float winMultiplier, int symbolType, CylinderItemAnimData.AnimType animType)
        {
            // Same selection as for sounds, using WinMultiplier. With entries at 0 and 10, a
            // multiplier of 5 picks 0 and a multiplier of 12 picks 10.
            var settings = AnimObjects.Where(a => a.SymbolType == symbolType && a.WinMultiplier <= winMultiplier && a.AnimationType == animType).OrderBy(x => x.WinMultiplier).Reverse()
                .ToList();
            return settings.Count == 0 ? null : settings[0];
        }

        /// <summary>
        /// Applies a line color to every listed sprite renderer and UI image.
        /// </summary>
        protected void ChangeColor(Color lineColor)
        {
            foreach (var colorSprite in ChangeColorByLineSpriteRenderers)
            {
                colorSprite.color = lineColor;
            }

            foreach (var colorSprite in ChangeColorByLineImages)
            {
                colorSprite.color = lineColor;
            }
        }
    }
}
