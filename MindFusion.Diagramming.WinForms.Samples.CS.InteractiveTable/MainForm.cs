/*
 * Lets the user draw one-column tables and pick each cell's value from a fixed list. Clicking a
 * cell records its table, column and row, then starts in-place editing. The view's
 * CreateEditControl request is answered with the form's hidden combo box laid over the cell.
 * DestroyEditControl then writes the chosen item into the recorded cell and hides the box again.
 * The three cell fields are the only state carried from the click to the end of editing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming;
using Brush = MindFusion.Drawing.Brush;
using SolidBrush = MindFusion.Drawing.SolidBrush;

namespace MindFusion.Diagramming.WinForms.Samples.CS.InteractiveTable
{
	public class MainForm : Form
	{
		private IContainer components;
		private ComboBox _comboBox;
		private Diagram diagram;
		private DiagramView diagramView;
		private TableNode _table;
        private int _row = -1;
        private int _col = -1;


        public MainForm()
		{
			this.InitializeComponent();
			
			// A locked, transparent note at 5, 5, sized 80 by 40, tells the user what to do; it is
			// added after InitializeComponent has created the diagram.
			ShapeNode sn = new ShapeNode(diagram);
			sn.Bounds = new RectangleF(5, 5, 80, 40);
			sn.Brush = new SolidBrush(Color.White);
			sn.Text = "This sample shows how to use a combo box with values available for a table's cell. " +
				"Draw a table here and click on its cells to display the combo box.";
			sn.Locked = true;
			sn.Transparent = true;

			diagram.Nodes.Add(sn);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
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
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this._comboBox = new System.Windows.Forms.ComboBox();
			this.diagram = new MindFusion.Diagramming.Diagram();
			this.diagramView = new MindFusion.Diagramming.WinForms.DiagramView();
			this.SuspendLayout();
			// 
			// _comboBox
			// 
			this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBox.Items.AddRange(new object[] {
            "",
            "Bear",
            "Eagle",
            "Elephant",
            "Mouse",
            "Whale"});
			this._comboBox.Location = new System.Drawing.Point(80, 417);
			this._comboBox.Name = "_comboBox";
			this._comboBox.Size = new System.Drawing.Size(111, 21);
			this._comboBox.Sorted = true;
			this._comboBox.TabIndex = 1;
			this._comboBox.Visible = false;
			// 
			// diagram
			// 
			this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFF2FFDE");
			this.diagram.CellFrameStyle = MindFusion.Diagramming.CellFrameStyle.Simple;
			this.diagram.TableColumnCount = 1;
			this.diagram.TableNodeStyle.Brush = new MindFusion.Drawing.SolidBrush("#FFFFFFFF");
			this.diagram.TablesScrollable = true;
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoFontFallback;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Near;
			stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
			this.diagram.TextFormat = stringFormat1;
			this.diagram.NodeCreated += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeCreated);
			this.diagram.CellClicked += new System.EventHandler<MindFusion.Diagramming.CellEventArgs>(this.diagram_CellClicked);
			// 
			// diagramView
			// 
			this.diagramView.Behavior = MindFusion.Diagramming.Behavior.DrawTables;
			this.diagramView.Diagram = this.diagram;
			this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagramView.Location = new System.Drawing.Point(0, 0);
			this.diagramView.Name = "diagramView";
			this.diagramView.Size = new System.Drawing.Size(784, 562);
			this.diagramView.TabIndex = 2;
			this.diagramView.Text = "diagramView1";
			this.diagramView.DestroyEditControl += new System.EventHandler<MindFusion.Diagramming.WinForms.InPlaceEditEventArgs>(this.diagramView_DestroyEditControl);
			this.diagramView.CreateEditControl += new System.EventHandler<MindFusion.Diagramming.WinForms.InPlaceEditEventArgs>(this.diagramView_CreateEditControl);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this._comboBox);
			this.Controls.Add(this.diagramView);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MindFusion.Diagramming Sample: Interactive Table";
			this.ResumeLayout(false);

		}
		#endregion


		private void diagram_CellClicked(object sender, CellEventArgs e)
		{
			// The list is sorted, so index 0 is the blank entry; a cell whose text matches no item
			// stays blank.
			this._comboBox.SelectedIndex = 0;

			this._row = e.Row;
			this._col = e.Column;
			this._table = e.Table;

			// Starts in-place editing, which raises CreateEditControl for this cell.
			this.diagramView.BeginEdit(e.Cell);
		}

		void diagram_NodeCreated(object sender, NodeEventArgs e)
		{
			TableNode node = e.Node as TableNode;
			// Only tables get this setup; other nodes pass through unchanged.
			if (node != null)
			{
				// Tables have one column, so it is sized to span the table's width.
				node.ColumnWidth = node.Bounds.Width - 1;
				node.Columns[0].ColumnStyle = ColumnStyle.AutoWidth;
			}
		}

		private void diagramView_CreateEditControl(object sender, InPlaceEditEventArgs e)
		{
			TableNode.Cell cell = (e.Item as TableNode.Cell);
			
			// Items other than table cells get no edit control from this handler.
			if (cell != null)
			{
				RectangleF rect = e.Item.GetEditRect(e.Item as DiagramItem, PointF.Empty);
				// GetEditRect is in document units. The view fills the form from its origin, so
				// view client coordinates also place the form's combo box.
				this._comboBox.Bounds = this.diagramView.DocToClient(rect);				
				this._comboBox.Visible = true;
				e.EditControl = this._comboBox;

				// The first item whose text equals the cell's text is selected.
				for (int index = 0; index < this._comboBox.Items.Count; index++)
				{
					if (this._comboBox.Items[index].ToString() == cell.Text)
					{
						this._comboBox.SelectedIndex = index;
						break;
					}
				}
			}
		}

		private void diagramView_DestroyEditControl(object sender, InPlaceEditEventArgs e)
		{
			// Row and column stay -1 until a cell is clicked, so nothing is written before then.
			if (this._col != -1 && this._row != -1 && (this._table != null))
			{
				// The indexer takes column then row. Whatever is selected is written back, so
				// picking the blank item clears the cell.
				this._table[this._col, this._row].Text = this._comboBox.Items[this._comboBox.SelectedIndex].ToString();
			}
			this._comboBox.Visible = false;
		}
	}
}
