// Stand-in for the Unity engine's scene manager: the host part registers each scene with a builder;
// a load destroys every object at the end of the frame and builds the scene anew.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        static readonly List<(Scene scene, Action build)> scenes = new List<(Scene, Action)>();
        static Scene active = new Scene { buildIndex = -1 };
        static int pending = -1;

        public static void AddScene(int buildIndex, string name, Action build)
        {
            scenes.RemoveAll(s => s.scene.buildIndex == buildIndex);
            scenes.Add((new Scene { buildIndex = buildIndex, name = name }, build));
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int buildIndex) { pending = buildIndex; }

        public static void LoadScene(string name) { pending = scenes.First(s => s.scene.name == name).scene.buildIndex; }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            var entry = scenes.First(s => s.scene.buildIndex == pending);
            pending = -1;
            foreach (GameObject g in GameObject.scene.Where(g => g.transform.parent == null).ToList()) EngineHost.DestroyNow(g);
            active = entry.scene;
            entry.build();
        }
    }
}
