/*
 * Read-only live-ops item data: name, slot id, start and end popups given as System.Type, a float
 * progress, plus Clear.
 */
using System;

namespace Assets.Main.src.app.components
{
    public interface ILiveOpsItem
    {
        string Name { get; }
        string SlotID { get; }
        Type StartPopupID { get; }
        Type EndPopupID { get; }
        float Progress { get; }
        void Clear();
    }
}
