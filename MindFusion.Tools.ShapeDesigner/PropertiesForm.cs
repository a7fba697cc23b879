/*
 * A dialog for editing a shape's Id and display name. The caller sets Shape to fill the two boxes,
 * shows the dialog, and after OK reads Id and DisplayName; this form does not change the shape
 * itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming;

namespace MindFusion.Tools.ShapeDesigner
{
  /// <summary>Edits a shape's Id and display name.</summary>
  public class PropertiesForm : Form
  {
    private TextBox idBox;
    private TextBox displayNameBox;

    public PropertiesForm()
    {
      idBox = new TextBox();
      idBox.Location = new Point(100, 12);
      idBox.Width = 150;
      displayNameBox = new TextBox();
      displayNameBox.Location = new Point(100, 42);
      displayNameBox.Width = 150;

      Label idLabel = new Label();
      idLabel.Text = "Id:";
      idLabel.Location = new Point(12, 15);
      Label nameLabel = new Label();
      nameLabel.Text = "Display name:";
      nameLabel.Location = new Point(12, 45);

      Button okButton = new Button();
      okButton.Text = "OK";
      okButton.DialogResult = DialogResult.OK;
      okButton.Location = new Point(94, 78);
      Button cancelButton = new Button();
      cancelButton.Text = "Cancel";
      cancelButton.DialogResult = DialogResult.Cancel;
      cancelButton.Location = new Point(175, 78);

      Controls.AddRange(new Control[] { idLabel, idBox, nameLabel, displayNameBox, okButton, cancelButton });
      AcceptButton = okButton;
      CancelButton = cancelButton;
      ClientSize = new Size(262, 112);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      // Kept out of the taskbar, as a dialog of the main window.
      ShowInTaskbar = false;
      Text = "Shape Properties";
    }

    /// <summary>The shape whose values the fields start with.</summary>
    public Shape Shape
    {
      // Write-only: it copies the shape's Id and DisplayName into the boxes and overwrites any
      // text already typed; a null shape throws NullReferenceException.
      set
      {
        idBox.Text = value.Id;
        displayNameBox.Text = value.DisplayName;
      }
    }

    public string Id
    {
      // Returns the text as typed, which may be empty; this form does not check it.
      get { return idBox.Text; }
    }

    public string DisplayName
    {
      get { return displayNameBox.Text; }
    }
  }
}
