/*
 * A dialog with two radio buttons on one form, so checking one unchecks the other; the caller
 * reads ParentToChild after it closes.
 */
namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>Asks which way a new relation goes: from parent to child or from child to parent.</summary>
	public class RelationPropsForm : System.Windows.Forms.Form
	{
		private RadioButton parentToChildButton;

		public RelationPropsForm()
		{
			// Checked from the start, so pressing OK without a change means parent to child.
			parentToChildButton = new RadioButton { Text = "From parent to child", Location = new Point(12, 12), Width = 220, Checked = true };
			Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(157, 72) };
			Controls.AddRange(new Control[] {
				parentToChildButton,
				new RadioButton { Text = "From child to parent", Location = new Point(12, 38), Width = 220 },
				okButton });
			AcceptButton = okButton;
			ClientSize = new Size(245, 105);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Relation";
		}

		/// <summary>
		/// False means the second button, child to parent, was chosen.
		/// </summary>
		public bool ParentToChild { get { return parentToChildButton.Checked; } }
	}
}
