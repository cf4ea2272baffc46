// Stand-in of the Unity player: the scene table. Each row names a scene's root objects and their components;
// the engine stand-in's blank-scene rules make the rest.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static readonly string[] build = { "init", "login" };

        public static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
        {
            ["init"] = () => Root("InitGame", typeof(InitGame)),
            ["login"] = () => { },
        };

        public static GameObject Root(string name, params Type[] components)
        {
            var go = new GameObject(name);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }
    }
}
