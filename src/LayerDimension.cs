/*
 * Gives each layer index its own band of Z values, with a margin inside both ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayerDimension
{
	public enum LayerID
	{
        DECORATION,
		BUILDING
	};	

	public const float LAYER_ORDERING_STEP = 0.001f;
					   
	public LayerDimension.LayerID _LayerDimenstionId;
	public float _MinimumZ;
	public float _MaximumZ;
	
	public LayerDimension(LayerID layerDimenstionId, int index)
	{
	    _LayerDimenstionId = layerDimenstionId;
	    
	    float braidWidth = 1.5f;
	    float braidMargin = 0.25f;
	    float braidWidthWithMargins = braidWidth + 2 * braidMargin;
		
	    // Each band spans 2 units (1.5 plus two 0.25 margins); index 2 gives fromZ 4 and toZ 5, so
	    // Z runs from 4.25 to 4.75.
	    float fromZ = index * braidWidthWithMargins;
	    float toZ = (index + 1) * braidWidthWithMargins - 1f;
	    
	    _MinimumZ = fromZ + braidMargin;
	    _MaximumZ = toZ - braidMargin;
	}
}
