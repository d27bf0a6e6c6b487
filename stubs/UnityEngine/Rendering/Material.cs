// Stand-in for Unity's UnityEngine.Material (not the engine): holds the colour, main texture and float properties set
// on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (var p in source._floats) _floats[p.Key] = p.Value;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) => _floats[name] = value;
    }
}
