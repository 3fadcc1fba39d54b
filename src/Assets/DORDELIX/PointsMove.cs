/*
 * Moves this object through a list of waypoint objects at _Speed units per second. It switches to
 * the next waypoint once it is within one unit of the current one. Refresh runs on enable or
 * through Reset, picks the first target and can snap the object onto the start waypoint. Update2
 * then moves toward m_TargetPoint, and m_Index holds the index of the waypoint to take next.
 */
using UnityEngine;

namespace Assets.DORDELIX
{
    public class PointsMove : UpdateInEditor
    {
        public bool _Loop;
        public bool _FistPositionSet;
        public float _Speed;
        public int _IndexStart;
        public GameObject[] _Positions;
        private GameObject m_TargetPoint;
        private int m_Index;
        private bool m_Finished;

        void Refresh()
        {
            if (_Positions != null && _Positions.Length > _IndexStart)
            {
                m_Index = _IndexStart;
                m_Finished = false;
                m_TargetPoint = _Positions[0];
                if (_FistPositionSet && _Positions.Length > _IndexStart + 1)
                {
                    m_Index = _IndexStart + 1;
                    m_TargetPoint = _Positions[m_Index];
                    transform.position = _Positions[_IndexStart].transform.position;
                }
            }
        }
        public void Reset()
        {
            Refresh();
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            Refresh();
        }

        protected override void Update2()
        {
            if (m_Finished && !_Loop)
            {
                return;
            }
            transform.position = Vector3.MoveTowards(transform.position, m_TargetPoint.transform.position, _Speed * GetDeltaTime());
            if (Vector3.Distance(m_TargetPoint.transform.position, transform.position) < 1)
            {
                // Past the last waypoint, for example when m_Index reaches 4 with four points, a
                // looping path restarts at index 0. Otherwise m_Finished makes Update2 return at
                // once from then on.
                if (m_Index >= _Positions.Length)
                {
                    if (_Loop)
                    {
                        m_Index = 0;
                    }
                    else
                    {
                        m_Finished = true;
                        return;
                    }
                }


                m_TargetPoint = _Positions[m_Index];
                m_Index++;

            }
            base.Update2();
        }
    }
}
