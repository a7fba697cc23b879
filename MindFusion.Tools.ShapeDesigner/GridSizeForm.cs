/*
 * A fixed dialog that asks for one whole number. The caller passes the caption and label, may set
 * Maximum, sets Value to start from, shows the dialog and reads Value after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Tools.ShapeDesigner
{
  /// <summary>Asks for one whole number, such as a grid spacing, a shape size or a radius.</summary>
  public class GridSizeForm : Form
  {
    private NumericUpDown numericUpDown;

    public GridSizeForm(string caption, string label)
    {
      numericUpDown = new NumericUpDown();
      numericUpDown.Location = new Point(110, 12);
      numericUpDown.Width = 80;
      // The range of 1 to 1000 keeps out zero and negative numbers; NumericUpDown shows no
      // decimals by default, so the values stay whole.
      numericUpDown.Minimum = 1;
      numericUpDown.Maximum = 1000;

      Label labelControl = new Label();
      labelControl.Text = label;
      labelControl.Location = new Point(12, 15);
      labelControl.Width = 95;

      Button okButton = new Button();
      okButton.Text = "OK";
      okButton.DialogResult = DialogResult.OK;
      okButton.Location = new Point(34, 48);
      Button cancelButton = new Button();
      cancelButton.Text = "Cancel";
      cancelButton.DialogResult = DialogResult.Cancel;
      cancelButton.Location = new Point(118, 48);

      Controls.AddRange(new Control[] { labelControl, numericUpDown, okButton, cancelButton });
      AcceptButton = okButton;
      CancelButton = cancelButton;
      ClientSize = new Size(205, 82);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = caption;
    }

    /// <summary>The largest number allowed; set it before a Value above the default 1000.</summary>
    public decimal Maximum
    {
      get { return numericUpDown.Maximum; }
      set { numericUpDown.Maximum = value; }
    }

    public decimal Value
    {
      get { return numericUpDown.Value; }
      // Any value outside Minimum to Maximum throws ArgumentOutOfRangeException, and since Minimum
      // is 1 that includes 0.
      set { numericUpDown.Value = value; }
    }
  }
}
