/*
 * Shows a fixed dialog telling the user the named program hit a problem and asking whether to send
 * a report. Send closes it with DialogResult.OK, while the cancel button or Escape returns Cancel.
 * The details link shows the assigned Report's text in a DetailsForm, so Report must be set before
 * that link is clicked.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using Pritelio.CustomerService.Reporting.Properties;


namespace Pritelio.CustomerService.Reporting
{
    internal class CrashReportForm : Form
    {
        private Label sorry;
        private Label itHelps;
        private Label encrypted;
        private Button send;
        private Button noSend;
        private Panel topPanel;
        private Label tellUs;
        private LinkLabel details;
        private System.ComponentModel.Container components = null;
        private PictureBox logoBox;

        private Report report;

        public CrashReportForm(string programName)
        {
            InitializeComponent();

            if (OemSettings.IsOemVersion)
            {
                logoBox.Visible = false;
            }

            Text = programName;
            // ProblemTitle is a format string whose placeholder receives programName.
            sorry.Text = string.Format(CultureInfo.CurrentCulture, Resources.ProblemTitle, programName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CrashReportForm));
            sorry = new System.Windows.Forms.Label();
            itHelps = new System.Windows.Forms.Label();
            encrypted = new System.Windows.Forms.Label();
            send = new System.Windows.Forms.Button();
            noSend = new System.Windows.Forms.Button();
            topPanel = new System.Windows.Forms.Panel();
            logoBox = new System.Windows.Forms.PictureBox();
            tellUs = new System.Windows.Forms.Label();
            details = new System.Windows.Forms.LinkLabel();
            topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(logoBox)).BeginInit();
            SuspendLayout();
            // 
            // sorry
            // 
            resources.ApplyResources(sorry, "sorry");
            sorry.BackColor = System.Drawing.Color.Transparent;
            sorry.Name = "sorry";
            // 
            // itHelps
            // 
            resources.ApplyResources(itHelps, "itHelps");
            itHelps.Name = "itHelps";
            // 
            // encrypted
            // 
            resources.ApplyResources(encrypted, "encrypted");
            encrypted.Name = "encrypted";
            // 
            // send
            // 
            resources.ApplyResources(send, "send");
            send.Name = "send";
            send.Click += new System.EventHandler(send_Click);
            // 
            // noSend
            // 
            resources.ApplyResources(noSend, "noSend");
            noSend.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            noSend.Name = "noSend";
            // 
            // topPanel
            // 
            resources.ApplyResources(topPanel, "topPanel");
            topPanel.BackColor = System.Drawing.Color.White;
            topPanel.Controls.Add(logoBox);
            topPanel.Controls.Add(sorry);
            topPanel.Name = "topPanel";
            topPanel.Paint += new System.Windows.Forms.PaintEventHandler(topPanel_Paint);
            // 
            // logoBox
            // 
            resources.ApplyResources(logoBox, "logoBox");
            logoBox.Name = "logoBox";
            logoBox.TabStop = false;
            // 
            // tellUs
            // 
            resources.ApplyResources(tellUs, "tellUs");
            tellUs.Name = "tellUs";
            // 
            // details
            // 
            resources.ApplyResources(details, "details");
            details.LinkColor = System.Drawing.SystemColors.ControlText;
            details.Name = "details";
            details.TabStop = true;
            details.UseCompatibleTextRendering = true;
            details.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(details_LinkClicked);
            // 
            // CrashReportForm
            // 
            AcceptButton = send;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = noSend;
            Controls.Add(details);
            Controls.Add(tellUs);
            Controls.Add(topPanel);
            Controls.Add(noSend);
            Controls.Add(send);
            Controls.Add(encrypted);
            Controls.Add(itHelps);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CrashReportForm";
            ShowInTaskbar = false;
            topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(logoBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private void details_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The wait cursor covers building the details form and reading ReportText, and is
            // reset before the modal dialog opens. The form is disposed afterwards because
            // ShowDialog does not dispose it on close.
            Cursor = Cursors.WaitCursor;
            DetailsForm detailsForm = new DetailsForm();
            detailsForm.Details = report.ReportText;
            Cursor = Cursors.Default;
            detailsForm.ShowDialog(this);
            detailsForm.Dispose();
        }

        private void send_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void topPanel_Paint(object sender, PaintEventArgs e)
        {
            // Draws a dark gray separator two pixels above the panel's bottom edge, e.g. a
            // 60-pixel panel gets its line at y = 58.
            int y = topPanel.Height - 2;
            e.Graphics.DrawLine(Pens.DarkGray, 0, y, topPanel.Width, y);
        }

        public Report Report
        {
            get
            {
                return report;
            }
            set
            {
                report = value;
            }
        }
    }
}
