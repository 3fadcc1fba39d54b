/*
 * Condition listing screen types with a ConditionType; params lets callers pass the types inline,
 * and passing none gives an empty array.
 */
using Assets.Main.src.app.model.user;
using System;
using UnityEngine;

public class ConditionScreen : Assets.Main.src.app.screens.specialOffer.condition.Condition
{
	public enum ConditionType
	{
		PREREQUISITE,
		LIMIT
	}

	public Type[] Screens;
	public ConditionType CondtionType;

	public ConditionScreen(ConditionType condtionType, params Type[] screens)
	{
		Screens = screens;
		CondtionType = condtionType;
	}
}
