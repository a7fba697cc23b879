/*
 * Hosts a shape-library editor in which a ShapeListBox holds the library's shapes and choosing one
 * hands it to the ShapeDesigner control for editing. Each ShapeChanged from the designer
 * regenerates C# and VB.NET template code in the two lower text boxes and redraws a one-node
 * preview in the DiagramView. Menus create, clone, rename, delete and inspect shapes, open and
 * save .shl libraries, and change the designer's colors and sizes, several of them through a
 * Settings object that wraps the designer. Settings are loaded in the constructor and saved again
 * when the form closes.
 */
using System;
using System.Windows.Forms;
using MindFusion.Diagramming.WinForms;
using System.Drawing;
using System.ComponentModel;
using MindFusion.Diagramming;
using MindFusion.Tools.ShapeDesignerCtrl;

namespace MindFusion.Tools.ShapeDesigner
{
  public class MainForm : Form
  {
    #region Design Support
    private IContainer components = null;
    /// <summary>
    /// Two filter pairs with library files first, so the open and save dialogs start on *.shl
    /// files.
    /// </summary>
    private const string FILE_FILTER = "Shape Library files (*.shl)|*.shl|All Files (*.*)|*.*";
    #endregion

    /// <summary>
    /// Only an explicit Dispose releases the components container; the finalizer path goes straight
    /// to the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region DesignSupport
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Splitter splitter2;
    private System.Windows.Forms.Splitter splitter3;
    private MindFusion.Tools.ShapeDesignerCtrl.ShapeDesigner shapeDesigner1;
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuItem1;
    private System.Windows.Forms.MenuItem menuItemSave;
    private System.Windows.Forms.MenuItem menuItem2;
    private MindFusion.Diagramming.WinForms.ShapeListBox shapeListBox1;
    private System.Windows.Forms.MenuItem menuItem7;
    private System.Windows.Forms.MenuItem menuItem11;
    /// <summary>
    /// The preview pane; its Diagram is cleared and refilled on every shape edit.
    /// </summary>
    private MindFusion.Diagramming.WinForms.DiagramView flowChart1;
    /// <summary>
    /// Receives the C# template code exported from the designer, while textBox2 receives the VB.NET
    /// version.
    /// </summary>
    private TextBox textBox1;
    private Splitter splitter1;
    private Splitter splitter4;
    private TextBox textBox2;
    /// <summary>
    /// Shows the cursor position converted into the designer's shape coordinates.
    /// </summary>
    private StatusBar statusBar1;
    private MenuItem menuItemNewLibrary;
    private MenuItem menuItemNewShape;
    private MenuItem menuItem14;
    private MenuItem menuItemOpenLibrary;
    private MenuItem menuItemRename;
    private MenuItem menuItemDeleteShape;
    private MenuItem menuItemClone;
    /// <summary>
    /// Opened only from shapeListBox1_MouseDown, after the clicked item has been selected.
    /// </summary>
    private ContextMenu contextMenuForListBox;
    private MenuItem menuItemInsertImage;
    private MenuItem menuItemBackgroundColor;
    private MenuItem menuItemGridColor;
    private MenuItem menuItemOutlineColor;
    private MenuItem menuItemGridSpacing;
    private MenuItem menuItemDecorationColor;
    private MenuItem menuItemTextAreaColor;
    private MenuItem menuItemMainContourColor;
    private MenuItem menuItemSelectionColor;
    /// <summary>
    /// Wraps shapeDesigner1; it is created and loaded in the constructor and saved in OnClosing.
    /// </summary>
    private Settings settings;
    private MenuItem menuItemShowGrid;
    private MenuItem menuItemSettings;
    private MenuItem menuItemShapeSize;
    private MenuItem menuItemRoundRectRadius;
    private MenuItem menuItemProperties;
    /// <summary>
    /// Shared by CreateNewShape and menuItemClone_Click, so each Id generated in a session gets its
    /// own number.
    /// </summary>
    private int shapeCounter = 0;

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.panel1 = new System.Windows.Forms.Panel();
      this.textBox2 = new System.Windows.Forms.TextBox();
      this.splitter2 = new System.Windows.Forms.Splitter();
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.flowChart1 = new MindFusion.Diagramming.WinForms.DiagramView();
      this.splitter3 = new System.Windows.Forms.Splitter();
      this.shapeListBox1 = new MindFusion.Diagramming.WinForms.ShapeListBox();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.shapeDesigner1 = new MindFusion.Tools.ShapeDesignerCtrl.ShapeDesigner();
      this.contextMenuForListBox = new System.Windows.Forms.ContextMenu();
      this.menuItemRename = new System.Windows.Forms.MenuItem();
      this.menuItemClone = new System.Windows.Forms.MenuItem();
      this.menuItemDeleteShape = new System.Windows.Forms.MenuItem();
      this.menuItemProperties = new System.Windows.Forms.MenuItem();
      this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
      this.menuItem1 = new System.Windows.Forms.MenuItem();
      this.menuItemNewLibrary = new System.Windows.Forms.MenuItem();
      this.menuItemNewShape = new System.Windows.Forms.MenuItem();
      this.menuItemOpenLibrary = new System.Windows.Forms.MenuItem();
      this.menuItemSave = new System.Windows.Forms.MenuItem();
      this.menuItemInsertImage = new System.Windows.Forms.MenuItem();
      this.menuItem14 = new System.Windows.Forms.MenuItem();
      this.menuItem7 = new System.Windows.Forms.MenuItem();
      this.menuItemSettings = new System.Windows.Forms.MenuItem();
      this.menuItemBackgroundColor = new System.Windows.Forms.MenuItem();
      this.menuItemGridColor = new System.Windows.Forms.MenuItem();
      this.menuItemOutlineColor = new System.Windows.Forms.MenuItem();
      this.menuItemDecorationColor = new System.Windows.Forms.MenuItem();
      this.menuItemTextAreaColor = new System.Windows.Forms.MenuItem();
      this.menuItemMainContourColor = new System.Windows.Forms.MenuItem();
      this.menuItemSelectionColor = new System.Windows.Forms.MenuItem();
      this.menuItem11 = new System.Windows.Forms.MenuItem();
      this.menuItemGridSpacing = new System.Windows.Forms.MenuItem();
      this.menuItemShowGrid = new System.Windows.Forms.MenuItem();
      this.menuItemShapeSize = new System.Windows.Forms.MenuItem();
      this.menuItemRoundRectRadius = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.splitter4 = new System.Windows.Forms.Splitter();
      this.statusBar1 = new System.Windows.Forms.StatusBar();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel1.Controls.Add(this.textBox2);
      this.panel1.Controls.Add(this.splitter2);
      this.panel1.Controls.Add(this.textBox1);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(0, 322);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(784, 200);
      this.panel1.TabIndex = 0;
      // 
      // textBox2
      // 
      this.textBox2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBox2.Location = new System.Drawing.Point(439, 0);
      this.textBox2.Multiline = true;
      this.textBox2.Name = "textBox2";
      this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.textBox2.Size = new System.Drawing.Size(341, 196);
      this.textBox2.TabIndex = 1;
      // 
      // splitter2
      // 
      this.splitter2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.splitter2.Location = new System.Drawing.Point(433, 0);
      this.splitter2.Name = "splitter2";
      this.splitter2.Size = new System.Drawing.Size(6, 196);
      this.splitter2.TabIndex = 1;
      this.splitter2.TabStop = false;
      // 
      // textBox1
      // 
      this.textBox1.Dock = System.Windows.Forms.DockStyle.Left;
      this.textBox1.Location = new System.Drawing.Point(0, 0);
      this.textBox1.Multiline = true;
      this.textBox1.Name = "textBox1";
      this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.textBox1.Size = new System.Drawing.Size(433, 196);
      this.textBox1.TabIndex = 0;
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.flowChart1);
      this.panel2.Controls.Add(this.splitter3);
      this.panel2.Controls.Add(this.shapeListBox1);
      this.panel2.Controls.Add(this.splitter1);
      this.panel2.Controls.Add(this.shapeDesigner1);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(784, 320);
      this.panel2.TabIndex = 2;
      // 
      // flowChart1
      // 
      this.flowChart1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowChart1.Font = new System.Drawing.Font("Microsoft Sans Serif", 4F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(0)));
      this.flowChart1.Location = new System.Drawing.Point(440, 0);
      this.flowChart1.Name = "flowChart1";
      this.flowChart1.ShowToolTips = false;
      this.flowChart1.Size = new System.Drawing.Size(210, 320);
      this.flowChart1.TabIndex = 0;
      // 
      // splitter3
      // 
      this.splitter3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.splitter3.Dock = System.Windows.Forms.DockStyle.Right;
      this.splitter3.Location = new System.Drawing.Point(650, 0);
      this.splitter3.Name = "splitter3";
      this.splitter3.Size = new System.Drawing.Size(7, 320);
      this.splitter3.TabIndex = 1;
      this.splitter3.TabStop = false;
      // 
      // shapeListBox1
      // 
      this.shapeListBox1.AllowRemove = true;
      this.shapeListBox1.AllowRename = true;
      this.shapeListBox1.Dock = System.Windows.Forms.DockStyle.Right;
      this.shapeListBox1.Location = new System.Drawing.Point(657, 0);
      this.shapeListBox1.Name = "shapeListBox1";
      this.shapeListBox1.Size = new System.Drawing.Size(127, 320);
      this.shapeListBox1.TabIndex = 1;
      this.shapeListBox1.ShapeRenamed += new System.EventHandler<MindFusion.Diagramming.ShapeEventArgs>(this.shapeListBox1_ShapeRemoved);
      this.shapeListBox1.ShapeSelected += new System.EventHandler<MindFusion.Diagramming.ShapeEventArgs>(this.shapeListBox1_ShapeSelected);
      this.shapeListBox1.ShapeRemoved += new System.EventHandler<MindFusion.Diagramming.ShapeEventArgs>(this.shapeListBox1_ShapeRemoved);
      this.shapeListBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.shapeListBox1_MouseDown);
      // 
      // splitter1
      // 
      this.splitter1.Location = new System.Drawing.Point(435, 0);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new System.Drawing.Size(5, 320);
      this.splitter1.TabIndex = 2;
      this.splitter1.TabStop = false;
      // 
      // shapeDesigner1
      // 
      this.shapeDesigner1.DecorationColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
      this.shapeDesigner1.Dock = System.Windows.Forms.DockStyle.Left;
      this.shapeDesigner1.GridColor = System.Drawing.Color.Black;
      this.shapeDesigner1.GridSpacing = 10;
      this.shapeDesigner1.GridStyle = MindFusion.Tools.ShapeDesignerCtrl.GridStyle.Dots;
      this.shapeDesigner1.Image = null;
      this.shapeDesigner1.ImageLocation = null;
      this.shapeDesigner1.Location = new System.Drawing.Point(0, 0);
      this.shapeDesigner1.MainContourColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
      this.shapeDesigner1.Name = "shapeDesigner1";
      this.shapeDesigner1.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
      this.shapeDesigner1.RoundRectRadius = 5;
      this.shapeDesigner1.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
      this.shapeDesigner1.ShapeSize = 200;
      this.shapeDesigner1.ShowGrid = true;
      this.shapeDesigner1.ShowScrollbars = true;
      this.shapeDesigner1.Size = new System.Drawing.Size(435, 320);
      this.shapeDesigner1.TabIndex = 0;
      this.shapeDesigner1.Text = "shapeDesigner1";
      this.shapeDesigner1.TextAreaContourColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(100)))));
      this.shapeDesigner1.ShapeChanged += new ShapeChanged(this.shapeDesigner1_ShapeChanged);
      this.shapeDesigner1.MouseMove += new System.Windows.Forms.MouseEventHandler(shapeDesigner1_MouseMove);
      // 
      // contextMenuForListBox
      // 
      this.contextMenuForListBox.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
      this.menuItemRename,
      this.menuItemClone,
      this.menuItemDeleteShape,
      this.menuItemProperties});
      // 
      // menuItemRename
      // 
      this.menuItemRename.Index = 0;
      this.menuItemRename.Text = "&Rename";
      this.menuItemRename.Click += new System.EventHandler(menuItemRename_Click);
      // 
      // menuItemClone
      // 
      this.menuItemClone.Index = 1;
      this.menuItemClone.Text = "&Clone";
      this.menuItemClone.Click += new System.EventHandler(menuItemClone_Click);
      // 
      // menuItemDeleteShape
      // 
      this.menuItemDeleteShape.Index = 2;
      this.menuItemDeleteShape.Text = "&Delete";
      this.menuItemDeleteShape.Click += new System.EventHandler(this.menuItemDeleteShape_Click);
      // 
      // menuItemProperties
      // 
      this.menuItemProperties.Index = 3;
      this.menuItemProperties.Text = "&Properties";
      this.menuItemProperties.Click += new System.EventHandler(this.menuItemProperties_Click);
      // 
      // mainMenu1
      // 
      this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
      this.menuItem1,
      this.menuItemSettings,
      this.menuItem2});
      // 
      // menuItem1
      // 
      this.menuItem1.Index = 0;
      this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
      this.menuItemNewLibrary,
      this.menuItemNewShape,
      this.menuItemOpenLibrary,
      this.menuItemSave,
      this.menuItemInsertImage,
      this.menuItem14,
      this.menuItem7});
      this.menuItem1.Text = "&File";
      // 
      // menuItemNewLibrary
      // 
      this.menuItemNewLibrary.Index = 0;
      this.menuItemNewLibrary.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
      this.menuItemNewLibrary.Text = "New &Library";
      this.menuItemNewLibrary.Click += new System.EventHandler(this.menuItemNewLibrary_Click);
      // 
      // menuItemNewShape
      // 
      this.menuItemNewShape.Index = 1;
      this.menuItemNewShape.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
      this.menuItemNewShape.Text = "&New Shape";
      this.menuItemNewShape.Click += new System.EventHandler(this.menuItemNewShape_Click);
      // 
      // menuItemOpenLibrary
      // 
      this.menuItemOpenLibrary.Index = 2;
      this.menuItemOpenLibrary.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
      this.menuItemOpenLibrary.Text = "&Open Library";
      this.menuItemOpenLibrary.Click += new System.EventHandler(this.menuItemOpenLibrary_Click);
      // 
      // menuItemSave
      // 
      this.menuItemSave.Index = 3;
      this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
      this.menuItemSave.Text = "&Save Library";
      this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
      // 
      // menuItemInsertImage
      // 
      this.menuItemInsertImage.Index = 4;
      this.menuItemInsertImage.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
      this.menuItemInsertImage.Text = "Insert &Image";
      this.menuItemInsertImage.Click += new System.EventHandler(this.menuItemInsertImage_Click);
      // 
      // menuItem14
      // 
      this.menuItem14.Index = 5;
      this.menuItem14.Text = "-";
      // 
      // menuItem7
      // 
      this.menuItem7.Index = 6;
      this.menuItem7.Text = "E&xit";
      this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
      // 
      // menuItemSettings
      // 
      this.menuItemSettings.Index = 1;
      this.menuItemSettings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
      this.menuItemBackgroundColor,
      this.menuItemGridColor,
      this.menuItemOutlineColor,
      this.menuItemDecorationColor,
      this.menuItemTextAreaColor,
      this.menuItemMainContourColor,
      this.menuItemSelectionColor,
      this.menuItem11,
      this.menuItemGridSpacing,
      this.menuItemShowGrid,
      this.menuItemShapeSize,
      this.menuItemRoundRectRadius});
      this.menuItemSettings.Text = "&Settings";
      this.menuItemSettings.Popup += new System.EventHandler(this.menuItemSettings_Popup);
      // 
      // menuItemBackgroundColor
      // 
      this.menuItemBackgroundColor.Index = 0;
      this.menuItemBackgroundColor.Text = "&Background Color";
      this.menuItemBackgroundColor.Click += new System.EventHandler(this.menuItemBackgroundColor_Click);
      // 
      // menuItemGridColor
      // 
      this.menuItemGridColor.Index = 1;
      this.menuItemGridColor.Text = "&Grid Color";
      this.menuItemGridColor.Click += new System.EventHandler(this.menuItemGridColor_Click);
      // 
      // menuItemOutlineColor
      // 
      this.menuItemOutlineColor.Index = 2;
      this.menuItemOutlineColor.Text = "&Outline Color";
      this.menuItemOutlineColor.Click += new System.EventHandler(this.menuItemOutlineColor_Click);
      // 
      // menuItemDecorationColor
      // 
      this.menuItemDecorationColor.Index = 3;
      this.menuItemDecorationColor.Text = "&Decoration Color";
      this.menuItemDecorationColor.Click += new System.EventHandler(this.menuItemDecorationColor_Click);
      // 
      // menuItemTextAreaColor
      // 
      this.menuItemTextAreaColor.Index = 4;
      this.menuItemTextAreaColor.Text = "&Text Area Color";
      this.menuItemTextAreaColor.Click += new System.EventHandler(this.menuItemTextAreaColor_Click);
      // 
      // menuItemMainContourColor
      // 
      this.menuItemMainContourColor.Index = 5;
      this.menuItemMainContourColor.Text = "&Main Contour Color";
      this.menuItemMainContourColor.Click += new System.EventHandler(this.menuItemMainContourColor_Click);
      // 
      // menuItemSelectionColor
      // 
      this.menuItemSelectionColor.Index = 6;
      this.menuItemSelectionColor.Text = "&Selection Color";
      this.menuItemSelectionColor.Click += new System.EventHandler(this.menuItemSelectionColor_Click);
      // 
      // menuItem11
      // 
      this.menuItem11.Index = 7;
      this.menuItem11.Text = "-";
      // 
      // menuItemGridSpacing
      // 
      this.menuItemGridSpacing.Index = 8;
      this.menuItemGridSpacing.Text = "Grid &Spacing";
      this.menuItemGridSpacing.Click += new System.EventHandler(menuItemGridSpacing_Click);
      // 
      // menuItemShowGrid
      // 
      this.menuItemShowGrid.Index = 9;
      this.menuItemShowGrid.Text = "Sho&w Grid";
      this.menuItemShowGrid.Click += new System.EventHandler(this.menuItemShowGrid_Click);
      // 
      // menuItemShapeSize
      // 
      this.menuItemShapeSize.Index = 10;
      this.menuItemShapeSize.Text = "Shape Si&ze";
      this.menuItemShapeSize.Click += new System.EventHandler(this.menuItemShapeSize_Click);
      // 
      // menuItemRoundRectRadius
      // 
      this.menuItemRoundRectRadius.Index = 11;
      this.menuItemRoundRectRadius.Text = "Round Rect &Radius";
      this.menuItemRoundRectRadius.Click += new System.EventHandler(this.menuItemRoundRectRadius_Click);
      // 
      // menuItem2
      // 
      this.menuItem2.Index = 2;
      this.menuItem2.Text = "&Help";
      this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
      // 
      // splitter4
      // 
      this.splitter4.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.splitter4.Location = new System.Drawing.Point(0, 320);
      this.splitter4.Name = "splitter4";
      this.splitter4.Size = new System.Drawing.Size(784, 2);
      this.splitter4.TabIndex = 3;
      this.splitter4.TabStop = false;
      // 
      // statusBar1
      // 
      this.statusBar1.Location = new System.Drawing.Point(0, 522);
      this.statusBar1.Name = "statusBar1";
      this.statusBar1.Size = new System.Drawing.Size(784, 19);
      this.statusBar1.TabIndex = 4;
      this.statusBar1.Text = "statusBar1";
      // 
      // MainForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(784, 541);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.splitter4);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.statusBar1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Menu = this.mainMenu1;
      this.Name = "MainForm";
      this.Text = "MindFusion.Diagramming Sample: Shape Designer";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region Implementation

    public MainForm()
    {
      InitializeComponent();

      // Init settings
      settings = new Settings(this.shapeDesigner1);
      // This runs after InitializeComponent because Settings wraps shapeDesigner1, which only
      // exists from that point on.
      settings.Load();
    }

    /// <summary>
    /// Closing first copies the designer's current state into the settings and then saves it. A
    /// failed save is swallowed so it can never stop the window from closing.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing (e);

      this.settings.LoadFromDesigner();
      try
      {
        settings.Save();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Every edit rebuilds both code panes and the preview from scratch, so the preview diagram
    /// only ever holds this one node.
    /// </summary>
    private void shapeDesigner1_ShapeChanged(object sender, EventArgs e)
    {
      // Each call exports the current shape as an array of lines, once per language.
      textBox1.Lines = shapeDesigner1.ExportTemplateCode(SourceCodeLanguage.CSharp);
      textBox2.Lines = shapeDesigner1.ExportTemplateCode(SourceCodeLanguage.VBNet);

      // The header is prepended after the exported lines are assigned, so it becomes the first
      // line of each pane.
      textBox1.Text = "// C# ShapeTemplate definition\r\n" + textBox1.Text;
      textBox2.Text = "' VB.NET ShapeTemplate definition\r\n" + textBox2.Text;

      // Clearing first removes the previous preview node before the new one is added.
      flowChart1.Diagram.ClearAll();
      // The default shape is assigned before the node is constructed, so the new node is built
      // with the shape being edited.
      flowChart1.Diagram.DefaultShape = shapeDesigner1.Shape;

      ShapeNode sn = new ShapeNode(flowChart1.Diagram);
      // The preview node is 70 by 70 from the origin, in the diagram's units.
      sn.Bounds = new RectangleF(0, 0, 70, 70);
      flowChart1.Diagram.Nodes.Add(sn);
      // The long sample text fills the node, which shows how the shape's text area wraps it.
      sn.PolygonalTextLayout = true;
      sn.Text = "Some text to test the shape text area... The formatting algorithm is designed to layout text inside polygonal outlines ... The formatting algorithm is ";

      // SelectedIndex is -1 when nothing is selected. Otherwise the selected thumbnail is redrawn
      // to match the edited shape.
      if (this.shapeListBox1.SelectedIndex != -1)
      {
        shapeListBox1.InvalidateShapeAt(shapeListBox1.SelectedIndex);
      }
    }

    private void menuItem7_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void menuItem2_Click(object sender, EventArgs e)
    {
      HelpForm helpForm = new HelpForm();
      helpForm.ShowDialog(this);
    }

    /// <summary>
    /// Cancelling the dialog returns oldColor, so the settings setters receive the unchanged value.
    /// </summary>
    private System.Drawing.Color SelectColor(Color oldColor)
    {
      using(ColorDialog colorDialog = new ColorDialog())
      {
        colorDialog.Color = oldColor;
        // The dialog opens with oldColor preselected, so OK without changes also returns the old
        // color.
        if (colorDialog.ShowDialog() == DialogResult.OK)
        {
          return colorDialog.Color;
        }
        else
        {
          return oldColor;
        }
      }
    }

    private void menuItemBackgroundColor_Click(object sender, EventArgs e)
    {
      // The current color is read from the designer, while the chosen one is stored through
      // settings.
      settings.BackgroundColor = SelectColor(this.shapeDesigner1.BackColor);
    }

    private void menuItemGridColor_Click(object sender, EventArgs e)
    {
      settings.GridColor = SelectColor(this.shapeDesigner1.GridColor);
    }

    private void menuItemOutlineColor_Click(object sender, EventArgs e)
    {
      settings.OutlineColor = SelectColor(this.shapeDesigner1.OutlineColor);
    }

    private void menuItemDecorationColor_Click(object sender, EventArgs e)
    {
      settings.DecorationColor = SelectColor(this.shapeDesigner1.DecorationColor);
    }

    private void menuItemTextAreaColor_Click(object sender, EventArgs e)
    {
      settings.TextAreaContourColor = SelectColor(this.shapeDesigner1.TextAreaContourColor);
    }

    private void menuItemMainContourColor_Click(object sender, EventArgs e)
    {
      settings.MainContourColor = SelectColor(this.shapeDesigner1.MainContourColor);
    }

    private void menuItemSelectionColor_Click(object sender, EventArgs e)
    {
      settings.SelectionColor = SelectColor(this.shapeDesigner1.SelectionColor);
    }

    private void menuItemGridSpacing_Click(object sender, EventArgs e)
    {
      using(GridSizeForm gridSizeForm = new GridSizeForm("Set Grid Spacing", "Grid Spacing:"))
      {
        gridSizeForm.Value = shapeDesigner1.GridSpacing;
        if (gridSizeForm.ShowDialog() == DialogResult.OK)
        {
          // The dialog's Value is cast to int before it reaches settings; cancelling leaves the
          // spacing unchanged.
          settings.GridSpacing = (int)gridSizeForm.Value;
        }
      }
    }

    private void menuItemShapeSize_Click(object sender, EventArgs e)
    {
      using(GridSizeForm sizeForm = new GridSizeForm("Set Shape Size", "Shape Size:"))
      {
        // Shape size is capped at the width of the primary monitor.
        sizeForm.Maximum = SystemInformation.PrimaryMonitorSize.Width;
        sizeForm.Value = shapeDesigner1.ShapeSize;
        if (sizeForm.ShowDialog() == DialogResult.OK)
        {
          // Unlike grid spacing, shape size and the corner radius are set on the designer directly
          // rather than through settings.
          shapeDesigner1.ShapeSize = (int)sizeForm.Value;
        }
      }
    }

    private void menuItemRoundRectRadius_Click(object sender, EventArgs e)
    {
      using(GridSizeForm radiusForm = new GridSizeForm("Set Round Rectangle Radius", "Radius:"))
      {
        // The radius dialog is capped at 100, while the shape size cap depends on the monitor.
        radiusForm.Maximum = 100;
        radiusForm.Value = shapeDesigner1.RoundRectRadius;
        if (radiusForm.ShowDialog() == DialogResult.OK)
        {
          shapeDesigner1.RoundRectRadius = (int)radiusForm.Value;
        }
      }
    }

    private void menuItemShowGrid_Click(object sender, EventArgs e)
    {
      // The check mark is flipped first and then copied to the designer, so the menu and the grid
      // stay in step.
      this.menuItemShowGrid.Checked = !this.menuItemShowGrid.Checked;
      this.shapeDesigner1.ShowGrid = this.menuItemShowGrid.Checked;
    }

    private void menuItemSettings_Popup(object sender, System.EventArgs e)
    {
      // The check mark is refreshed from the designer each time the menu opens, because ShowGrid
      // can also change through settings.
      menuItemShowGrid.Checked = shapeDesigner1.ShowGrid;
    }

    private void menuItemSave_Click(object sender, EventArgs e)
    {
      // This dialog is not in a using block, so it is disposed explicitly after the save.
      SaveFileDialog saveDialog = new SaveFileDialog();
      saveDialog.InitialDirectory = ".";
      saveDialog.Filter = FILE_FILTER;
      if (DialogResult.OK == saveDialog.ShowDialog(this))
      {
        // The library is built from whatever the list box holds at save time.
        MindFusion.Diagramming.ShapeLibrary library = 
          new MindFusion.Diagramming.ShapeLibrary(this.shapeListBox1.Shapes);
        // SaveToXml writes the whole library to the chosen path.
        library.SaveToXml(saveDialog.FileName);
      }
      saveDialog.Dispose();
    }

    private void menuItemOpenLibrary_Click(object sender, EventArgs e)
    {
      using(OpenFileDialog openFileDialog = new OpenFileDialog())
      {
        openFileDialog.Filter = FILE_FILTER;
        if (DialogResult.OK == openFileDialog.ShowDialog(this))
        {
          MindFusion.Diagramming.ShapeLibrary library = 
            MindFusion.Diagramming.ShapeLibrary.LoadFrom(openFileDialog.FileName);

          // The loaded shapes replace the list's contents, so shapes that were there before are
          // dropped.
          shapeListBox1.Shapes = library.Shapes;

          // The first shape is selected only when the library is not empty.
          if (shapeListBox1.ShapeCount > 0)
          {
            shapeListBox1.SelectedIndex = 0;
          }
        }
      }
    }

    private void MainForm_Load(object sender, System.EventArgs e)
    {
      shapeListBox1.ShapeSelected += new System.EventHandler<MindFusion.Diagramming.ShapeEventArgs>(this.shapeListBox1_ShapeSelected);

      if (shapeListBox1.ShapeCount > 0)
      {
        shapeListBox1.SelectedIndex = 0;
      }

      // The width left beside the list box is split evenly between the designer and the preview.
      // For example, (784 - 127) / 2 = 328.
      splitter1.Left = 
				this.shapeDesigner1.Width = 
				( this.panel2.Width - this.shapeListBox1.Width ) / 2;
    }

    private void shapeListBox1_ShapeSelected(object sender, ShapeEventArgs e)
    {
      if (null != e.Shape)
      {
        // A null shape is ignored, so the designer keeps the shape it already had.
        shapeDesigner1.Shape = e.Shape;
      }
    }

    private void shapeDesigner1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // PointF.ToString produces text such as {X=12, Y=30}.
      statusBar1.Text = new PointF( 
        shapeDesigner1.ClientToShapeX(e.X), shapeDesigner1.ClientToShapeY(e.Y)).ToString();
    }

    private void menuItemNewLibrary_Click(object sender, EventArgs e)
    {
      // Clearing first and then adding a shape means a new library starts with one selected shape
      // instead of an empty list.
      newLibrary();
      CreateNewShape();
    }

    private void newLibrary()
    {
      this.shapeListBox1.ClearShapes();
    }

    private void menuItemNewShape_Click(object sender, System.EventArgs e)
    {
      CreateNewShape();
    }

    public void CreateNewShape()
    {
			// The built-in Rectangle is cloned, so edits go to a copy and not to the shape
			// registered under that Id.
			Shape rectShape = (Shape)Shape.FromId("Rectangle").Clone();
      // shapeCounter is never reset, so after newShape1 and newShape2, a new library continues
      // with newShape3.
      rectShape.Id = "newShape" + (++shapeCounter);
      // AddShape appends, so the new shape is the last item at index ShapeCount - 1, which the
      // next line selects.
      this.shapeListBox1.AddShape(rectShape);
      this.shapeListBox1.SelectedIndex = this.shapeListBox1.ShapeCount - 1;
    }

    private void menuItemDeleteShape_Click(object sender, EventArgs e)
    {
      // Reached only from the context menu, which MouseDown opens after selecting an existing
      // item, so SelectedIndex points at a shape here; the same holds for clone, rename and
      // properties.
      this.shapeListBox1.RemoveShapeAt(this.shapeListBox1.SelectedIndex);
    }

    private void shapeListBox1_MouseDown(object sender, MouseEventArgs e)
    {
      // IndexFromPoint returns -1 when no item is under the cursor.
      int index = shapeListBox1.IndexFromPoint(e.X, e.Y);

      // The index is computed for every button, but only a right-click on an item continues.
      if (e.Button != MouseButtons.Right)
        return;
      if (index == -1)
        return;

      if (0 == shapeListBox1.ShapeCount)
        return;

      // A right-click selects the item first, so the context menu actions apply to it.
      if (index != shapeListBox1.SelectedIndex)
      {
        shapeListBox1.SelectedIndex = index;
      }

      Point point = new Point(e.X, e.Y);
      // The point is in list-box client coordinates.
      contextMenuForListBox.Show(shapeListBox1, point);
    }

    private void menuItemClone_Click(object sender, System.EventArgs e)
    {
      // The copy gets a new Id, as a new shape does, and is inserted directly after the original.
      Shape selectedShape = this.shapeListBox1.GetShapeAt(shapeListBox1.SelectedIndex);
      selectedShape = (Shape)selectedShape.Clone();
      selectedShape.Id = "newShape" + (++shapeCounter);
      // Inserting at SelectedIndex + 1 puts the copy right after the original; with index 2
      // selected it lands at 3.
      this.shapeListBox1.InsertShape(shapeListBox1.SelectedIndex+1, selectedShape );
    }

    private void menuItemRename_Click(object sender, System.EventArgs e)
    {
      // Starts in-place editing of the selected item's name inside the list box.
      shapeListBox1.StartInlineEdit();
    }

    private void menuItemInsertImage_Click(object sender, EventArgs e)
    {
      OpenFileDialog dlg = new OpenFileDialog();
      dlg.InitialDirectory = ".";
      if (DialogResult.OK == dlg.ShowDialog())
      {
        // The dialog has no filter, so any file path is handed to the designer.
        this.shapeDesigner1.ImageLocation = dlg.FileName;
      }
      dlg.Dispose();
    }

    private void shapeListBox1_ShapeRemoved(object sender, MindFusion.Diagramming.ShapeEventArgs e)
    {
    }

    #endregion

    /// <summary>
    /// Clamps child into parent. The right and bottom limits are applied first, then 0 wins. For
    /// example, with parent width 784, a child 300 wide at X=600 moves to 484. A child 900 wide
    /// goes to X=0.
    /// </summary>
    Rectangle MoveInto(Rectangle child, Rectangle parent)
    {
      // The only caller passes ClientRectangle, whose left and top are 0, so the later Max(0, ...)
      // clamps to the parent's own edge.
      child.X = Math.Min(child.X, parent.Right - child.Width);
      child.X = Math.Max(0, child.X);

      child.Y = Math.Min(child.Y, parent.Bottom - child.Height);
      child.Y = Math.Max(0, child.Y);

      // Rectangle is a struct, so child is a copy and the caller sees the result only through this
      // return value.
      return child;
    }

    private void menuItemProperties_Click(object sender, System.EventArgs e)
    {
      PropertiesForm pf = new PropertiesForm();
      // show it left of the list box
      pf.StartPosition = FormStartPosition.Manual;
      // The form is placed left of the list box, with its bottom aligned to the selected item's
      // bottom.
      pf.Left = shapeListBox1.Left - pf.Width;
      Rectangle r = shapeListBox1.GetItemRectangle(shapeListBox1.SelectedIndex);
      // For example, an item bottom of 200 and a form height of 150 give Top 50 before clamping.
      pf.Top = r.Bottom - pf.Height;

      // adjust if out of the window boundaries
      pf.Bounds = MoveInto(pf.Bounds, this.ClientRectangle);
      // translate local coordinate system to that of the screen
      pf.Location = this.PointToScreen(pf.Location);

      // The dialog gets the list box's own Shape object, so the OK branch below changes that shape
      // in the list directly.
      Shape shape = shapeListBox1.Shapes[shapeListBox1.SelectedIndex];
      pf.Shape = shape;
      // Id and DisplayName change only when the dialog ends with OK.
      if (pf.ShowDialog(this) == DialogResult.OK)
      {
        shape.DisplayName = pf.DisplayName;
        shape.Id = pf.Id;
      }
    }
  }
}
