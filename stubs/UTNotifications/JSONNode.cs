// Stand-in for the JSON node of UTNotifications (UTNotifications.JSONNode), behind src/UTNotifications/JSON.cs: only what the game calls.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UTNotifications
{
    public class JSONNode
    {
        readonly JToken token;

        JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JToken.Parse(aJSON));
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
