/*
 * Lays out buildings along one horizontal axis. While a selected building is dragged, Update
 * clamps it to the bounds given to StartSmartMove and pushes its left and right neighbours away
 * from their default positions. Neighbouring spans may overlap only as far as AcceptCollisionRange
 * allows. BestPositionToBuild picks an X for a new building of a given width: it uses
 * SplitInDimension to find gaps and the collision pass to see how far a crowded gap can be
 * widened. Update does nothing until StartSmartMove sets a selection, and StopSmartMove ends the
 * session.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;
using System.Linq;

public class BuildingPositionEngine : MonoBehaviour, IInspectable
{
	public struct PositionsOfEmptyPlaces
	{
		public List<Vector3> _Positions;
	}

	/// <summary>
	/// Bounds for the selected building's center X, set by StartSmartMove.
	/// </summary>
	private float m_LeftDimensionX;

	private float m_RightBDimensionX;

	private BuildingObject m_Selected;

	/// <summary>
	/// StartSmartMove stores the caller's list itself, not a copy, so StopSmartMove's Clear empties
	/// that caller's list.
	/// </summary>
	private List<BuildingObject> m_Buildings = new List<BuildingObject>();

	/// <summary>
	/// Fraction of a building's width that may overlap a neighbour; a pair uses the smaller of its
	/// two allowances.
	/// </summary>
	[Range(0.01f, 1f)]
	public float AcceptCollisionRange = 0.4f;

	/// <summary>
	/// Every building except the selected one goes back to its default position and gets
	/// SetOnlyLogicPosition(false).
	/// </summary>
	public void SetBuildingsPositionToDefault()
	{
		for (int i = 0; i < m_Buildings.Count; i++)
		{
			if (!(m_Selected == m_Buildings[i]))
			{
				m_Buildings[i].SetPositionToDefault(endlessChanges: true);
				m_Buildings[i].SetOnlyLogicPosition(enable: false);
			}
		}
	}

	public void StopSmartMove()
	{
		for (int i = 0; i < m_Buildings.Count; i++)
		{
			m_Buildings[i].SetOnlyLogicPosition(enable: false);
		}
		m_Buildings.Clear();
		m_Selected = null;
	}

	/// <summary>
	/// selected must be non-null and is expected to be in buildings. Each building records its
	/// default position and is switched to logic-only positioning, then the selected one alone is
	/// switched back.
	/// </summary>
	public void StartSmartMove(float leftX, float rightX, BuildingObject selected, List<BuildingObject> buildings)
	{
		m_LeftDimensionX = leftX;
		m_RightBDimensionX = rightX;
		// Releases any earlier session's buildings before the new list replaces them; the bounds
		// just stored are not touched.
		StopSmartMove();
		m_Selected = selected;
		m_Buildings = buildings;
		for (int i = 0; i < m_Buildings.Count; i++)
		{
			m_Buildings[i].MakeDefaultPosition();
			m_Buildings[i].SetOnlyLogicPosition(enable: true);
		}
		m_Selected.SetOnlyLogicPosition(enable: false);
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (!(m_Selected != null))
		{
			return;
		}
		// Clamp before measuring space; e.g. with bounds [-10, 10], X = 12 becomes 10.
		if (m_Selected.PositionX() < m_LeftDimensionX)
		{
			m_Selected.SetPositionX(m_LeftDimensionX, endlessChanges: false);
		}
		if (m_Selected.PositionX() > m_RightBDimensionX)
		{
			m_Selected.SetPositionX(m_RightBDimensionX, endlessChanges: false);
		}
		// list gets the others whose default X is strictly left of the selected center, nearest
		// first; list2 gets those at or right of it, nearest first, so an equal default X counts
		// as right.
		List<BuildingObject> list = m_Buildings.ToList();
		List<BuildingObject> list2 = m_Buildings.ToList();
		list.Remove(m_Selected);
		list2.Remove(m_Selected);
		list.RemoveAll((BuildingObject x) => m_Selected.PositionX() <= x.PositionXDefault());
		list = (from x in list
			orderby x.PositionXDefault()
			descending
			select x).ToList();
		list2.RemoveAll((BuildingObject x) => m_Selected.PositionX() > x.PositionXDefault());
		list2 = (from x in list2
			orderby x.PositionXDefault()
			select x).ToList();
		// Room left on each side once the selected building and that side's neighbours are packed
		// at their tightest allowed spacing; a negative value means that side runs past its bound.
		float num = GetEmptySpace(m_LeftDimensionX, m_Selected, list);
		float num2 = GetEmptySpace(m_RightBDimensionX, m_Selected, list2);
		// Push needed by the nearest neighbour on each side, measured from its default X: never
		// positive on the left, never negative on the right, and 0 for an empty side.
		float num3 = ((list.Count == 0) ? 0f : GetShiftXWithDefaultPosition(m_Selected, list[0], true));
		float num4 = ((list2.Count == 0) ? 0f : GetShiftXWithDefaultPosition(m_Selected, list2[0], true));
		float num5 = num + num2;
		// If both sides together lack room, nothing moves this frame and the neighbours keep their
		// last positions.
		if (!(num5 < 0f))
		{
			float num6 = num3;
			float num7 = num4;
			// Exactly one side overflows here, and both pushes shift away from it by the overflow;
			// e.g. num = 3 and num2 = -2 add -2 to both, moving the left group further left and
			// easing the right push.
			if (!(num >= 0f && num2 >= 0f))
			{
				if (num > num2)
				{
					num6 += num2;
					num7 += num2;
				}
				else
				{
					num6 -= num;
					num7 -= num;
				}
			}
			DoMoveX(num6, list);
			DoMoveX(num7, list2);
		}
	}

	/// <summary>
	/// Distance from the selected center to the bound, minus what must fit in between: with no
	/// neighbours, half the selected width; otherwise the spacing of each adjacent pair plus half
	/// the outermost neighbour's width.
	/// </summary>
	private float GetEmptySpace(float leftX, BuildingObject request, List<BuildingObject> buildings)
	{
		float num = request.PositionX();
		float num2 = Mathf.Abs(num - leftX);
		if (buildings.Count == 0)
		{
			num2 -= request.Width() * 0.5f;
		}
		if (buildings.Count > 0)
		{
			num2 -= GetSpace(request, buildings[0]);
		}
		for (int i = 0; i < buildings.Count - 1; i++)
		{
			num2 -= GetSpace(buildings[i], buildings[i + 1]);
		}
		if (buildings.Count >= 1)
		{
			num2 -= buildings.Last().Width() * 0.5f;
		}
		return num2;
	}

	private float GetSpace2(BuildingObject selected, BuildingObject next)
	{
		float num = selected.Width() * 0.5f;
		float num2 = next.Width() * 0.5f;
		float num3 = selected.PositionX();
		float num4 = next.PositionX();
		float num5 = selected.Width() * AcceptCollisionRange * 0.5f;
		float num6 = next.Width() * AcceptCollisionRange * 0.5f;
		float num7 = num + num2 - Mathf.Min(num5, num6);
		float num8 = num4 - num3;
		return Mathf.Abs(num8) - num7;
	}

	/// <summary>
	/// Minimum center distance for two buildings; e.g. widths 10 and 6 with range 0.4 give 5 + 3 -
	/// min(2, 1.2) = 6.8.
	/// </summary>
	private float GetSpace(BuildingObject current, BuildingObject next)
	{
		float num = current.Width() * 0.5f;
		float num2 = next.Width() * 0.5f;
		float num3 = current.Width() * AcceptCollisionRange * 0.5f;
		float num4 = next.Width() * AcceptCollisionRange * 0.5f;
		return num + num2 - Mathf.Min(num3, num4);
	}

	/// <summary>
	/// Signed shift that moves building away from request until the two centers are GetSpace apart.
	/// Example with spacing 6.8 and request at 0: a building at 4 gives 2.8 and one at -4 gives
	/// -2.8. A building at 0 is pushed right, and one that is already far enough gives 0.
	/// </summary>
	private float GetShiftXWithDefaultPosition(BuildingObject request, BuildingObject building, bool defaultPosition)
	{
		float num = request.Width() * 0.5f;
		float num2 = building.Width() * 0.5f;
		float num3 = request.PositionX();
		float num4 = (defaultPosition ? building.PositionXDefault() : building.PositionX());
		float num5 = request.Width() * AcceptCollisionRange * 0.5f;
		float num6 = building.Width() * AcceptCollisionRange * 0.5f;
		float result = 0f;
		float num7 = num + num2 - Mathf.Min(num5, num6);
		float num8 = num4 - num3;
		if (num4 < num3)
		{
			if (num8 > 0f - num7)
			{
				result = 0f - num7 - num8;
			}
		}
		else if (num8 < num7)
		{
			result = num7 - num8;
		}
		return result;
	}

	/// <summary>
	/// Sorts the chain in push order: left to right for a non-negative moveX, right to left
	/// otherwise. All buildings return to default, the first moves by moveX, and each next one
	/// moves by what it needs to keep GetSpace from the one before it.
	/// </summary>
	private void DoMoveX(float moveX, List<BuildingObject> buildingToShift)
	{
		buildingToShift = ((!(moveX < 0f)) ? (from x in buildingToShift
			orderby x.PositionXDefault()
			select x).ToList() : (from x in buildingToShift
			orderby x.PositionXDefault()
			descending
			select x).ToList());
		float num = moveX;
		for (int i = 0; i < buildingToShift.Count; i++)
		{
			buildingToShift[i].SetPositionToDefault(endlessChanges: true);
		}
		for (int j = 0; j < buildingToShift.Count; j++)
		{
			BuildingObject building = buildingToShift[j];
			if (buildingToShift.Count == 1)
			{
				building.SetPositionX(building.PositionX() + num, endlessChanges: true);
				continue;
			}
			if (j >= buildingToShift.Count - 1)
			{
				continue;
			}
			BuildingObject buildingObject = buildingToShift[j + 1];
			float num2 = building.Width() * 0.5f;
			float num3 = buildingObject.Width() * 0.5f;
			float num4 = building.PositionX();
			float num5 = buildingObject.PositionX();
			float num6 = building.Width() * AcceptCollisionRange * 0.5f;
			float num7 = buildingObject.Width() * AcceptCollisionRange * 0.5f;
			float num8 = 0f;
			float num9 = num2 + num3 - Mathf.Min(num6, num7);
			// Gap to the next building after the current one has moved. The branch follows the
			// sign of the original moveX, not the carried shift.
			float num10 = num5 - (num4 + num);
			if (moveX < 0f)
			{
				if (num10 > 0f - num9)
				{
					num8 = 0f - num9 - num10;
				}
			}
			else if (num10 < num9)
			{
				num8 = num9 - num10;
			}
			building.SetPositionX(building.PositionX() + num, endlessChanges: true);
			// Once the carried shift is about zero, the remaining buildings already clear and stay
			// at default.
			num = num8;
			if (MathHelper.IsEquel(num8, 0f))
			{
				break;
			}
			// The loop skips the last building on its own pass, so it is moved here from the
			// second-to-last pass.
			if (j == buildingToShift.Count - 2)
			{
				buildingObject.SetPositionX(buildingObject.PositionX() + num8, endlessChanges: true);
			}
		}
	}

	/// <summary>
	/// Gathers candidate centers and returns the one with the smallest absolute X. It returns
	/// _CanBuild false when there is no candidate, e.g. when buildings fill the range and no gap
	/// exists.
	/// </summary>
	public PositionToBuilding BestPositionToBuild(float buildingWidthSize, float leftDimensionX, float rightBDimensionX, List<BuildingObject> buildings)
	{
		PositionToBuilding result = new PositionToBuilding
		{
			_CanBuild = false,
			_PositionX = 0f
		};
		List<float> list = new List<float>();
		List<Line> lines = GetAllLines(buildings);
		DimensionInfo dimensionInfo = SplitInDimension(leftDimensionX, rightBDimensionX, lines);
		float widthSize = buildingWidthSize;
		if (buildings.Count == 0)
		{
			float item = (leftDimensionX + rightBDimensionX) / 2f;
			list.Add(item);
		}
		else if (dimensionInfo._EmptyPlaces.Count > 0)
		{
			for (int i = 0; i < dimensionInfo._EmptyPlaces.Count; i++)
			{
				Line line = dimensionInfo._EmptyPlaces[i];
				// A gap that fits gives two candidates, flush with each edge; e.g. gap [0, 10] and
				// width 4 give 2 and 8.
				if (line.GetLength() >= widthSize)
				{
					float item2 = line._LeftX + widthSize * 0.5f;
					float item3 = line._RightX - widthSize * 0.5f;
					list.Add(item2);
					list.Add(item3);
					continue;
				}
				// For a narrow gap, info is the building whose right edge meets the gap's left
				// end, and info2 the one whose left edge meets its right end. An unmatched end is
				// passed as width 0 with percent 1. If neither end matches, the gap adds no
				// candidate.
				BuildingCollisionInfo.Info info = null;
				BuildingCollisionInfo.Info info2 = null;
				List<KeyValuePair<BuildingObject, BuildingCollisionInfo.Info>> list2 = GetBuildingCollisionInfo(buildings).
					_CollisionInfo.ToList();
				for (int j = 0; j < list2.Count; j++)
				{
					KeyValuePair<BuildingObject, BuildingCollisionInfo.Info> keyValuePair = list2[j];
					if (MathHelper.IsEquel(keyValuePair.Value
						._RightX, line._LeftX))
					{
						info = keyValuePair.Value;
					}
					else if (MathHelper.IsEquel(keyValuePair.Value
						._LeftX, line._RightX))
					{
						info2 = keyValuePair.Value;
					}
				}
				if (info == null && info2 != null)
				{
					float possiblePosition = GetPossiblePosition(widthSize, 0f, line._LeftX, 1f, info2.GetWidth(), info2
						._LeftX, info2
						._Percent, line, buildings);
					if (!float.IsNaN(possiblePosition))
					{
						list.Add(possiblePosition);
					}
				}
				else if (info != null && info2 == null)
				{
					float possiblePosition2 = GetPossiblePosition(widthSize, info.GetWidth(), info._RightX, info._Percent, 0f, line._RightX, 1f, line, buildings);
					if (!float.IsNaN(possiblePosition2))
					{
						list.Add(possiblePosition2);
					}
				}
				else if (info != null && info2 != null)
				{
					float possiblePosition3 = GetPossiblePosition(widthSize, info.GetWidth(), info._RightX, info._Percent, info2.GetWidth(), info2
						._LeftX, info2
						._Percent, line, buildings);
					if (!float.IsNaN(possiblePosition3))
					{
						list.Add(possiblePosition3);
					}
				}
			}
		}
		if (list.Count > 0)
		{
			// The candidate nearest X = 0 wins.
			list = (from x in list
				orderby Mathf.Abs(x)
				select x).ToList();
			result._CanBuild = true;
			result._PositionX = list[0];
			return result;
		}
		return result;
	}

	/// <summary>
	/// num and num2 are the widths each neighbour can still give, scaled by 1 minus
	/// MathHelper._getTBasic of its covered share. If that slack plus the gap reaches newWidth, the
	/// excess is split between the edges in proportion to the slack. It returns the widened gap's
	/// center if the new span's covered share stays within AcceptCollisionRange, and NaN otherwise.
	/// </summary>
	private float GetPossiblePosition(float newWidth, float leftWidth, float leftX, float leftPercent, float rightWidth, float rightX, float rightPercent, Line emptyPlace, List<BuildingObject> buildings)
	{
		float num = (1f - MathHelper._getTBasic(leftPercent, AcceptCollisionRange, endTTo1: true)) * leftWidth;
		float num2 = (1f - MathHelper._getTBasic(rightPercent, AcceptCollisionRange, endTTo1: true)) * rightWidth;
		float num3 = num + num2;
		float num4 = num3 + emptyPlace.GetLength();
		float num5 = newWidth - emptyPlace.GetLength();
		// If num3 is 0 these ratios are NaN, but num4 then equals the gap length. Callers only
		// pass gaps shorter than newWidth, so NaN is returned before the ratios are used.
		float num6 = num / num3;
		float num7 = num2 / num3;
		if (num4 >= newWidth)
		{
			// e.g. gap [10, 14], newWidth 6, slack 3 and 1: the excess of 2 moves the left edge by
			// -1.5 and the right by +0.5, giving center 11.5.
			float x = num5 * num6 * -1f;
			float x2 = num5 * num7;
			float num8 = (leftX + x + (rightX + x2)) * 0.5f;
			float percent = GetBuildingCollisionInfo(num8 + newWidth * -0.5f, num8 + newWidth * 0.5f, buildings)._Percent;
			if (AcceptCollisionRange >= percent)
			{
				return num8;
			}
			return float.NaN;
		}
		return float.NaN;
	}

	/// <summary>
	/// An ignored building is removed from a copy, so the caller's list is unchanged.
	/// </summary>
	private List<Line> GetAllLines(List<BuildingObject> buildings, BuildingObject ignoreBuilding = null)
	{
		if (ignoreBuilding != null)
		{
			buildings = buildings.ToList();
			buildings.Remove(ignoreBuilding);
		}
		List<Line> list = new List<Line>();
		for (int i = 0; i < buildings.Count; i++)
		{
			BuildingObject buildingObject = buildings[i];
			list.Add(new Line
			{
				_LeftX = buildingObject.LeftX(),
				_RightX = buildingObject.RightX()
			});
		}
		return list;
	}

	/// <summary>
	/// For each building, collects the spans of the others that
	/// MathHelper.FasterLineSegmentIntersectionPlane reports against it, and takes the covered
	/// share from SplitInDimension. Because of &gt;=, ties go to the later building. An empty list
	/// leaves MaxCollisionBuilding null.
	/// </summary>
	private BuildingCollisionInfo GetBuildingCollisionInfo(List<BuildingObject> buildings, BuildingObject IgnoreBuilding = null)
	{
		BuildingCollisionInfo buildingCollisionInfo = new BuildingCollisionInfo();
		if (IgnoreBuilding != null)
		{
			buildings = buildings.ToList();
			buildings.Remove(IgnoreBuilding);
		}
		float num = 0f;
		List<Line> list = new List<Line>();
		for (int i = 0; i < buildings.Count; i++)
		{
			BuildingObject buildingObject = buildings[i];
			list.Clear();
			float num2 = buildingObject.LeftX();
			float num3 = buildingObject.RightX();
			for (int j = 0; j < buildings.Count; j++)
			{
				BuildingObject buildingObject2 = buildings[j];
				if (buildingObject != buildingObject2)
				{
					float leftAX = buildingObject2.LeftX();
					float rightAX = buildingObject2.RightX();
					if (MathHelper.FasterLineSegmentIntersectionPlane(num2, num3, leftAX, rightAX))
					{
						list.Add(new Line
						{
							_LeftX = leftAX,
							_RightX = rightAX
						});
					}
				}
			}
			float fullPlacePercent = SplitInDimension(num2, num3, list)._FullPlacePercent;
			buildingCollisionInfo._CollisionInfo[buildingObject] = new BuildingCollisionInfo.Info
			{
				_Percent = fullPlacePercent,
				_LeftX = num2,
				_RightX = num3
			};
			if (fullPlacePercent >= num)
			{
				num = fullPlacePercent;
				buildingCollisionInfo.MaxCollisionPercent = fullPlacePercent;
				buildingCollisionInfo.MaxCollisionBuilding = buildingObject;
			}
		}
		return buildingCollisionInfo;
	}

	/// <summary>
	/// Covered share of any span by all buildings, used to check a proposed placement.
	/// </summary>
	private BuildingCollisionInfo.Info GetBuildingCollisionInfo(float leftAX, float rightAX, List<BuildingObject> buildings)
	{
		List<Line> list = new List<Line>();
		for (int i = 0; i < buildings.Count; i++)
		{
			BuildingObject buildingObject = buildings[i];
			float num = buildingObject.LeftX();
			float num2 = buildingObject.RightX();
			if (MathHelper.FasterLineSegmentIntersectionPlane(leftAX, rightAX, num, num2))
			{
				list.Add(new Line
				{
					_LeftX = num,
					_RightX = num2
				});
			}
		}
		float fullPlacePercent = SplitInDimension(leftAX, rightAX, list)._FullPlacePercent;
		return new BuildingCollisionInfo.Info
		{
			_Percent = fullPlacePercent,
			_LeftX = leftAX,
			_RightX = rightAX
		};
	}

	/// <summary>
	/// Clips the merged lines to the span and lists the gaps before, between and after them; an end
	/// gap is skipped when a line reaches that end. e.g. span [0, 10] with lines [2, 6] and [8, 9]
	/// gives gaps [0, 2], [6, 8], [9, 10] and share 0.5.
	/// </summary>
	public DimensionInfo SplitInDimension(float startX, float endX, List<Line> lines)
	{
		if (startX > endX)
		{
			float num = startX;
			startX = endX;
			endX = num;
		}
		DimensionInfo dimensionInfo = new DimensionInfo();
		if (lines.Count == 0)
		{
			dimensionInfo._FullPlacePercent = 0f;
			dimensionInfo._EmptyPlaces.Add(new Line
			{
				_LeftX = Mathf.Min(startX, endX),
				_RightX = Mathf.Max(startX, endX)
			});
			return dimensionInfo;
		}
		lines = (from x in MergeLinesInPlane(lines)
			orderby x._LeftX
			select x).ToList();
		List<Line> list = new List<Line>();
		bool flag = false;
		bool flag2 = false;
		for (int i = 0; i < lines.Count; i++)
		{
			// Line is a struct, so clipping changes only this copy.
			Line line = lines[i];
			if (MathHelper.FasterLineSegmentIntersectionPlane(startX, endX, line._LeftX, line._RightX))
			{
				if (line._LeftX <= startX)
				{
					line._LeftX = startX;
					flag = true;
				}
				if (line._RightX >= endX)
				{
					line._RightX = endX;
					flag2 = true;
				}
				list.Add(line);
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			Line line2 = list[j];
			if (j == 0 && !flag)
			{
				dimensionInfo._EmptyPlaces.Add(new Line
				{
					_LeftX = startX,
					_RightX = line2._LeftX
				});
			}
			if (j < list.Count - 1)
			{
				Line line3 = list[j + 1];
				dimensionInfo._EmptyPlaces.Add(new Line
				{
					_LeftX = line2._RightX,
					_RightX = line3._LeftX
				});
			}
			if (j + 1 == list.Count && !flag2)
			{
				dimensionInfo._EmptyPlaces.Add(new Line
				{
					_LeftX = line2._RightX,
					_RightX = endX
				});
			}
		}
		dimensionInfo._FullPlace = list;
		dimensionInfo._FullPlacePercent = GetLengthLines(dimensionInfo._FullPlace) / Mathf.Abs(startX - endX);
		// With no line inside the span, the whole span is returned as the single empty place.
		if (dimensionInfo._EmptyPlaces.Count == 0 && list.Count == 0)
		{
			dimensionInfo._EmptyPlaces.Add(new Line
			{
				_LeftX = Mathf.Min(startX, endX),
				_RightX = Mathf.Max(startX, endX)
			});
		}
		return dimensionInfo;
	}

	private float GetLengthLines(List<Line> lines)
	{
		float num = 0f;
		for (int i = 0; i < lines.Count; i++)
		{
			Line line = lines[i];
			num += line.GetLength();
		}
		return num;
	}

	/// <summary>
	/// Orders each line so _LeftX &lt;= _RightX and sorts by left end. It then repeatedly takes the
	/// first remaining line, grows it over each later line reported as intersecting, and removes
	/// them all (matched on both ends with IsEquel, so duplicates go together). The scan restarts
	/// after each step. Every pass removes at least one line, so the loop ends, and results come
	/// out left to right.
	/// </summary>
	public List<Line> MergeLinesInPlane(List<Line> lines)
	{
		List<Line> list = new List<Line>();
		for (int i = 0; i < lines.Count; i++)
		{
			Line line = lines[i];
			if (line._LeftX > line._RightX)
			{
				float leftX = line._LeftX;
				line._LeftX = line._RightX;
				line._RightX = leftX;
				list.Add(line);
			}
			else
			{
				list.Add(lines[i]);
			}
		}
		list = (from x in list
			orderby x._LeftX
			select x).ToList();
		List<Line> list2 = new List<Line>();
		for (int j = 0; j < list.Count; j++)
		{
			Line line2 = list[j];
			Line line3 = new Line
			{
				_LeftX = list[j]._LeftX,
				_RightX = list[j]._RightX
			};
			List<Line> removeLines = new List<Line>();
			int num = j + 1;
			if (num >= list.Count)
			{
				list2.Add(line3);
				removeLines.Add(line2);
			}
			else
			{
				for (int k = num; k < list.Count; k++)
				{
					Line line4 = list[k];
					if (MathHelper.FasterLineSegmentIntersectionPlane(line3._LeftX, line3._RightX, line4._LeftX, line4._RightX))
					{
						removeLines.Add(line4);
						line3._LeftX = Mathf.Min(line3._LeftX, line4._LeftX);
						line3._RightX = Mathf.Max(line3._RightX, line4._RightX);
					}
				}
				removeLines.Add(line2);
				list2.Add(line3);
			}
			if (removeLines.Count > 0)
			{
				list.RemoveAll((Line x) => removeLines.Any((Line y) => MathHelper.IsEquel(x._LeftX, y._LeftX) && MathHelper.IsEquel(x._RightX, y._RightX)));
				// Becomes 0 after the increment, so the scan restarts on the shortened list.
				j = -1;
			}
		}
		return list2;
	}
}
