/*
 * Scrolls _Target along its local x axis by _Speed on every Update2 call, with no time scaling.
 * When it passes one bound of _DimesionX it jumps to the other bound, so it drifts endlessly left
 * or right.
 */
using UnityEngine;

namespace Assets.DORDELIX
{
    public class LeftRightMove : UpdateInEditor
    {
        public bool _ScaleOrientation = false;
        public Transform _Target;
	    public Vector2 _RandomDimesionY = new Vector2();
	    public Vector2 _DimesionX = new Vector2();
	    public float _DelayOnEnd = 5f;
	    public float _Speed = 1f;
	    public bool _IsLeft = true;

        void Refresh()
	    {
		    if(_ScaleOrientation){
		    }
	    }

        protected override void OnEnable() 
	    {
		    base.OnEnable();
		    Refresh();
	    }

        protected override void Update2()
        {
            if (!_IsLeft)
            {
                _Target.localPosition += new Vector3(_Speed, 0, 0);
                // Moving right, _DimesionX.x is the edge and _DimesionX.y is the restart point.
                // For example, with (10, -10) and speed 1 the target climbs from -10 past 10 and
                // then jumps back to -10.
                if (_Target.localPosition.x > _DimesionX.x)
                {
                    _Target.localPosition = new Vector3(_DimesionX.y, _Target.localPosition.y, _Target.localPosition.z);
                    Refresh();
                }
            }
            else
            {
                _Target.localPosition -= new Vector3(_Speed, 0, 0);
                if (_Target.localPosition.x < _DimesionX.y)
                {
                    _Target.localPosition = new Vector3(_DimesionX.x, _Target.localPosition.y, _Target.localPosition.z);
                    Refresh();
                }
            }
        }
    }
}
