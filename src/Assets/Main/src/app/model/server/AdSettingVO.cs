/*
 * Pairs an ad source id with its priority number, in serializable form.
 */
using System;

namespace Assets.Main.src.app.model.server
{
    [Serializable]
    public class AdSettingVO
    {
        public int Priority;
        public string Id;
    }
}
