/*
 * Base for the ad provider wrappers. The unit id is the key matched against server ad settings.
 * The defaults (never ready, Show false, Size 0, Load and Hide doing nothing) describe a unit that
 * cannot show anything. Results go through each instance's own bool signal.
 */
using Assets.Main.src.app.model.server;
using UnityEngine;


namespace Assets.Main.src.app.components.ads
{
    public class AdUnit 
    {
        private string m_UnitId;

        public strange.extensions.signal.impl.Signal<bool> SIGNAL_VIDEO_RESAULT = new strange.extensions.signal.impl.Signal<bool>();
        public AdUnit(string unitId)
        {
            m_UnitId = unitId;
        }

        public string GetUnitID()
        {
            return m_UnitId;
        }

        public virtual void Load()
        {
        }

        public virtual bool IsReady()
        {
            return false;
        }

        public virtual bool Show()
        {
            return false;
        }

        public virtual void Hide()
        {
        }

        public virtual int Size()
        {
            return 0;
        }
    }
}
