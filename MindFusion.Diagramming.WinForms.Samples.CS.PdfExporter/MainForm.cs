/*
 * Builds a sample diagram when the form loads and lets the user export it to PDF, SVG or PNG.
 * MainForm_Load fills diagram1 with shape nodes using solid, hatch, gradient and texture brushes
 * and styled text, a table with two header cells, an empty container and a chain of links. A
 * DrawBackground handler paints a boxed note under the items on each draw. The three export
 * buttons share one save dialog, and the mouse wheel changes the view's zoom.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Geometry;
using MindFusion.Collections;

using MindFusion.Diagramming.Export;
using System.Resources;

namespace MindFusion.Diagramming.WinForms.Samples.CS.PdfExporter
{
    public class MainForm : Form
	{
		private System.Windows.Forms.PictureBox pbTile;
		private System.Windows.Forms.Button btnPdfExport;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Button btnSvgExport;
		private System.Windows.Forms.Button btnPngExport;
		/// <summary>
		/// Holds every item; the PDF and SVG exports read it through diagramView1.Diagram, which is
		/// this same object, while PNG export uses it directly.
		/// </summary>
		private MindFusion.Diagramming.Diagram diagram1;
		private MindFusion.Diagramming.WinForms.DiagramView diagramView1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Only the controls are set up here; the diagram's contents are created in MainForm_Load.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.diagram1 = new MindFusion.Diagramming.Diagram();
            this.diagramView1 = new MindFusion.Diagramming.WinForms.DiagramView();
            this.label1 = new System.Windows.Forms.Label();
            this.btnPdfExport = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.pbTile = new System.Windows.Forms.PictureBox();
            this.btnSvgExport = new System.Windows.Forms.Button();
            this.btnPngExport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbTile)).BeginInit();
            this.SuspendLayout();
            // 
            // diagram1
            // 
            this.diagram1.Font = new System.Drawing.Font("Microsoft Sans Serif", 2.9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.diagram1.DrawBackground += new MindFusion.Diagramming.DiagramEventHandler(this.diagram1_DrawBackground);
            // 
            // diagramView1
            // 
            this.diagramView1.Diagram = this.diagram1;
            this.diagramView1.Location = new System.Drawing.Point(0, 0);
            this.diagramView1.Name = "diagramView1";
            this.diagramView1.ShowScrollbars = false;
            this.diagramView1.Size = new System.Drawing.Size(632, 432);
            this.diagramView1.TabIndex = 0;
            this.diagramView1.Text = "diagramView1";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Location = new System.Drawing.Point(8, 440);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(480, 88);
            this.label1.TabIndex = 1;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // btnPdfExport
            // 
            this.btnPdfExport.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPdfExport.Location = new System.Drawing.Point(496, 440);
            this.btnPdfExport.Name = "btnPdfExport";
            this.btnPdfExport.Size = new System.Drawing.Size(128, 23);
            this.btnPdfExport.TabIndex = 2;
            this.btnPdfExport.Text = "Export to PDF";
            this.btnPdfExport.Click += new System.EventHandler(this.btnPdfExport_Click);
            // 
            // pbTile
            // 
            this.pbTile.Image = ((System.Drawing.Image)(resources.GetObject("pbTile.Image")));
            this.pbTile.Location = new System.Drawing.Point(608, 472);
            this.pbTile.Name = "pbTile";
            this.pbTile.Size = new System.Drawing.Size(16, 16);
            this.pbTile.TabIndex = 3;
            this.pbTile.TabStop = false;
            this.pbTile.Visible = false;
            // 
            // btnSvgExport
            // 
            this.btnSvgExport.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSvgExport.Location = new System.Drawing.Point(496, 472);
            this.btnSvgExport.Name = "btnSvgExport";
            this.btnSvgExport.Size = new System.Drawing.Size(128, 23);
            this.btnSvgExport.TabIndex = 4;
            this.btnSvgExport.Text = "Export to SVG";
            this.btnSvgExport.Click += new System.EventHandler(this.btnSvgExport_Click);
            // 
            // btnPngExport
            // 
            this.btnPngExport.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPngExport.Location = new System.Drawing.Point(496, 504);
            this.btnPngExport.Name = "btnPngExport";
            this.btnPngExport.Size = new System.Drawing.Size(128, 23);
            this.btnPngExport.TabIndex = 5;
            this.btnPngExport.Text = "Export to PNG";
            this.btnPngExport.Click += new System.EventHandler(this.btnPngExport_Click);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(631, 533);
            this.Controls.Add(this.btnPngExport);
            this.Controls.Add(this.btnSvgExport);
            this.Controls.Add(this.pbTile);
            this.Controls.Add(this.btnPdfExport);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.diagramView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: PDF Exporter";
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbTile)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Attaches the wheel handler and turns on the scrollbars that InitializeComponent leaves
        /// off, then creates the items. Arguments are x, y, width and height in diagram units, so
        /// node1 covers x 23 to 47 and y 25 to 51.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
		{
			diagramView1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.diagramView1_MouseWheel);
			diagramView1.ShowScrollbars = true;

			// create some items

			ShapeNode node1 = diagram1.Factory.CreateShapeNode(23, 25, 24, 26);
			node1.Text = "This example demonstrates some of the "
				+ "<color=#FF0000><i>MindFusion.Diagramming</i></color> export capabilities.";
			node1.PolygonalTextLayout = true;
			// Without styled text, the color and italic tags would show as literal text.
			node1.EnableStyledText = true;
			node1.Brush = new MindFusion.Drawing.SolidBrush(Color.NavajoWhite);

			// node1, node2 and node3 share the row at y 25; node4, node5 and node6 form a second
			// row at y 55, starting 30 units apart.
			ShapeNode node2 = diagram1.Factory.CreateShapeNode(55, 25, 23, 22);
			node2.Text = "A node filled with a HatchBrush.";
			node2.Brush = new MindFusion.Drawing.HatchBrush(
				System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal,
				Color.Red, Color.Gainsboro);
			// node2 is given its own 10-point bold Courier font instead of the diagram's 2.9-unit
			// font.
			node2.Font = new Font("Courier", 10, FontStyle.Bold);

			ShapeNode node3 = diagram1.Factory.CreateShapeNode(85, 25, 22, 22);
			node3.Text = "A node filled with a SolidBrush.";
			node3.Brush = new MindFusion.Drawing.SolidBrush(Color.DeepSkyBlue);

			ShapeNode node4 = diagram1.Factory.CreateShapeNode(55, 55, 22, 22);
			node4.Text = "A node filled with a gradient brush.";
			node4.Brush = new MindFusion.Drawing.LinearGradientBrush(
				Color.Green, Color.LightCyan, 30);

			ShapeNode node5 = diagram1.Factory.CreateShapeNode(85, 55, 22, 22);
			node5.Text = "A node filled with a texture brush.";
			// The hidden picture box only supplies the tile image from the form's resources.
			node5.Brush = new MindFusion.Drawing.TextureBrush(pbTile.Image);
			node5.ImageAlign = MindFusion.Drawing.ImageAlign.Stretch;
			node5.TextColor = Color.White;

			ShapeNode node6 = diagram1.Factory.CreateShapeNode(115, 55, 24, 22);
			node6.Text = "And <b>some</b> <i>more</i> <color=#0000FF>formatted</color> text.";
			node6.PolygonalTextLayout = true;
			node6.EnableStyledText = true;
			node6.Brush = new MindFusion.Drawing.SolidBrush(Color.Wheat);
			node6.ShadowBrush = null;

			// The indexer takes column then row, so [1, 0] is the second cell of the top row; the
			// table must have at least two columns for it to exist.
			TableNode table = diagram1.Factory.CreateTableNode(10, 55, 38, 45);
			// Cells of the table's top row.
			table[0, 0].Text = "Member";
			table[1, 0].Text = "Description";
			table[0, 0].Brush = new MindFusion.Drawing.SolidBrush(Color.Yellow);
			table[1, 0].Brush = new MindFusion.Drawing.SolidBrush(Color.Orange);
			table.Brush = new MindFusion.Drawing.SolidBrush(Color.LightGray);

			// The container is neither stored nor linked and holds no nodes.
			diagram1.Factory.CreateContainerNode(115, 5, 38, 45);

			// Links run from node1 to node6 in creation order; the table and the container stay
			// unconnected.
			diagram1.Factory.CreateDiagramLink(node1, node2);
			diagram1.Factory.CreateDiagramLink(node2, node3);
			diagram1.Factory.CreateDiagramLink(node3, node4);
			diagram1.Factory.CreateDiagramLink(node4, node5);
			diagram1.Factory.CreateDiagramLink(node5, node6);
		}

		private void btnPdfExport_Click(object sender, EventArgs e)
		{
			// The one dialog is shared by all three export buttons, so each handler resets the
			// extension and filter before showing it.
			saveFileDialog.DefaultExt = "pdf";
			saveFileDialog.Filter = "PDF files|*.pdf";

			// Cancelling the dialog leaves the diagram unexported and writes nothing.
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// A new exporter is made on each click; it writes the view's diagram, which is
				// diagram1.
				MindFusion.Diagramming.Export.PdfExporter exporter = new MindFusion.Diagramming.Export.PdfExporter();
				exporter.Export(diagramView1.Diagram, saveFileDialog.FileName);
			}
		}

		/// <summary>
		/// Runs on each background draw of diagram1, so the note box sits beneath all items and is
		/// repainted with them.
		/// </summary>
		private void diagram1_DrawBackground(object sender, MindFusion.Diagramming.DiagramEventArgs e)
		{
			// World units follow the diagram's scale, so this text zooms with the diagram, like
			// diagram1's own font. A zero-width pen draws one pixel wide at any zoom.
			Font f = new Font("Arial", 4, GraphicsUnit.World);
			System.Drawing.Brush b = new SolidBrush(Color.Red);
			System.Drawing.Pen pen = new Pen(Color.Blue, 0);

			// A 40 by 30 box at the diagram origin, in diagram units; the text wraps inside it.
			RectangleF rect = new RectangleF(0, 0, 40, 30);

			// Filled first so the outline drawn next stays on top.
			e.Graphics.FillRectangle(Brushes.SeaShell, rect.X, rect.Y, rect.Width, rect.Height);
			e.Graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
			e.Graphics.DrawString("Custom-drawn graphic elements are exported to PDF and SVG too!", f, b, rect);
			// These objects are created on every background draw, so each must be disposed here.
			b.Dispose();
			pen.Dispose();
			f.Dispose();
		}
		
		private void btnSvgExport_Click(object sender, System.EventArgs e)
		{
			saveFileDialog.DefaultExt = "svg";
			saveFileDialog.Filter = "SVG files|*.svg";

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Follows the PDF handler's steps; only the SVG-specific option differs.
				SvgExporter exporter = new SvgExporter();
				// Images are kept inside the SVG file instead of being written as separate files.
				exporter.ExternalImages = false;
				exporter.Export(diagramView1.Diagram, saveFileDialog.FileName);
			}
		}

		private void btnPngExport_Click(object sender, System.EventArgs e)
		{
			saveFileDialog.DefaultExt = "png";
			saveFileDialog.Filter = "PNG files|*.png";
			
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// PNG goes through a rendered bitmap of diagram1 rather than an exporter; the
				// bitmap is disposed once saved.
				System.Drawing.Image image = diagram1.CreateImage();
				image.Save(saveFileDialog.FileName);
				image.Dispose();
			}
		}

		private void diagramView1_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Integer division: a standard wheel notch of 120 changes the zoom by 3, and any delta
			// smaller than 40 in magnitude changes nothing.
			diagramView1.ZoomFactor += e.Delta / 40;
		}
	}
}
