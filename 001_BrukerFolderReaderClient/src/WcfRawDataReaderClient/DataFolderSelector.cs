/*
 * Lists the sub-folders of the folder typed or browsed to. It keeps those whose names end with the
 * set extension and that the IsASampleFolder handlers leave marked as samples. The list is rebuilt
 * whenever the path text, the extension or the set of handlers changes. Each rebuild, like each
 * selection change, raises FolderSelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// A folder box and the list of that folder's sample folders: sub-folders whose names end with
    /// the folder extension (in any case) and for which IsASampleFolder answers true.
    /// </summary>
    public class DataFolderSelector : UserControl
    {
        #region Windows Form Designer generated code

        private Label folderLabel;
        private TextBox folderBox;
        private Button browseButton;
        private Label samplesLabel;
        private ListBox samplesList;

        private void InitializeComponent()
        {
            this.folderLabel = new Label();
            this.folderBox = new TextBox();
            this.browseButton = new Button();
            this.samplesLabel = new Label();
            this.samplesList = new ListBox();
            this.SuspendLayout();
            // 
            // folderLabel
            // 
            this.folderLabel.AutoSize = true;
            this.folderLabel.Location = new Point(8, 11);
            this.folderLabel.Name = "folderLabel";
            this.folderLabel.Text = "Folder:";
            // 
            // folderBox
            // 
            this.folderBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.folderBox.Location = new Point(60, 8);
            this.folderBox.Name = "folderBox";
            this.folderBox.Size = new Size(440, 20);
            this.folderBox.TabIndex = 0;
            this.folderBox.TextChanged += folderBox_TextChanged;
            // 
            // browseButton
            // 
            this.browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.browseButton.Location = new Point(508, 6);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new Size(76, 24);
            this.browseButton.TabIndex = 1;
            this.browseButton.Text = "Browse...";
            this.browseButton.Click += browseButton_Click;
            // 
            // samplesLabel
            // 
            this.samplesLabel.AutoSize = true;
            this.samplesLabel.Location = new Point(8, 40);
            this.samplesLabel.Name = "samplesLabel";
            this.samplesLabel.Text = "Samples:";
            // 
            // samplesList
            // 
            this.samplesList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.samplesList.DisplayMember = "Name";
            this.samplesList.IntegralHeight = false;
            this.samplesList.Location = new Point(8, 60);
            this.samplesList.Name = "samplesList";
            this.samplesList.SelectionMode = SelectionMode.MultiExtended;
            this.samplesList.Size = new Size(576, 383);
            this.samplesList.TabIndex = 2;
            this.samplesList.SelectedIndexChanged += samplesList_SelectedIndexChanged;
            // 
            // DataFolderSelector
            // 
            this.Controls.Add(this.folderLabel);
            this.Controls.Add(this.folderBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.samplesLabel);
            this.Controls.Add(this.samplesList);
            this.Name = "DataFolderSelector";
            this.Size = new Size(592, 451);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private string folderExtension = string.Empty;
        /// <summary>
        /// Backing delegate for the custom IsASampleFolder event, so that add and remove can
        /// rebuild the list.
        /// </summary>
        private EventHandler<IsASampleFolderArgs> isASampleFolder;

        public DataFolderSelector()
        {
            InitializeComponent();
        }

        public event EventHandler FolderSelectionChanged;

        /// <summary>
        /// Asked for each candidate sub-folder; the list is built again when a handler is added.
        /// </summary>
        public event EventHandler<IsASampleFolderArgs> IsASampleFolder
        {
            add
            {
                isASampleFolder += value;
                FillSamples();
            }
            remove
            {
                isASampleFolder -= value;
                FillSamples();
            }
        }

        public string FolderPath
        {
            get { return folderBox.Text; }
            // Going through the text box means that setting a new path rebuilds the list through
            // folderBox_TextChanged.
            set { folderBox.Text = value; }
        }

        public void SetFolderExtension(string extension)
        {
            folderExtension = extension;
            FillSamples();
        }

        public IEnumerable<FileSystemInfo> SelectedSamples
        {
            // ToList takes a copy, so the result does not follow later selection changes.
            get { return samplesList.SelectedItems.Cast<FileSystemInfo>().ToList(); }
        }

        private void FillSamples()
        {
            // Clearing drops the current selection; BeginUpdate holds off redrawing until all
            // items are added.
            samplesList.BeginUpdate();
            samplesList.Items.Clear();
            // A path that does not exist leaves the list empty instead of throwing.
            if (Directory.Exists(FolderPath))
            {
                // Sorted by name ignoring case, e.g. "beta" after "Alpha". The extension test runs
                // before the handlers, so they are asked only about matching names.
                foreach (var folder in new DirectoryInfo(FolderPath).GetDirectories().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase))
                {
                    if (folder.Name.EndsWith(folderExtension, StringComparison.OrdinalIgnoreCase) && AsksAsSample(folder))
                        samplesList.Items.Add(folder);
                }
            }
            samplesList.EndUpdate();
            OnFolderSelectionChanged();
        }

        private bool AsksAsSample(DirectoryInfo folder)
        {
            // Args start as true, so with no handler every matching folder counts. All handlers
            // share these args, so a later handler can set back what an earlier one cleared.
            var args = new IsASampleFolderArgs(folder);
            if (isASampleFolder != null)
                isASampleFolder(this, args);
            return args.IsASampleFolder;
        }

        private void OnFolderSelectionChanged()
        {
            if (FolderSelectionChanged != null)
                FolderSelectionChanged(this, EventArgs.Empty);
        }

        private void folderBox_TextChanged(object sender, EventArgs e)
        {
            FillSamples();
        }

        private void samplesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnFolderSelectionChanged();
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            // Opens at the current path; a cancelled dialog leaves the path unchanged.
            using (var dialog = new FolderBrowserDialog { SelectedPath = FolderPath })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    FolderPath = dialog.SelectedPath;
            }
        }
    }
}
