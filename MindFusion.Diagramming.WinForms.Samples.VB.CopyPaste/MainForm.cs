/*
 * Hosts a diagram editor with cut, copy and paste on buttons and on Ctrl+C/X/V menu items, plus
 * export and import of the current selection through files. Copy, cut and paste call the view's
 * own clipboard methods and share a paste offset that grows by 10 with each paste. Export and
 * import use a private item collection instead: clipCopy clones the selected nodes and the links
 * between them, and clipPaste adds those clones to a target diagram, shifts them by 10,10 and
 * copies them again. A second, hidden diagram is the staging area for both file operations. The
 * private collection exists only after the Load event has run.
 */
namespace MindFusion.Diagramming.WinForms.Samples.VB.CopyPaste {

    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System.Collections;

    [DesignerGenerated()]
    public class MainForm : System.Windows.Forms.Form {


        /// <summary>
        /// Load is subscribed before InitializeComponent, so MainForm_Load runs once all controls
        /// and both diagrams exist. InitializeComponent assigns each control through its property,
        /// and those setters attach the click handlers.
        /// </summary>
        public MainForm() {

            Load += new System.EventHandler(MainForm_Load);
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing) {
            // Only the designer's component container is released here, and only on an explicit
            // dispose; the base class handles the rest.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.
        [DebuggerStepThrough()]
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.label1 = new System.Windows.Forms.Label();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnCut = new System.Windows.Forms.Button();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.MainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.MenuItem1 = new System.Windows.Forms.MenuItem();
            this.miCopy = new System.Windows.Forms.MenuItem();
            this.miCut = new System.Windows.Forms.MenuItem();
            this.miPaste = new System.Windows.Forms.MenuItem();
            this.diagram = new Diagram();
            this.diagramView = new DiagramView();
            this.exportHelper = new Diagram();
            this.SuspendLayout();
            //
            //label1
            //
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(270, 455);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(502, 77);
            this.label1.TabIndex = 25;
            this.label1.Text = resources.GetString("label1.Text");
            //
            //btnCopy
            //
            this.btnCopy.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.btnCopy.Location = new System.Drawing.Point(12, 455);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(80, 34);
            this.btnCopy.TabIndex = 20;
            this.btnCopy.Text = "Copy";
            //
            //btnExport
            //
            this.btnExport.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.btnExport.Location = new System.Drawing.Point(12, 495);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 34);
            this.btnExport.TabIndex = 23;
            this.btnExport.Text = "Export selection";
            //
            //btnImport
            //
            this.btnImport.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.btnImport.Location = new System.Drawing.Point(98, 495);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(80, 34);
            this.btnImport.TabIndex = 24;
            this.btnImport.Text = "Import selection";
            //
            //btnPaste
            //
            this.btnPaste.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.btnPaste.Location = new System.Drawing.Point(184, 455);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(80, 34);
            this.btnPaste.TabIndex = 22;
            this.btnPaste.Text = "Paste";
            //
            //btnCut
            //
            this.btnCut.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.btnCut.Location = new System.Drawing.Point(98, 455);
            this.btnCut.Name = "btnCut";
            this.btnCut.Size = new System.Drawing.Size(80, 34);
            this.btnCut.TabIndex = 21;
            this.btnCut.Text = "Cut";
            //
            //ofd
            //
            this.ofd.DefaultExt = "fxd";
            this.ofd.Title = "Import from ...";
            //
            //sfd
            //
            this.sfd.DefaultExt = "fxd";
            this.sfd.FileName = "doc1";
            this.sfd.Title = "Export selection to ...";
            //
            //MainMenu1
            //
            this.MainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.MenuItem1 });
            //
            //MenuItem1
            //
            this.MenuItem1.Index = 0;
            this.MenuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.miCopy, this.miCut, this.miPaste });
            this.MenuItem1.Text = "Edit";
            //
            //miCopy
            //
            this.miCopy.Index = 0;
            this.miCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.miCopy.Text = "Copy";
            //
            //miCut
            //
            this.miCut.Index = 1;
            this.miCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.miCut.Text = "Cut";
            //
            //miPaste
            //
            this.miPaste.Index = 2;
            this.miPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.miPaste.Text = "Paste";
            //
            //diagram
            //
            this.diagram.LinkSegments = 3;
            //
            //diagramView
            //
            this.diagramView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.diagramView.Diagram = this.diagram;
            this.diagramView.Location = new System.Drawing.Point(0, 0);
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new System.Drawing.Size(784, 449);
            this.diagramView.TabIndex = 26;
            this.diagramView.Text = "diagramView1";
            //
            //MainForm
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(784, 541);
            this.Controls.Add(this.diagramView);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnPaste);
            this.Controls.Add(this.btnCut);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnExport);
            this.Icon = ((System.Drawing.Icon) resources.GetObject("$this.Icon"));
            this.Menu = this.MainMenu1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: Copy/Paste";
            this.ResumeLayout(false);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        private DiagramView _diagramView;

        /// <summary>
        /// Each control field sits behind a property whose setter is marked Synchronized, so an
        /// assignment locks on the form instance.
        /// </summary>
        private DiagramView diagramView {
            get { return _diagramView; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _diagramView = value; }
        }

        private Diagram _diagram;

        /// <summary>
        /// Replacing the diagram moves the NodePasted subscription from the old instance to the new
        /// one, so only the current diagram reaches diagram_NodePasted.
        /// </summary>
        private Diagram diagram {
            get { return _diagram; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_diagram != null) {
                    _diagram.NodePasted -= new System.EventHandler<NodeEventArgs>(diagram_NodePasted);
                }
                _diagram = value;
                if (_diagram != null) {
                    _diagram.NodePasted += new System.EventHandler<NodeEventArgs>(diagram_NodePasted);
                }
            }
        }

        private SaveFileDialog _sfd;

        private SaveFileDialog sfd {
            get { return _sfd; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _sfd = value; }
        }

        private Label _label1;

        private Label label1 {
            get { return _label1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _label1 = value; }
        }

        private Button _btnPaste;

        /// <summary>
        /// The setter detaches the click handler from the old control and attaches it to the new
        /// one. miCopy, miCut and miPaste reuse the button handlers, so the menu shortcuts and the
        /// buttons act the same.
        /// </summary>
        private Button btnPaste {
            get { return _btnPaste; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_btnPaste != null) {
                    _btnPaste.Click -= new System.EventHandler(btnPaste_Click);
                }
                _btnPaste = value;
                if (_btnPaste != null) {
                    _btnPaste.Click += new System.EventHandler(btnPaste_Click);
                }
            }
        }

        private Button _btnCut;

        private Button btnCut {
            get { return _btnCut; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_btnCut != null) {
                    _btnCut.Click -= new System.EventHandler(btnCut_Click);
                }
                _btnCut = value;
                if (_btnCut != null) {
                    _btnCut.Click += new System.EventHandler(btnCut_Click);
                }
            }
        }

        private MenuItem _miPaste;

        private MenuItem miPaste {
            get { return _miPaste; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_miPaste != null) {
                    _miPaste.Click -= new System.EventHandler(btnPaste_Click);
                }
                _miPaste = value;
                if (_miPaste != null) {
                    _miPaste.Click += new System.EventHandler(btnPaste_Click);
                }
            }
        }

        private Button _btnCopy;

        private Button btnCopy {
            get { return _btnCopy; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_btnCopy != null) {
                    _btnCopy.Click -= new System.EventHandler(btnCopy_Click);
                }
                _btnCopy = value;
                if (_btnCopy != null) {
                    _btnCopy.Click += new System.EventHandler(btnCopy_Click);
                }
            }
        }

        private Button _btnImport;

        private Button btnImport {
            get { return _btnImport; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_btnImport != null) {
                    _btnImport.Click -= new System.EventHandler(btnImport_Click);
                }
                _btnImport = value;
                if (_btnImport != null) {
                    _btnImport.Click += new System.EventHandler(btnImport_Click);
                }
            }
        }

        private MenuItem _miCut;

        private MenuItem miCut {
            get { return _miCut; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_miCut != null) {
                    _miCut.Click -= new System.EventHandler(btnCut_Click);
                }
                _miCut = value;
                if (_miCut != null) {
                    _miCut.Click += new System.EventHandler(btnCut_Click);
                }
            }
        }

        private Button _btnExport;

        private Button btnExport {
            get { return _btnExport; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_btnExport != null) {
                    _btnExport.Click -= new System.EventHandler(btnExport_Click);
                }
                _btnExport = value;
                if (_btnExport != null) {
                    _btnExport.Click += new System.EventHandler(btnExport_Click);
                }
            }
        }

        private OpenFileDialog _ofd;

        private OpenFileDialog ofd {
            get { return _ofd; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _ofd = value; }
        }

        private MenuItem _miCopy;

        private MenuItem miCopy {
            get { return _miCopy; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                if (_miCopy != null) {
                    _miCopy.Click -= new System.EventHandler(btnCopy_Click);
                }
                _miCopy = value;
                if (_miCopy != null) {
                    _miCopy.Click += new System.EventHandler(btnCopy_Click);
                }
            }
        }

        private MainMenu _MainMenu1;

        private MainMenu MainMenu1 {
            get { return _MainMenu1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _MainMenu1 = value; }
        }

        private MenuItem _MenuItem1;

        private MenuItem MenuItem1 {
            get { return _MenuItem1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _MenuItem1 = value; }
        }

        /// <summary>
        /// Holds private clones for export and import only; the Copy/Cut/Paste handlers use the
        /// view's clipboard. It is created in MainForm_Load, so it is null until the form loads.
        /// </summary>
        private DiagramItemCollection clipboard;

        /// <summary>
        /// Copy leaves the originals in place, so the first paste is shifted by 10 to avoid
        /// covering them.
        /// </summary>
        private void btnCopy_Click(object sender, System.EventArgs e) {
            pasteDX = 10;
            pasteDY = 10;
            diagramView.CopyToClipboard(true);
        }

        /// <summary>
        /// Cut removes the originals, so the first paste lands at their old position with zero
        /// offset.
        /// </summary>
        private void btnCut_Click(object sender, System.EventArgs e) {
            pasteDX = 0;
            pasteDY = 0;
            diagramView.CutToClipboard(true);
        }

        private void btnPaste_Click(object sender, System.EventArgs e) {
            diagramView.PasteFromClipboard(pasteDX, pasteDY, true);

            // Each later paste moves 10 further; after a copy, three pastes land at offsets 10, 20
            // and 30.
            pasteDX += 10;
            pasteDY += 10;
        }

        /// <summary>
        /// Fills clipboard with copies of src's selection in selection order, so each clipboard
        /// position matches a selection position.
        /// </summary>
        private void clipCopy(Diagram src) {
            // Clearing first means an empty selection leaves an empty clipboard, with no stale
            // items.
            clipboard.Clear();
            if (src.Selection.Items.Count == 0) {
                return;
            }
            for (int i = 0; i <= src.Selection.Items.Count - 1; i++) {
                clipboard.Add(src.Selection.Items[i]);
            }
            // Shape and table nodes are replaced by copy-constructed clones. Links wait for the
            // next pass, when every node clone is in place.
            for (int i = 0; i <= clipboard.Count - 1; i++) {
                DiagramItem item = clipboard[i];
                if (item is ShapeNode) {
                    clipboard[i] = new ShapeNode(item as ShapeNode);
                }
                if (item is TableNode) {
                    clipboard[i] = new TableNode(item as TableNode);
                }
            }
            // create the links
            ArrayList links = new ArrayList();
            for (int i = 0; i <= clipboard.Count - 1; i++) {
                if (clipboard[i] is DiagramLink) {
                    DiagramLink oldLink = clipboard[i] as DiagramLink;
                    // indexInSelection gives a position in the selection, which is also the
                    // clone's position in clipboard, because both were filled in the same order.
                    int orIdx = this.indexInSelection(src, oldLink.Origin);
                    int dtIdx = this.indexInSelection(src, oldLink.Destination);
                    // take care for links attached to unselected nodes
                    if (orIdx == -1 || dtIdx == -1) {
                        // A link with an end outside the selection can't be rebuilt between
                        // clones, so its index is kept for removal.
                        links.Add(i);
                    } else {
                        // The new link joins the two cloned nodes: a link from selection item 0 to
                        // item 1 is rebuilt between clipboard[0] and clipboard[1].
                        clipboard[i] = new DiagramLink(oldLink, clipboard[orIdx] as DiagramNode, clipboard[dtIdx] as DiagramNode);
                    }
                }
            }
            // remove links attached to unselected nodes
            for (int i = links.Count - 1; i >= 0; i--) {
                // Removing from the highest index down keeps the lower indices valid; removing
                // index 2 before index 4 would shift the item at 4 to 3.
                clipboard.RemoveAt((int)links[i]);

            }
        }

        /// <summary>
        /// Adds the clipboard items to target and selects them. Target's old selection is cleared
        /// even when there is nothing to paste.
        /// </summary>
        private void clipPaste(Diagram target) {
            target.Selection.Clear();
            if (clipboard.Count == 0) {
                return;
            }
            // add the nodes
            foreach (DiagramItem item in clipboard) {
                // Nodes go in before links, so each link's end nodes are already in target when
                // the link is added.
                if (item is DiagramNode) {
                    target.Items.Add(item);
                    target.Selection.Items.Add(item);
                }
            }
            // add the links
            foreach (DiagramItem item in clipboard) {
                if (item is DiagramLink) {
                    target.Items.Add(item);
                    target.Selection.Items.Add(item);
                }
            }
            // offset the pasted items
            foreach (DiagramItem item in clipboard) {
                // Each pasted node is moved 10 right and 10 down.
                if (item is DiagramNode) {
                    DiagramNode node = item as DiagramNode;
                    RectangleF bounds = node.Bounds;
                    bounds.Offset(10, 10);
                    node.Bounds = bounds;
                }
                if (item is DiagramLink) {
                    DiagramLink link = item as DiagramLink;
                    // Only the inner control points are shifted; the first and last are skipped
                    // before UpdateFromPoints runs. A link with four points has points 1 and 2
                    // moved.
                    for (int i = 1; i <= link.ControlPoints.Count - 2; i++) {
                        PointF cp = link.ControlPoints[i];
                        link.ControlPoints[i] = new PointF(cp.X + 10, cp.Y + 10);
                    }
                    link.UpdateFromPoints();
                }
            }
            // Copying the pasted items again leaves fresh clones in clipboard, so items just added
            // to target are not shared with a later paste.
            this.clipCopy(target);
        }

        /// <summary>
        /// Returns node's position within src's selection, or -1 when node is not selected; the
        /// Contains check gives the early -1.
        /// </summary>
        private int indexInSelection(Diagram src, DiagramNode node) {
            if (!src.Selection.Items.Contains(node)) {
                return -1;
            }
            for (int i = 0; i <= src.Items.Count - 1; i++) {
                if (ReferenceEquals(src.Selection.Items[i], node)) {
                    return i;
                }
            }
            return -1;
        }

        private int pasteDX;
        private int pasteDY;

        /// <summary>
        /// Runs once after InitializeComponent. It creates the clipboard and sets the defaults for
        /// new nodes in the view: the actor shape and a gradient fill.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e) {
            clipboard = new DiagramItemCollection();

            diagramView.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            diagram.DefaultShape = Shape.FromId("Actor");
            diagram.ShapeNodeStyle.Brush = new Drawing.LinearGradientBrush(System.Drawing.Color.OldLace, System.Drawing.Color.Aqua);
        }

        private Diagram _exportHelper;

        private Diagram exportHelper {
            get { return _exportHelper; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _exportHelper = value; }
        }

        /// <summary>
        /// exportHelper is cleared before loading, so earlier content doesn't mix in. Every loaded
        /// item is selected, then cloned into the main diagram with the usual 10,10 offset. Only
        /// FileLoadException is caught here, and its message is shown.
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e) {
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                exportHelper.ClearAll();
                try {
                    exportHelper.LoadFromFile(ofd.FileName);
                    foreach (DiagramItem item in exportHelper.Items) {
                        item.Selected = true;
                    }
                    this.clipCopy(exportHelper);
                    this.clipPaste(diagram);
                } catch (System.IO.FileLoadException ex) {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }

        private void btnExport_Click(object sender, System.EventArgs e) {
            // An empty selection is rejected before the save dialog opens.
            if (diagram.Selection.Items.Count == 0) {
                System.Windows.Forms.MessageBox.Show("Select items to export");
                return;
            }
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                // The selection is cloned into a cleared exportHelper and that whole diagram is
                // saved, so the file holds only the selected items and the links between them,
                // shifted by 10,10.
                this.clipCopy(diagram);
                exportHelper.ClearAll();
                this.clipPaste(exportHelper);
                exportHelper.SaveToFile(sfd.FileName, false);
            }
        }

        /// <summary>
        /// Wired through the diagram setter; each node this event reports gets a forest-green
        /// outline pen.
        /// </summary>
        private void diagram_NodePasted(object sender, NodeEventArgs e) {
            e.Node.Pen = new Drawing.Pen(System.Drawing.Color.ForestGreen);
        }
    }
}
