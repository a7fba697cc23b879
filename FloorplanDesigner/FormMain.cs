/*
 * Runs the floor plan designer's main window, a DiagramView showing a FloorplanDiagram under a
 * tool strip. The tool buttons act as one radio group, and GetNewNode turns the checked button's
 * Tag into a node; a FloorplanBehavior gets this form and the view. The command buttons replace
 * the diagram through the settings dialog, load into or save the current diagram by file
 * extension, and scale the zoom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming.WinForms;

namespace FloorplanDesigner
{
	/// <summary>
	/// The main window: the floor plan in a view, and a tool strip to pick what a click or drag
	/// draws, to zoom, and to start, set up, open and save plans.
	/// </summary>
	public class FormMain : Form
	{
		private const string CFileFilter = "Floor plans (*.fpl)|*.fpl|Floor plans as XML (*.xml)|*.xml";

		private DiagramView diagramView;
		private ToolStrip toolStrip;
		// The tool buttons, each tagged with the kind of node it draws; the Select tool draws none.
		private ToolStripButton[] toolButtons;

		public FormMain()
		{
			// InitializeComponent runs first because it creates diagramView, which the next two
			// lines use.
			InitializeComponent();
			diagramView.Diagram = new FloorplanDiagram();
			diagramView.CustomBehavior = new FloorplanBehavior(this, diagramView);
		}

		private void InitializeComponent()
		{
			diagramView = new DiagramView();
			diagramView.Dock = DockStyle.Fill;
			diagramView.AllowInplaceEdit = true;

			toolButtons = new ToolStripButton[] {
				ToolButton("Select", null, null),
				ToolButton("Desk", Properties.Resources.Desk_16x16, typeof(NodeDesk)),
				ToolButton("Table", Properties.Resources.Table_16x16, typeof(NodeTable)),
				ToolButton("Door", Properties.Resources.Door_16x16, typeof(NodeDoor)),
				ToolButton("Text box", Properties.Resources.TextBox_16x16, typeof(NodeTextBox)),
				ToolButton("Inner wall", Properties.Resources.WallInternal_16x16, typeof(NodeWallInternal)) };
			toolButtons[0].Checked = true;

			toolStrip = new ToolStrip();
			toolStrip.Items.Add(CommandButton("New", null, new EventHandler(New_Click)));
			toolStrip.Items.Add(CommandButton("Open", null, new EventHandler(Open_Click)));
			toolStrip.Items.Add(CommandButton("Save", null, new EventHandler(Save_Click)));
			toolStrip.Items.Add(CommandButton("Settings", null, new EventHandler(Settings_Click)));
			toolStrip.Items.Add(new ToolStripSeparator());
			toolStrip.Items.AddRange(toolButtons);
			toolStrip.Items.Add(new ToolStripSeparator());
			toolStrip.Items.Add(CommandButton("Zoom in", Properties.Resources.Zoom_in_16x16, new EventHandler(ZoomIn_Click)));
			toolStrip.Items.Add(CommandButton("Zoom 100%", Properties.Resources.Zoom_none_16x16, new EventHandler(ZoomNone_Click)));
			toolStrip.Items.Add(CommandButton("Zoom out", Properties.Resources.Zoom_out_16x16, new EventHandler(ZoomOut_Click)));

			Controls.Add(diagramView);
			Controls.Add(toolStrip);
			ClientSize = new Size(1024, 640);
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Floorplan Designer";
		}

		private ToolStripButton ToolButton(string text, Image image, Type nodeType)
		{
			ToolStripButton button = CommandButton(text, image, new EventHandler(Tool_Click));
			// Tag holds the node type that GetNewNode creates; a null Tag, as on Select, makes no
			// node.
			button.Tag = nodeType;
			return button;
		}

		private static ToolStripButton CommandButton(string text, Image image, EventHandler click)
		{
			ToolStripButton button = new ToolStripButton(text, image, click);
			button.DisplayStyle = image != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
			return button;
		}

		public FloorplanDiagram Diagram
		{
			get { return (FloorplanDiagram)diagramView.Diagram; }
		}

		private void Tool_Click(object sender, EventArgs e)
		{
			foreach (ToolStripButton button in toolButtons)
			{
				// Only the clicked button stays checked, so exactly one tool is active at a time.
				button.Checked = button == sender;
			}
		}

		/// <summary>
		/// A node of the selected tool at startPoint, or null when the Select tool is chosen or
		/// the tool's node cannot be used as required. Walls keep startPoint as their axis.
		/// </summary>
		public NodeItemBase GetNewNode(PointF startPoint, ENodeRequirement nodeRequirement)
		{
			Type nodeType = null;
			foreach (ToolStripButton button in toolButtons)
			{
				if (button.Checked)
				{
					nodeType = button.Tag as Type;
				}
			}
			if (nodeType == null)
			{
				return null;
			}

			// Every other type needs a constructor taking one PointF, or Activator.CreateInstance
			// throws MissingMethodException.
			NodeItemBase node = nodeType == typeof(NodeDoor)
				? new NodeDoor()
				: (NodeItemBase)Activator.CreateInstance(nodeType, startPoint);
			bool usable = nodeRequirement == ENodeRequirement.eDrawable ? node.IsDrawable : node.IsDroppable;
			return usable ? node : null;
		}

		private void New_Click(object sender, EventArgs e)
		{
			FloorplanDiagram diagram = new FloorplanDiagram();
			using (FormSettings settings = new FormSettings(diagram, true))
			{
				// The new diagram is shown only after OK; on Cancel it is dropped.
				if (settings.ShowDialog(this) == DialogResult.OK)
				{
					diagramView.Diagram = diagram;
				}
			}
		}

		private void Settings_Click(object sender, EventArgs e)
		{
			using (FormSettings settings = new FormSettings(Diagram, false))
			{
				settings.ShowDialog(this);
			}
			// Repaints so changes show at once: FloorplanDiagram's background setters drop its
			// cached image, and the next draw rebuilds it.
			diagramView.Invalidate();
		}

		private void Open_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = CFileFilter;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// A name ending in .xml, in any letter case, is read as XML; any other name is
					// read in the binary format.
					if (dialog.FileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
						Diagram.LoadFromXml(dialog.FileName);
					else
						Diagram.LoadFromFile(dialog.FileName);
				}
			}
		}

		private void Save_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = CFileFilter;
				// A name typed without an extension gets .fpl, so the file is saved in the binary
				// format.
				dialog.DefaultExt = "fpl";
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					if (dialog.FileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
						Diagram.SaveToXml(dialog.FileName);
					else
						Diagram.SaveToFile(dialog.FileName, true);
				}
			}
		}

		private void ZoomIn_Click(object sender, EventArgs e)
		{
			// Zoom steps multiply: 100 gives 125, then 156.25; Zoom out divides by 1.25 to step
			// back.
			diagramView.ZoomFactor *= 1.25F;
		}

		private void ZoomNone_Click(object sender, EventArgs e)
		{
			diagramView.ZoomFactor = 100;
		}

		private void ZoomOut_Click(object sender, EventArgs e)
		{
			diagramView.ZoomFactor /= 1.25F;
		}
	}
}
