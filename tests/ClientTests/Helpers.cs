/*
 * Supports client tests that start the helper process and answer its Windows Forms dialogs.
 * EndStartedHelpers finds child processes of this test process through /proc and kills those whose
 * command line names the merged helper. WithDialog runs code that shows a modal dialog on its own
 * STA thread while a timer plays the user's part. Find fetches a named control inside that dialog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ClientTests
{
    static class Helpers
    {
        /// <summary>
        /// Ends the helper processes this test process started; under Mono they would otherwise
        /// wait for their inactivity timeout.
        /// </summary>
        public static void EndStartedHelpers()
        {
            var self = Process.GetCurrentProcess().Id.ToString();
            foreach (var folder in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
            {
                // A process can exit between listing its folder and reading its files. The
                // resulting IOException is ignored and the scan goes on.
                try
                {
                    var stat = File.ReadAllText(Path.Combine(folder, "stat"));
                    // The stat line reads "pid (comm) state ppid ...", and comm may contain spaces
                    // or ')'. The text after the last ')' and its space is therefore split, and
                    // field 1 is the parent id. For example, "42 (mono) S 17 ..." gives "S 17 ..."
                    // and a parent of 17.
                    var parent = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1];
                    if (parent == self && File.ReadAllText(Path.Combine(folder, "cmdline")).Contains("BrukerFolderReaderServiceMerged.exe"))
                        Process.GetProcessById(int.Parse(Path.GetFileName(folder))).Kill();
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Runs action on an STA thread while a timer calls step every 200 ms until it returns
        /// true: the way a user answers the dialog that action opens.
        /// </summary>
        public static void WithDialog(Action action, Func<Form, bool> step)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // The last open form is taken as the dialog to act on, and ticks before any
                    // form appears do nothing.
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault();
                    try
                    {
                        if (form != null && step(form))
                            timer.Stop();
                    }
                    catch (Exception ex)
                    {
                        // On a failing step, the timer stops and the form is closed so that the
                        // modal call inside action returns. The failure is then rethrown after
                        // Join.
                        timer.Stop();
                        failure = ex;
                        form.Close();
                    }
                };
                timer.Start();
                // action blocks in the dialog's modal loop, which is what lets the timer's Tick
                // run on this same thread. A failure from step takes precedence over an exception
                // from action itself.
                try { action(); }
                catch (Exception e) { failure = failure ?? e; }
                timer.Dispose();
            });
            // Windows Forms dialogs and their timer need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception("Failed while the dialog was open", failure);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls. Single throws unless exactly one control has that
            // name.
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
