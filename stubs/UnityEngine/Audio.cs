// Stand-in of the Unity engine: audio mixer groups (no sound is made).
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
