// Stand-in for the Unity engine (the host): just enough engine for the scripts and the game code to run.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A material: it holds the colour and the named float properties set on it.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }

        internal Material()
        {
        }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>The value last set under that name, 0 if none.</summary>
        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }
    }
}
