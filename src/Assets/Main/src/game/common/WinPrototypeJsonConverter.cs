/*
 * Converts lists whose element type is WinPrototypeVo or a subclass to and from a JSON object with
 * a "Type" name and a "Value" array. WriteJson stores the element type name so that ReadJson can
 * deserialize the items as that concrete type. For a non-empty list, this is the runtime type of
 * the first item. For an empty list, it is the declared generic argument. CanConvert selects which
 * lists use this converter. ReadJson rejects any type name that does not resolve to WinPrototypeVo
 * or a type derived from it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Main.src.game.common
{
    public class WinPrototypeJsonConverter : JsonConverter
    {
        public WinPrototypeJsonConverter()
        {
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            IList list = value as IList;
            // An empty list writes its declared element type and an empty array.
            if (list.Count > 0)
            {
                //create dummy object to write type
                JObject jObject = new JObject();
                // Only the first item's runtime type is recorded. For example, if the first item
                // is a subclass, the full name of that subclass is written for the whole list.
                Type type = list[0].GetType();
                jObject.Add(new JProperty("Type",
                    type.ToString()));

                //write property array
                JToken jToken = JToken.FromObject(value);
                jObject.Add("Value", jToken);

                jObject.WriteTo(writer);
            }
            else
            {
                JObject emptyObject = new JObject();
                emptyObject.Add(new JProperty("Type",
                    value.GetType().GetGenericArguments()[0].ToString()));
                emptyObject.Add("Value", new JArray());
                emptyObject.WriteTo(writer);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType,
                                        object existingValue, JsonSerializer serializer)
        {
            //load object
            if (reader.TokenType == JsonToken.Null)
                return null;
            JObject jObject = JObject.Load(reader);

            //get type name
            string typeName = (string)jObject["Type"];
            // Type.GetType takes a namespace-qualified name without an assembly name, so it
            // resolves only types reachable from the calling assembly or the core library. A null
            // result or an unrelated type throws.
            Type type = Type.GetType(typeName);
            if (type == null || !typeof(WinPrototypeVo).IsAssignableFrom(type))
                throw new JsonSerializationException("Unexpected item type: " + typeName);

            //get the array
            JArray jArray = (JArray)jObject["Value"];

            //get value
            IList items = (IList)Activator.CreateInstance(
                typeof(List<>).MakeGenericType(objectType.GetGenericArguments()[0]));
            // The result list is built with the declared element type, but each item is created as
            // the recorded type. List.Add therefore accepts an item only if the recorded type is
            // assignable to the declared type.
            foreach (JToken token in jArray.Children())
            {
                // Each item is turned back into text and parsed with the default JsonConvert
                // settings rather than the serializer that was passed in.
                string itemJson = token.ToString();
                WinPrototypeVo item = (WinPrototypeVo)JsonConvert.DeserializeObject(itemJson, type);
                items.Add(item);
            }

            //pass back the array
            return items;
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanConvert(Type objectType)
        {
            // assignable to IList
            if (!typeof(IList).IsAssignableFrom(objectType))
                return false;

            // Get the generic type arguments
            Type[] genericArgs = objectType.GetGenericArguments();
            // Non-generic IList types such as ArrayList have no generic arguments, so this
            // converter declines them.
            if (genericArgs == null || genericArgs.Length == 0)
                return false;

            // The generic type has to be WinPrototypeVo or subclassed from it
            Type type0 = genericArgs[0];
            bool isAssignableToWinPrototype =
                type0 == typeof(WinPrototypeVo) ||
                type0.IsSubclassOf(typeof(WinPrototypeVo));
            return isAssignableToWinPrototype;
        }
    }
}
