using System;
using System.Collections.Generic;

namespace Assets.Main.src.game.engines.megaJoker
{
	/// <summary>
	/// MegaJokerWinLineVo container for holding win info such as: line number and number of items on line
	/// </summary>
	[Serializable]
	public class MegaJokerWinLineVo
	{
		#region Variables
		/// <summary>
		/// The line number used for scatter wins.
		/// </summary>
		public const int LINE_NUMBER_SCATTER = -1;		

		/// <summary>
		/// The line number.
		/// </summary>
		public int _lineNumber;
		/// <summary>
		/// if scatter symbol type, otherwise is _winType 
		/// </summary>
		public int _symbolType;
		/// <summary>
		/// The bet win multiplier.
		/// </summary>
		public float _betWinMultiplier;
		/// <summary>
		/// The number of wild items from the start of the line.
		/// </summary>
		public int _wildCountFromStart;

		/// <summary>
		/// The item scripts.
		/// </summary>
		public List<MegaJokerValecItemScript> _items  = new List<MegaJokerValecItemScript>();
		#endregion
	}
}
