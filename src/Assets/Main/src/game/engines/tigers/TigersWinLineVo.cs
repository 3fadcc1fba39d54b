/*
 * Plain serializable record of one win. It holds the line number, the symbol that won, the bet
 * multiplier and the reel cells that form it.
 */
using System.Collections.Generic;

using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.screenshot;
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils.time;

using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.game.components;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.tigers;

using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.game.components;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.tigers;

namespace Assets.Main.src.game.engines.tigers
{
    [System.Serializable]
    public class TigersWinLineVo
    {
        /// <summary>
        /// The negative values mark wins that don't belong to a single pay line: the tiger eye, the
        /// bonus, and all lines.
        /// </summary>
        public const int LINE_NUMBER_TIGER_EYE = -1;
        public const int LINE_NUMBER_BONUS = -2;
        public const int ALL_LINES = -3;
        
        public int _lineNumber;
        public int _symbolType;

        public float _betWinMultiplier;

        /// <summary>
        /// Starts as an empty list, so cells can be added without a null check.
        /// </summary>
        public List<TigersValecItemScript> _items = new List<TigersValecItemScript>();
    }
}
