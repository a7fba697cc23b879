/*
 * Shows the designer's help in a fixed dialog: a read-only, scrolling text box with the help lines
 * and one Close button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Tools.ShapeDesigner
{
  /// <summary>Tells how to use the Shape Designer.</summary>
  public class HelpForm : Form
  {
    public HelpForm()
    {
      TextBox text = new TextBox();
      text.Multiline = true;
      // ReadOnly keeps the help from being edited, though its text can still be selected and
      // copied.
      text.ReadOnly = true;
      text.ScrollBars = ScrollBars.Vertical;
      text.Location = new Point(12, 12);
      text.Size = new Size(416, 250);
      // A multiline TextBox breaks lines only at CR LF, which Environment.NewLine gives on
      // Windows; the empty strings make blank lines between paragraphs.
      text.Text = string.Join(Environment.NewLine, new string[] {
        "The designer on the left shows the selected shape in a square over a grid: its outline, filled,",
        "its decoration lines and, dashed, the area its text is laid out in.",
        "",
        "Drag a point of an element to move it; it snaps to the grid, and points that meet move together.",
        "The status bar shows the shape coordinates (0 to 100) under the mouse.",
        "After every change the preview on the right and the C# and VB.NET code below are updated.",
        "",
        "The list on the right holds the library's shapes. Right-click a shape to rename, clone, delete",
        "it or edit its Id and display name.",
        "",
        "File: new library, new shape (a rectangle to start from), open and save a library (.shl),",
        "insert an image to trace, exit.",
        "Settings: the colours, grid spacing, shape size, round rectangle radius and the grid itself;",
        "they are kept for the next start." });

      Button closeButton = new Button();
      closeButton.Text = "Close";
      // DialogResult OK makes a click close the dialog when it is shown with ShowDialog.
      closeButton.DialogResult = DialogResult.OK;
      closeButton.Location = new Point(353, 272);

      Controls.AddRange(new Control[] { text, closeButton });
      // Close is both the accept button and the cancel button, so Enter and Esc also close the
      // dialog.
      AcceptButton = closeButton;
      CancelButton = closeButton;
      ClientSize = new Size(440, 306);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Shape Designer Help";
    }
  }
}
