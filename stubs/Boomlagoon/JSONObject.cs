// Stands in for Boomlagoon's JSON reader (JSONObject, JSONValue); Newtonsoft.Json does the parsing.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        private readonly JObject mObject;

        private JSONObject(JObject obj)
        {
            mObject = obj;
        }

        /// <summary>Null when the text is not a JSON object.</summary>
        public static JSONObject Parse(string jsonString)
        {
            try
            {
                return new JSONObject(JObject.Parse(jsonString));
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        /// <summary>Null when the key is absent.</summary>
        public JSONValue this[string key]
        {
            get
            {
                JToken token;
                return mObject.TryGetValue(key, out token) ? new JSONValue(token) : null;
            }
        }
    }

    public class JSONValue
    {
        private readonly JToken mToken;

        internal JSONValue(JToken token)
        {
            mToken = token;
        }

        /// <summary>The value as JSON text: a string keeps its quotes.</summary>
        public override string ToString()
        {
            return mToken.ToString(Formatting.None);
        }
    }
}
