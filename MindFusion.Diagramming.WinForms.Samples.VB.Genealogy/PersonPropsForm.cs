/*
 * A dialog that starts from a person's values; after it closes, the caller reads the edited values
 * from its properties, because the Person passed in is not changed.
 */
namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>Edits a person: name, birth date, photo and whether a man or a woman.</summary>
	public class PersonPropsForm : System.Windows.Forms.Form
	{
		private TextBox nameBox;
		private DateTimePicker birthDatePicker;
		private PictureBox photoBox;
		private RadioButton maleButton;
		private RadioButton femaleButton;

		public PersonPropsForm(Person person)
		{
			InitializeComponent();
			nameBox.Text = person.Name;
			// A birth date outside the picker's MinDate to MaxDate range throws
			// ArgumentOutOfRangeException.
			birthDatePicker.Value = person.BirthDate;
			photoBox.Image = person.Photo;
			maleButton.Checked = person.MaleOrFemale;
			femaleButton.Checked = !person.MaleOrFemale;
		}

		private void InitializeComponent()
		{
			nameBox = new TextBox { Location = new Point(90, 12), Width = 200 };
			birthDatePicker = new DateTimePicker { Location = new Point(90, 42), Width = 200, Format = DateTimePickerFormat.Short };
			photoBox = new PictureBox { Location = new Point(90, 72), Size = new Size(80, 80), BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.Zoom };
			Button photoButton = new Button { Text = "Photo...", Location = new Point(180, 72), Width = 110 };
			photoButton.Click += new EventHandler(photoButton_Click);
			maleButton = new RadioButton { Text = "Male", Location = new Point(90, 162), Width = 80 };
			femaleButton = new RadioButton { Text = "Female", Location = new Point(180, 162), Width = 90 };
			Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(130, 200) };
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 200) };

			Controls.AddRange(new Control[] {
				new Label { Text = "Name:", Location = new Point(12, 15), Width = 75 },
				new Label { Text = "Born:", Location = new Point(12, 45), Width = 75 },
				new Label { Text = "Photo:", Location = new Point(12, 75), Width = 75 },
				nameBox, birthDatePicker, photoBox, photoButton, maleButton, femaleButton, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(305, 235);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Person";
		}

		private void photoButton_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Images|*.jpg;*.jpeg;*.png;*.bmp;*.gif|All files|*.*";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					photoBox.Image = Image.FromFile(dialog.FileName);
			}
		}

		public string PersonName { get { return nameBox.Text; } }
		/// <summary>
		/// Date keeps only the day and drops any time of day.
		/// </summary>
		public DateTime BirthDate { get { return birthDatePicker.Value.Date; } }
		public Image Photo { get { return photoBox.Image; } }
		/// <summary>
		/// True means male; the two radio buttons exclude each other, so false means female.
		/// </summary>
		public bool MaleOrFemale { get { return maleButton.Checked; } }
	}
}
