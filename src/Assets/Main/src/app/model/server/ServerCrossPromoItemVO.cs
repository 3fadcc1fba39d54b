/*
 * Describes one cross-promotion entry in serializable form. The string fields start empty and
 * AllowedCountries starts as an empty list, so an item deserialized without those keys still has
 * non-null values.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.app.model.server
{
    [Serializable]
    public class ServerCrossPromoItemVO
    {
        public string PackageName = string.Empty;

        public int Reward;
        
        public int Priority;

        public string UrlPicture = string.Empty;
        
        public string UrlCustomLink = string.Empty;
        
        public int StartFromSession;
        
        public int MaxImpressions;
        
        public List<string> AllowedCountries = new List<string>();
    }
}
