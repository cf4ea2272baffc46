// Stand-in of the Unity engine: UnityEngine.Sprites (the namespace is imported; nothing in it is called).
namespace UnityEngine.Sprites
{
    public static class DataUtility { }
}
