// The player's scene table: which script each scene of the game has at its root (by type name, looked up in the
// Game assembly, since some scripts are not in the build yet), plus the scripts a scene wires on objects of its own
// (each on a placeholder child of the scene root named after the type, "Script:Type" with another component there; a
// field of such a type anywhere in the scene points at it; an entry Owner.field=Script puts Script on the object that
// field of the Owner script points at), the length of the inspector arrays whose length the code relies on, the names
// of the prefabs (and elements) whose name it relies on, the children it looks up below them, the buttons a prefab
// wires and the objects that two scripts share.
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
                "View.LanguageSelectorScript",
                "View.EffectMain_LobbyViewScript", "View.FooterViewScript", "View.NotifyView", "EffectInitialize", "CreateIntialize", "SearchIdTable",
                "IAPInitializer", "WebviewIntialize",
                "FriendIntialize", "FriendInitializer", "TopInitializer", "View.ProfileViewScript",
                "View.SettingView", "View.RequireInfomationViewScript",
                "NotiContent", "ReplyInitializer", "EventNewsEffectInitialize", "View.HelpView:UIPanel", "View.MSGMinus1ShorMessageViewScript",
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
            ("LSDoiThuongView.ListColName", 3),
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
            ("HelpView.ListTab_0", "Tab 1"),
            ("HelpView.ListTab_1", "Tab 2"),
            ("HelpView.ListTab_2", "Tab 3"),
            // The language selector's entries, named with the codes that LangHelper.LANG holds.
            ("LanguageSelectorScript.VN", "vn"),
            ("LanguageSelectorScript.EN", "en"),
            ("LanguageSelectorScript.TH", "th"),
            ("LanguageSelectorScript.ID", "id"),
            ("LanguageSelectorScript.CN", "cn"),
            ("LanguageSelectorScript.TW", "tw"),
        };

        // What the scenes and prefabs hold below the object of an inspector field (below each element, for an array or
        // list) where the code looks it up: children by name and in order (a/b for a deeper one), "name:Type" with that
        // component, "!name" hidden at first (a tick that starts off).
        static readonly (string Field, string[] Children)[] Children =
        {
            ("LobbyViewScript.spr_Select", new[] { "!Select" }),
            ("InviteFriendPlayGameViewScript.prf_Friend", new[] { "Select/!Sprite" }),
            // A viewer's row: the avatar, the name and the cash.
            ("XocDiaListStandingPlayerViewScript.PlayerObjectPool", new[] { "Avatar:UITexture", "Name:UILabel", "Cash:UILabel" }),
            ("XocDiaListStandingPlayerViewScript.StandingPlayerPrefab", new[] { "Avatar:UITexture", "Name:UILabel", "Cash:UILabel" }),
            ("ChatInGameViewScript.wgEmotion", Enumerable.Range(1, 26).Select(i => "frame" + i).ToArray()),
            ("HelpView.ListTab", new[] { "ActiveBackground" }),
            ("LSDoiThuongView.ListTab", new[] { "ActiveBackground" }),
            // A free-coin task's row: the picture, the title, the text, the button (its label first) and the coin label's holder.
            ("FreeCoinViewScript.ItemPrefab", new[] { "Picture:UITexture", "Title:UILabel", "Content:UILabel", "Button:UIButton", "Button/Label:UILabel", "Coin/Label:UILabel" }),
        };

        // Where the scene puts objects whose positions the code reads: the Top list's screen corners, from which (and the
        // rows' height, 100) it counts the rows on one screen.
        static readonly (string Field, Vector3 Position)[] Positions =
        {
            ("PanelTopScript.TopLeft", new Vector3(-450, 250, 0)),
            ("PanelTopScript.BottomRight", new Vector3(450, -250, 0)),
        };

        // The buttons that a scene or prefab wires (UIButton.onClick) to a method of the script that holds them: a field's
        // object, or (Field/child) a child below it. The invite panel's tabs are in its chooser.
        static readonly (string Field, string Method)[] Clicks =
        {
            ("LSDoiThuongRecord.CashInBtn", "CashIn"),
            ("InviteFriendPlayGameViewScript.obj_ChooseType/Online", "OnlineClick"),
            ("InviteFriendPlayGameViewScript.obj_ChooseType/AllFriend", "AllFriendClick"),
            ("InviteFriendPlayGameViewScript.obj_ChooseType/Communication", "CommunicationClick"),
        };

        // The objects that two scripts' fields share in a scene: the second field points at the object of the first (the
        // placeholder made for it goes, before it wakes). The event menu's entries are the buttons that open each popup; the
        // table's chat button, which the table greys, opens the chat.
        static readonly (string Field, string Same)[] Shared =
        {
            ("XocDiaButtonViewScript.ChatButton", "ChatIntialize.buttonChat"),
            ("EvenButtonViewScript.InboxButton", "EffectInitialize.btn_inboxEvent"),
            ("EvenButtonViewScript.KmButton", "EventNewsEffectInitialize.btn_KM"),
            ("EvenButtonViewScript.KhmmButton", "EventNewsEffectInitialize.btn_KHMM"),
            ("EvenButtonViewScript.ButtonLucky", "LuckyDayInitializer.LuckyDayButton"),
            ("EvenButtonViewScript.Button7Days", "SevenDayInitializer.SevenDayButton"),
            ("EvenButtonViewScript.ButtonFreeCoin", "FreeCoinInitializer.FreeCoinButton"),
            ("EvenButtonViewScript.ButtonMission", "MissionInitializer.MissionButton"),
        };

        public static void Register()
        {
            foreach (var count in Counts) Engine.PlaceholderCounts[count.Field] = count.Count;
            Engine.ResourceTypes["avatarDefault"] = typeof(Texture2D);
            foreach (var name in Names) Engine.PlaceholderNames[name.Field] = name.Name;
            foreach (var content in Children) Engine.PlaceholderContents[content.Field] = (owner, g) => Make(g, content.Children);
            foreach (var position in Positions) Engine.PlaceholderContents[position.Field] = (owner, g) => g.transform.localPosition = position.Position;
            foreach (var clicks in Clicks.GroupBy(c => c.Field.Split('/')[0]))
                Engine.PlaceholderContents[clicks.Key] = (owner, g) =>
                {
                    foreach (var click in clicks)
                    {
                        GameObject button = click.Field.Contains('/') ? g.transform.Find(click.Field.Substring(click.Field.IndexOf('/') + 1)).gameObject : g;
                        button.AddComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)owner, click.Method));
                    }
                };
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
                string[] parts = name.Split(':');
                Type t = Find(scene, parts[0]);
                if (t == null) continue;
                GameObject g = Engine.NewPlaceholder(t.Name, root.transform);
                foreach (string other in parts.Skip(1)) g.AddComponent(Find(scene, other));
                scripts.Add(g.AddComponent(t));
            }
            foreach (string name in sceneScripts.Where(n => n.Contains('='))) Place(root, scene, name);
            foreach (var shared in Shared) Share(root, shared.Field, shared.Same);
            Wire(root, scripts);
        }

        // The children of an entry of Children below the new placeholder g.
        static void Make(GameObject g, string[] children)
        {
            foreach (string child in children)
            {
                string[] parts = child.Split(':');
                GameObject made = g.transform.Find(parts[0].Replace("!", "")).gameObject;
                if (parts.Length > 1) made.AddComponent(Find("", parts[1]));
                if (parts[0].Contains('!')) made.SetActive(false);
            }
        }

        static void Share(GameObject root, string field, string same)
        {
            (Component a, FieldInfo fa) = Field(root, field);
            (Component b, FieldInfo fb) = Field(root, same);
            if (fa == null || fb == null) return;
            GameObject shared = (GameObject)fa.GetValue(a);
            GameObject made = fb.GetValue(b) as GameObject ?? ((Component)fb.GetValue(b)).gameObject;
            made.SetActive(false);
            Object.Destroy(made);
            fb.SetValue(b, fb.FieldType == typeof(GameObject) ? shared : (object)shared.GetComponent(fb.FieldType));
        }

        // "Type.field": the field and the scene's script of that type, if the scene has one.
        static (Component, FieldInfo) Field(GameObject root, string name)
        {
            int dot = name.LastIndexOf('.');
            Component c = root.GetComponentsInChildren<Component>(true).FirstOrDefault(s => s.GetType().Name == name.Substring(0, dot));
            return (c, c?.GetType().GetField(name.Substring(dot + 1)));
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
