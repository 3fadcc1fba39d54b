/*
 * Serializable pair of a currency id and its long amount.
 */
using UnityEngine;
using System;

namespace Assets.Main.src.app.model
{
	[Serializable]
	public class ExtraCurrencyVO
	{
		public string Id;			
		public long Value;	
	}
}
