/*
 * Base type for special-offer conditions; GetConditions picks from a mixed list those whose exact
 * runtime type is T, leaving out subclasses of T.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Main.src.app.screens.specialOffer.condition
{
	public class Condition
	{
		public static List<T> GetConditions<T>(List<Condition> conditions)
		{
			return conditions.FindAll(x => x.GetType() == typeof(T)).Cast<T>().ToList();
		}
	}
}
