// The player's scene table: which script each scene of the game has at its root (by type name, looked up in the
// Game assembly, since some scripts are not in the build yet), plus the scripts a scene wires on objects of its own
// (each on a placeholder child of the scene root named after the type; a field of such a type anywhere in the scene
// points at it), and the length of the inspector arrays whose length the code relies on. Later work adds scene-wired
// scripts here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
    public static class SceneTable
    {
        static readonly (string Scene, string RootScript, string[] SceneScripts)[] Scenes =
        {
            ("SplashScene", "View.SplashScript", new[] { "View.PopupInitializer" }),
            ("HomeScene", "View.HomeScript", new[] { "View.PopupInitializer", "View.EffectLoadSceneViewScript", "KeyboardScript", "View.LanguageSelectorScript" }),
            ("MainGame", "View.LobbyViewScript", new[] { "View.PopupInitializer", "View.EffectLoadSceneViewScript", "View.DropdownMenuView",
                "View.EffectMain_LobbyViewScript", "View.FooterViewScript", "View.NotifyView", "EffectInitialize", "CreateIntialize", "SearchIdTable",
                "IAPInitializer", "WebviewIntialize" }),
            ("XocDia", "View.BettingViewScript", new string[0]),
            // Games whose root script is not in this code.
            ("InGameTLMN", null, new string[0]),
            ("Poker", null, new string[0]),
            ("MauBinh", null, new string[0]),
            ("Dummy", null, new string[0]),
        };

        // How many elements the scenes give the inspector arrays and lists whose length the code relies on.
        static readonly (string Field, int Count)[] Counts =
        {
            ("KeyboardScript.rowParent", 4),
            ("CreateNewTableViewScript.lstSpr", 8),
            ("CreateNewTableViewScript.lstSprCountUser", 3),
        };

        public static void Register()
        {
            foreach (var count in Counts) Engine.PlaceholderCounts[count.Field] = count.Count;
            foreach (var entry in Scenes)
                Engine.RegisterScene(entry.Scene, root => Populate(root, entry.Scene, entry.RootScript, entry.SceneScripts));
        }

        static void Populate(GameObject root, string scene, string rootScript, string[] sceneScripts)
        {
            if (rootScript == null)
            {
                Debug.Log("Scene " + scene + ": no root script in this code");
                return;
            }
            var scripts = new List<Component>();
            Type type = Find(scene, rootScript);
            if (type != null) scripts.Add(root.AddComponent(type));
            foreach (string name in sceneScripts)
            {
                Type t = Find(scene, name);
                if (t != null) scripts.Add(Engine.NewPlaceholder(t.Name, root.transform).AddComponent(t));
            }
            Wire(root, scripts);
        }

        // The scene's references between its scripts: a public field of a scene script's type, anywhere in the scene,
        // is that script (the placeholder made for it goes, before it wakes).
        static void Wire(GameObject root, List<Component> scripts)
        {
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    Component script = scripts.FirstOrDefault(s => s.GetType() == f.FieldType);
                    if (script == null || script == c || f.GetValue(c) == (object)script) continue;
                    if (f.GetValue(c) is Component made && made != null)
                    {
                        made.gameObject.SetActive(false);
                        Object.Destroy(made.gameObject);
                    }
                    f.SetValue(c, script);
                }
        }

        static Type Find(string scene, string typeName)
        {
            Type t = PlayerHost.GameAssembly.GetType(typeName);
            if (t == null) Debug.Log("Scene " + scene + ": " + typeName + " is not in the build yet");
            return t;
        }
    }
}
