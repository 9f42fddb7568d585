/*
 * Tests ImportWizard page navigation using a recording page. Each Page logs every Activate and
 * Deactivate call with its direction, can refuse to be left through LetGo, and can be marked
 * irrelevant. The dialog runs inside Helpers.WithDialog while a callback clicks Next and Back. The
 * logs then show which pages were shown and left, and in what order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WcfRawDataReaderClient;
using Xunit;

namespace ClientTests
{
    public class WizardTests
    {
        /// <summary>
        /// CanContinue is always true, so only Deactivate and IsRelevant steer the wizard's
        /// navigation.
        /// </summary>
        private class Page : IWizardPage
        {
            public readonly List<string> Calls = new List<string>();
            public bool Relevant = true;
            public bool LetGo = true;
            private readonly UserControl control = new UserControl();

            public UserControl PageControl { get { return control; } }
            public string Title { get { return "title"; } }
            public string Subtitle { get { return "subtitle"; } }
            public bool CanContinue { get { return true; } }
            public bool IsRelevant { get { return Relevant; } }
            /// <summary>
            /// The accessors are empty, so this page never raises ValuesChanged.
            /// </summary>
            public event EventHandler ValuesChanged { add { } remove { } }

            public bool Deactivate(WizardDirection direction)
            {
                Calls.Add(direction == WizardDirection.Next ? "leave next" : "leave back");
                return LetGo;
            }

            public void Activate(WizardDirection direction)
            {
                Calls.Add(direction == WizardDirection.Next ? "show next" : "show back");
            }
        }

        [Fact]
        public void NavigationSkipsIrrelevantPagesAndHonoursDeactivate()
        {
            // first refuses the first Next it sees, and skipped must never be shown.
            var first = new Page { LetGo = false };
            var skipped = new Page { Relevant = false };
            var last = new Page();
            var result = DialogResult.None;

            Helpers.WithDialog(() =>
            {
                using (var wizard = new ImportWizard())
                {
                    wizard.AddPage(first);
                    wizard.AddPage(skipped);
                    wizard.AddPage(last);
                    result = wizard.ShowDialog();
                }
            }, wizard =>
            {
                var next = Helpers.Find<Button>(wizard, "nextButton");
                var back = Helpers.Find<Button>(wizard, "backButton");
                // Back is disabled on the first page.
                Assert.False(back.Enabled);
                // first.Deactivate refuses this click, so the wizard stays on first, which logs a
                // leave but no new show.
                next.PerformClick();
                first.LetGo = true;
                // This click skips the irrelevant page and shows last, the final page, so Next
                // turns into Finish.
                next.PerformClick();
                Assert.Equal("&Finish", next.Text);
                // Back returns to first, passing over skipped again.
                back.PerformClick();
                Assert.Equal("&Next >", next.Text);
                // The first click moves from first to last, and the second one finishes the dialog
                // with OK.
                next.PerformClick();
                next.PerformClick();
                return true;
            });

            Assert.Equal(DialogResult.OK, result);
            // The first leave is the refused one, the second moves on to last, and after Back the
            // last leave moves on again.
            Assert.Equal(new[] { "show next", "leave next", "leave next", "show back", "leave next" }, first.Calls);
            Assert.Empty(skipped.Calls);
            Assert.Equal(new[] { "show next", "leave back", "show next", "leave next" }, last.Calls);
        }
    }
}
