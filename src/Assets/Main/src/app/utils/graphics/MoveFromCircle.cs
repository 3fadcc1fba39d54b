/*
 * Animates a pooled object that bursts outward in a random direction and then speeds into a goal
 * position, then signals that it has arrived. Init scatters the start point and picks a random
 * outward push and a random starting speed, all scaled by the canvas scale. Every Update the push
 * shrinks by a fixed step while the pull toward the goal grows, so movement is per frame rather
 * than per second. The object also shrinks near the goal. When done, SIGNAL_COMPLETED fires, its
 * listeners are removed and PoolableItemGO._destroy is called.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using Assets.External_Assets.Utils.pool.gameObject;
using Assets.External_Assets.Utils;

namespace Assets.Main.src.app.utils.graphics
{
    public class MoveFromCircle : MonoBehaviour
    {
        public Signal SIGNAL_COMPLETED = new Signal();
        private Vector3 m_StartPosition;
        private Vector3 m_GoalPosition;
        private Vector3 m_VectorPower;
        private Vector3 m_Direction;

        private float m_SecondPower;
        private float m_CurrentSpeed;
        private float m_LastDistace;

        public void Init(Vector3 startPosition, Vector3 goalPosition, float initScale = 1f)
        {
            transform.localScale = Vector3.one * initScale;
            m_VectorPower = MathHelper.VectorFromAngle(Random.Range(0f, 360f));
            Vector3 startPos =  startPosition + m_VectorPower * Random.value * 50f * CanvasScalerCustom.Instance._CanvasScaleX;
            transform.position = startPos;
            m_StartPosition = startPos;
            m_GoalPosition = goalPosition;
            m_SecondPower = Random.Range(3f, 4.5f) * CanvasScalerCustom.Instance._CanvasScaleX;
            m_CurrentSpeed = Random.Range(0f, 0.3f) * CanvasScalerCustom.Instance._CanvasScaleX;
            m_LastDistace = Vector2.Distance(m_GoalPosition, m_StartPosition);
        }
        void Update()
        {
            m_CurrentSpeed += 0.19f * CanvasScalerCustom.Instance._CanvasScaleX;
            m_SecondPower -= 0.15f * CanvasScalerCustom.Instance._CanvasScaleX;
            // At canvas scale 1, a push of 4.5 reaches zero after 30 frames, and by then the speed
            // has grown by 30 * 0.19 = 5.7.
            if (m_SecondPower <= 0f)
            {
                m_SecondPower = 0f;
            }
            m_Direction = MathHelper.VectorDirectionFromPosition(transform.position, m_GoalPosition);
            transform.position += m_VectorPower * m_SecondPower + m_Direction * m_CurrentSpeed;
            float distance = Vector2.Distance(m_GoalPosition, transform.position);
            if(distance < 100)
            {
                // Inside 100 units the scale falls with distance, down to a floor of 0.7: 85 units
                // gives 0.85, and 40 units gives 0.7.
                float scale = distance / 100;
                if(scale <= 0.7f)
                {
                    scale = 0.7f;
                }
                transform.localScale = new Vector3(scale, scale, scale);
            }

            // Arrival is the first frame the distance grows again, which means the object overshot
            // the goal, once the push is gone.
            if (m_LastDistace < distance && m_SecondPower <= 0)
            {
                SIGNAL_COMPLETED.Dispatch();
                SIGNAL_COMPLETED.RemoveListenerAll();
                GetComponent<PoolableItemGO>()._destroy();
            }
            m_LastDistace = distance;
        }
    }
}
