/*
 * Output of SplitInDimension: covered share, gaps and covered pieces.
 */
using System.Collections.Generic;

public class DimensionInfo
{
	public float _FullPlacePercent;

	public List<Line> _EmptyPlaces = new List<Line>();

	public List<Line> _FullPlace = new List<Line>();
}
