/*
 * Static JSON.Parse passes the string straight to JSONNode.Parse and returns its result.
 */
using System.Security;
using UTNotifications;
using Newtonsoft.Json;

namespace UTNotifications
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
    }
}
