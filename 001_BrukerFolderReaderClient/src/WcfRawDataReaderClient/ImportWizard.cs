/*
 * Hosts pages added through AddPage and shows one at a time in pagePanel, with its title and
 * subtitle in the header. current holds the index of the shown page, or -1 before any is shown.
 * Back and Next move to the nearest relevant page in that direction once the shown page agrees to
 * Deactivate. Buttons are refreshed on each page change and whenever any page raises
 * ValuesChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Shows its pages one at a time, skipping those that are not relevant. Finish on the last page
    /// closes it with DialogResult.OK, Cancel with DialogResult.Cancel.
    /// </summary>
    internal class ImportWizard : Form
    {
        #region Windows Form Designer generated code

        private Panel headerPanel;
        private Label titleLabel;
        private Label subtitleLabel;
        private Panel pagePanel;
        private Button backButton;
        private Button nextButton;
        private Button cancelButton;

        private void InitializeComponent()
        {
            this.headerPanel = new Panel();
            this.titleLabel = new Label();
            this.subtitleLabel = new Label();
            this.pagePanel = new Panel();
            this.backButton = new Button();
            this.nextButton = new Button();
            this.cancelButton = new Button();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = Color.White;
            this.headerPanel.Controls.Add(this.titleLabel);
            this.headerPanel.Controls.Add(this.subtitleLabel);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new Size(592, 56);
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.titleLabel.Location = new Point(12, 9);
            this.titleLabel.Name = "titleLabel";
            // 
            // subtitleLabel
            // 
            this.subtitleLabel.AutoSize = true;
            this.subtitleLabel.Location = new Point(24, 30);
            this.subtitleLabel.Name = "subtitleLabel";
            // 
            // pagePanel
            // 
            this.pagePanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pagePanel.Location = new Point(0, 56);
            this.pagePanel.Name = "pagePanel";
            this.pagePanel.Size = new Size(592, 451);
            // 
            // backButton
            // 
            this.backButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.backButton.Location = new Point(334, 515);
            this.backButton.Name = "backButton";
            this.backButton.Size = new Size(80, 25);
            this.backButton.TabIndex = 1;
            this.backButton.Text = "< &Back";
            this.backButton.Click += backButton_Click;
            // 
            // nextButton
            // 
            this.nextButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.nextButton.Location = new Point(420, 515);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new Size(80, 25);
            this.nextButton.TabIndex = 2;
            this.nextButton.Click += nextButton_Click;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(506, 515);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(80, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            // 
            // ImportWizard
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(592, 550);
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private readonly List<IWizardPage> pages = new List<IWizardPage>();
        private int current = -1;

        public ImportWizard()
        {
            InitializeComponent();
        }

        public void AddPage(IWizardPage page)
        {
            pages.Add(page);
            // Every page's ValuesChanged refreshes the buttons, but UpdateButtons reads only the
            // current page's CanContinue.
            page.ValuesChanged += (sender, e) => UpdateButtons();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // current is still -1 here; if no relevant page is found, ShowPage leaves the panel
            // empty and the buttons untouched.
            ShowPage(RelevantPage(current, WizardDirection.Next), WizardDirection.Next);
        }

        /// <summary>
        /// The index of the next relevant page from index in that direction, or -1 when there is
        /// none.
        /// </summary>
        private int RelevantPage(int index, WizardDirection direction)
        {
            // Steps with direction.Navigate and stops at the first page whose IsRelevant is true,
            // or once the index leaves 0 to pages.Count - 1. Relevance is read anew on each call.
            for (index = direction.Navigate(index); index >= 0 && index < pages.Count; index = direction.Navigate(index))
            {
                if (pages[index].IsRelevant)
                    return index;
            }
            return -1;
        }

        private void ShowPage(int index, WizardDirection direction)
        {
            // Set even for -1, so UpdateButtons and Navigate then do nothing.
            current = index;
            pagePanel.Controls.Clear();
            if (index < 0)
                return;
            var page = pages[index];
            page.PageControl.Dock = DockStyle.Fill;
            pagePanel.Controls.Add(page.PageControl);
            titleLabel.Text = page.Title;
            subtitleLabel.Text = page.Subtitle;
            // Activate runs after the control is in the panel, and UpdateButtons after Activate,
            // so the buttons reflect any state the page sets up when shown.
            page.Activate(direction);
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            if (current < 0)
                return;
            backButton.Enabled = RelevantPage(current, WizardDirection.Back) >= 0;
            // With no relevant page ahead the same button reads Finish, and Navigate then closes
            // with OK.
            nextButton.Text = RelevantPage(current, WizardDirection.Next) >= 0 ? "&Next >" : "&Finish";
            nextButton.Enabled = pages[current].CanContinue;
        }

        private void Navigate(WizardDirection direction)
        {
            // A page returning false from Deactivate keeps the wizard on it; Back with no relevant
            // page behind does nothing.
            if (current < 0 || !pages[current].Deactivate(direction))
                return;
            var target = RelevantPage(current, direction);
            if (target >= 0)
            {
                ShowPage(target, direction);
            }
            else if (direction == WizardDirection.Next)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            Navigate(WizardDirection.Next);
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            Navigate(WizardDirection.Back);
        }
    }
}
