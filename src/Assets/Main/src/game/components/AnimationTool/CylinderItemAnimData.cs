/*
 * Serializable settings that DefaultCylinderItem searches when it picks an animation or sound set
 * for a reel item. Each entry is keyed by its kind, a symbol type, and a threshold (a win
 * multiplier for animations or an item count for sounds). ScriptableData is the abstract
 * ScriptableObject base for the animation configs that entries hand to child animators.
 */
using System;
using System.Collections.Generic;

[Serializable]
public abstract class ScriptableData : UnityEngine.ScriptableObject
{
}

namespace Assets.Main.src.game.components.AnimationTool
{
    [Serializable]
    public class CylinderItemAnimData
    {
        public AnimType AnimationType;
        /// <summary>
        /// Minimum win multiplier for this entry. The entry with the highest threshold that doesn't
        /// exceed the win is chosen.
        /// </summary>
        public float WinMultiplier;
        public bool DefaultImageEnabled = true;
        /// <summary>
        /// A value of -1 marks a fallback entry, used when no entry matches the given symbol type.
        /// </summary>
        public int SymbolType = -1;
        public float Duration = 0.3f;
        /// <summary>
        /// Per-winning-position delay. GetAnimationDuration multiplies it by the position count and
        /// then adds Duration.
        /// </summary>
        public float Delay = 0.2f;
        public int Repeats = 1;
        public List<ActivateObjectData> Animations = new List<ActivateObjectData>();
        public List<AnimateObjectData> AnimateDefaultSo = new List<AnimateObjectData>();

        public enum AnimType
        {
            Normal,
            PreAnim,
            NonWin,
        }
    }

    [Serializable]
    public class ActivateObjectData
    {
        public UnityEngine.GameObject ActivateObject;
    }

    [Serializable]
    public class AnimateObjectData
    {
        public ScriptableData PlayAnim;
    }
    
    
    [Serializable]
    public class CylinderItemSoundData
    {
        public SoundType Type;
        public int ItemsCount;
        public int SymbolType = -1;
        public List<SoundData> Sounds = new List<SoundData>();

        public enum SoundType
        {
            Normal,
            PreAnim,
        }
    }
    
    [Serializable]
    public class SoundData
    {
        public string Id;
    }
}
