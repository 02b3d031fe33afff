using System.Collections;
using System.Collections.Generic;
using Model.Helper;
using Model.Object;
using Player;
using UnityEngine;
using View;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The money formats the labels show, the view's updater dispatch and the popup's buttons.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void MoneyIsWrittenInFullOrShortenedWithoutRoundingUp()
        {
            Assert.Equal("1.250.000", MoneyHelper.FormatAbsoluteWithoutUnit(1250000));
            Assert.Equal("1.250.000 VP", MoneyHelper.FormatAbsoluteGold(1250000));
            Assert.Equal("-5.000 Silver", MoneyHelper.FormatAbsoluteSilver(-5000));
            Assert.Equal("999", MoneyHelper.FormatRelativelyWithoutUnit(999));
            Assert.Equal("1,99K", MoneyHelper.FormatRelativelyWithoutUnit(1999));
            Assert.Equal("1,25M Silver", MoneyHelper.FormatRelatively(1259999));
            Assert.Equal("2B", MoneyHelper.FormatRelativelyWithoutUnit(2000000000));
            Assert.Equal("1,2M", MoneyHelper.FormatRelativelyWithoutUnitForCenter(1290000));
        }

        private class ProbeView : ViewScript
        {
            public readonly List<string> Calls = new List<string>();

            private void Awake()
            {
                RegisterUpdater(ShowName);
            }

            private void ShowName(Dictionary<string, object> param)
            {
                Calls.Add("ShowName " + param["name"]);
            }

            public IEnumerator Step(string name, OnIEnumeratorEnd end, System.Func<bool> until)
            {
                Calls.Add("start " + name);
                while (!until())
                {
                    yield return null;
                }
                end.OnEnd(this);
            }
        }

        [Fact]
        public void ViewCallsUpdatersByNameAndRunsSequentialRoutinesInTurn()
        {
            // The engine is the player's, started once for all tests: a view made before that start
            // would lose the game's routine helper (MonoBehaviourHelper) to it, and no later test could connect.
            PlayerHost player = World.Player;
            ProbeView view = new GameObject("probe").AddComponent<ProbeView>();
            view.OnUpdateUI("ShowName", new Dictionary<string, object> { { "name", "Ann" } });
            view.OnUpdateUI("NoSuchUpdater", null);
            Assert.Equal(new[] { "ShowName Ann" }, view.Calls);

            bool firstMayEnd = false;
            OnIEnumeratorEnd firstEnd = new OnIEnumeratorEnd();
            OnIEnumeratorEnd secondEnd = new OnIEnumeratorEnd();
            view.OnUpdateUI("RunViewScript", new Dictionary<string, object>
            {
                { "ienumerator", new IEnumeratorS(view.Step("first", firstEnd, () => firstMayEnd), firstEnd) }, { "seq_exe", true },
            });
            view.OnUpdateUI("RunViewScript", new Dictionary<string, object>
            {
                { "ienumerator", new IEnumeratorS(view.Step("second", secondEnd, () => true), secondEnd) }, { "seq_exe", true },
            });
            for (int i = 0; i < 5; i++)
            {
                player.RunFrame();
            }
            Assert.DoesNotContain("start second", view.Calls);
            firstMayEnd = true;
            for (int i = 0; i < 5; i++)
            {
                player.RunFrame();
            }
            Assert.Equal(new[] { "ShowName Ann", "start first", "start second" }, view.Calls);
            Assert.True(secondEnd.IsEnded);
            Object.Destroy(view.gameObject);
            player.RunFrame();
        }

        [Fact]
        public void AnOkThatOpensTheNextPopupLeavesItOpenWithItsOwnButtons()
        {
            // As the splash's failed version check asks at once whether to retry.
            PlayerHost player = World.Player;
            PopupViewScript popup = PopupViewScript.GetInstance();
            bool retried = false;
            popup.ShowAlertPopup("Checking Version Fail", () => popup.ShowFullPopup("Do you want to retry?", () => retried = true), "ok_default", 10);
            player.RunFor(0.5);
            World.Run("click PopupPrefab(Clone)/OKButton");
            player.RunFor(0.5);
            Assert.Contains("Do you want to retry?", World.Run("show PopupPrefab(Clone)/Content"));
            Assert.Equal(1f, popup.PopupPanel.alpha);
            World.Run("click PopupPrefab(Clone)/OKButton");
            Assert.True(retried);
        }
    }
}
