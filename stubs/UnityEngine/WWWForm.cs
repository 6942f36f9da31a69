// Stand-in for UnityEngine.WWWForm: the fields of a form that WWW posts as
// application/x-www-form-urlencoded (UTF-8), in the order they were added.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }
    }
}
