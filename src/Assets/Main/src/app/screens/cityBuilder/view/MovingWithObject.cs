/*
 * Keeps the _Moving object pinned to _Target every frame, with an offset and an optional cap on
 * its height. Optionally it also sets a uniform scale that cancels out the city builder scene's
 * scale. Update does nothing until both objects are set, either as fields or through SetTarget and
 * SetMoving. SetScrollContainer and Refresh run the same Update on demand.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Assets.Main.src.app.screens.startScreen;
namespace Assets.Main.src.app.screens.cityBuilder.view
{
    public class MovingWithObject : MonoBehaviour
    {

        public bool _GlobalScale = false;
        public float _TargetGlobalScaleOffset = 0;
        public GameObject _Target;
        public GameObject _Moving;
        public bool _TopBorder = true;
        public int _DefaultResolution = 540;
        public float _HeightBordersOffset = 25f;
        public float _TargetGlobalScale = 1f;
        public Vector3 _Offset = new Vector3();
        public float LossyScale;



        public void SetScrollContainer(ScrollRect scrollRect)
        {
            if (scrollRect != null)
            {
                // Every call adds another listener, and nothing here removes it.
                scrollRect.onValueChanged.AddListener(delegate (Vector2 change)
               {
                   Update();
               });
            }
        }


        public void SetTarget(GameObject obj)
        {
            _Target = obj;
        }
        public void Refresh()
        {
            Update();
        }

        public void SetMoving(GameObject obj)
        {
            _Moving = obj;
        }

        // Update is called once per frame
        void Update()
        {
            if (_Moving == null || _Target == null)
            {
                return;
            }
            UpdatePosition();
            // Scale
            if (!_GlobalScale)
            {
                return;
            }
            if (CityBuilderScreenView.Instance != null)
            {
                LossyScale = CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.GetScale();
            }
            else
            {
                LossyScale = 1;
            }
            float scaleVal = _TargetGlobalScale;
            if (_Moving.transform.parent != null)
            {
                // Dividing by the scene scale keeps the size on screen steady: target 1 at scene
                // scale 2 gives 0.5, and then _TargetGlobalScaleOffset * 2 is added. Without a
                // parent the raw target scale is used.
                scaleVal = _TargetGlobalScale / LossyScale;
                scaleVal += _TargetGlobalScaleOffset * LossyScale;

            }
             
            _Moving.transform.localScale = new Vector3(scaleVal, scaleVal, scaleVal);
        }

        private void UpdatePosition()
        {
            UpdateNormalTransfrorm();

            RectTransform p = (RectTransform)_Moving.transform;
            if(p == null)
            {
                return;
            }
            // Clears the anchored z after the world position is set, so the follower stays on the
            // canvas plane.
            Vector3 localPos = p.anchoredPosition3D;
            localPos.z = 0;
            p.anchoredPosition3D = localPos;
        }

        private void UpdateNormalTransfrorm()
        {
            Vector3 pos = _Target.transform.position;
            pos.z = 0;

            if (_Moving.transform.parent != null)
            {
                // The offset is multiplied by the parent's world scale, so it is given in the
                // parent's local units.
                pos.x += _Offset.x * (_Moving.transform.parent.lossyScale.x);
                pos.y += _Offset.y * (_Moving.transform.parent.lossyScale.y);

            }
            else
            {
                pos.x += _Offset.x;
                pos.y += _Offset.y;
            }

                float scale = _DefaultResolution / (float)Screen.height;

            if (_TopBorder)
            {
                // Half the screen height times the scale is always _DefaultResolution / 2. With
                // 540 and the default 25 offset, the y cap is 270 - 25 = 245 whatever the screen
                // height.
                float yDimesion = (Screen.height * 0.5f) * scale - _HeightBordersOffset;
                if (pos.y > yDimesion)
                {
                    pos.y = yDimesion;
                }
            }
            _Moving.transform.position = pos;
        }
    }
}
