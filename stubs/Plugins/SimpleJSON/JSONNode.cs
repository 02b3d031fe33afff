// Stand-in for the SimpleJSON library: JSONNode and its kinds as a thin wrapper over a Newtonsoft.Json JToken.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    public class JSONNode
    {
        internal readonly JToken Token;

        internal JSONNode(JToken token)
        {
            Token = token;
        }

        /// <summary>Parses JSON text; blank text gives null.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return null;
            }
            return Wrap(JToken.Parse(aJSON));
        }

        internal static JSONNode Wrap(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            if (token is JArray array)
            {
                return new JSONArray(array);
            }
            if (token is JObject obj)
            {
                return new JSONClass(obj);
            }
            return new JSONData(token);
        }

        /// <summary>Member of an object; null when this is no object or the key is absent.</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                return Token is JObject obj ? Wrap(obj[aKey]) : null;
            }
            set
            {
                ((JObject)Token)[aKey] = value == null ? JValue.CreateNull() : value.Token;
            }
        }

        /// <summary>Item of an array; null when out of range or this is no array.</summary>
        public JSONNode this[int aIndex]
        {
            get
            {
                return Token is JArray array && aIndex >= 0 && aIndex < array.Count ? Wrap(array[aIndex]) : null;
            }
        }

        public int Count
        {
            get
            {
                return Token is JContainer container ? container.Count : 0;
            }
        }

        /// <summary>Text of a value (numbers and booleans as written in JSON); JSON text of an array or object.</summary>
        public string Value
        {
            get
            {
                if (Token is JValue value)
                {
                    if (value.Type == JTokenType.Null)
                    {
                        return null;
                    }
                    if (value.Type == JTokenType.String)
                    {
                        return (string)value;
                    }
                    return value.ToString(Formatting.None).Trim('"');
                }
                return Token.ToString(Formatting.None);
            }
        }

        /// <summary>Appends to an array.</summary>
        public void Add(JSONNode aItem)
        {
            ((JArray)Token).Add(aItem.Token);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        /// <summary>A string equals a node holding that text; anything else compares by reference.</summary>
        public override bool Equals(object obj)
        {
            if (obj is string text)
            {
                return text == Value;
            }
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return Token.ToString(Formatting.None);
        }
    }

    public class JSONArray : JSONNode
    {
        public JSONArray() : base(new JArray())
        {
        }

        internal JSONArray(JArray array) : base(array)
        {
        }
    }

    public class JSONClass : JSONNode
    {
        public JSONClass() : base(new JObject())
        {
        }

        internal JSONClass(JObject obj) : base(obj)
        {
        }
    }

    public class JSONData : JSONNode
    {
        public JSONData(string aData) : base(new JValue(aData))
        {
        }

        internal JSONData(JToken token) : base(token)
        {
        }
    }
}
