using System.Collections;
using System.Collections.Generic;

namespace Tools.Utils
{
    /// <summary>
    /// Set of named values handed to the tools (ads providers, tracking services) when they start.
    /// Each getter returns its default when the key is absent.
    /// </summary>
    public class Parameters
    {
        private Dictionary<string, object> m_values = new Dictionary<string, object>();

        public void set(string p_key, object p_value)
        {
            m_values[p_key] = p_value;
        }

        public object getObject(string p_key, object p_default)
        {
            object value;
            return m_values.TryGetValue(p_key, out value) ? value : p_default;
        }

        public string getString(string p_key, string p_default)
        {
            return (string)getObject(p_key, p_default);
        }

        public bool getBool(string p_key, bool p_default)
        {
            return (bool)getObject(p_key, p_default);
        }

        public int getInt(string p_key, int p_default)
        {
            return (int)getObject(p_key, p_default);
        }

        public ArrayList getArrayList(string p_key, ArrayList p_default)
        {
            return (ArrayList)getObject(p_key, p_default);
        }
    }
}
