/*
 * Shows and edits the settings of one FloorplanDiagram. The constructor copies the diagram's
 * units, scaling factor, optional size and background values into the controls, and the diagram is
 * not touched while the dialog is open. Switching between feet and meters converts the
 * scaling-factor text box so that it keeps the same real-world scale. Only OK writes back to the
 * diagram: each text box is parsed to an int, and a fixed default is used when parsing fails.
 * Cancel just closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FloorplanDesigner
{
	/// <summary>
	/// Allows users to define floorplan settings:
	///		units of measurement,
	///		scaling factor (for conversion from pixels to real-world units),
	///		background image.
	/// </summary>
	public class FormSettings : Form
	{
		#region Constructors / Destructor

		/// <summary>
		/// Non-default constructor.
		/// </summary>
		/// <param name="floorplanDiagram">Owning diagram.</param>
		public FormSettings(FloorplanDiagram floorplanDiagram, bool isNew)
		{
			InitializeComponent();

			_floorplanDiagram = floorplanDiagram;

			if (isNew)
			{
				lblHeader.Text = "Specify the settings for the new floorplan:";
			}
			else
			{
				lblHeader.Text = "Current settings for the floorplan:";
			}

			// rbFeet's CheckedChanged handler fires here, while tbScalingFactor still holds the
			// designer's "-1", so the handler returns at once. For that reason the scaling factor
			// must be loaded after this switch, or the loaded value would be converted a second
			// time.
			switch (floorplanDiagram.RealWorldUnits)
			{
				case ERealWorldUnits.eFeet:
					rbFeet.Checked = true;
					break;
				case ERealWorldUnits.eMeters:
					rbMeters.Checked = true;
					break;
			}
			tbScalingFactor.Text = floorplanDiagram.ScalingFactor.ToString();
			// Both size boxes are filled only when both sizes are positive. Otherwise they stay
			// empty, and Ok_Click then stores 0 for each.
			if (floorplanDiagram.RealWorldSizeX > 0 && floorplanDiagram.RealWorldSizeY > 0)
			{
				tbSizeX.Text = floorplanDiagram.RealWorldSizeX.ToString();
				tbSizeY.Text = floorplanDiagram.RealWorldSizeY.ToString();
			}
			tbBackgroundImageFile.Text = floorplanDiagram.BackgroundImageFile;
			tbBackgroundScaling.Text = floorplanDiagram.BackgroundScaling.ToString();
			tbBackgroundOpacity.Text = floorplanDiagram.BackgroundOpacity.ToString();
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// When the units of measurement change, we are "translating" whatever the user might have
		///		preset for the scaling factor in the text box.
		/// </summary>
		/// <param name="sender">Event originator.</param>
		/// <param name="e">Parameter list.</param>
		private void FeetVsMeters_CheckedChanged(object sender, EventArgs e)
		{
			// "-1" marks a scaling factor that has not been set, and it is kept unchanged through
			// unit switches.
			if (tbScalingFactor.Text == "-1")
			{
				return;
			}

			float scalingFactor;
			if (float.TryParse(tbScalingFactor.Text, out scalingFactor))
			{
				// The handler is wired only to rbFeet, but it runs on both check and uncheck, so
				// rbFeet.Checked gives the unit just chosen.
				if (rbFeet.Checked)
				{
					// Converts meters to feet. Adding 0.5 before the int cast rounds to the
					// nearest whole number, so 50 becomes 50 * 16 / 50 + 0.5 = 16.5, which
					// truncates to 16.
					tbScalingFactor.Text =
						((int)(scalingFactor * 16.0F / 50.0F + 0.5)).ToString();
				}
				else
				{
					// Converts feet to meters. For example, 16 becomes 16 * 50 / 16 + 0.5 = 50.5,
					// which truncates to 50.
					tbScalingFactor.Text =
						((int)(scalingFactor * 50.0F / 16.0F + 0.5)).ToString();
				}
			}
			else
			{
				// Bogus user input!
				if (rbFeet.Checked)
				{
					// Text that cannot be parsed is replaced by the default for the new unit.
					tbScalingFactor.Text = "16";
				}
				else
				{
					tbScalingFactor.Text = "50";
				}
			}
		}

		/// <summary>
		/// Allow user to select a background file.
		/// </summary>
		/// <param name="sender">Event originator.</param>
		/// <param name="e">Parameter list.</param>
		private void BackgroundBrowse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = "Open Background Image File";
				dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				dialog.Filter = "Image Files (*.bmp;*.gif;*.jpg;*.png;*.tif)|*.bmp;*.gif;*.jpg;*.png;*.tif|All Files (*.*)|*.*";

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					tbBackgroundImageFile.Text = dialog.FileName;
				}
				else
				{
					return;
				}
			}

			// This check runs only after a file was picked. A missing file is reported, but its
			// path stays in the text box.
			if (!System.IO.File.Exists(tbBackgroundImageFile.Text))
			{
				MessageBox.Show("Specified file does not exist.", "MindFusion.Diagramming Sample: Floorplan Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// When clicing the OK button, we are treating any debilities from the user. 
		/// </summary>
		/// <param name="sender">Event originator.</param>
		/// <param name="e">Parameter list.</param>
		private void Ok_Click(object sender, EventArgs e)
		{
			if (rbFeet.Checked)
			{
				_floorplanDiagram.RealWorldUnits = ERealWorldUnits.eFeet;
			}
			else
			{
				_floorplanDiagram.RealWorldUnits = ERealWorldUnits.eMeters;
			}

			// -1 is stored when the text is not an integer, so the scaling factor falls back to
			// "not set".
			_floorplanDiagram.ScalingFactor =
										GetIntFromTextBox(tbScalingFactor, -1);

			_floorplanDiagram.RealWorldSizeX =
										GetIntFromTextBox(tbSizeX, 0);
			_floorplanDiagram.RealWorldSizeY =
										GetIntFromTextBox(tbSizeY, 0);

			_floorplanDiagram.BackgroundImageFile = tbBackgroundImageFile.Text.Trim();

			_floorplanDiagram.BackgroundScaling =
										GetIntFromTextBox(tbBackgroundScaling, 100);

			_floorplanDiagram.BackgroundOpacity =
										GetIntFromTextBox(tbBackgroundOpacity, 30);

			// Close does not validate the input. Any value that fails to parse has already been
			// replaced by its default.
			Close();
		}

		/// <summary>
		/// Convert a text box value into a literal integer.
		/// </summary>
		/// <param name="textBox">Text box.</param>
		/// <param name="defaultValue">Default value in case of "garbage" text box value.</param>
		/// <returns>Converted text box value.</returns>
		private static int GetIntFromTextBox(TextBox textBox, int defaultValue)
		{
			string textValue = textBox.Text.Trim();

			int intValue;
			// Empty text or a decimal such as "12.5" fails int.TryParse, so the default is
			// returned.
			if (int.TryParse(textValue, out intValue))
			{
				return intValue;
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Handle user decision to not make any changes.
		/// </summary>
		/// <param name="sender">Event originator.</param>
		/// <param name="e">Parameter list.</param>
		private void Cancel_Click(object sender, EventArgs e)
		{
			Close();
		}
		#endregion

		#region Private data

		private readonly FloorplanDiagram _floorplanDiagram;
		#endregion

		#region Class Dispose method

		/// <summary>
		/// Cleans up resources.
		/// </summary>
		/// <param name="disposing">Describes need for disposal.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Components

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private void InitializeComponent()
		{
			btnOk = new Button();
			btnCancel = new Button();

			lblHeader = new Label();

			rbMeters = new RadioButton();
			lblMeasureUnits = new Label();
			rbFeet = new RadioButton();

			lblScalingFactor = new Label();
			tbScalingFactor = new TextBox();
			lblScalingInfo = new Label();

			lblBackground = new Label();
			tbBackgroundImageFile = new TextBox();
			btnBackgroundBrowse = new Button();

			tbBackgroundScaling = new TextBox();
			lblBackgroundScaling = new Label();

			tbBackgroundOpacity = new TextBox();
			lblBackgroundOpacity = new Label();

			tbSizeY = new TextBox();
			lblSizeBy = new Label();
			tbSizeX = new TextBox();
			lblSize = new Label();

			SuspendLayout();

			// 
			// btnOk
			// 
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOk.DialogResult = DialogResult.OK;
			btnOk.Location = new System.Drawing.Point(336, 292);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(75, 23);
			btnOk.TabIndex = 18;
			btnOk.Text = "OK";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new System.EventHandler(this.Ok_Click);
			// 
			// btnCancel
			// 
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(449, 292);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(75, 23);
			btnCancel.TabIndex = 19;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// lblHeader
			// 
			lblHeader.AutoSize = true;
			lblHeader.Location = new System.Drawing.Point(12, 19);
			lblHeader.Name = "lblHeader";
			lblHeader.Size = new System.Drawing.Size(171, 13);
			lblHeader.TabIndex = 0;
			lblHeader.Text = "Header text - depends on usage ...";
			// 
			// rbMeters
			// 
			rbMeters.AutoSize = true;
			rbMeters.Checked = true;
			rbMeters.Location = new System.Drawing.Point(205, 60);
			rbMeters.Name = "rbMeters";
			rbMeters.Size = new System.Drawing.Size(57, 17);
			rbMeters.TabIndex = 3;
			rbMeters.TabStop = true;
			rbMeters.Text = "Meters";
			rbMeters.UseVisualStyleBackColor = true;
			// 
			// lblMeasureUnits
			// 
			lblMeasureUnits.AutoSize = true;
			lblMeasureUnits.Location = new System.Drawing.Point(12, 60);
			lblMeasureUnits.Name = "lblMeasureUnits";
			lblMeasureUnits.Size = new System.Drawing.Size(112, 13);
			lblMeasureUnits.TabIndex = 1;
			lblMeasureUnits.Text = "Units of measurement:";
			// 
			// rbFeet
			// 
			rbFeet.AutoSize = true;
			rbFeet.Location = new System.Drawing.Point(136, 60);
			rbFeet.Name = "rbFeet";
			rbFeet.Size = new System.Drawing.Size(46, 17);
			rbFeet.TabIndex = 2;
			rbFeet.Text = "Feet";
			rbFeet.UseVisualStyleBackColor = true;
			rbFeet.CheckedChanged += new System.EventHandler(this.FeetVsMeters_CheckedChanged);
			// 
			// lblScalingFactor
			// 
			lblScalingFactor.AutoSize = true;
			lblScalingFactor.Location = new System.Drawing.Point(12, 100);
			lblScalingFactor.Name = "lblScalingFactor";
			lblScalingFactor.Size = new System.Drawing.Size(240, 13);
			lblScalingFactor.TabIndex = 4;
			lblScalingFactor.Text = "Scaling factor (number of pixels per foot or meter):";
			// 
			// tbScalingFactor
			// 
			tbScalingFactor.Location = new System.Drawing.Point(258, 97);
			tbScalingFactor.Name = "tbScalingFactor";
			tbScalingFactor.Size = new System.Drawing.Size(43, 20);
			tbScalingFactor.TabIndex = 5;
			tbScalingFactor.Text = "-1";
			tbScalingFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblScalingInfo
			// 
			lblScalingInfo.AutoSize = true;
			lblScalingInfo.Location = new System.Drawing.Point(322, 100);
			lblScalingInfo.Name = "lblScalingInfo";
			lblScalingInfo.Size = new System.Drawing.Size(196, 13);
			lblScalingInfo.TabIndex = 6;
			lblScalingInfo.Text = "(Default is 16 for feet and 50 for meters.)";
			// 
			// lblBackground
			// 
			lblBackground.AutoSize = true;
			lblBackground.Location = new System.Drawing.Point(12, 194);
			lblBackground.Name = "lblBackground";
			lblBackground.Size = new System.Drawing.Size(115, 13);
			lblBackground.TabIndex = 11;
			lblBackground.Text = "Background image file:";
			// 
			// tbBackgroundImageFile
			// 
			tbBackgroundImageFile.Location = new System.Drawing.Point(15, 216);
			tbBackgroundImageFile.Name = "tbBackgroundImageFile";
			tbBackgroundImageFile.Size = new System.Drawing.Size(513, 20);
			tbBackgroundImageFile.TabIndex = 13;
			// 
			// btnBackgroundBrowse
			// 
			btnBackgroundBrowse.Location = new System.Drawing.Point(136, 189);
			btnBackgroundBrowse.Name = "btnBackgroundBrowse";
			btnBackgroundBrowse.Size = new System.Drawing.Size(75, 23);
			btnBackgroundBrowse.TabIndex = 12;
			btnBackgroundBrowse.Text = "Browse";
			btnBackgroundBrowse.UseVisualStyleBackColor = true;
			btnBackgroundBrowse.Click += new System.EventHandler(this.BackgroundBrowse_Click);
			// 
			// tbBackgroundScaling
			// 
			tbBackgroundScaling.Location = new System.Drawing.Point(153, 246);
			tbBackgroundScaling.Name = "tbBackgroundScaling";
			tbBackgroundScaling.Size = new System.Drawing.Size(43, 20);
			tbBackgroundScaling.TabIndex = 15;
			tbBackgroundScaling.Text = "100";
			tbBackgroundScaling.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblBackgroundScaling
			// 
			lblBackgroundScaling.AutoSize = true;
			lblBackgroundScaling.Location = new System.Drawing.Point(12, 249);
			lblBackgroundScaling.Name = "lblBackgroundScaling";
			lblBackgroundScaling.Size = new System.Drawing.Size(135, 13);
			lblBackgroundScaling.TabIndex = 14;
			lblBackgroundScaling.Text = "Background image scaling:";
			// 
			// tbBackgroundOpacity
			// 
			tbBackgroundOpacity.Location = new System.Drawing.Point(358, 246);
			tbBackgroundOpacity.Name = "tbBackgroundOpacity";
			tbBackgroundOpacity.Size = new System.Drawing.Size(43, 20);
			tbBackgroundOpacity.TabIndex = 17;
			tbBackgroundOpacity.Text = "30";
			tbBackgroundOpacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblBackgroundOpacity
			// 
			lblBackgroundOpacity.AutoSize = true;
			lblBackgroundOpacity.Location = new System.Drawing.Point(217, 249);
			lblBackgroundOpacity.Name = "lblBackgroundOpacity";
			lblBackgroundOpacity.Size = new System.Drawing.Size(136, 13);
			lblBackgroundOpacity.TabIndex = 16;
			lblBackgroundOpacity.Text = "Background image opacity:";
			// 
			// tbSizeY
			// 
			tbSizeY.Location = new System.Drawing.Point(292, 137);
			tbSizeY.Name = "tbSizeY";
			tbSizeY.Size = new System.Drawing.Size(54, 20);
			tbSizeY.TabIndex = 10;
			tbSizeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblSizeBy
			// 
			lblSizeBy.AutoSize = true;
			lblSizeBy.Location = new System.Drawing.Point(255, 140);
			lblSizeBy.Name = "lblSizeBy";
			lblSizeBy.Size = new System.Drawing.Size(14, 13);
			lblSizeBy.TabIndex = 9;
			lblSizeBy.Text = "X";
			// 
			// tbSizeX
			// 
			tbSizeX.Location = new System.Drawing.Point(184, 137);
			tbSizeX.Name = "tbSizeX";
			tbSizeX.Size = new System.Drawing.Size(54, 20);
			tbSizeX.TabIndex = 8;
			tbSizeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblSize
			// 
			lblSize.AutoSize = true;
			lblSize.Location = new System.Drawing.Point(12, 140);
			lblSize.Name = "lblSize";
			lblSize.Size = new System.Drawing.Size(156, 13);
			lblSize.TabIndex = 7;
			lblSize.Text = "Initial size of floorplan (optional):";
			// 
			// FormSettings
			// 
			AcceptButton = btnOk;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(540, 332);
			Controls.Add(tbSizeY);
			Controls.Add(lblSizeBy);
			Controls.Add(tbSizeX);
			Controls.Add(lblSize);
			Controls.Add(tbBackgroundOpacity);
			Controls.Add(lblBackgroundOpacity);
			Controls.Add(tbBackgroundScaling);
			Controls.Add(lblBackgroundScaling);
			Controls.Add(btnBackgroundBrowse);
			Controls.Add(tbBackgroundImageFile);
			Controls.Add(lblBackground);
			Controls.Add(lblScalingInfo);
			Controls.Add(tbScalingFactor);
			Controls.Add(lblScalingFactor);
			Controls.Add(rbMeters);
			Controls.Add(lblMeasureUnits);
			Controls.Add(rbFeet);
			Controls.Add(lblHeader);
			Controls.Add(btnOk);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormSettings";
			ShowIcon = false;
			Text = "Floorplan Settings";
			ResumeLayout(false);
			PerformLayout();
		}

		private Button btnOk;
		private Button btnCancel;
		private Label lblHeader;
		private RadioButton rbMeters;
		private Label lblMeasureUnits;
		private RadioButton rbFeet;
		private Label lblScalingFactor;
		private TextBox tbScalingFactor;
		private Label lblScalingInfo;
		private Label lblBackground;
		private TextBox tbBackgroundImageFile;
		private Button btnBackgroundBrowse;
		private TextBox tbBackgroundScaling;
		private Label lblBackgroundScaling;
		private TextBox tbBackgroundOpacity;
		private Label lblBackgroundOpacity;
		private TextBox tbSizeY;
		private Label lblSizeBy;
		private TextBox tbSizeX;
		private Label lblSize;
		#endregion
	}
}
