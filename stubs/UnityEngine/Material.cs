// Stand-in for UnityEngine.Material: the shader properties set on it, held by name (nothing is
// rendered).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        internal Material() { }

        public void SetColor(string name, Color value) { _properties[name] = value; }

        public void SetFloat(string name, float value) { _properties[name] = value; }

        public void SetTexture(string name, Texture value) { _properties[name] = value; }

        public Texture GetTexture(string name) { return _properties.TryGetValue(name, out object v) ? v as Texture : null; }
    }
}
