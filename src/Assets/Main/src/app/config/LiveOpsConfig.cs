/*
 * Holds a fixed start time and a list of three live-ops events, each built with the same value 72f
 * and one slot definition id whose second argument is null.
 */
using System;
using Assets.Main.src.app.components;

namespace Assets.Main.src.app.config
{
    class LiveOpsConfig
    {
        public DateTime StartTime = new DateTime(2018, 9, 6, 8, 0, 0);
        public LiveOpsEventDefinition[] Events = new LiveOpsEventDefinition[]
                                                 {
                                                         LiveOpsEventDefinition.Create( 72f ).AddSlot( "SlotDefDevil", null ),
                                                         LiveOpsEventDefinition.Create( 72f ).AddSlot( "SlotDefAngel", null ),
                                                         LiveOpsEventDefinition.Create( 72f ).AddSlot( "SlotDefSocial", null ),
                                                 };
    }
}
