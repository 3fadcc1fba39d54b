/*
 * Holds the settings for one special offer: its id, its conditions, the popup type to show, a
 * duration, a continue flag and the screens on which it may run. The three constructors take a
 * nested list, a flat list or a single condition, wrap the smaller forms so that _Condition is
 * always a list of lists, and all pass through Init. SetRunningScreensOverride can be called after
 * construction to replace the default screens, and it returns the same instance for chaining.
 */
using System;
using System.Collections.Generic;

using Assets.Main.src.app.screens.specialOffer.condition;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.screens;

namespace Assets.Main.src.app.specialOffer
{
    public class SpecialOfferDefinition
    {
        public string _SpecialOfferId;
        public List<List<Condition>> _Condition;

        public System.Type Screen;
        public float _TimeDuration;

        public bool _ContinueAction;

        /// <summary>
        /// Init sets this to the main menu and level screens, and SetRunningScreensOverride can
        /// replace it.
        /// </summary>
        public System.Type[] allowedScreens;

        public SpecialOfferDefinition(string specialOfferId, List<List<Condition>> condition,
            Type screen, float timeDuration = 0, bool continueAction = false)
        {
            Init(specialOfferId, condition, new Type[]{screen}, timeDuration, continueAction);
        }

        public SpecialOfferDefinition(string specialOfferId, List<Condition> condition,
            Type screen, float timeDuration = 0, bool continueAction = false)
        {
            Init(specialOfferId, new List<List<Condition>>(){condition}, new Type[]{screen}, timeDuration, continueAction);
        }

        public SpecialOfferDefinition(string specialOfferId, Condition condition,
            Type screen, float timeDuration = 0, bool continueAction = false)
        {
            // A single condition c is stored as [[c]], and a flat list [a, b] from the constructor
            // above is stored as [[a, b]].
            Init(specialOfferId, new List<List<Condition>>(){new List<Condition>(){condition}}, new Type[]{screen}, timeDuration, continueAction);
        }

        private void Init(string specialOfferId, List<List<Condition>> condition,
            Type[] screen, float timeDuration = 0, bool continueAction = false)
        {
            this._SpecialOfferId = specialOfferId;
            this._Condition = condition;
            // Every constructor passes a one-element array, so the random pick is made from that
            // single screen type.
            this.Screen = Randomizer.RandomFromArray(screen);
            this._TimeDuration = timeDuration;
            this._ContinueAction = continueAction;

            this.allowedScreens = new []
            {
                typeof(MainMenuScreenView),
                typeof(src.app.screens.levelScreen.LevelScreenView)
            };
        }

        /// <summary>
        /// Replaces the default screens with the given types and returns this instance, so the call
        /// can be chained straight after construction.
        /// </summary>
        public SpecialOfferDefinition SetRunningScreensOverride(params Type[] screensIds)
        {
            allowedScreens = null;
            allowedScreens = screensIds;
            return this;
        }
    }
}
