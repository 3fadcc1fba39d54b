/*
 * Editor-callable tool that lays out _Total prefab instances evenly around a circle of _Radius
 * under this transform. Each run destroys the previous instances, then computes each slot's
 * position and z rotation and writes a number into its JackpotItemOnWheel label. _OrientationLeft
 * decides the direction of the numbering, and _ShiftAngle turns the whole ring.
 */
using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;

namespace Assets.Main.src.app.utils{
    [ExecuteInEditMode]
	public class CircleGenerator : MonoBehaviour, IInspectable
    {
        public bool _OrientationLeft;
        public int _ShiftAngle = 90;
        public List<GameObject> _Transforms;
        public GameObject[] _RefPrefab;
        public int _Total = 30;
        public float _Radius = 50;

        void Awake(){

        }

        [ShowAsButton("Vygeneruje texty do kruhu", "Run")]
        public void GenerateSelect()
        {
            // Removes the instances from the previous run, so repeated runs replace the ring
            // instead of stacking copies.
            if (_Transforms != null && _Transforms.Count > 0)
            {
                for (int i = 0; i < _Transforms.Count; i++)
                {
                    GameObject trans = _Transforms[i];
                    trans.DestroySave();
                }
            }
            _Transforms = new List<GameObject>();

            Log.Debug("====");
            // Float division, so _Total should be positive. With 30 it gives 12
            // degrees per slot.
            float angle = 360f / _Total;
            for (int j = 0; j < _Total; j++)
            {
                float angle01;
                if (_OrientationLeft)
                {
                    // Gives the fraction of a full turn for slot j. For example, with _Total 30
                    // and j 5, this is 5/30, while the other branch gives 25/30, so the two
                    // orientations run in opposite directions.
                    angle01 = j / ((float)_Total);
                }
                else
                {
                    angle01 = ((float)_Total - j) / _Total;
                }

                float angleCoof = (_ShiftAngle * 0.017444445f);
                angleCoof *= -1;
                float x = Mathf.Cos(angle01 * 3.14f * 2 + angleCoof);
                x *= _Radius;
                // Both coordinates are negated, so each point lands opposite to the plain cos/sin
                // position.
                x *= -1;
                float y = Mathf.Sin(angle01 * 3.14f * 2 + angleCoof);
                y *= _Radius;
                y *= -1;

                // Prefabs are cycled by index. With three prefabs, slot 4 uses _RefPrefab[1].
                GameObject prefab = _RefPrefab[j % _RefPrefab.Length];

                GameObject go = GameObject.Instantiate(prefab);
                go.transform.localPosition = new Vector3(x, y, 0);
                if (_OrientationLeft)
                {
                    // For example, with _Total 30, j 5 and _ShiftAngle 90, the rotation is 5*12-90
                    // = -30 degrees.
                    go.transform.Rotate(0f, 0f, j * angle + _ShiftAngle * -1);
                }
                else
                {
                    go.transform.Rotate(0f, 0f, ((float)_Total - j) * angle + _ShiftAngle * -1);
                }

                Log.Debug(j, angle01, x, y, j * angle, go.transform.localRotation);

                // Passing false keeps the local position and rotation set above relative to this
                // transform.
                go.transform.SetParent(transform, false);
                go.name = prefab.name + "_" + j;
                if (_OrientationLeft)
                {
                    // The left orientation labels slots 0 to _Total-1, and the other labels them
                    // _Total down to 1.
                    go.GetComponentInChildren<screens.kolesoStastia.JackpotItemOnWheel>()._InfoText.text = j.ToString();
                }
                else
                {
                    go.GetComponentInChildren<screens.kolesoStastia.JackpotItemOnWheel>()._InfoText.text = (_Total - j).ToString();
                }

                _Transforms.Add(go);
            }
        }
    }

}
