/*
 * The main MDI window holds at most one open Project, referenced by _project. A tree shows that
 * project under a fixed root node, and each child node carries its Diagram in Tag. Menu handlers
 * create, open, save and close the project. Any step that would discard the current project first
 * goes through CloseProject, whose false result (the user chose Cancel) aborts the step.
 * Double-clicking a diagram node opens it in a DiagramForm MDI child, or activates the child
 * already showing it. Add, rename and delete keep the tree, the project and any open child window
 * in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MindFusion.Diagramming.WinForms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region Construction

		public MainForm()
		{
			_this = this;
			InitializeComponent();
		}

		#endregion

		#region Methods Implementation

		/// <summary>
		/// Returns true when there is no project or the project was closed, and false only when the
		/// user cancels the save prompt. In that case the project and every window stay as they
		/// were.
		/// </summary>
		bool CloseProject()
		{
			if (_project != null)
			{
				foreach(Form form in this.MdiChildren)
				{ 
					// The cast requires every MDI child to be a DiagramForm; the only children
					// created here come from _tvProject_DoubleClick.
					DiagramForm diagramForm = (DiagramForm)form;
					// Each open window saves before the prompt, so whatever its Save does happens
					// before IsModified is read.
					diagramForm.Save();
				}

				bool close = true;
				if (_project.IsModified)
				{
					DialogResult result = MessageBox.Show
						("The current project has been modified. Save?", "Closing project", 
						MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

					switch(result)
					{
						case DialogResult.Yes:
							_project.Save();
							close = true;
							break;

						case DialogResult.No:
							close = true;
							break;

						case DialogResult.Cancel:
							close = false;
							break;
					}
				}

				if (!close)
					return close;


				foreach(Form form in this.MdiChildren)
				{ 
					DiagramForm diagramForm = (DiagramForm)form;
					diagramForm.Close();
				}

				// The root "Project" node from InitializeComponent is kept; only its diagram
				// children are removed.
				TreeNode root = _tvProject.Nodes[0];
				root.Nodes.Clear();
				_project = null;
			}

			return true;
		}

		/// <summary>
		/// Null when nothing is selected or the root is selected, because only child nodes hold a
		/// Diagram in Tag.
		/// </summary>
		Diagram SelectedDiagram
		{
			get
			{
				TreeNode node = _tvProject.SelectedNode;
				if (node == null)
					return null;

				if (node.Parent == null)
					return null;

				return (Diagram)node.Tag;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Project");
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this._tvProject = new System.Windows.Forms.TreeView();
			this._cmenuDiag = new System.Windows.Forms.ContextMenu();
			this._cmenuRename = new System.Windows.Forms.MenuItem();
			this._cmenuDelete = new System.Windows.Forms.MenuItem();
			this._split = new System.Windows.Forms.Splitter();
			this._menu = new System.Windows.Forms.MainMenu(this.components);
			this._menuProject = new System.Windows.Forms.MenuItem();
			this._menuNew = new System.Windows.Forms.MenuItem();
			this._menuOpen = new System.Windows.Forms.MenuItem();
			this._menuSave = new System.Windows.Forms.MenuItem();
			this._menuClose = new System.Windows.Forms.MenuItem();
			this._menuSep = new System.Windows.Forms.MenuItem();
			this._menuExit = new System.Windows.Forms.MenuItem();
			this._menuDiagram = new System.Windows.Forms.MenuItem();
			this._menuAdd = new System.Windows.Forms.MenuItem();
			this._menuDelete = new System.Windows.Forms.MenuItem();
			this._dlgOpen = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// _tvProject
			// 
			this._tvProject.ContextMenu = this._cmenuDiag;
			this._tvProject.Dock = System.Windows.Forms.DockStyle.Left;
			this._tvProject.HotTracking = true;
			this._tvProject.Location = new System.Drawing.Point(0, 0);
			this._tvProject.Name = "_tvProject";
			treeNode1.Name = "";
			treeNode1.Text = "Project";
			this._tvProject.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				   treeNode1});
			this._tvProject.Size = new System.Drawing.Size(152, 541);
			this._tvProject.TabIndex = 0;
			this._tvProject.DoubleClick += new System.EventHandler(this._tvProject_DoubleClick);
			this._tvProject.KeyDown += new System.Windows.Forms.KeyEventHandler(this._tvProject_KeyDown);
			// 
			// _cmenuDiag
			// 
			this._cmenuDiag.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this._cmenuRename,
																					   this._cmenuDelete});
			// 
			// _cmenuRename
			// 
			this._cmenuRename.Index = 0;
			this._cmenuRename.Text = "&Rename...";
			this._cmenuRename.Click += new System.EventHandler(this._cmenuRename_Click);
			// 
			// _cmenuDelete
			// 
			this._cmenuDelete.Index = 1;
			this._cmenuDelete.Text = "&Delete";
			this._cmenuDelete.Click += new System.EventHandler(this._menuDelete_Click);
			// 
			// _split
			// 
			this._split.Location = new System.Drawing.Point(152, 0);
			this._split.Name = "_split";
			this._split.Size = new System.Drawing.Size(3, 541);
			this._split.TabIndex = 2;
			this._split.TabStop = false;
			// 
			// MainMenu
			// 
			this._menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				  this._menuProject,
																				  this._menuDiagram});
			// 
			// _menuProject
			// 
			this._menuProject.Index = 0;
			this._menuProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this._menuNew,
																						 this._menuOpen,
																						 this._menuSave,
																						 this._menuClose,
																						 this._menuSep,
																						 this._menuExit});
			this._menuProject.Text = "&Project";
			// 
			// _menuNew
			// 
			this._menuNew.Index = 0;
			this._menuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this._menuNew.Text = "&New...";
			this._menuNew.Click += new System.EventHandler(this._menuNew_Click);
			// 
			// _menuOpen
			// 
			this._menuOpen.Index = 1;
			this._menuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this._menuOpen.Text = "&Open...";
			this._menuOpen.Click += new System.EventHandler(this._menuOpen_Click);
			// 
			// _menuSave
			// 
			this._menuSave.Index = 2;
			this._menuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this._menuSave.Text = "&Save";
			this._menuSave.Click += new System.EventHandler(this._menuSave_Click);
			// 
			// _menuClose
			// 
			this._menuClose.Index = 3;
			this._menuClose.Text = "&Close";
			this._menuClose.Click += new System.EventHandler(this._menuClose_Click);
			// 
			// _menuSep
			// 
			this._menuSep.Index = 4;
			this._menuSep.Text = "-";
			// 
			// _menuExit
			// 
			this._menuExit.Index = 5;
			this._menuExit.Text = "E&xit";
			this._menuExit.Click += new System.EventHandler(this._menuExit_Click);
			// 
			// _menuDiagram
			// 
			this._menuDiagram.Index = 1;
			this._menuDiagram.MdiList = true;
			this._menuDiagram.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this._menuAdd,
																						 this._menuDelete});
			this._menuDiagram.Text = "&Diagram";
			// 
			// _menuAdd
			// 
			this._menuAdd.Index = 0;
			this._menuAdd.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this._menuAdd.Text = "&Add...";
			this._menuAdd.Click += new System.EventHandler(this._menuNewDiagram_Click);
			// 
			// _menuDelete
			// 
			this._menuDelete.Index = 1;
			this._menuDelete.Text = "&Delete";
			this._menuDelete.Click += new System.EventHandler(this._menuDelete_Click);
			// 
			// _dlgOpen
			// 
			this._dlgOpen.DefaultExt = "cdp";
			this._dlgOpen.Filter = "SW Designer project (*.cdp)|*.cdp|All files|*.*||";
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(784, 541);
			this.Controls.Add(this._split);
			this.Controls.Add(this._tvProject);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this._menu;
			this.Name = "MainForm";
			this.Text = "MindFusion.Diagramming Sample: Software Designer";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion
			
		#region Event Handles

		private void _menuNew_Click(object sender, System.EventArgs e)
		{
			CreateProjectDialog createProject = new CreateProjectDialog();
			// The dialog is shown before the current project is closed, so cancelling it, or
			// cancelling the save prompt, leaves the current project untouched.
			if (createProject.ShowDialog(this) == DialogResult.OK)
			{
				if (!CloseProject())
					return;

				_project = new Project();
				// For example, the title "My/App" gives the folder ProjectFolder + "MyApp" +
				// separator, while the title stays "My/App". Nothing is written to disk until the
				// project is saved.
				_project.Create(ProjectFolder + Tools.FixFileName(createProject.ProjectTitle) + Path.DirectorySeparatorChar, createProject.ProjectTitle);
			}
		}

		public static string ProjectFolder 
		{ 
			// This is the folder of the executable plus "Projects", with a trailing separator so
			// that file names can be appended directly.
			get { return Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + "Projects" + Path.DirectorySeparatorChar; } 
		}

		private void _menuOpen_Click(object sender, System.EventArgs e)
		{
			_dlgOpen.InitialDirectory = ProjectFolder;

			if (_dlgOpen.ShowDialog(this) == DialogResult.OK)
			{
				if (!CloseProject())
					return;
				_project = new Project();
				// Only the folder of the chosen file is passed on, and Project.Load reads
				// Project.cdp from that folder, so any file picked there opens the same project.
				_project.Load(Path.GetDirectoryName(_dlgOpen.FileName) + Path.DirectorySeparatorChar);

				// One child node per diagram, with Tag holding the Diagram that SelectedDiagram
				// later casts back.
				foreach(Diagram diagram in _project.Diagrams)
				{
					TreeNode node = new TreeNode(diagram.Name);
					node.Tag = diagram;
					_tvProject.Nodes[0].Nodes.Add(node);
				}
			}
		}

		private void _menuClose_Click(object sender, System.EventArgs e)
		{
			CloseProject();
		}

		private void _menuSave_Click(object sender, System.EventArgs e)
		{
			if (_project == null)
				return;
			
			foreach(Form form in this.MdiChildren)
			{ 
				DiagramForm diagramForm = (DiagramForm)form;
				diagramForm.Save();
			}

			_project.Save();
		}

		private void _menuExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void _menuNewDiagram_Click(object sender, System.EventArgs e)
		{
			if (_project == null)
				return;

			AddDiagramDialog addDiagram = new AddDiagramDialog();
			if (addDiagram.ShowDialog(this) == DialogResult.OK)
			{
				// Finds an Id no diagram uses yet. Given existing Ids "Main" and "Main0", the loop
				// tries "Main" (taken), then "Main0" (taken), then "Main1" (free). The Name stays
				// "Main"; only the Id gets the suffix. The comparison is case-sensitive.
				string diagramId = addDiagram.DiagramName;
				int i = 0;
				bool found = false;
				do
				{
					found = false;
					foreach(Diagram diagram in _project.Diagrams)
						if (diagram.Id == diagramId)
						{
							found = true;
							break;
						}
					if (!found)
						break;
					diagramId = addDiagram.DiagramName + i.ToString();
					i++;
				}
				while (found);

				Diagram newDiagram = new Diagram(addDiagram.DiagramName, diagramId);
				_project.AddDiagram(newDiagram);

				TreeNode node = new TreeNode(newDiagram.Name);
				node.Tag = newDiagram;
				_tvProject.Nodes[0].Nodes.Add(node);
				_tvProject.SelectedNode = node;
				// Selects the new node and reuses the double-click handler, so the new diagram
				// opens at once.
				_tvProject_DoubleClick(null,null);
			}
		}

		private void _menuDelete_Click(object sender, System.EventArgs e)
		{
			Diagram d = SelectedDiagram;

			// A non-null diagram means a child node exists, and children exist only while _project
			// is set, so _project is not checked here.
			if (d == null)
				return;

			DialogResult result = MessageBox.Show("Confirm delete?", "Delete diagram" , 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if (result != DialogResult.Yes)
				return;
			
			// Windows showing the diagram are closed before the node and the diagram are removed.
			foreach(Form form in this.MdiChildren)
			{ 
				DiagramForm diagramForm = (DiagramForm)form;
				if (diagramForm.Diagram == d)
					diagramForm.Close();
			}

			_tvProject.SelectedNode.Remove();
			_project.RemoveDiagram(d);
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing the application is cancelled when the user picks Cancel at the save prompt.
			e.Cancel = !CloseProject();
		}

		private void _tvProject_DoubleClick(object sender, System.EventArgs e)
		{
			Diagram d = SelectedDiagram;
			if (d == null)
				return;

			foreach(Form form in this.MdiChildren)
			{ 
				DiagramForm diagramForm = (DiagramForm)form;
				if (diagramForm.Diagram == d)
				{
					diagramForm.Activate();
					return;
				}
			}

			DiagramForm newForm = new DiagramForm();
			newForm.Diagram = d;
			// This caption format is also rebuilt in _cmenuRename_Click and must match it there.
			newForm.Text = "Class diagram - [" + d.Name + "]";
			newForm.MdiParent = this;
			newForm.Show();
		}

		private void _cmenuRename_Click(object sender, System.EventArgs e)
		{
			Diagram d = SelectedDiagram;
			if (d == null)
				return;

			AddDiagramDialog add = new AddDiagramDialog();
			add.Text = "Rename diagram";
			add.DiagramName = d.Name;

			if (add.ShowDialog(this) == DialogResult.OK)
			{
				// Only the Name changes; the Id, and so the diagram's file, stays the same.
				d.Name = add.DiagramName;
				_tvProject.SelectedNode.Text = d.Name;

				foreach(Form form in this.MdiChildren)
				{ 
					DiagramForm diagramForm = (DiagramForm)form;
					if (diagramForm.Diagram == d)
					{
						diagramForm.Text = "Class diagram - [" + d.Name + "]";
						return;
					}
				}
			}
		}

		#endregion

		#region Event Helpers

		/// <summary>
		/// Enables the project-dependent items only while a project is open.
		/// </summary>
		private void UpdateMenus()
		{
			_menuClose.Enabled = _project != null;
			_menuDelete.Enabled = _project != null;
			_menuAdd.Enabled = _project != null;
			_menuSave.Enabled = _project != null;
		}

		private void _tvProject_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter acts like a double-click and opens the selected diagram.
			if (e.KeyCode == Keys.Return)
				_tvProject_DoubleClick(sender, e);
		}

		#endregion


		#region Fields

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TreeView _tvProject;
		private System.Windows.Forms.Splitter _split;
		private System.Windows.Forms.MenuItem _menuProject;
		private System.Windows.Forms.MenuItem _menuNew;
		private System.Windows.Forms.MenuItem _menuOpen;
		private System.Windows.Forms.MenuItem _menuSave;
		private System.Windows.Forms.MenuItem _menuExit;
		private System.Windows.Forms.MainMenu _menu;
		private System.Windows.Forms.MenuItem _menuDiagram;
		private System.Windows.Forms.MenuItem _menuDelete;
		private System.Windows.Forms.MenuItem _menuClose;
		private System.Windows.Forms.MenuItem _menuSep;
		private System.Windows.Forms.OpenFileDialog _dlgOpen;
		private System.Windows.Forms.ContextMenu _cmenuDiag;
		private System.Windows.Forms.MenuItem _cmenuRename;
		private System.Windows.Forms.MenuItem _cmenuDelete;
		private System.Windows.Forms.MenuItem _menuAdd;
		#endregion

		#region Fields

		private static MainForm _this;

		#endregion

		#region Data

		/// <summary>
		/// Null while no project is open; handlers test it or rely on the tree having no diagram
		/// nodes.
		/// </summary>
		Project _project;

		#endregion

	}
}
