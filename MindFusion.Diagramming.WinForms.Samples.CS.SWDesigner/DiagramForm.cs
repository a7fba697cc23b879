/*
 * Editor window that shows one stored class diagram in the library's drawing and lets the user
 * build it. The toolbar adds class, interface and enum tables and note shapes, sets the zoom,
 * deletes the selection, and chooses the arrowhead and routing for links drawn next. Setting
 * Diagram loads the record's data into the drawing, and Save writes it back when the form closes.
 * A right-click on a table stores the table and row in _table and _row, and the context menu
 * handlers then insert, delete or swap rows using those two fields. Link events attach note shapes
 * to the node they link to, and detach them again when the link is removed.
 */
namespace MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Editor window for one stored diagram. The field diagram is the library's drawing, and
	/// _diagram is this program's record that holds the drawing's serialized form.
	/// </summary>
	public class DiagramForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private MindFusion.Diagramming.Diagram diagram;
		private System.Windows.Forms.ToolTip _tooltip;
		private System.Windows.Forms.ImageList _icons;
		private System.Windows.Forms.Panel _pnlTools;
		private System.Windows.Forms.Button _btnNewClass;
		private System.Windows.Forms.ComboBox _cbZoom;
		private System.Windows.Forms.Button _btnDelete;
		private System.Windows.Forms.Button _btnNewIface;
		private System.Windows.Forms.Button _btnNewEnum;
		private System.Windows.Forms.Button _btnDerive;
		private System.Windows.Forms.Button _btnCompose;
		private System.Windows.Forms.Button _btnLinkNotation;
		private DiagramView diagramView;
		private System.Windows.Forms.Button _btnNotation;
		private System.Windows.Forms.ContextMenu _cmenu;
		private System.Windows.Forms.MenuItem _menuUp;
		private System.Windows.Forms.MenuItem _menuDown;
		private System.Windows.Forms.MenuItem _menuDelete;
		private System.Windows.Forms.MenuItem _menuSep;
		private System.Windows.Forms.MenuItem _menuInsert;

		private Diagram _diagram;
		/// <summary>
		/// Table and row picked by the last right-click, which the context menu handlers act on.
		/// When _row equals RowCount, the caption was clicked.
		/// </summary>
		private TableNode _table;
		private int _row;

		/// <summary>
		/// Disposes the container that owns the tooltip and image list created in
		/// InitializeComponent, then lets the base form release its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagramForm));
			this._tooltip = new System.Windows.Forms.ToolTip(this.components);
			this._btnNewClass = new System.Windows.Forms.Button();
			this._icons = new System.Windows.Forms.ImageList(this.components);
			this._btnDelete = new System.Windows.Forms.Button();
			this._btnNewIface = new System.Windows.Forms.Button();
			this._btnNewEnum = new System.Windows.Forms.Button();
			this._btnDerive = new System.Windows.Forms.Button();
			this._btnCompose = new System.Windows.Forms.Button();
			this._btnLinkNotation = new System.Windows.Forms.Button();
			this._btnNotation = new System.Windows.Forms.Button();
			this._pnlTools = new System.Windows.Forms.Panel();
			this._cbZoom = new System.Windows.Forms.ComboBox();
			this._cmenu = new System.Windows.Forms.ContextMenu();
			this._menuInsert = new System.Windows.Forms.MenuItem();
			this._menuDelete = new System.Windows.Forms.MenuItem();
			this._menuSep = new System.Windows.Forms.MenuItem();
			this._menuUp = new System.Windows.Forms.MenuItem();
			this._menuDown = new System.Windows.Forms.MenuItem();
			this.diagram = new MindFusion.Diagramming.Diagram();
			this.diagramView = new DiagramView();
			this._pnlTools.SuspendLayout();
			this.SuspendLayout();
			// 
			// _btnNewClass
			// 
			this._btnNewClass.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnNewClass.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this._btnNewClass.ImageIndex = 0;
			this._btnNewClass.ImageList = this._icons;
			this._btnNewClass.Location = new System.Drawing.Point(104, 4);
			this._btnNewClass.Name = "_btnNewClass";
			this._btnNewClass.Size = new System.Drawing.Size(24, 24);
			this._btnNewClass.TabIndex = 1;
			this._tooltip.SetToolTip(this._btnNewClass, "New class");
			this._btnNewClass.Click += new System.EventHandler(this._btnNewClass_Click);
			// 
			// _icons
			// 
			this._icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_icons.ImageStream")));
			this._icons.TransparentColor = System.Drawing.Color.Transparent;
			this._icons.Images.SetKeyName(0, "");
			this._icons.Images.SetKeyName(1, "");
			this._icons.Images.SetKeyName(2, "");
			this._icons.Images.SetKeyName(3, "");
			this._icons.Images.SetKeyName(4, "");
			this._icons.Images.SetKeyName(5, "");
			this._icons.Images.SetKeyName(6, "");
			this._icons.Images.SetKeyName(7, "");
			this._icons.Images.SetKeyName(8, "");
			this._icons.Images.SetKeyName(9, "");
			// 
			// _btnDelete
			// 
			this._btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnDelete.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this._btnDelete.ImageIndex = 2;
			this._btnDelete.ImageList = this._icons;
			this._btnDelete.Location = new System.Drawing.Point(208, 4);
			this._btnDelete.Name = "_btnDelete";
			this._btnDelete.Size = new System.Drawing.Size(24, 24);
			this._btnDelete.TabIndex = 1;
			this._tooltip.SetToolTip(this._btnDelete, "Delete selected element");
			this._btnDelete.Click += new System.EventHandler(this._btnDelete_Click);
			// 
			// _btnNewIface
			// 
			this._btnNewIface.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnNewIface.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this._btnNewIface.ImageIndex = 5;
			this._btnNewIface.ImageList = this._icons;
			this._btnNewIface.Location = new System.Drawing.Point(128, 4);
			this._btnNewIface.Name = "_btnNewIface";
			this._btnNewIface.Size = new System.Drawing.Size(24, 24);
			this._btnNewIface.TabIndex = 1;
			this._tooltip.SetToolTip(this._btnNewIface, "New interface");
			this._btnNewIface.Click += new System.EventHandler(this._btnNewIface_Click);
			// 
			// _btnNewEnum
			// 
			this._btnNewEnum.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnNewEnum.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this._btnNewEnum.ImageIndex = 4;
			this._btnNewEnum.ImageList = this._icons;
			this._btnNewEnum.Location = new System.Drawing.Point(152, 4);
			this._btnNewEnum.Name = "_btnNewEnum";
			this._btnNewEnum.Size = new System.Drawing.Size(24, 24);
			this._btnNewEnum.TabIndex = 1;
			this._tooltip.SetToolTip(this._btnNewEnum, "New enum");
			this._btnNewEnum.Click += new System.EventHandler(this._btnNewEnum_Click);
			// 
			// _btnDerive
			// 
			this._btnDerive.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnDerive.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this._btnDerive.ImageIndex = 3;
			this._btnDerive.ImageList = this._icons;
			this._btnDerive.Location = new System.Drawing.Point(240, 4);
			this._btnDerive.Name = "_btnDerive";
			this._btnDerive.Size = new System.Drawing.Size(24, 24);
			this._btnDerive.TabIndex = 1;
			this._tooltip.SetToolTip(this._btnDerive, "Derive link");
			this._btnDerive.Click += new System.EventHandler(this._btnDerive_Click);
			// 
			// _btnCompose
			// 
			this._btnCompose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnCompose.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this._btnCompose.ImageIndex = 1;
			this._btnCompose.ImageList = this._icons;
			this._btnCompose.Location = new System.Drawing.Point(264, 4);
			this._btnCompose.Name = "_btnCompose";
			this._btnCompose.Size = new System.Drawing.Size(24, 24);
			this._btnCompose.TabIndex = 1;
			this._tooltip.SetToolTip(this._btnCompose, "Composition link");
			this._btnCompose.Click += new System.EventHandler(this._btnCompose_Click);
			// 
			// _btnLinkNotation
			// 
			this._btnLinkNotation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnLinkNotation.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this._btnLinkNotation.ImageIndex = 8;
			this._btnLinkNotation.ImageList = this._icons;
			this._btnLinkNotation.Location = new System.Drawing.Point(288, 4);
			this._btnLinkNotation.Name = "_btnLinkNotation";
			this._btnLinkNotation.Size = new System.Drawing.Size(24, 24);
			this._btnLinkNotation.TabIndex = 1;
			this._tooltip.SetToolTip(this._btnLinkNotation, "Annotation link");
			this._btnLinkNotation.Click += new System.EventHandler(this._btnLinkNotation_Click);
			// 
			// _btnNotation
			// 
			this._btnNotation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnNotation.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this._btnNotation.ImageIndex = 7;
			this._btnNotation.ImageList = this._icons;
			this._btnNotation.Location = new System.Drawing.Point(176, 4);
			this._btnNotation.Name = "_btnNotation";
			this._btnNotation.Size = new System.Drawing.Size(24, 24);
			this._btnNotation.TabIndex = 1;
			this._tooltip.SetToolTip(this._btnNotation, "New annotation");
			this._btnNotation.Click += new System.EventHandler(this._btnNotation_Click);
			// 
			// _pnlTools
			// 
			this._pnlTools.BackColor = System.Drawing.SystemColors.Control;
			this._pnlTools.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._pnlTools.Controls.Add(this._btnNewClass);
			this._pnlTools.Controls.Add(this._cbZoom);
			this._pnlTools.Controls.Add(this._btnDelete);
			this._pnlTools.Controls.Add(this._btnNewIface);
			this._pnlTools.Controls.Add(this._btnNewEnum);
			this._pnlTools.Controls.Add(this._btnDerive);
			this._pnlTools.Controls.Add(this._btnCompose);
			this._pnlTools.Controls.Add(this._btnLinkNotation);
			this._pnlTools.Controls.Add(this._btnNotation);
			this._pnlTools.Dock = System.Windows.Forms.DockStyle.Top;
			this._pnlTools.Location = new System.Drawing.Point(0, 0);
			this._pnlTools.Name = "_pnlTools";
			this._pnlTools.Size = new System.Drawing.Size(464, 32);
			this._pnlTools.TabIndex = 6;
			// 
			// _cbZoom
			// 
			this._cbZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbZoom.Items.AddRange(new object[] {
														 "10",
														 "25",
														 "50",
														 "100",
														 "150"});
			this._cbZoom.Location = new System.Drawing.Point(8, 6);
			this._cbZoom.Name = "_cbZoom";
			this._cbZoom.Size = new System.Drawing.Size(88, 21);
			this._cbZoom.TabIndex = 0;
			this._cbZoom.SelectedIndexChanged += new System.EventHandler(this._cbZoom_SelectedIndexChanged);
			// 
			// _cmenu
			// 
			this._cmenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this._menuInsert,
																				   this._menuDelete,
																				   this._menuSep,
																				   this._menuUp,
																				   this._menuDown});
			// 
			// _menuInsert
			// 
			this._menuInsert.Index = 0;
			this._menuInsert.Text = "Insert";
			this._menuInsert.Click += new System.EventHandler(this._menuInsert_Click);
			// 
			// _menuDelete
			// 
			this._menuDelete.Index = 1;
			this._menuDelete.Text = "&Delete";
			this._menuDelete.Click += new System.EventHandler(this._menuDelete_Click);
			// 
			// _menuSep
			// 
			this._menuSep.Index = 2;
			this._menuSep.Text = "-";
			// 
			// _menuUp
			// 
			this._menuUp.Index = 3;
			this._menuUp.Text = "&Up";
			this._menuUp.Click += new System.EventHandler(this._menuUp_Click);
			// 
			// _menuDown
			// 
			this._menuDown.Index = 4;
			this._menuDown.Text = "&Down";
			this._menuDown.Click += new System.EventHandler(this._menuDown_Click);
			// 
			// diagram
			// 
			this.diagram.AllowLinksRepeat = false;
			this.diagram.AllowSelfLoops = false;
			this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(230)), ((System.Byte)(230)), ((System.Byte)(250))));
			this.diagram.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("diagram.BackgroundImage")));
			this.diagram.BackgroundImageAlign = MindFusion.Drawing.ImageAlign.Tile;
			this.diagram.CellFrameStyle = MindFusion.Diagramming.CellFrameStyle.Raised;
			this.diagram.DisabledHandlesStyle.HandleBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255))));
			this.diagram.DynamicLinks = true;
			this.diagram.DiagramStyle.FontFamily = "Tahoma";
			this.diagram.DiagramStyle.FontSize = 2.4F;
			this.diagram.DiagramStyle.FontUnit = GraphicsUnit.World;
			this.diagram.DiagramLinkStyle.Brush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255))));
			this.diagram.LinkCascadeOrientation = MindFusion.Diagramming.Orientation.Vertical;
			this.diagram.LinkHeadShape = MindFusion.Diagramming.Shape.FromId("RevTriangle");
			this.diagram.LinkSegments = 3;
			this.diagram.LinkShape = MindFusion.Diagramming.LinkShape.Cascading;
			this.diagram.SelectAfterCreate = false;
			this.diagram.DiagramStyle.ShadowBrush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(((System.Byte)(100)), ((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0))));
			this.diagram.ShadowOffsetX = 0.4F;
			this.diagram.ShadowOffsetY = 0.4F;
			this.diagram.ShadowsStyle = MindFusion.Diagramming.ShadowsStyle.OneLevel;
			this.diagram.ShapeHandlesStyle = MindFusion.Diagramming.HandlesStyle.HatchHandles;
			this.diagram.SnapToAnchor = MindFusion.Diagramming.SnapToAnchor.OnCreateOrModify;
			this.diagram.TableNodeStyle.Brush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224))));
			this.diagram.TableCaption = "";
			this.diagram.TableColumnCount = 1;
			this.diagram.TableConnectionStyle = MindFusion.Diagramming.TableConnectionStyle.Table;
			this.diagram.TableHandlesStyle = MindFusion.Diagramming.HandlesStyle.HatchHandles;
			this.diagram.TableRowCount = 0;
			this.diagram.TableRowHeight = 4;
			this.diagram.LinkDeleted += new System.EventHandler<MindFusion.Diagramming.LinkEventArgs>(this.diagram_LinkDeleted);
			this.diagram.LinkCreated += new System.EventHandler<MindFusion.Diagramming.LinkEventArgs>(this.diagram_LinkCreated);
			this.diagram.NodeClicked += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeClicked);
			// 
			// diagramView
			// 
			this.diagramView.AllowInplaceEdit = true;
			this.diagramView.Behavior = MindFusion.Diagramming.Behavior.DrawLinks;
			this.diagramView.ControlHandlesStyle = MindFusion.Diagramming.HandlesStyle.MoveOnly;
			this.diagramView.ControlMouseAction = MindFusion.Diagramming.ControlMouseAction.ForwardToControl;
			this.diagramView.DelKeyAction = MindFusion.Diagramming.DelKeyAction.DeleteSelectedItems;
			this.diagramView.Diagram = this.diagram;
			this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagramView.InplaceEditFont = new System.Drawing.Font("Tahoma", 7F);
			this.diagramView.Location = new System.Drawing.Point(0, 32);
			this.diagramView.MiddleButtonActions = MindFusion.Diagramming.MouseButtonActions.None;
			this.diagramView.ModificationStart = MindFusion.Diagramming.ModificationStart.SelectedOnly;
			this.diagramView.Name = "diagramView";
			this.diagramView.RightButtonActions = MindFusion.Diagramming.MouseButtonActions.Cancel;
			this.diagramView.Size = new System.Drawing.Size(464, 366);
			this.diagramView.TabIndex = 7;
			this.diagramView.Text = "diagramView1";
			// 
			// DiagramForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Lavender;
			this.ClientSize = new System.Drawing.Size(464, 398);
			this.Controls.Add(this.diagramView);
			this.Controls.Add(this._pnlTools);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DiagramForm";
			this.ShowInTaskbar = false;
			this.Text = "Class Diagram";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.DiagramForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DiagramForm_Closing);
			this._pnlTools.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public DiagramForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Index 3 is "100". Setting it raises the change handler, which sets the view zoom.
			_cbZoom.SelectedIndex = 3;
			// Hides the handles of items that cannot be modified, and draws the selection as a
			// semitransparent rectangle.
			diagram.ShowDisabledHandles = false;
			diagram.Selection.Style = SelectionStyle.SemiTransparentRectangle;
		}

		public Diagram Diagram
		{
			set
			{
				_diagram = value;
				// The record must not be null, since Data is read without a check. When Data is
				// empty, the drawing keeps what it already holds.
				if (_diagram.Data != "")
				{
					diagram.LoadFromString(_diagram.Data);
				}

				// Matches the view's zoom to a list entry by its text. For example, 50 gives "50"
				// and selects index 2. A zoom that is not in the list leaves the selection
				// unchanged.
				string z = diagramView.ZoomFactor.ToString();
				for(int i = 0; i < _cbZoom.Items.Count; i++)
				{
					if ((string)_cbZoom.Items[i] == z)
					{
						_cbZoom.SelectedIndex = i;
						break;
					}
				}
			}
			get
			{
				return _diagram;
			}

		}

		public void Save()
		{
			// Writing Data raises the record's Changed event, so it is written only when the
			// drawing has changed.
			if ((diagram.Dirty) && (_diagram != null))
			{
				// The string is stored as it is, and the Diagram setter later passes it to
				// LoadFromString.
				_diagram.Data = diagram.SaveToString(SaveToStringFormat.Binary, true);
			}
		}

		private void DiagramForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Saving here keeps edits without an explicit save, and the close is never cancelled.
			Save();
		}

		private void _cbZoom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Must stay in the same order as the combo box items, since the selected index picks
			// the value.
			short[] zoom = new short[] { 10, 25, 50, 100, 150 };
			// The combo reports -1 when nothing is selected, and that value would index outside
			// the array.
			if (_cbZoom.SelectedIndex == -1) return;
			diagramView.ZoomFactor = zoom[_cbZoom.SelectedIndex];
		}

		private void _btnNewClass_Click(object sender, System.EventArgs e)
		{
			// Placed at 10,10 in diagram units with a width of 30. AutoWidth sizes the single
			// column to its text. Only the move handle is enabled, so the height changes only
			// through the row insert and delete handlers.
			TableNode node = new TableNode(diagram);
			// New tables have no rows, so the height covers only the caption plus a small margin.
			node.Bounds = new RectangleF(10,10,30, diagram.TableCaptionHeight + 2);
			node.Caption = "Class";
			node.Columns[0].ColumnStyle = MindFusion.Diagramming.ColumnStyle.AutoWidth;
			node.AnchorPattern = AnchorPattern.TopInBottomOut;
			node.EnabledHandles = AdjustmentHandles.Move;
			diagram.Nodes.Add(node);
		}

		private void _btnNewIface_Click(object sender, System.EventArgs e)
		{
			TableNode node = new TableNode(diagram);
			node.Bounds = new RectangleF(10,10,30, diagram.TableCaptionHeight + 2);
			// A new style object is assigned first, so the italic font applies to this node and
			// not to the diagram's shared table style.
			node.Style = new TableNodeStyle();
			node.Style.FontStyle = FontStyle.Italic;
			node.Caption = "Interface";
			node.Columns[0].ColumnStyle = MindFusion.Diagramming.ColumnStyle.AutoWidth;
			node.AnchorPattern = AnchorPattern.TopInBottomOut;
			node.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(150, Color.LightSteelBlue));
			node.EnabledHandles = AdjustmentHandles.Move;
			diagram.Nodes.Add(node);
		}

		private void _btnNewEnum_Click(object sender, System.EventArgs e)
		{
			// Unlike the class and interface tables, no anchor pattern is set here.
			TableNode node = new TableNode(diagram);
			node.Bounds = new RectangleF(10,10,30, diagram.TableCaptionHeight + 2);
			node.Style = new TableNodeStyle();
			node.Style.FontStyle = FontStyle.Bold;
			node.Caption = "Enum";
			node.Columns[0].ColumnStyle = MindFusion.Diagramming.ColumnStyle.AutoWidth;
			node.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(150, Color.PaleGoldenrod));
			node.EnabledHandles = AdjustmentHandles.Move;
			diagram.Nodes.Add(node);
		}

		private void _btnNotation_Click(object sender, System.EventArgs e)
		{
			// Notes are ShapeNodes, which is the type the link handlers test for when they attach
			// or detach.
			ShapeNode node = new ShapeNode(diagram);
			node.Bounds = new RectangleF(10,10,25,15);
			node.Brush = new MindFusion.Drawing.LinearGradientBrush(
				Color.FromArgb(100, Color.White), Color.PaleGreen, 30);
			node.Text = "<note>";
			node.Pen = new MindFusion.Drawing.Pen(Color.Black, 0);
			node.Pen.CompoundArray = new float[] { 0f, .1f, .9f, 1f };
			// Both alignments are Near, so the note text starts at the top-left corner.
			node.TextFormat.Alignment = StringAlignment.Near;
			node.TextFormat.LineAlignment = StringAlignment.Near;
			diagram.Nodes.Add(node);
		}

		private void _menuUp_Click(object sender, System.EventArgs e)
		{
			// Only a real row below the first can move up. The caption case, where _row equals
			// RowCount, is excluded. Only the cell text is swapped.
			if ((_row > 0) && (_row < _table.RowCount) && (_table.RowCount > 1))
			{
				// For example, with 3 rows and _row 1, the texts of rows 0 and 1 trade places.
				string tmp = _table[0, _row-1].Text;
				_table[0, _row-1].Text = _table[0, _row].Text;
				_table[0, _row].Text = tmp;
			}
		}

		private void _menuDown_Click(object sender, System.EventArgs e)
		{
			// When the caption was clicked, _row equals RowCount and fails this test, and so does
			// the last row. For example, with RowCount 3, _row 2 gives 2 < 2, which is false.
			if (_row < _table.RowCount-1)
			{
				string tmp = _table[0, _row+1].Text;
				_table[0, _row+1].Text = _table[0, _row].Text;
				_table[0, _row].Text = tmp;
			}
		}

		private void _menuInsert_Click(object sender, System.EventArgs e)
		{
			// When the caption was clicked, _row equals RowCount, so the new row is appended. The
			// node then grows by one row height so every row stays visible.
			_table.InsertRow(_row);
			// InsertRow puts the new row at _row, so that index now holds the new row and its
			// placeholder text.
			_table[0, _row].Text = "<item>";
			RectangleF rc = _table.Bounds;
			rc.Height += _table.RowHeight;
			_table.Bounds = rc;
		}

		private void _menuDelete_Click(object sender, System.EventArgs e)
		{
			if (_row >= _table.RowCount) return; // the caption is clicked!
			_table.DeleteRow(_row);
			// Shrinks the node by one row height, the reverse of the growth in the insert handler.
			RectangleF rc = _table.Bounds;
			rc.Height -= _table.RowHeight;
			_table.Bounds = rc;
		}

		private void _btnDelete_Click(object sender, System.EventArgs e)
		{
			// Always removes the first selected item. The loop relies on removal also dropping
			// that item from the selection.
			while (diagram.Selection.Items.Count > 0)
			{
				// Removing the items also removes any links attached to them through the library.
				diagram.Items.Remove(diagram.Selection.Items[0]);
			}
		}

		private void _btnDerive_Click(object sender, System.EventArgs e)
		{
			// These set the defaults for links drawn afterwards, and existing links keep their
			// look.
			diagram.LinkHeadShape = ArrowHeads.RevTriangle;
			// These settings draw inheritance links as vertical three-segment cascades ending in a
			// reversed triangle.
			diagram.LinkShape = MindFusion.Diagramming.LinkShape.Cascading;
			diagram.LinkSegments = 3;
			diagram.LinkCascadeOrientation = MindFusion.Diagramming.Orientation.Vertical;
		}

		private void _btnCompose_Click(object sender, System.EventArgs e)
		{
			diagram.LinkHeadShape = ArrowHeads.Rhombus;
			diagram.LinkShape = MindFusion.Diagramming.LinkShape.Cascading;
			diagram.LinkSegments = 3;
			// A horizontal cascade with a rhombus head, unlike the vertical one used for derive
			// links.
			diagram.LinkCascadeOrientation = MindFusion.Diagramming.Orientation.Horizontal;
		}

		private void _btnLinkNotation_Click(object sender, System.EventArgs e)
		{
			// Note links are a single straight segment with no arrowhead.
			diagram.LinkHeadShape = ArrowHeads.None;
			diagram.LinkShape = MindFusion.Diagramming.LinkShape.Polyline;
			diagram.LinkSegments = 1;
		}

		private void DiagramForm_Load(object sender, System.EventArgs e)
		{
			// Sets the default shape once the form has loaded.
			diagram.DefaultShape = MindFusion.Diagramming.Shapes.Rectangle;
		}

		private void diagram_LinkCreated(object sender, MindFusion.Diagramming.LinkEventArgs e)
		{
			// Attaches a note to the node it is linked with, so the note follows that node. If
			// both ends are ShapeNodes, the destination is attached to the origin.
			ShapeNode node = null;
			DiagramNode other = null;

			if (e.Link.Origin is ShapeNode)
			{
				node = (ShapeNode)e.Link.Origin;
				other = e.Link.Destination;
			}
			if (e.Link.Destination is ShapeNode)
			{
				node = (ShapeNode)e.Link.Destination;
				other = e.Link.Origin;
			}
			// When neither end is a ShapeNode, as for a link between two tables, nothing is
			// attached.
			if (node != null) node.AttachTo(other, MindFusion.Diagramming.AttachToNode.TopLeft);
		}

		/// <summary>
		/// Undoes the attachment made in diagram_LinkCreated, picking node and other with the same
		/// precedence, so the destination wins when both ends are ShapeNodes.
		/// </summary>
		private void diagram_LinkDeleted(object sender, MindFusion.Diagramming.LinkEventArgs e)
		{
			ShapeNode node = null;
			DiagramNode other = null;

			if (e.Link.Origin is ShapeNode)
			{
				node = (ShapeNode)e.Link.Origin;
				other = e.Link.Destination;
			}
			if (e.Link.Destination is ShapeNode)
			{
				node = (ShapeNode)e.Link.Destination;
				other = e.Link.Origin;
			}
			// SubordinateGroup is null when nothing is attached to the other node.
			if ((node != null) && (other.SubordinateGroup != null))
				other.SubordinateGroup.Detach(node);
		}

		private void diagram_NodeClicked(object sender, MindFusion.Diagramming.NodeEventArgs e)
		{
			TableNode node = e.Node as TableNode;
			// Only right-clicks on tables set the state. Other clicks leave _table and _row as
			// they were for the next menu.
			if ((e.MouseButton == System.Windows.Forms.MouseButtons.Right) &&
				(node != null))
			{
				_table = node;

				// The column is returned but not used, since tables are created with a single
				// column.
				int c = 0;
				node.CellFromPoint(e.MousePosition, out _row, out c);
				// A negative row means no row cell was hit, as on the caption. RowCount stands for
				// that case in the menu handlers.
				if (_row < 0) _row = _table.RowCount;
				// The click position is in diagram units and is converted to control pixels to
				// place the menu.
				_cmenu.Show(diagramView, diagramView.DocToClient(e.MousePosition));

			}
		}
	}
}
