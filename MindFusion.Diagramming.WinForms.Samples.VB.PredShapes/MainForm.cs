/*
 * Hosts a diagram view and, on load, styles the diagram and lays out a grid of the predefined
 * shapes that have an outline, each with a caption node attached beneath it. InitializeComponent
 * builds the view, the diagram and a two-item menu. Assigning either menu-item property also wires
 * its Click handler, so Print opens a preview and Exit closes the form. Load is subscribed in the
 * constructor, but the handler runs only when the form loads, after InitializeComponent has set
 * every field it uses.
 */
namespace MindFusion.Diagramming.WinForms.Samples.VB.PredShapes
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Collections;
    using global::System.Windows.Forms;
    using global::Microsoft.VisualBasic.CompilerServices;
    using global::MindFusion.Diagramming;

    [DesignerGenerated()]
    public class MainForm : Form
    {
        IContainer components;

        public MainForm()
            : base()
        {
            // Subscribing ahead of InitializeComponent is harmless, because Load is raised only
            // when the form first loads, and the diagram fields exist by then.
            Load += new EventHandler(MainForm_Load);
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // The component container is released only on an explicit Dispose call, not on the
            // finalizer path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.diagramView = new DiagramView();
            this.diagram = new global::MindFusion.Diagramming.Diagram();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this._menu = new System.Windows.Forms.MainMenu(this.components);
            this.SuspendLayout();
            //
            //menuItem2
            //
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "E&xit";
            //
            //diagramView
            //
            this.diagramView.Diagram = this.diagram;
            this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diagramView.Location = new System.Drawing.Point(0, 0);
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new System.Drawing.Size(784, 541);
            this.diagramView.TabIndex = 1;
            this.diagramView.Text = "diagramView1";
            //
            //diagram
            //
            this.diagram.DiagramLinkStyle.Brush = new global::MindFusion.Drawing.SolidBrush("#FFC0FFFF");
            //
            //menuItem1
            //
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "&Print";
            //
            //_menu
            //
            this._menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                    this.menuItem1,
                    this.menuItem2});
            //
            //MainForm
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(784, 541);
            this.Controls.Add(this.diagramView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this._menu;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: Predefined Shapes";
            this.ResumeLayout(false);
        }

        private MenuItem _menuItem2;

        private MenuItem menuItem2
        {
            get
            {
                return _menuItem2;
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // The handler is removed from the old item before the new one is stored, so
                // reassigning never leaves two items wired or subscribes one item twice; assigning
                // null only unhooks.
                if (_menuItem2 != null)
                {
                    _menuItem2.Click -= new System.EventHandler(menuItem2_Click);
                }
                _menuItem2 = value;
                if (_menuItem2 != null)
                {
                    _menuItem2.Click += new System.EventHandler(menuItem2_Click);
                }
            }
        }
        private DiagramView _diagramView;

        private DiagramView diagramView
        {
            get
            {
                return _diagramView;
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _diagramView = value;
            }
        }
        private Diagram _diagram;

        private Diagram diagram
        {
            get
            {
                return _diagram;
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _diagram = value;
            }
        }
        private MenuItem _menuItem1;

        private MenuItem menuItem1
        {
            get
            {
                return _menuItem1;
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_menuItem1 != null)
                {
                    _menuItem1.Click -= new System.EventHandler(menuItem1_Click);
                }
                _menuItem1 = value;
                if (_menuItem1 != null)
                {
                    _menuItem1.Click += new System.EventHandler(menuItem1_Click);
                }
            }
        }
        private MainMenu __menu;

        private MainMenu _menu
        {
            get
            {
                return __menu;
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __menu = value;
            }
        }

        void MainForm_Load(object sender, EventArgs e)
        {
            // These styles are set before any node is created, so the nodes built below pick them
            // up.
            diagram.SelectAfterCreate = false;
            diagram.BackBrush = new global::MindFusion.Drawing.SolidBrush(Color.Azure);
            diagram.ShapeNodeStyle.Brush = new global::MindFusion.Drawing.LinearGradientBrush(Color.FromArgb(100, 255, 255, 255), Color.FromArgb(255, 0, 128, 192), 45.0F);
            diagram.DiagramStyle.ShadowBrush = new global::MindFusion.Drawing.SolidBrush(Color.FromArgb(20, Color.Black));
            diagram.DiagramStyle.NodeEffects.Add(new GlassEffect());
            diagram.DiagramStyle.FontFamily = "Tahoma";
            diagram.DiagramStyle.FontSize = 3.0F;
            // A world-unit font of size 3 sizes caption text in diagram coordinates, matching the
            // node sizes used below.
            diagram.DiagramStyle.FontUnit = GraphicsUnit.World;

            int iconWidth = 17; // side of the icon img
            int iconHeight = 19; // size of icons in diagram
            int iconsPerLine = 8; // number of icons per line
            ShapeNode node;
            Group gr;
            int ix = 0;

            foreach (Shape shape in Shape.Shapes)
            {
                // Shapes with an empty outline are skipped without advancing ix, so the grid has
                // no holes.
                if (shape.Outline.Length > 0)
                {
                    // these two shapes are used only with connectors
                    if (ReferenceEquals(shape, ArrowHeads.RevWithCirc))
                        continue;
                    if (ReferenceEquals(shape, ArrowHeads.DoubleArrow))
                        continue;

                    // Column is ix mod 8 and row is ix div 8, with a 22-unit column pitch and a
                    // 34-unit row pitch; for ix = 9 this gives x = 1*22+2 = 24 and y = 1*34+4 = 38
                    // for a 17 by 19 icon.
                    node = diagram.Factory.CreateShapeNode(ix % iconsPerLine * (iconWidth + 5) + 2, ix / iconsPerLine * (iconHeight + 15) + 4, iconWidth, iconHeight, shape);
                    node.Pen = new MindFusion.Drawing.Pen(Color.Black, 0);

                    gr = diagram.Factory.CreateGroup(node);

                    // The caption starts where the icon ends (y + 19) and is 21 by 8. That leaves
                    // a 7-unit gap before the next row (34 - 19 - 8) and a 1-unit gap before the
                    // next column (22 - 21).
                    node = diagram.Factory.CreateShapeNode(ix % iconsPerLine * (iconWidth + 5) + 2, ix / iconsPerLine * (iconHeight + 15) + iconHeight + 4, iconWidth + 4, 8F, Shapes.Rectangle);
                    node.Text = shape.Id;
                    // Locking and transparency leave the caption as plain text naming the shape's
                    // Id.
                    node.Locked = true;
                    node.Transparent = true;

                    // Attaches the caption to the icon's group at corner index 3, tying the two
                    // nodes together.
                    gr.AttachToCorner(node, 3);

                    ix += 1;
                }
            }

            // Runs once after every node exists, so the diagram bounds cover the whole grid with a
            // 4-unit margin.
            diagram.ResizeToFitItems(4.0F, true);
        }

        void menuItem2_Click(object sender, EventArgs e)
        {
            // This form is the application's main form, and its shutdown mode is
            // AfterMainFormCloses, so closing it ends the program.
            Close();
        }

        void menuItem1_Click(object sender, EventArgs e)
        {
            var options = diagramView.PrintOptions;
            options.DocumentName = "MindFusion.Diagramming predefined shapes";
            // Background, interior fills and shadows are switched off before ScaleToPage fits the
            // diagram to the page, so the preview shows only outlines and text.
            options.EnableBackground = false;
            options.EnableInterior = false;
            options.EnableShadows = false;
            options.ScaleToPage();
            diagramView.PrintPreviewEx();
        }
    }
}
