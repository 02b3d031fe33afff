// The player's scene table: which script each scene of the game has at its root (by type name, looked up in the
// Game assembly, since some scripts are not in the build yet), plus the scripts a scene wires on objects of its own
// (each on a placeholder child of the scene root named after the type; a field of such a type anywhere in the scene
// points at it; an entry Owner.field=Script puts Script on the object that field of the Owner script points at), the
// length of the inspector arrays whose length the code relies on, and the names of the prefabs whose name it relies on.
// Later work adds scene-wired scripts here.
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
                "IAPInitializer", "WebviewIntialize",
                "FriendIntialize", "FriendInitializer", "TopInitializer", "View.ProfileViewScript",
                "View.SettingView", "View.RequireInfomationViewScript",
                "NotiContent", "ReplyInitializer", "EventNewsEffectInitialize", "View.HelpView", "View.MSGMinus1ShorMessageViewScript",
                "View.EVN1EventViewScript", "View.EvenButtonViewScript", "LuckyDayInitializer", "MissionInitializer", "SevenDayInitializer",
                "FreeCoinInitializer", "ExChangeIntialize", "InviteFriendInitializer", "View.AnimationViewScript" }),
            ("XocDia", "View.BettingViewScript", new[] { "View.PopupInitializer", "View.EffectLoadSceneViewScript",
                "View.BettingSlotViewScript", "View.XocDiaButtonViewScript", "View.XocDiaPlayerManagerViewScript",
                "View.XocDiaNotificationViewScript", "View.AnimationViewScript", "View.ChipObjectPool", "View.XocDiaHistoryViewScript",
                "View.HistoryAndStatisticalManager", "View.XocDiaListStandingPlayerViewScript", "IAPInitializer", "View.ChatIntialize",
                "View.ProfileIngameView", "InviteFriendIntiliaze", "View.EventViewScript", "View.JackpotViewScript", "View.LevelUpViewScript",
                "InGameEventScript", "InGameEventScript.ECountDown=EventCountDown", "InGameEventScript.ELuckyCircle=EventLuckyCircle",
                "InGameEventScript.ELuckyGift=EventLuckyGift", "InGameEventScript.ELevelUp=EventLevelUp",
                "InGameEventScript.ECoinPurchase=EventCoinPurchase" }),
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
            ("ProfileViewScript.LstObj_Avatar", 6),
            ("SettingView.ListPopup", 6),
            ("ContainerTopScript.TopItems", 20),
            ("HelpView.ListTab", 3),
            ("HelpView.ListContentContainer", 3),
            ("HelpView.ListSubtab", 1),
            ("LSDoiThuongView.ListTab", 2),
            // The lucky wheel's twelve prize labels (children of the wheel) and the seven days of the seven-day reward.
            ("LuckyDayViewScript.SpinWheel", 12),
            ("SevenDayViewScript.ListItems", 7),
            // The Xoc Dia table: 11 seats and the banker's (0), the standing players on either side (-1, -2), six doors
            // (even, odd, 4-0, 0-4, 3-1, 1-3) of which the banker sells the first two, four chips, six action buttons
            // (cancel, repeat, double; sell even, sell odd, keep all), four dice, a chat bubble and an emoticon per seat.
            ("XocDiaPlayerManagerViewScript.ListPlayer", 12),
            ("XocDiaPlayerManagerViewScript.ListStandingPlayer", 3),
            ("BettingSlotViewScript.Slots", 6),
            ("BettingSlotViewScript.BettingLevel", 4),
            ("XocDiaButtonViewScript.BettingLevel", 4),
            ("XocDiaButtonViewScript.ActionButton", 6),
            ("XocDiaButtonViewScript.BuySlotButtons", 2),
            ("BettingViewScript.TotalBetOnSoldSlotLabels", 2),
            ("BettingViewScript.TextOnSoldSlotLabels", 2),
            ("BettingViewScript.HistoryNode", 40),
            ("BettingViewScript.ListHorizontalLineInFooterHistory", 4),
            ("BettingViewScript.nodes", 4),
            ("BettingViewScript.ListHelpImage", 3),
            ("XocDiaHistoryItemViewScript.BetList", 6),
            ("XocDiaHistoryItemViewScript.WinSlotPosition", 2),
            ("XocDiaListStandingPlayerViewScript.PlayerObjectPool", 5),
            ("ChatIntialize.ListItemChat", 12),
            ("ChatIntialize.ListItemEmotion", 12),
            ("ChatInGameViewScript.ListEmotion", 18),
            ("ChatInGameViewScript.lstQuickChat", 10),
            ("GiftViewScript.lstPlayer", 12),
            ("ProfileIngameView.btnICon", 7),
            ("JackpotViewScript.numbers", 10),
            ("JackpotViewScript.sub_number", 2),
        };

        // The names of the prefabs whose own name the code relies on.
        static readonly (string Field, string Name)[] Names =
        {
            ("LSDoiThuongView.LSRecordPrefab", "LSDoiThuong-Record"),
        };

        public static void Register()
        {
            foreach (var count in Counts) Engine.PlaceholderCounts[count.Field] = count.Count;
            foreach (var name in Names) Engine.PlaceholderNames[name.Field] = name.Name;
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
            foreach (string name in sceneScripts.Where(n => !n.Contains('=')))
            {
                Type t = Find(scene, name);
                if (t != null) scripts.Add(Engine.NewPlaceholder(t.Name, root.transform).AddComponent(t));
            }
            foreach (string name in sceneScripts.Where(n => n.Contains('='))) Place(root, scene, name);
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

        // "Owner.field=Script": the scene has Script on the object that the field of its Owner script points at (for a field
        // of an abstract type, which no placeholder can fill).
        static void Place(GameObject root, string scene, string entry)
        {
            string[] parts = entry.Split('=');
            int dot = parts[0].LastIndexOf('.');
            Type owner = Find(scene, parts[0].Substring(0, dot)), script = Find(scene, parts[1]);
            Component c = owner == null ? null : root.GetComponentsInChildren<Component>(true).FirstOrDefault(owner.IsInstanceOfType);
            FieldInfo field = owner?.GetField(parts[0].Substring(dot + 1));
            if (c == null || field == null || script == null) return;
            field.SetValue(c, Engine.NewPlaceholder(field.Name, c.transform).AddComponent(script));
        }

        static Type Find(string scene, string typeName)
        {
            Type t = PlayerHost.GameAssembly.GetType(typeName);
            if (t == null) Debug.Log("Scene " + scene + ": " + typeName + " is not in the build yet");
            return t;
        }
    }
}
