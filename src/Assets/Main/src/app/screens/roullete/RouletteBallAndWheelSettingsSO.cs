/*
 * ScriptableObject asset holding the tuning for the roulette ball and wheel animation. It stores
 * the ball's start and end height and AnimationCurves for forward, vertical and rotational motion,
 * each with a speed factor. It also holds the wheel spin duration and its curve.
 */
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete
{
    [CreateAssetMenu(menuName = "Roullette/Ball Settings")]
    public class RouletteBallAndWheelSettingsSO : ScriptableObject
    {
        [Space]

        [Header("Modifications are PERNAMENT !!!")]
        [Header("Even in Play Mode !!!")]
        [Header("Ball Settings")]
        public float startYPosition;
        public float endYPosition;
        
        [Space]
        [Header("Definition of forward movement over time")]
        public AnimationCurve movement = AnimationCurve.Linear(0, 0, 1, 1);
        [Header("Definition of up and down movement over time")]
        public AnimationCurve movementY = AnimationCurve.Linear(0, 0, 1, 1);
        [Header("Higher is slower")]
        [Range(0, 3)]public float speedCoef;

        [Space]
        [Header("Definition of rotation over time")]
        public AnimationCurve rotation = AnimationCurve.Linear(0, 0, 1, 1);
        [Header("Higher quicker")]
        [Range(0, 50)] public float rotationSpeedCoef;

        [Space]
        [Header("Wheel settings")]
        public float wheelDuration = 1;
        public AnimationCurve wheelMovement = AnimationCurve.Linear(0, 0, 1, 1);
    }
}
