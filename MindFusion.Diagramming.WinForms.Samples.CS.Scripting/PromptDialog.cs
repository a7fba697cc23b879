using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	/// <summary>
	/// Asks the user for a value; the caption is the question. A number typed is given as a
	/// number, so scripts can compute with it.
	/// </summary>
	public class PromptDialog : Form
	{
		private TextBox valueBox;

		public PromptDialog()
		{
			valueBox = new TextBox();
			valueBox.Location = new Point(12, 12);
			valueBox.Width = 260;

			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(116, 44);
			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(197, 44);

			Controls.AddRange(new Control[] { valueBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(284, 78);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>The number typed, or the text when it is no number.</summary>
		public object Value
		{
			get
			{
				double number;
				if (double.TryParse(valueBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					return number;
				return valueBox.Text;
			}
		}
	}
}
