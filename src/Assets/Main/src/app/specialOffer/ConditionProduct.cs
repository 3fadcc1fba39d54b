/*
 * Product purchase condition, plus the filters that narrow which products it counts. A filter
 * lists product ids or category ids and carries an _Inclusive flag that defaults to true.
 */
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens.specialOffer.condition;
using UnityEngine;

namespace Assets.Main.src.app.specialOffer
{
	public abstract class FilterCondition
	{
		public bool _Inclusive;

		public FilterCondition(bool inclusive = true)
		{
			this._Inclusive = inclusive;
		}
	}
	
	public class FilterConditionProduct: FilterCondition
	{
		public string[] _GameProductIds;

		public FilterConditionProduct(string[] gameProductIds, bool inclusive = true): base(inclusive)
		{
			this._GameProductIds = gameProductIds;
		}

		/// <summary>
		/// The single-id overloads wrap the id in a one-element array.
		/// </summary>
		public FilterConditionProduct(string gameProductIds, bool inclusive = true): base(inclusive)
		{
			this._GameProductIds = new string []{gameProductIds};
		}
	}
	
	public class FilterConditionCategory: FilterCondition
	{
		public string[] _CategoriesIds;

		public FilterConditionCategory(string[] categoriesIds, bool inclusive = true): base(inclusive)
		{
			this._CategoriesIds = categoriesIds;
		}
		
		public FilterConditionCategory(string categoriesIds, bool inclusive = true): base(inclusive)
		{
			this._CategoriesIds = new []{categoriesIds};
		}
	}
	
	class ConditionProduct : Condition
	{
		public enum ConditionType
		{
			PREREQUISITE,
			LIMIT
		}

		public int _Bought;
		public bool _OnlySession;
		public  ConditionType _CondtionType;
		public FilterCondition _Filter;

		/// <summary>
		/// Defaults: one purchase, this session only, PREREQUISITE, and no filter (null).
		/// </summary>
		public ConditionProduct(
			int bought = 1,
			bool onlySession = true,
			ConditionType condtionType = ConditionType.PREREQUISITE,
			FilterCondition Filter = null)
		{
			this._Bought = bought;
			this._OnlySession = onlySession;
			this._CondtionType = condtionType;
			this._Filter = Filter;
		}
	}
}
