using System.ComponentModel;
using System.Windows.Forms;

namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// Summary description for DetailsForm.
	/// </summary>
	internal class DetailsForm : Form
    {
        #region Fields (2) 

        private TextBox details;
        /// <summary>
        /// It is the form's CancelButton with DialogResult.Cancel. Esc or a click closes a modal
        /// dialog with Cancel.
        /// </summary>
        private Button close;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private Container components;

        #endregion Fields 

        #region Constructors (1) 

        public DetailsForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        #endregion Constructors 

        #region Methods (2) 

        // Protected Methods (1) 

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only on an explicit dispose and only once it exists.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        // Private Methods (1) 

        //Required method for Designer support - do not modify
		//the contents of this method with the code editor.
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailsForm));
            this.details = new System.Windows.Forms.TextBox();
            this.close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // details
            // 
            resources.ApplyResources(this.details, "details");
            this.details.Name = "details";
            this.details.ReadOnly = true;
            // 
            // close
            // 
            resources.ApplyResources(this.close, "close");
            this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.close.Name = "close";
            // 
            // DetailsForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.close;
            this.Controls.Add(this.close);
            this.Controls.Add(this.details);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DetailsForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Methods 

        #region Properties (1) 

        /// <summary>
        /// ReadOnly stops only user edits. The setter replaces the whole text.
        /// </summary>
        public string Details
        {
            get { return details.Text; }
            set { details.Text = value; }
        }

        #endregion Properties 
    }
}
