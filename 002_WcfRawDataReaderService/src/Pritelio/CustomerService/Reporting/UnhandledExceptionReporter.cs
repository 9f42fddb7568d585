using System;
using System.Windows.Forms;
using Pritelio.CustomerService.Reporting.Properties;

namespace Pritelio.CustomerService.Reporting
{
    /// <summary>
    /// Offers the user a crash report for any exception the process does not handle, and sends it
    /// to the reporting service when the user chooses Send.
    /// </summary>
    internal class UnhandledExceptionReporter
    {
        private readonly string programName;

        public UnhandledExceptionReporter(string programName)
        {
            this.programName = programName;
        }

        public void Start()
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ReportException((Exception)e.ExceptionObject);
        }

        internal void ReportException(Exception exception)
        {
            var crashReporter = new CrashReporter();
            crashReporter.PrepareReport(programName, exception);
            var report = crashReporter.CreateReport();
            using (var form = new CrashReportForm(programName) { Report = report })
            {
                if (form.ShowDialog() == DialogResult.OK)
                    report.Send(Settings.Default.Pritelio_CustomerService_Reporting_Mojo_Service);
            }
        }
    }
}
