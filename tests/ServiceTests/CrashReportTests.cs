/*
 * Tests the crash-reporting flow, in which an exception goes to UnhandledExceptionReporter on an
 * STA thread. A WinForms timer on that same thread answers the dialogs the reporter shows.
 * ReportAndAnswer opens the details dialog, records its text, closes it, and then presses Send or
 * Don't send. The tests then look at what a local ReportReceiver wrote into a temporary folder. A
 * last test builds a crash dump from a report's contact block and checks that CrashReporter reads
 * the program name back from it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Pritelio.CustomerService.Reporting;
using ReportingService;
using TestData;
using Xunit;

namespace ServiceTests
{
    public class CrashReportTests
    {
        /// <summary>
        /// Reports an exception as the helper's handler does, with a timer that answers the dialogs:
        /// it opens the details, reads and closes them, then presses Send or Don't send.
        /// </summary>
        private static string ReportAndAnswer(bool send)
        {
            // The reporting stand-in below, on this machine.
            Pritelio.CustomerService.Reporting.Properties.Settings.Default["Pritelio_CustomerService_Reporting_Mojo_Service"] =
                "http://localhost:18085/CustomerReporting/Service.asmx";
            // detailsShown is also the timer's state: null before the link is clicked, empty while
            // the details dialog is pending, and the details text once it has been read.
            string detailsShown = null;
            Helper.RunOnStaThread(() =>
            {
                // The timer is created on the reporting thread, so its ticks are handled by the
                // message loops of the modal dialogs that ReportException shows.
                var timer = new Timer { Interval = 200 };
                var busy = false;
                timer.Tick += (s, e) =>
                {
                    // Keeps a tick from acting while a click made inside the handler is still
                    // running.
                    if (busy)
                        return;
                    busy = true;
                    var open = Application.OpenForms.Cast<Form>().ToList();
                    var details = open.OfType<DetailsForm>().FirstOrDefault();
                    var crash = open.OfType<CrashReportForm>().FirstOrDefault();
                    // The details dialog is checked first because it opens on top of the crash
                    // form.
                    if (details != null)
                    {
                        detailsShown = details.Details;
                        details.CancelButton.PerformClick();
                    }
                    else if (crash != null && detailsShown == null)
                    {
                        Assert.Equal("Bruker Folder Loader", crash.Text);
                        var link = (LinkLabel)crash.Controls.Find("details", true).Single();
                        // Marking the state empty stops this branch from running again before the
                        // details dialog appears.
                        detailsShown = string.Empty;
                        // Posted, so that the details dialog opens outside this handler.
                        crash.BeginInvoke((Action)(() => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) })));
                    }
                    else if (crash != null && detailsShown != string.Empty)
                    {
                        // Sending happens only after the details text has been read, and the timer
                        // is stopped first so that no later tick acts on a closing form.
                        timer.Stop();
                        ((Button)crash.Controls.Find(send ? "send" : "noSend", true).Single()).PerformClick();
                    }
                    busy = false;
                };
                timer.Start();
                // The timer's ticks answer each dialog this call shows.
                new UnhandledExceptionReporter("Bruker Folder Loader").ReportException(MakeException());
                timer.Dispose();
            });
            return detailsShown;
        }

        /// <summary>
        /// The exception is thrown and caught so that it carries a stack trace.
        /// </summary>
        private static Exception MakeException()
        {
            try
            {
                throw new FileNotFoundException("No such sample folder");
            }
            catch (Exception e)
            {
                return e;
            }
        }

        [Fact]
        public void SendDeliversTheReportShownInTheDetails()
        {
            var folder = MzML.TempFolder();
            // The receiver answers at the address set in ReportAndAnswer and writes each report it
            // receives into folder.
            using (new ReportReceiver("http://localhost:18085/CustomerReporting/", folder))
            {
                var details = ReportAndAnswer(true);

                Assert.Contains("No such sample folder", details);
                // Exactly one report file arrives, and its contact and exception elements carry
                // the program name and the message.
                var report = XElement.Parse(File.ReadAllText(Directory.GetFiles(folder).Single()));
                XNamespace crp = "urn://crs.example/codebase/crashreport/1.0";
                Assert.Equal("Bruker Folder Loader", (string)report.Element(crp + "contact").Element(crp + "program").Attribute("name"));
                Assert.Equal("No such sample folder", (string)report.Element(crp + "ManagedException").Element(crp + "Message"));
            }
        }

        [Fact]
        public void DontSendDeliversNothing()
        {
            var folder = MzML.TempFolder();
            using (new ReportReceiver("http://localhost:18085/CustomerReporting/", folder))
            {
                ReportAndAnswer(false);

                // Nothing was sent, so the receiver wrote no file.
                Assert.Empty(Directory.GetFiles(folder));
            }
        }

        [Fact]
        public void ProgramNameIsReadBackFromASavedContact()
        {
            var reporter = new CrashReporter();
            reporter.PrepareReport("Bruker Folder Loader", MakeException());
            var contact = XElement.Parse(reporter.CreateReport().Contact);
            // A crash dump stores the contact without its namespace, then the exception details.
            contact.DescendantsAndSelf().ToList().ForEach(e => e.Name = e.Name.LocalName);
            contact.Attributes().Where(a => a.IsNamespaceDeclaration).Remove();
            // Null characters end the contact block and then the exception block.
            var dump = contact.ToString(SaveOptions.DisableFormatting) + "\0" + "<ManagedException><Type>T</Type></ManagedException>\0\0";

            var fromDump = new CrashReporter();
            // The dump is passed to the reporter as UTF-16 little-endian bytes.
            fromDump.PrepareReportFromCrashDump(null, new MemoryStream(System.Text.Encoding.Unicode.GetBytes(dump)));

            Assert.Equal("Bruker Folder Loader", fromDump.ProgramName);
            Assert.NotNull(fromDump.ProgramDetails);

            var unnamed = new CrashReporter();
            // A program element without a name attribute leaves ProgramName null.
            unnamed.PrepareReportFromCrashDump(null, new MemoryStream(System.Text.Encoding.Unicode.GetBytes("<contact><program/></contact>\0" + "<ManagedException/>\0")));
            Assert.Null(unnamed.ProgramName);
        }
    }
}
