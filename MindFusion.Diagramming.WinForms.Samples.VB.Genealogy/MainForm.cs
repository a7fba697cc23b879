/*
 * A two-pane genealogy editor built on an OLE DB database. On load it fills the Person and
 * FlowChart tables, rebuilds the main diagram from the saved diagram text and puts back photos by
 * matching each row's ID to a node's Person. A right-click on a main node stores it in pointedBox
 * and opens a menu: one item edits the person and writes the row back, the other copies the node
 * and its linked neighbours into the side pane. Nodes, links and resizes made in the side pane are
 * mirrored onto the main diagram by looking up the shared Tag. The single connection is opened in
 * Load and must stay open until Closed has deleted and re-inserted the diagram text.
 */
namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Collections;
	using System.IO;

	using MindFusion.Diagramming;
	using MindFusion.Drawing;

	public partial class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Backing fields for the properties below whose setters move event handlers;
		/// InitializeComponent assigns through those properties, so that is when the handlers get
		/// attached.
		/// </summary>
		private Diagram localDiagramField;
		private Diagram diagramField;
		private MenuItem MenuItem2Field;
		private OleDbDataAdapter dbPersonAdapterField;
		private MenuItem MenuItem1Field;
		/// <summary>
		/// Set only by a right-click on a main diagram node. The context menu handlers read it, and
		/// Properties resets it to null.
		/// </summary>
		private ShapeNode pointedBox;

		#region Constructor/Destructor

		/// <summary>
		/// Load and Closed are hooked before InitializeComponent; every other handler is attached
		/// by the property setters that InitializeComponent goes through.
		/// </summary>
		public MainForm()
		{
			Load += new EventHandler(MainForm_Load);
			Closed += new EventHandler(MainForm_Closed);

			//
			// Required for Windows Form Designer support
			//
			pointedBox = null;
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only on an explicit Dispose (disposing true) are the contained components released;
			// the base call always runs.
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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.dbConn = new System.Data.OleDb.OleDbConnection();
			this.OleDbUpdateCommand1 = new System.Data.OleDb.OleDbCommand();
			this.OleDbSelectCommand1 = new System.Data.OleDb.OleDbCommand();
			this.localView = new MindFusion.Diagramming.WinForms.DiagramView();
			this.localDiagram = new MindFusion.Diagramming.Diagram();
			this.OleDbInsertCommand1 = new System.Data.OleDb.OleDbCommand();
			this.Splitter1 = new System.Windows.Forms.Splitter();
			this.view = new MindFusion.Diagramming.WinForms.DiagramView();
			this.diagram = new MindFusion.Diagramming.Diagram();
			this.OleDbDeleteCommand1 = new System.Data.OleDb.OleDbCommand();
			this.MenuItem2 = new System.Windows.Forms.MenuItem();
			this.dbPersonAdapter = new System.Data.OleDb.OleDbDataAdapter();
			this.MenuItem1 = new System.Windows.Forms.MenuItem();
			this.dbChartAdapter = new System.Data.OleDb.OleDbDataAdapter();
			this.OleDbDeleteCommand2 = new System.Data.OleDb.OleDbCommand();
			this.OleDbInsertCommand2 = new System.Data.OleDb.OleDbCommand();
			this.OleDbSelectCommand2 = new System.Data.OleDb.OleDbCommand();
			this.OleDbUpdateCommand2 = new System.Data.OleDb.OleDbCommand();
			this.cmBox = new System.Windows.Forms.ContextMenu();
			this.chartSet = new MindFusion.Diagramming.WinForms.Samples.VB.Genealogy.ChartSet();
			this.personSet = new MindFusion.Diagramming.WinForms.Samples.VB.Genealogy.PersonDataSet();
			((System.ComponentModel.ISupportInitialize)(this.chartSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.personSet)).BeginInit();
			this.SuspendLayout();
			// 
			// dbConn
			// 
			this.dbConn.ConnectionString = ((string)(resources.GetObject("dbConn.ConnectionString")));
			// 
			// OleDbUpdateCommand1
			// 
			this.OleDbUpdateCommand1.CommandText = ((string)(resources.GetObject("OleDbUpdateCommand1.CommandText")));
			this.OleDbUpdateCommand1.Connection = this.dbConn;
			this.OleDbUpdateCommand1.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("BirthDate", System.Data.OleDb.OleDbType.DBDate, 0, "BirthDate"),
            new System.Data.OleDb.OleDbParameter("Male", System.Data.OleDb.OleDbType.Boolean, 2, "Male"),
            new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 100, "Name"),
            new System.Data.OleDb.OleDbParameter("Parent1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "Parent1", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("Parent2", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "Parent2", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("Photo", System.Data.OleDb.OleDbType.VarBinary, 0, "Photo"),
            new System.Data.OleDb.OleDbParameter("Original_ID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "ID", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_BirthDate", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "BirthDate", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_BirthDate1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "BirthDate", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Male", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Male", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Name", System.Data.OleDb.OleDbType.VarWChar, 100, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Name", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Name1", System.Data.OleDb.OleDbType.VarWChar, 100, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Name", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Photo", System.Data.OleDb.OleDbType.VarBinary, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Photo", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Photo1", System.Data.OleDb.OleDbType.VarBinary, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Photo", System.Data.DataRowVersion.Original, null)});
			// 
			// OleDbSelectCommand1
			// 
			this.OleDbSelectCommand1.CommandText = "SELECT BirthDate, ID, Male, Name, Parent1, Parent2, Photo FROM Person";
			this.OleDbSelectCommand1.Connection = this.dbConn;
			// 
			// localView
			// 
			this.localView.Diagram = this.localDiagram;
			this.localView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.localView.Location = new System.Drawing.Point(416, 0);
			this.localView.Name = "localView";
			this.localView.Size = new System.Drawing.Size(368, 562);
			this.localView.TabIndex = 9;
			this.localView.Text = "DiagramView1";
			// 
			// localDiagram
			// 
			this.localDiagram.AllowLinksRepeat = false;
			this.localDiagram.AllowSelfLoops = false;
			this.localDiagram.AllowSplitLinks = true;
			this.localDiagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFFFF5EE");
			this.localDiagram.LinkEndsMovable = false;
			this.localDiagram.SelectAfterCreate = false;
			this.localDiagram.ShapeHandlesStyle = MindFusion.Diagramming.HandlesStyle.InvisibleSquares;
			// 
			// OleDbInsertCommand1
			// 
			this.OleDbInsertCommand1.CommandText = "INSERT INTO Person(BirthDate, Male, Name, Parent1, Parent2, Photo) VALUES (?, ?" +
				", ?, ?, ?, ?)";
			this.OleDbInsertCommand1.Connection = this.dbConn;
			this.OleDbInsertCommand1.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("BirthDate", System.Data.OleDb.OleDbType.DBDate, 0, "BirthDate"),
            new System.Data.OleDb.OleDbParameter("Male", System.Data.OleDb.OleDbType.Boolean, 2, "Male"),
            new System.Data.OleDb.OleDbParameter("Name", System.Data.OleDb.OleDbType.VarWChar, 100, "Name"),
            new System.Data.OleDb.OleDbParameter("Parent1", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "Parent1", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("Parent2", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "Parent2", System.Data.DataRowVersion.Current, null),
            new System.Data.OleDb.OleDbParameter("Photo", System.Data.OleDb.OleDbType.VarBinary, 0, "Photo")});
			// 
			// Splitter1
			// 
			this.Splitter1.Location = new System.Drawing.Point(413, 0);
			this.Splitter1.Name = "Splitter1";
			this.Splitter1.Size = new System.Drawing.Size(3, 562);
			this.Splitter1.TabIndex = 8;
			this.Splitter1.TabStop = false;
			// 
			// view
			// 
			this.view.Diagram = this.diagram;
			this.view.Dock = System.Windows.Forms.DockStyle.Left;
			this.view.Location = new System.Drawing.Point(0, 0);
			this.view.Name = "view";
			this.view.Size = new System.Drawing.Size(413, 562);
			this.view.TabIndex = 7;
			this.view.Text = "DiagramView1";
			// 
			// diagram
			// 
			this.diagram.AllowLinksRepeat = false;
			this.diagram.AllowSelfLoops = false;
			this.diagram.AllowSplitLinks = true;
			this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFF5F5F5");
			this.diagram.LinkEndsMovable = false;
			this.diagram.ShapeHandlesStyle = MindFusion.Diagramming.HandlesStyle.InvisibleSquares;
			// 
			// OleDbDeleteCommand1
			// 
			this.OleDbDeleteCommand1.CommandText = "DELETE FROM Person WHERE (ID = ?) AND (BirthDate = ? OR ? IS NULL AND BirthDate " +
				"IS NULL) AND (Male = ?) AND (Name = ? OR ? IS NULL AND Name IS NULL) AND (Photo" +
				" = ? OR ? IS NULL AND Photo IS NULL)";
			this.OleDbDeleteCommand1.Connection = this.dbConn;
			this.OleDbDeleteCommand1.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("Original_ID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "ID", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_BirthDate", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "BirthDate", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_BirthDate1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "BirthDate", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Male", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Male", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Name", System.Data.OleDb.OleDbType.VarWChar, 100, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Name", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Name1", System.Data.OleDb.OleDbType.VarWChar, 100, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Name", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Photo", System.Data.OleDb.OleDbType.VarBinary, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Photo", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_Photo1", System.Data.OleDb.OleDbType.VarBinary, 0, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "Photo", System.Data.DataRowVersion.Original, null)});
			// 
			// MenuItem2
			// 
			this.MenuItem2.Index = 1;
			this.MenuItem2.Text = "Show relatives";
			// 
			// dbPersonAdapter
			// 
			this.dbPersonAdapter.DeleteCommand = this.OleDbDeleteCommand1;
			this.dbPersonAdapter.InsertCommand = this.OleDbInsertCommand1;
			this.dbPersonAdapter.SelectCommand = this.OleDbSelectCommand1;
			this.dbPersonAdapter.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "Person", new System.Data.Common.DataColumnMapping[] {
                        new System.Data.Common.DataColumnMapping("ID", "ID"),
                        new System.Data.Common.DataColumnMapping("Name", "Name"),
                        new System.Data.Common.DataColumnMapping("BirthDate", "BirthDate"),
                        new System.Data.Common.DataColumnMapping("Photo", "Photo"),
                        new System.Data.Common.DataColumnMapping("Parent1", "Parent1"),
                        new System.Data.Common.DataColumnMapping("Parent2", "Parent2"),
                        new System.Data.Common.DataColumnMapping("Male", "Male")})});
			this.dbPersonAdapter.UpdateCommand = this.OleDbUpdateCommand1;
			// 
			// MenuItem1
			// 
			this.MenuItem1.Index = 0;
			this.MenuItem1.Text = "Properties";
			// 
			// dbChartAdapter
			// 
			this.dbChartAdapter.DeleteCommand = this.OleDbDeleteCommand2;
			this.dbChartAdapter.InsertCommand = this.OleDbInsertCommand2;
			this.dbChartAdapter.SelectCommand = this.OleDbSelectCommand2;
			this.dbChartAdapter.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "FlowChart", new System.Data.Common.DataColumnMapping[] {
                        new System.Data.Common.DataColumnMapping("ID", "ID"),
                        new System.Data.Common.DataColumnMapping("FlowChart", "FlowChart")})});
			this.dbChartAdapter.UpdateCommand = this.OleDbUpdateCommand2;
			// 
			// OleDbDeleteCommand2
			// 
			this.OleDbDeleteCommand2.CommandText = "DELETE FROM FlowChart";
			this.OleDbDeleteCommand2.Connection = this.dbConn;
			// 
			// OleDbInsertCommand2
			// 
			this.OleDbInsertCommand2.CommandText = "INSERT INTO FlowChart(FlowChart) VALUES (?)";
			this.OleDbInsertCommand2.Connection = this.dbConn;
			this.OleDbInsertCommand2.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("FlowChart", System.Data.OleDb.OleDbType.VarWChar, 50, "FlowChart")});
			// 
			// OleDbSelectCommand2
			// 
			this.OleDbSelectCommand2.CommandText = "SELECT FlowChart, ID FROM FlowChart";
			this.OleDbSelectCommand2.Connection = this.dbConn;
			// 
			// OleDbUpdateCommand2
			// 
			this.OleDbUpdateCommand2.CommandText = "UPDATE FlowChart SET FlowChart = ? WHERE (ID = ?) AND (FlowChart = ? OR ? IS NUL" +
				"L AND FlowChart IS NULL)";
			this.OleDbUpdateCommand2.Connection = this.dbConn;
			this.OleDbUpdateCommand2.Parameters.AddRange(new System.Data.OleDb.OleDbParameter[] {
            new System.Data.OleDb.OleDbParameter("FlowChart", System.Data.OleDb.OleDbType.VarWChar, 50, "FlowChart"),
            new System.Data.OleDb.OleDbParameter("Original_ID", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((byte)(10)), ((byte)(0)), "ID", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_FlowChart", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FlowChart", System.Data.DataRowVersion.Original, null),
            new System.Data.OleDb.OleDbParameter("Original_FlowChart1", System.Data.OleDb.OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((byte)(0)), ((byte)(0)), "FlowChart", System.Data.DataRowVersion.Original, null)});
			// 
			// cmBox
			// 
			this.cmBox.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuItem1,
            this.MenuItem2});
			// 
			// chartSet
			// 
            this.chartSet.DataSetName = "ChartSet";
			this.chartSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// personSet
			// 
			this.personSet.DataSetName = "PersonDataSet";
			this.personSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.localView);
			this.Controls.Add(this.Splitter1);
			this.Controls.Add(this.view);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MindFusion.Diagramming Sample: Genealogy";
			((System.ComponentModel.ISupportInitialize)(this.chartSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.personSet)).EndInit();
			this.ResumeLayout(false);

		}

		private OleDbConnection dbConn { get; set; }

		private OleDbCommand OleDbUpdateCommand1 { get; set; }

		private OleDbCommand OleDbSelectCommand1 { get; set; }

		private DiagramView localView { get; set; }

		/// <summary>
		/// Its handlers mirror side-pane work onto the main diagram: new nodes and links are
		/// recreated there, resizes are copied, and deletions are cancelled.
		/// </summary>
		private Diagram localDiagram 
		{ 
			get { return localDiagramField; }
			set
			{
				// Handlers are removed from the old diagram before the field changes, so
				// reassignment neither leaves them attached there nor adds them twice.
				if (localDiagramField != null)
				{
					localDiagramField.NodeModified -= new EventHandler<MindFusion.Diagramming.NodeEventArgs>(localDiagram_NodeModified);
					localDiagramField.NodeDeleting -= new EventHandler<MindFusion.Diagramming.NodeValidationEventArgs>(localDiagram_NodeDeleting);
					localDiagramField.NodeCreated -= new EventHandler<MindFusion.Diagramming.NodeEventArgs>(localDiagram_NodeCreated);
					localDiagramField.LinkDeleting -= new EventHandler<MindFusion.Diagramming.LinkValidationEventArgs>(localDiagram_LinkDeleting);
					localDiagramField.LinkCreated -= new EventHandler<MindFusion.Diagramming.LinkEventArgs>(localDiagram_LinkCreated);
				}

				localDiagramField = value;
				if (localDiagramField != null)
				{
					localDiagramField.NodeModified += new EventHandler<MindFusion.Diagramming.NodeEventArgs>(localDiagram_NodeModified);
					localDiagramField.NodeDeleting += new EventHandler<MindFusion.Diagramming.NodeValidationEventArgs>(localDiagram_NodeDeleting);
					localDiagramField.NodeCreated += new EventHandler<MindFusion.Diagramming.NodeEventArgs>(localDiagram_NodeCreated);
					localDiagramField.LinkDeleting += new EventHandler<MindFusion.Diagramming.LinkValidationEventArgs>(localDiagram_LinkDeleting);
					localDiagramField.LinkCreated += new EventHandler<MindFusion.Diagramming.LinkEventArgs>(localDiagram_LinkCreated);
				}
			}
		}

		private OleDbCommand OleDbInsertCommand1 { get; set; }

		private Splitter Splitter1 { get; set; }

		private DiagramView view { get; set; }

		/// <summary>
		/// Same setter pattern as localDiagram; the handlers style new links, open the context menu
		/// on right-click, block deletions and clear the side pane on changes.
		/// </summary>
		private Diagram diagram 
		{ 
			get { return diagramField; }
			set
			{
				if (diagramField != null)
				{
					diagramField.LinkDeleting -= new EventHandler<MindFusion.Diagramming.LinkValidationEventArgs>(diagram_LinkDeleting);
					diagramField.LinkCreated -= new EventHandler<MindFusion.Diagramming.LinkEventArgs>(diagram_LinkCreated);
					diagramField.NodeClicked -= new EventHandler<MindFusion.Diagramming.NodeEventArgs>(diagram_NodeClicked);
					diagramField.NodeCreated -= new EventHandler<MindFusion.Diagramming.NodeEventArgs>(diagram_NodeCreated);
					diagramField.NodeModified -= new EventHandler<MindFusion.Diagramming.NodeEventArgs>(diagram_NodeModified);
					diagramField.NodeDeleting -= new EventHandler<MindFusion.Diagramming.NodeValidationEventArgs>(diagram_NodeDeleting);
				}

				diagramField = value;
				if (diagramField != null)
				{
					diagramField.LinkDeleting += new EventHandler<MindFusion.Diagramming.LinkValidationEventArgs>(diagram_LinkDeleting);
					diagramField.LinkCreated += new EventHandler<MindFusion.Diagramming.LinkEventArgs>(diagram_LinkCreated);
					diagramField.NodeClicked += new EventHandler<MindFusion.Diagramming.NodeEventArgs>(diagram_NodeClicked);
					diagramField.NodeCreated += new EventHandler<MindFusion.Diagramming.NodeEventArgs>(diagram_NodeCreated);
					diagramField.NodeModified += new EventHandler<MindFusion.Diagramming.NodeEventArgs>(diagram_NodeModified);
					diagramField.NodeDeleting += new EventHandler<MindFusion.Diagramming.NodeValidationEventArgs>(diagram_NodeDeleting);
				}
			}
		}

		private OleDbCommand OleDbDeleteCommand1 { get; set; }

		/// <summary>
		/// Setter wires Click to MenuItem2_Click, the "Show relatives" item.
		/// </summary>
		private MenuItem MenuItem2 
		{ 
			get { return MenuItem2Field; }
			set
			{
				if (MenuItem2Field != null)
				{
					MenuItem2Field.Click -= new EventHandler(MenuItem2_Click);
				}

				MenuItem2Field = value;
				if (MenuItem2Field != null)
				{
					MenuItem2Field.Click += new EventHandler(MenuItem2_Click);
				}
			}
		}

		/// <summary>
		/// Setter wires RowUpdated so inserted Person rows receive their database IDs.
		/// </summary>
		private OleDbDataAdapter dbPersonAdapter 
		{ 
			get { return dbPersonAdapterField; }
			set
			{
				if (dbPersonAdapterField != null)
				{
					dbPersonAdapterField.RowUpdated -= new OleDbRowUpdatedEventHandler(dbPersonAdapter_RowUpdated);
				}

				dbPersonAdapterField = value;
				if (dbPersonAdapterField != null)
				{
					dbPersonAdapterField.RowUpdated += new OleDbRowUpdatedEventHandler(dbPersonAdapter_RowUpdated);
				}
			}
		}

		/// <summary>
		/// Setter wires Click to MenuItem1_Click, the "Properties" item.
		/// </summary>
		private MenuItem MenuItem1 
		{ 
			get { return MenuItem1Field; }
			set
			{
				if (MenuItem1Field != null)
				{
					MenuItem1Field.Click -= new EventHandler(MenuItem1_Click);
				}

				MenuItem1Field = value;
				if (MenuItem1Field != null)
				{
					MenuItem1Field.Click += new EventHandler(MenuItem1_Click);
				}
			}
		}

		/// <summary>
		/// Fill runs through this adapter in Load, but MainForm_Closed runs its DeleteCommand and
		/// InsertCommand directly rather than calling Update.
		/// </summary>
		private OleDbDataAdapter dbChartAdapter { get; set; }

		private OleDbCommand OleDbDeleteCommand2 { get; set; }

		private OleDbCommand OleDbInsertCommand2 { get; set; }

		private OleDbCommand OleDbSelectCommand2 { get; set; }

		private OleDbCommand OleDbUpdateCommand2 { get; set; }

		private ContextMenu cmBox { get; set; }

		internal virtual ChartSet chartSet { get; set; }

		internal virtual PersonDataSet personSet { get; set; }

		#endregion

		#region Form Event Handlers

		/// <summary>
		/// Person rows are filled before the diagram is loaded, and the diagram must be loaded
		/// before GetNodeByID can find nodes for the photos.
		/// </summary>
		private void MainForm_Load(System.Object sender, System.EventArgs e)
		{
			// The connection stays open for the form's lifetime. Fill leaves an already open
			// connection open, and MainForm_Closed closes it.
			dbConn.Open();

			dbPersonAdapter.Fill(personSet);
			dbChartAdapter.Fill(chartSet);

			// With no saved diagram the view stays empty. Person rows alone never create nodes.
			if(chartSet.Tables["FlowChart"].Rows.Count > 0)
			{
				// Only row 0 is read; MainForm_Closed keeps the table to one row.
				diagram.LoadFromString(chartSet.FlowChart[0]["FlowChart"] as string);

				DataRowCollection rows = personSet.Tables["Person"].Rows;
				foreach(PersonDataSet.PersonRow row in rows)
				{
					if(!row.IsPhotoNull())
					{
						// Rows whose ID matches no node's Person are skipped.
						ShapeNode node = GetNodeByID(row.ID);
						if(node != null)
						{
							// The stream is not disposed; Image.FromStream needs its stream to
							// stay open for as long as the image is used.
							MemoryStream stream = new MemoryStream(row.Photo);

							Person tag = (Person)node.Tag;
							tag.Photo = Image.FromStream(stream);
							// Writing the tag back keeps the change even if Person is a value
							// type.
							node.Tag = tag;
							
							// Node and tag refer to the same Image, so later code that clears one
							// does not clear the other.
							node.Image = tag.Photo;
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear scan. Every node must be a ShapeNode tagged with a Person, or the casts throw.
		/// Returns null when no Id matches.
		/// </summary>
		private ShapeNode GetNodeByID(int id)
		{
			foreach(ShapeNode node in diagram.Nodes)
			{
				Person tag = (Person)node.Tag;
				if(id == tag.Id)
					return node;
			}

			return null;
		}

		/// <summary>
		/// The deletes and inserts here need dbConn, which Load opened; it is closed only at the
		/// end.
		/// </summary>
		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			// Every saved diagram row is deleted before one new row is inserted, so the FlowChart
			// table holds at most one row, which Load reads as row 0.
			dbChartAdapter.DeleteCommand.ExecuteNonQuery();
			// Photos are stripped from nodes and tags before SaveToString so they stay out of the
			// diagram text. They live in the Person table and Load puts them back.
			foreach(ShapeNode node in diagram.Nodes)
			{
				node.Image = null;
				Person tag = (Person)node.Tag;
				tag.Photo = null;
				node.Tag = tag;
			}

			// The command runs directly, outside the adapter, so its column-bound parameter is
			// replaced by one carrying the serialized diagram as its value.
			dbChartAdapter.InsertCommand.Parameters.Clear();
			// The parameter name matches the insert's single placeholder; OLE DB binds parameters
			// by position, so one parameter fills the one "?".
			dbChartAdapter.InsertCommand.Parameters.AddWithValue(
				"FlowChart", diagram.SaveToString(SaveToStringFormat.Xml, true));
			dbChartAdapter.InsertCommand.ExecuteNonQuery();

			// Closed last, after both direct commands have run.
			dbConn.Close();
		}

		/// <summary>
		/// Fires once per row that Update sends; only inserts are handled, so updates and deletes
		/// leave the row untouched.
		/// </summary>
		private void dbPersonAdapter_RowUpdated(object sender, System.Data.OleDb.OleDbRowUpdatedEventArgs e)
		{
			if (e.StatementType == System.Data.StatementType.Insert) 
			{
				// @@IDENTITY is per connection, so it must run on dbConn right after the insert.
				// The ID it returns replaces the row's temporary key so later FindByID calls match
				// the database.
				System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand("select @@IDENTITY", dbConn);
				e.Row["ID"] = Convert.ToInt32(cmd.ExecuteScalar());
			}			
		}

		/// <summary>
		/// Requires pointedBox to be set, which only a right-click in diagram_NodeClicked does
		/// before the menu opens.
		/// </summary>
		private void MenuItem1_Click(object sender, System.EventArgs e)
		{
			Person prsn = (Person)pointedBox.Tag;

			PersonPropsForm props = new PersonPropsForm(prsn);
	
			// User changes settings and click Ok
			if (props.ShowDialog(this) == DialogResult.OK) 
			{
				prsn.BirthDate = props.BirthDate;
				prsn.Name = props.PersonName;
				prsn.Photo = props.Photo;
				prsn.MaleOrFemale = props.MaleOrFemale;
				pointedBox.Image = prsn.Photo;
				pointedBox.Text = prsn.Name;
				// MaleOrFemale true gives the blue style, the same one AfterBoxCreated gives a new
				// person with Male true; false gives the pink style.
				if(prsn.MaleOrFemale)
				{
					pointedBox.Pen = new MindFusion.Drawing.Pen(Color.DarkSlateBlue, 0);
					pointedBox.Brush = new MindFusion.Drawing.SolidBrush(Color.LightBlue);
				}
				else
				{
					pointedBox.Pen = new MindFusion.Drawing.Pen(Color.HotPink, 0);
					pointedBox.Brush = new MindFusion.Drawing.SolidBrush(Color.Pink);
				}
			}
			
			// The row below is rewritten from prsn whether the dialog returned OK or not. On any
			// other result it gets the values prsn already held.
			byte[] memBytes = null;
			if(prsn.Photo != null)
			{
				MemoryStream stream = new MemoryStream();
				// Stored as JPEG bytes, the same bytes Load turns back into an Image with
				// Image.FromStream.
				prsn.Photo.Save(stream, ImageFormat.Jpeg);
				memBytes = stream.ToArray();
			}

			// Every Person's Id must have a row in personSet, or row is null here.
			PersonDataSet.PersonRow row = personSet.Person.FindByID(prsn.Id);
			// BeginEdit and EndEdit group the field changes into one edit, so the row changes once
			// rather than per field.
			row.BeginEdit();
			row.BirthDate = prsn.BirthDate;
			row.Name = prsn.Name;
			row.Male = prsn.MaleOrFemale;
			if(memBytes == null)
				row.SetPhotoNull();
			else
				row.Photo = memBytes;
			row.EndEdit();

			// Sends pending Person changes. Inserted rows get their IDs through
			// dbPersonAdapter_RowUpdated.
			dbPersonAdapter.Update(personSet);

			// Assigning prsn back keeps the edits on the node even if the cast above produced a
			// copy.
			pointedBox.Tag = prsn;

			// Cleared so a later menu click cannot act on a stale node without a new right-click.
			pointedBox = null;
		}

		/// <summary>
		/// Rebuilds the side pane from pointedBox: one copy of it, plus copies of each node it
		/// links to or from. Links keep their direction.
		/// </summary>
		private void MenuItem2_Click(object sender, System.EventArgs e)
		{
			// Earlier copies are removed first, so the pane shows only this node's relatives.
			localDiagram.ClearAll();
			ShapeNode shapeCopy = CopyNodeLocal(pointedBox);
			// Get a copy of each successor's shape on the localDiagram
			foreach(DiagramLink link in pointedBox.OutgoingLinks)
			{
				// Each neighbour must be a ShapeNode, since CopyNodeLocal reads b.Bounds. A
				// neighbour reached by several links gets one copy per link; for example, two
				// outgoing links and one incoming link give four nodes and three links.
				ShapeNode sCopy = CopyNodeLocal(link.Destination as ShapeNode);
				CopyLinkLocal(link, shapeCopy, sCopy);
			}

			// Get a copy of each predecessor's shape on the localDiagram
			foreach(DiagramLink link in pointedBox.IncomingLinks)
			{
				ShapeNode sCopy = 
					CopyNodeLocal(link.Origin as ShapeNode);
				CopyLinkLocal(link, sCopy, shapeCopy);			
			}
		
			// Scrolls the main view to the chosen node; the side view is scrolled to its copy
			// after the pane is resized to its items.
			view.BringIntoView(pointedBox);

			localDiagram.ResizeToFitItems(10, true);

			localView.BringIntoView(shapeCopy);
		}

		/// <summary>
		/// Runs for nodes drawn on the main diagram; every new node gets a Person row and tag here.
		/// </summary>
		private void diagram_NodeCreated(object sender, MindFusion.Diagramming.NodeEventArgs e)
		{
			AfterBoxCreated(e.Node as ShapeNode);
			// The side pane shows copies of main diagram nodes, so it is cleared whenever the main
			// diagram changes.
			localDiagram.ClearAll();
		}

		/// <summary>
		/// Only the right button does anything; left clicks leave pointedBox unchanged.
		/// </summary>
		private void diagram_NodeClicked(object sender, MindFusion.Diagramming.NodeEventArgs e)
		{
			if(e.MouseButton == System.Windows.Forms.MouseButtons.Right)
			{
				// Stored for the menu handlers, which run after the menu closes.
				pointedBox = e.Node as ShapeNode;
				// Show context menu
				cmBox.Show(this,this.PointToClient(System.Windows.Forms.Cursor.Position));
			}
		}

		private void diagram_LinkCreated(object sender, MindFusion.Diagramming.LinkEventArgs e)
		{
			RelationPropsForm dlgLR = new RelationPropsForm();
			// The dialog result is not read, only ParentToChild. Green with an arrow head marks
			// parent to child, and dark goldenrod with no head marks child to parent.
			dlgLR.ShowDialog();
			
			if(dlgLR.ParentToChild)
			{
				// Parent to child
				e.Link.Pen = new MindFusion.Drawing.Pen(Color.Green, 0);
				e.Link.HeadShape = ArrowHeads.PointerArrow;
			}
			else
			{
				// Child to parent
				e.Link.Pen = new MindFusion.Drawing.Pen(System.Drawing.Color.DarkGoldenrod, 0);
				e.Link.HeadShape = ArrowHeads.None;
			}

			// Cleared because the side pane's copies would no longer match the main diagram's
			// links.
			localDiagram.ClearAll();
			
		}

		private void diagram_LinkDeleting(object sender, MindFusion.Diagramming.LinkValidationEventArgs e)
		{
			// Links on the diagram cannot be deleted
			e.Cancel = true;
		}
		private void diagram_NodeDeleting(object sender, MindFusion.Diagramming.NodeValidationEventArgs e)
		{
			// Nodes on the diagram cannot be deleted
			e.Cancel = true;		
		}

		/// <summary>
		/// Any move or resize in the main diagram clears the side pane rather than updating the
		/// copies.
		/// </summary>
		private void diagram_NodeModified(object sender, MindFusion.Diagramming.NodeEventArgs e)
		{
			localDiagram.ClearAll();	
		}

		#endregion

		#region Local Diagram Event Handlers

		/// <summary>
		/// Styles the new side-pane link the same way as diagram_LinkCreated, then creates a
		/// matching link on the main diagram; the side-pane link itself is kept.
		/// </summary>
		private void localDiagram_LinkCreated(object sender, MindFusion.Diagramming.LinkEventArgs e)
		{
			RelationPropsForm dlgLR = new RelationPropsForm();
			dlgLR.ShowDialog();
			
			if(dlgLR.ParentToChild)
			{
				// Parent to child
				e.Link.Pen = new MindFusion.Drawing.Pen(System.Drawing.Color.Green, 0);
				e.Link.HeadShape = ArrowHeads.PointerArrow;
			}
			else
			{
				// Child to parent
				e.Link.Pen = new MindFusion.Drawing.Pen(System.Drawing.Color.DarkGoldenrod, 0);
				e.Link.HeadShape = ArrowHeads.None;
			}

			// Map the two shapes the the link connects to the equivalent from the diagram, and link them accordingly
			ShapeNode orig = diagram.FindNode(e.Link.Origin.Tag) as ShapeNode;
			ShapeNode dest = diagram.FindNode(e.Link.Destination.Tag) as ShapeNode;
			// Created with the same direction, pen and head as the side-pane link.
			DiagramLink link = diagram.Factory.CreateDiagramLink(orig, dest);
			link.Pen = e.Link.Pen;
			link.HeadShape = e.Link.HeadShape;
		}

		private void localDiagram_LinkDeleting(object sender, MindFusion.Diagramming.LinkValidationEventArgs e)
		{
			// Links on the diagram cannot be deleted
			e.Cancel = true;
		}

		/// <summary>
		/// A node drawn in the side pane is moved to the main diagram; the drawn node is replaced
		/// by a copy tagged with the new Person, so later side-pane edits can find its original.
		/// </summary>
		private void localDiagram_NodeCreated(object sender, MindFusion.Diagramming.NodeEventArgs e)
		{
			// Create a new node on the diagram with the same dimensions as the one on the localDiagram
			ShapeNode newShape = diagram.Factory.CreateShapeNode(e.Node.Bounds);
			AfterBoxCreated(newShape);
			// Delete the box from the local diagram, it is just for UI ;)
			localDiagram.Nodes.Remove(e.Node);
			// The copy keeps newShape's bounds and Tag, which are what localDiagram_NodeModified
			// and localDiagram_LinkCreated look up.
			CopyNodeLocal(newShape);
		}

		private void localDiagram_NodeDeleting(object sender, MindFusion.Diagramming.NodeValidationEventArgs e)
		{
			// Nodes on the diagram cannot be deleted
			e.Cancel = true;		
		}

		/// <summary>
		/// Copies share their originals' bounds, so the new side-pane bounds are applied to the
		/// main node unchanged.
		/// </summary>
		private void localDiagram_NodeModified(object sender, MindFusion.Diagramming.NodeEventArgs e)
		{
			// Get the corresponding node and resize it
			DiagramNode node = diagram.FindNode(e.Node.Tag);
			node.Bounds = e.Node.Bounds;
		}

		#endregion

		#region Copy Methods

		/// <summary>
		/// Tag is taken from the original so FindNode on the main diagram can map a copy back to
		/// it. Pen, Brush and Image are assigned from the original as well.
		/// </summary>
		private ShapeNode CopyNodeLocal(ShapeNode b)
		{
			// Same bounds as the original, so both panes use the same coordinates for matching
			// nodes.
			ShapeNode s = localDiagram.Factory.CreateShapeNode(b.Bounds);
			s.Text = b.Text;
			s.TextFormat = b.TextFormat;
			s.Pen = b.Pen;
			s.Brush = b.Brush;
			// The same Tag object, not a copy, is shared by the original and the copy.
			s.Tag = b.Tag;
			s.Image = b.Image;
			s.ImageAlign = b.ImageAlign;

			return s;
		}

		/// <summary>
		/// s becomes the link's origin and d its destination; MenuItem2_Click passes them in the
		/// order that keeps the original link's direction.
		/// </summary>
		DiagramLink CopyLinkLocal(DiagramLink a ,ShapeNode s, ShapeNode d)
		{
			DiagramLink l = localDiagram.Factory.CreateDiagramLink(s ,d);
			l.HeadShape = a.HeadShape;
			l.Pen = a.Pen;
			l.Brush = a.Brush;
			return l;
		}

		#endregion
	}
}
