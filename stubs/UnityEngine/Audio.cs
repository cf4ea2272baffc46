// Stand-in of the Unity engine: audio mixer and its groups (no sound is made; the exposed values are kept).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!groups.TryGetValue(subPath, out AudioMixerGroup g)) groups[subPath] = g = new AudioMixerGroup { name = subPath };
            return new[] { g };
        }
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
