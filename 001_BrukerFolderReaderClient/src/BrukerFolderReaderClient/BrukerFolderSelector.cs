/*
 * Wizard page that lets the user pick sample folders and writes the selection into the shared
 * ImportParameters. The embedded DataFolderSelector asks through IsASampleFolder whether a folder
 * is a sample. The answer is yes when DataFiles finds exactly one analysis.baf or analysis.yep
 * file in it. Each selection change copies SelectedSamples into parameters.Samples and raises
 * ValuesChanged. CanContinue turns true once any sample is selected, and moving forward stores the
 * current folder as the starting folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WcfRawDataReaderClient;

namespace BrukerFolderReaderClient
{
    public class BrukerFolderSelector : UserControl, IWizardPage
    {
        #region Windows Form Designer generated code
        
        private IContainer components = null;
        private DataFolderSelector dataFolderSelector;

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
            this.dataFolderSelector = new DataFolderSelector();
            this.SuspendLayout();
            // 
            // dataFolderSelector
            // 
            this.dataFolderSelector.Dock = DockStyle.Fill;
            this.dataFolderSelector.Location = new Point(0, 0);
            this.dataFolderSelector.Name = "dataFolderSelector";
            this.dataFolderSelector.Size = new Size(592, 451);
            this.dataFolderSelector.TabIndex = 1;
            // 
            // BrukerFolderSelector
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dataFolderSelector);
            this.Name = "BrukerFolderSelector";
            this.Size = new Size(592, 451);
            this.ResumeLayout(false);
        }
        #endregion
        public event EventHandler ValuesChanged;

        private readonly ImportParameters parameters;

        public BrukerFolderSelector(ImportParameters parameters)
        {
            InitializeComponent();
            this.parameters = parameters;
            this.dataFolderSelector.FolderPath = Properties.Settings.Default.StartingFolder;
            this.dataFolderSelector.SetFolderExtension(".D");
            this.dataFolderSelector.IsASampleFolder += dataFolderSelector_IsASampleFolder;
            dataFolderSelector.FolderSelectionChanged += dataFolderSelector_FolderSelectionChanged;
        }

        private void dataFolderSelector_FolderSelectionChanged(object sender, EventArgs e)
        {
            // ToList takes a snapshot, so parameters.Samples does not follow later selection
            // changes; only this handler refreshes it.
            parameters.Samples = SelectedSamples.ToList();
            if (ValuesChanged != null)
            {
                ValuesChanged(this, new EventArgs());
            }
        }

        static void dataFolderSelector_IsASampleFolder(object sender, IsASampleFolderArgs e)
        {
           // A folder holding both files gives a count of 2 and is rejected, as is a folder
           // holding neither.
           e.IsASampleFolder = DataFiles(e.Folder).Count() == 1;
        }

        /// <summary>
        /// Looks only in the folder itself, not its subfolders, for these two exact names;
        /// ReaderApi uses the same list to open readers and streams.
        /// </summary>
        public static IEnumerable<FileInfo> DataFiles(DirectoryInfo topFolder)
        {
            var retVal = new List<FileInfo>();
            retVal.AddRange(topFolder.GetFiles("analysis.baf"));
            retVal.AddRange(topFolder.GetFiles("analysis.yep"));
            return retVal;
        }

        public IEnumerable<FileSystemInfo> SelectedSamples
        {
            get { return dataFolderSelector.SelectedSamples; }
        }

        #region IWizardPage Members

        public UserControl PageControl
        {
            get { return this; }
        }

        public string Title
        {
            get { return "Select samples"; }
        }

        public string Subtitle
        {
            get { return "Select folders containing .baf or .yep files"; }
        }

        public bool CanContinue
        {
            get { return SelectedSamples.Any(); }
        }

        public bool IsRelevant
        {
            get { return true; }
        }

        public bool Deactivate(WizardDirection direction)
        {
            // Only a forward move stores the folder, so going back keeps the previous starting
            // folder; leaving is never blocked because true is always returned.
            if (direction == WizardDirection.Next)
            {
                Properties.Settings.Default.StartingFolder = dataFolderSelector.FolderPath;
            }
            return true;
        }

        public void Activate(WizardDirection direction)
        {
        }

        #endregion
    }
}
