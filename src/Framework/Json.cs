using System.Text.Json;
using System.Text.Json.Nodes;
using JsonNodeObject = System.Text.Json.Nodes.JsonObject;

namespace Json
{
    /// <summary>
    /// A JSON value: a number, a bool, a string, or an array grown with Add.
    /// </summary>
    public class JsonProperty
    {
        internal JsonNode m_Node;

        public JsonProperty()
        {
            m_Node = new JsonArray();
        }

        public JsonProperty(int pValue)
        {
            m_Node = JsonValue.Create(pValue);
        }

        public JsonProperty(bool pValue)
        {
            m_Node = JsonValue.Create(pValue);
        }

        public JsonProperty(string pValue)
        {
            m_Node = JsonValue.Create(pValue);
        }

        internal JsonProperty(JsonNode pNode)
        {
            m_Node = pNode;
        }

        public void Add(int pValue)
        {
            m_Node.AsArray().Add(pValue);
        }

        public void Add(bool pValue)
        {
            m_Node.AsArray().Add(pValue);
        }

        public int Count
        {
            get { return m_Node.AsArray().Count; }
        }

        public JsonProperty this[int pIndex]
        {
            get { return new JsonProperty(m_Node.AsArray()[pIndex]); }
        }

        public double Number
        {
            get { return JsonSerializer.Deserialize<double>(m_Node); }
        }

        public bool IsTrue
        {
            get { return m_Node.GetValue<bool>(); }
        }

        /// <summary>
        /// The text of a string value; other values as JSON text.
        /// </summary>
        public string Value
        {
            get
            {
                if (m_Node.GetValueKind() == JsonValueKind.String)
                {
                    return m_Node.GetValue<string>();
                }
                return m_Node.ToJsonString();
            }
        }
    }

    /// <summary>
    /// A JSON object of named JsonProperty values; ToString writes it, the string constructor
    /// reads it.
    /// </summary>
    public class JsonObject
    {
        private JsonNodeObject m_Root;

        public JsonObject()
        {
            m_Root = new JsonNodeObject();
        }

        public JsonObject(string pJson)
        {
            m_Root = JsonNode.Parse(pJson).AsObject();
        }

        /// <summary>
        /// The named value, or null when the object has none.
        /// </summary>
        public JsonProperty this[string pKey]
        {
            get
            {
                JsonNode node;
                if (!m_Root.TryGetPropertyValue(pKey, out node) || node == null)
                {
                    return null;
                }
                return new JsonProperty(node);
            }
            set
            {
                m_Root[pKey] = value.m_Node;
            }
        }

        public override string ToString()
        {
            return m_Root.ToJsonString();
        }
    }
}
