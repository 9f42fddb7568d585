/*
 * Shows a checkbox and six number boxes for the calibration values, filled once from the
 * MzCalibrationParameters passed in. After that, each edit copies every box back into that same
 * object and raises ValuesChanged. The six value boxes are enabled only while the checkbox is
 * ticked. As a wizard page it can always continue, is always relevant, and never blocks leaving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WcfRawDataReaderClient;

namespace BrukerFolderReaderClient
{
    /// <summary>
    /// Wizard page that edits the m/z calibration; each change is written to the parameters at
    /// once.
    /// </summary>
    public class MzCalibrationPage : UserControl, IWizardPage
    {
        #region Windows Form Designer generated code

        private CheckBox performCalibration;
        private NumericUpDown intensityCutoff;
        private NumericUpDown mzWindow;
        private NumericUpDown calibrantMz1;
        private NumericUpDown calibrationCharge1;
        private NumericUpDown calibrantMz2;
        private NumericUpDown calibrationCharge2;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.performCalibration = new CheckBox { Name = "performCalibration", Text = "Calibrate m/z values", AutoSize = true, Location = new Point(12, 12) };
            this.intensityCutoff = NumberBox("intensityCutoff", "Intensity threshold:", 44, 0, 1000000000m, 0, 100m);
            this.mzWindow = NumberBox("mzWindow", "m/z window:", 72, 0.0001m, 10m, 4, 0.001m);
            this.calibrantMz1 = NumberBox("calibrantMz1", "Compound 1 m/z:", 112, 0, 100000m, 7, 1m);
            this.calibrationCharge1 = NumberBox("calibrationCharge1", "Compound 1 charge:", 140, 1, 100m, 0, 1m);
            this.calibrantMz2 = NumberBox("calibrantMz2", "Compound 2 m/z:", 180, 0, 100000m, 7, 1m);
            this.calibrationCharge2 = NumberBox("calibrationCharge2", "Compound 2 charge:", 208, 1, 100m, 0, 1m);
            this.Controls.Add(this.performCalibration);
            this.Name = "MzCalibrationPage";
            this.Size = new Size(592, 451);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Adds a label and a box for one value at the given top and returns the box. The label
        /// sits 3 pixels lower so its text lines up with the box. Both controls go straight into
        /// Controls, which is why InitializeComponent adds only the checkbox itself.
        /// </summary>
        private NumericUpDown NumberBox(string name, string label, int top, decimal minimum, decimal maximum, int decimals, decimal increment)
        {
            this.Controls.Add(new Label { Text = label, AutoSize = true, Location = new Point(32, top + 3) });
            var box = new NumericUpDown
            {
                Name = name, Location = new Point(170, top), Size = new Size(140, 20),
                Minimum = minimum, Maximum = maximum, DecimalPlaces = decimals, Increment = increment
            };
            this.Controls.Add(box);
            return box;
        }

        #endregion

        private readonly MzCalibrationParameters parameters;
        private readonly NumericUpDown[] valueBoxes;

        public event EventHandler ValuesChanged;

        public MzCalibrationPage(MzCalibrationParameters parameters)
        {
            InitializeComponent();
            // Built after InitializeComponent, because the box fields are null until it runs;
            // EnableValues and the handler loop both go through this array.
            valueBoxes = new[] { intensityCutoff, mzWindow, calibrantMz1, calibrationCharge1, calibrantMz2, calibrationCharge2 };
            this.parameters = parameters;
            performCalibration.Checked = parameters.PerformCalibration;
            // Each Value setter throws ArgumentOutOfRangeException when a stored value lies
            // outside that box's Minimum and Maximum, e.g. a window of 20 against the maximum of
            // 10.
            intensityCutoff.Value = (decimal)parameters.IntensityCutoff;
            mzWindow.Value = (decimal)parameters.MzWindow;
            calibrantMz1.Value = (decimal)parameters.CalibrantMz1;
            calibrationCharge1.Value = parameters.CalibrationCharge1;
            calibrantMz2.Value = (decimal)parameters.CalibrantMz2;
            calibrationCharge2.Value = parameters.CalibrationCharge2;
            EnableValues();

            // Handlers are attached only after the initial values are set, so loading them neither
            // writes back to parameters nor raises ValuesChanged.
            performCalibration.CheckedChanged += ValueChanged;
            foreach (var box in valueBoxes)
                box.ValueChanged += ValueChanged;
        }

        private void EnableValues()
        {
            foreach (var box in valueBoxes)
                box.Enabled = performCalibration.Checked;
        }

        /// <summary>
        /// Copies all seven values, not just the one that changed, so parameters always matches the
        /// whole page; the charge casts drop any fraction, and those boxes show no decimals.
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            parameters.PerformCalibration = performCalibration.Checked;
            parameters.IntensityCutoff = (double)intensityCutoff.Value;
            parameters.MzWindow = (double)mzWindow.Value;
            parameters.CalibrantMz1 = (double)calibrantMz1.Value;
            parameters.CalibrationCharge1 = (int)calibrationCharge1.Value;
            parameters.CalibrantMz2 = (double)calibrantMz2.Value;
            parameters.CalibrationCharge2 = (int)calibrationCharge2.Value;
            EnableValues();
            if (ValuesChanged != null)
                ValuesChanged(this, EventArgs.Empty);
        }

        #region IWizardPage Members

        public UserControl PageControl
        {
            get { return this; }
        }

        public string Title
        {
            get { return "m/z calibration"; }
        }

        public string Subtitle
        {
            get { return "Correct m/z values with two calibrant compounds found in each scan"; }
        }

        public bool CanContinue
        {
            get { return true; }
        }

        public bool IsRelevant
        {
            get { return true; }
        }

        public bool Deactivate(WizardDirection direction)
        {
            return true;
        }

        public void Activate(WizardDirection direction)
        {
        }

        #endregion
    }
}
