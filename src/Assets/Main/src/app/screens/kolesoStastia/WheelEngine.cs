/*
 * Spins a prize wheel with DOTween so it lands on a randomly chosen id, then reports that id
 * through _SIGNAL_COMPLETED. Spin picks the id, finds its segment index in _Ids and computes how
 * far and how long to rotate. The spin ends either when the tween completes or, if
 * CheckMinimalSpeedWheel is set, when UpdateTween sees the wheel has stopped moving.
 * m_DisplatchCompleted limits SpinCompleted to one dispatch per spin. SetSettings can replace the
 * ids and timing before a spin.
 */
#region

using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;

#endregion

namespace Assets.Main.src.app.screens.kolesoStastia {
public class WheelEngine : MonoBehaviour, IInspectable {
    public GameObject BodyWheel;
    protected float m_RotationTimeCoef = 0.0025f;
    protected bool m_isSpining;
    public List<int> _Ids;
    public Signal<int> _SIGNAL_COMPLETED = new Signal<int>();
    protected int m_SelectedIdByIndex;
    protected int m_timesRotation = 6;
    protected Ease m_Ease = Ease.OutCubic;
    public bool ShiftCount = false;

    public bool CheckMinimalSpeedWheel = false;
    protected float m_last;
    protected bool m_DisplatchCompleted = false;

    private float nieco;
    protected float m_MinimalTimeDispatch = 0;

    #region Unity Methods

    protected virtual void Awake() {
        // The position in this list is the segment index on the wheel, so the order must match the
        // wheel's artwork.
        _Ids = new List<int> { 1, 5, 2, 8, 9, 3, 6, 7, 4, 10 };
        m_isSpining = false;
    }

    #endregion

    [ShowAsButton("", "Test")]
    public virtual void Spin() {
        m_isSpining = true;
        // Degrees per segment. With ten ids that is 36.
        var countOfSegment = 360.0f / _Ids.Count;
        // If the picked id is not in _Ids this is -1, and the range check in SpinCompleted then
        // skips the dispatch.
        m_SelectedIdByIndex = _Ids.IndexOf(GetRandomId());
        // This is a rotation in degrees, not a time. Index 3 with ten ids and six turns gives 3·36
        // + 10·6·36 = 2268.
        var spinTime = m_SelectedIdByIndex * countOfSegment + _Ids.Count * m_timesRotation * countOfSegment;

        // Kept within ±36/2.5 = ±14.4 degrees, less than half a segment (18), so the pointer stays
        // inside the chosen segment.
        var shift = Random.Range(-countOfSegment / 2.5f, countOfSegment / 2.5f);

        if (ShiftCount)
            spinTime += shift;
        
        // The duration scales with the distance. 2268 degrees × 0.0025 gives about 5.67 s.
        var durationTime = spinTime * m_RotationTimeCoef;

        // UpdateTween waits this many unscaled seconds before it starts checking whether the wheel
        // has stopped.
        m_MinimalTimeDispatch = 3f;
        m_DisplatchCompleted = false;
        var sequence = DOTween.Sequence();
        // The first step adds half a segment to the current local rotation over 0.7 s.
        sequence.Append(BodyWheel.transform.DORotate(
            new Vector3(0.0f, 0.0f, BodyWheel.transform.rotation.z + countOfSegment * 0.5f), 0.7f,
            RotateMode.LocalAxisAdd));
        // The second step turns to -spinTime on z with FastBeyond360, so it makes the full extra
        // turns. The completion and update callbacks are attached to the whole sequence.
        sequence.Append(BodyWheel.transform.DORotate(new Vector3(0.0f, 0.0f, -spinTime), durationTime, RotateMode.FastBeyond360).SetEase(m_Ease)).OnComplete(SpinCompleted).OnUpdate(UpdateTween);
    }

    protected void UpdateTween() {
        if (!CheckMinimalSpeedWheel)
            return;

        if (m_MinimalTimeDispatch < 0) {
            // The wheel counts as stopped when its z angle changed by at most 0.0025 degrees since
            // the last frame. The tween is then killed without completing, and SpinCompleted is
            // called directly.
            if (MathHelper.AnleDiff(m_last, BodyWheel.transform.localRotation.eulerAngles.z) <= 0.0025) {
                BodyWheel.transform.DOKill(false);
                SpinCompleted();
            }
            m_last = BodyWheel.transform.localRotation.eulerAngles.z;
        } else
            m_MinimalTimeDispatch -= Time.unscaledDeltaTime;
    }

    /// <summary>
    /// Resets the spinning flag. The new ids list is used as it is, so its order defines the
    /// segments.
    /// </summary>
    public void SetSettings(List<int> ids, int timesRotation = 6, float rotationTimeCoef = 0.0025f, Ease ease = Ease.OutCubic) {
        _Ids = ids;
        m_timesRotation = timesRotation;
        m_RotationTimeCoef = rotationTimeCoef;
        m_Ease = ease;
        m_isSpining = false;
    }

    protected virtual int GetRandomId() {
        // Ten equal 10% weights over the values 1–10. Subclasses can override this to change the
        // odds.
        var probabilityItem = Randomizer.RandomWithProbability(new[] {
            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 1 },
            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 2 },
            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 3 },
            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 4 },
            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 5 },

            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 6 },
            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 7 },
            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 8 },
            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 9 },
            new ProbabilityItem<int> { Probability = 10.0f / 100.0f, Value = 10 }}
        );

        return probabilityItem.Value;
    }

    /// <summary>
    /// Both the tween's OnComplete and the early stop in UpdateTween can reach this method, so the
    /// flag makes sure it runs only once per spin.
    /// </summary>
    protected virtual void SpinCompleted() {
        if (m_DisplatchCompleted == false) {
            m_DisplatchCompleted = true;

            // Stops any sound still playing on this object before the stop sound plays.
            SoundManager.StopSFXObject(gameObject);
            SoundManager.PlaySFX(gameObject, SoundModel.Instance.CommonSounds.LuckyWheelSpinStop, false);

            m_isSpining = false;

            if (m_SelectedIdByIndex >= 0 && m_SelectedIdByIndex < _Ids.Count)
                _SIGNAL_COMPLETED.Dispatch(_Ids[m_SelectedIdByIndex]);
        }
    }

    public bool IsSpining() {
        return m_isSpining;
    }
}
}
