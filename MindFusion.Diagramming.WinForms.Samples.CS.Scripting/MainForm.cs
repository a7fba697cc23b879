/*
 * Builds a flowchart editor in which terminator, operation, choice and function nodes are drawn in
 * a diagram and then run as a script. Toolbar handlers create nodes, ValidateProcess checks that
 * the graph forms one connected process with a start and an end, and Process walks it one node at
 * a time, following the outgoing links that the scripting compiler's results select. Every node's
 * code is evaluated by Execute against an EvaluationContext, which then copies that context's
 * local variables into the floating variable-list node. Calls to MessageBox, Prompt or any name
 * matching a function node's Name are routed back through OnDispatchFunctionCall, and user
 * functions run in their own fresh context. Tracing mode keeps the current node in a field between
 * clicks and disables editing buttons until StopRun restores them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using MindFusion.Diagramming;
using MindFusion.Graphs;
using MindFusion.Scripting;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	/// <summary>
	/// Provides an editor for creation and execution of scripted processes.
	/// </summary>
	public class MainForm : Form
	{
		#region Fields

		/// <summary>
		/// Displays the variables that a process declared.
		/// </summary>
		private VariableListNode variableListNode;

		/// <summary>
		/// Holds the variables of the current process.
		/// </summary>
		private EvaluationContext evaluationContext;

		/// <summary>
		/// Holds a value indicating whether a process is executed in tracing mode.
		/// </summary>
		private bool tracing;

		/// <summary>
		/// The node that is currently being executed in tracing mode.
		/// </summary>
		private ScriptedNode currentNode;

		#endregion

		/// <summary>
		/// Registers the custom item types with the framework.
		/// </summary>
		static MainForm()
		{
			// Registers each custom node class with a string identifier and version 1, so that
			// SaveToXml can write these types and LoadFromXml, used by the Load button and the
			// Examples list, can recreate them.
			Diagram.RegisterItemClass(typeof(VariableListNode), "cnVarList", 1);
			Diagram.RegisterItemClass(typeof(OperationNode), "cnOperation", 1);
			Diagram.RegisterItemClass(typeof(TerminatorNode), "cnTerminator", 1);
			Diagram.RegisterItemClass(typeof(FunctionNode), "cnFunction", 1);
		}

		/// <summary>
		/// Initializes a new instance of the <strong>MainForm</strong> class.
		/// </summary>
		public MainForm()
		{
			// The designer call must come first, because every statement below uses diagramView,
			// diagram or examplesListBox, which it creates.
			InitializeComponent();

			// setup the diagram view
			diagramView.Behavior = Behavior.Designer;
            // Designer behavior plus AutoHandles lets users draw nodes and links and start moving
            // or resizing an item from its handles.
            diagramView.ModificationStart = ModificationStart.AutoHandles;
			diagramView.MouseDown += new MouseEventHandler(OnDiagramViewMouseDown);
			diagramView.ScrollChanged += new EventHandler(OnDiagramViewScrollChanged);
			diagramView.SizeChanged += new EventHandler(OnDiagramViewSizeChanged);

            // setup the diagram
            diagram.RouteLinks = true;
            diagram.ShowAnchors = ShowAnchors.None;
            diagram.RoundedLinks = true;
            diagram.SelectionOnTop = false;
            diagram.LinkStyle = LinkStyle.CurveStraight;
            diagram.LinkHeadShape = MindFusion.Diagramming.ArrowHeads.Triangle;
            diagram.LinkHeadShapeSize = 3.0f;
            diagram.LinkBrush = new MindFusion.Drawing.SolidBrush(Color.Black);
			// The selection handlers forward to ScriptedNode.OnSelected and OnDeselected. The draw
			// handlers supply the custom anchor glyphs and the selected-link highlight.
			diagram.NodeSelected += new NodeEventHandler(OnNodeSelected);
			diagram.NodeDeselected += new NodeEventHandler(OnNodeDeselected);
			diagram.DrawAnchorPoint += new DrawAnchorPointEventHandler(OnDrawAnchorPoint);
			diagram.DrawLink += new DrawLinkEventHandler(OnDrawLink);
			// LinkCreating enforces the link rules that ValidateProcess and Process depend on.
			diagram.LinkCreating += new LinkValidationEventHandler(OnLinkCreating);
			diagram.NodeCreated += new NodeEventHandler(OnNodeCreated);
            diagram.ShadowOffsetX = 0.0f;
            diagram.ShadowOffsetY = 0.0f;
            // After means OnDrawLink paints on top of the standard link rendering rather than
            // replacing it.
            diagram.LinkCustomDraw = CustomDraw.After;
            diagram.LinkHandlesStyle = HandlesStyle.InplaceSegmentMove;

			// register the variable list
			variableListNode = new VariableListNode(diagram);
			// The variable list stays hidden until step-by-step tracing starts, although Execute
			// still fills it during a plain run.
			variableListNode.Visible = false;
			variableListNode.Resized += new EventHandler(OnVariableListNodeResized);
			diagram.Nodes.Add(variableListNode);
            // Positions the list at the bottom-right of the visible area before the form is first
            // shown. The scroll, size and Resized handlers keep it there afterwards.
            UpdateVariableListPosition();

			// initialize the evaluation context
			evaluationContext = new EvaluationContext(this);
			evaluationContext.DispatchFunctionCall += new EventHandler<EvaluateFunctionEventArgs>(OnDispatchFunctionCall);

			// add examples into list
			examplesListBox.Items.Add("Factorial");
			examplesListBox.Items.Add("Gcd");
			examplesListBox.Items.Add("Fibonacci");
		}

		#region Event Handlers

		/// <summary>
		/// Occurs when the diagram view is scrolled.
		/// </summary>
		private void OnDiagramViewScrollChanged(object sender, EventArgs e)
		{
			UpdateVariableListPosition();
		}

		/// <summary>
		/// Occurs when the diagram view is resized.
		/// </summary>
		private void OnDiagramViewSizeChanged(object sender, EventArgs e)
		{
			UpdateVariableListPosition();
		}

		/// <summary>
		/// Occurs when the variable list node is resized.
		/// </summary>
		private void OnVariableListNodeResized(object sender, EventArgs e)
		{
			UpdateVariableListPosition();
		}

		/// <summary>
		/// Updates the position of the vaiable list node.
		/// </summary>
		private void UpdateVariableListPosition()
		{
			// Subtracts the scroll bar sizes so the node is not placed under a scroll bar.
			// Converting to document units then gives the area in the coordinates used by node
			// bounds. For example, if the visible document right edge is 150 and bottom is 100, a
			// 40 by 30 list is placed at left 108 and top 68.
			Rectangle visibleArea = diagramView.ClientRectangle;
			visibleArea.Width -= SystemInformation.VerticalScrollBarWidth;
			visibleArea.Height -= SystemInformation.HorizontalScrollBarHeight;
			RectangleF visibleAreaD = diagramView.ClientToDoc(visibleArea);

			// Only the location changes, since width and height are copied from the current
			// bounds. This keeps the node a 2-unit margin inside the visible right and bottom
			// edges.
			variableListNode.Bounds = new RectangleF(
				visibleAreaD.Right - variableListNode.Bounds.Width - 2.0f,
				visibleAreaD.Bottom - variableListNode.Bounds.Height - 2.0f,
				variableListNode.Bounds.Width, variableListNode.Bounds.Height);
		}

		/// <summary>
		/// Removes focus from any component.
		/// </summary>
		private void OnDiagramViewMouseDown(object sender, MouseEventArgs e)
		{
			// Clears the diagram's focused component on every mouse press in the view, before the
			// diagram handles the click.
			diagram.FocusedComponent = null;
		}

		/// <summary>
		/// Occurs when a node has been selected.
		/// </summary>
		private void OnNodeSelected(object sender, NodeEventArgs e)
		{
			ScriptedNode node = e.Node as ScriptedNode;
			if (node != null)
				node.OnSelected();
		}

		/// <summary>
		/// Occurs when a node has been deselected.
		/// </summary>
		private void OnNodeDeselected(object sender, NodeEventArgs e)
		{
			ScriptedNode node = e.Node as ScriptedNode;
			if (node != null)
				node.OnDeselected();
		}

		/// <summary>
		///  Draws the anchor point glyphs.
		/// </summary>
		private void OnDrawAnchorPoint(object sender, DrawAnchorPointEventArgs e)
		{
			PointF loc = e.Location;
			RectangleF anchorRect = new RectangleF(loc.X - 1.5f, loc.Y - 1.5f, 3.0f, 3.0f);
			AnchorPoint ap = e.AnchorPattern.Points[e.AnchorIndex];
			// The anchor point's Tag must be a boxed int, or the cast throws. Tags other than 0 to
			// 3 draw nothing.
			switch ((int)ap.Tag)
			{
				case 0: // in
				case 3: // out
					{
						// With an anchor at (10, 10) the rectangle is (8.5, 8.5, 3, 3), which
						// gives a downward-pointing triangle with its tip at (10, 11.5). Input and
						// output anchors share this shape.
						PointF[] points = new PointF[]
						{
							new PointF(anchorRect.Left, anchorRect.Top),
							new PointF(anchorRect.Left + anchorRect.Width / 2, anchorRect.Bottom),
							new PointF(anchorRect.Right, anchorRect.Top),
							new PointF(anchorRect.Left, anchorRect.Top)
						};

						using (Brush brush = new SolidBrush(Color.FromArgb(100, Color.Black)))
							e.Graphics.FillPolygon(brush, points);

						using (Pen pen = new Pen(Color.Black, 0.0f))
							e.Graphics.DrawPolygon(pen, points);
					}
					break;

				case 1: // true
					using (Brush brush = new SolidBrush(Color.FromArgb(150, Color.Green)))
						e.Graphics.FillEllipse(brush, anchorRect);

					using (Pen pen = new Pen(Color.Black, 0.0f))
						e.Graphics.DrawEllipse(pen, anchorRect);

					// The two white lines, each inset 0.75 from the ellipse edges, form a plus
					// sign that marks the true branch.
					using (Pen pen = new Pen(Color.White, 0.0f))
					{
						e.Graphics.DrawLine(pen,
							anchorRect.Left + 0.75f,
							anchorRect.Top + anchorRect.Height / 2,
							anchorRect.Right - 0.75f,
							anchorRect.Top + anchorRect.Height / 2);

						e.Graphics.DrawLine(pen,
							anchorRect.Left + anchorRect.Width / 2,
							anchorRect.Top + 0.75f,
							anchorRect.Left + anchorRect.Width / 2,
							anchorRect.Bottom - 0.75f);
					}
					break;

				case 2: // false
					using (Brush brush = new SolidBrush(Color.FromArgb(150, Color.Red)))
						e.Graphics.FillEllipse(brush, anchorRect);

					using (Pen pen = new Pen(Color.Black, 0.0f))
						e.Graphics.DrawEllipse(pen, anchorRect);

					// A single horizontal white line forms a minus sign that marks the false
					// branch.
					using (Pen pen = new Pen(Color.White, 0.0f))
						e.Graphics.DrawLine(pen,
							anchorRect.Left + 0.75f,
							anchorRect.Top + anchorRect.Height / 2,
							anchorRect.Right - 0.75f,
							anchorRect.Top + anchorRect.Height / 2);
					break;
			}
		}

		/// <summary>
		/// Draws a highlight around the selected link.
		/// </summary>
		private void OnDrawLink(object sender, DrawLinkEventArgs e)
		{
			if (e.Link.Selected)
			{
				using (Pen pen = new Pen(Color.LightSteelBlue, 1.0f))
				{
					// Drawn with a 1-unit pen over the already rendered link, using the link's
					// control points as a polyline.
					e.Graphics.DrawLines(pen, e.Points.GetArray());
				}
			}
		}

		/// <summary>
		/// Occurs when a link is about to be created.
		/// </summary>
		private void OnLinkCreating(object sender, LinkValidationEventArgs e)
		{
			// disallow links that start and end at the same diagram item
			if (e.Origin == e.Destination)
			{
				// Cancelling here means a node can never link to itself.
				e.Cancel = true;
				return;
			}

			// disallow more than one link from the same origin anchor
			foreach (DiagramLink link in e.Link.Origin.OutgoingLinks)
				if (link.OriginAnchor == e.Link.OriginAnchor)
				{
					e.Cancel = true;
					return;
				}
		}

		/// <summary>
		/// Occurs after a new item has been created in the diagram.
		/// </summary>
		private void OnNodeCreated(object sender, NodeEventArgs e)
		{
			// keeps the variable list node at the top
			variableListNode.ZTop();
		}

		/// <summary>
		/// Occurs during evaluation of a function call to dispatch the call to the application.
		/// </summary>
		private void OnDispatchFunctionCall(object sender, EvaluateFunctionEventArgs e)
		{
			// Names are compared with the ordinal C# string switch, so "messagebox" falls through
			// to the user-function lookup.
			switch (e.Name)
			{
				case "MessageBox":
					// MessageBox returns null to the script. The dialog is skipped when no
					// argument or a null argument is given.
					e.Result = null;
					if (e.Arguments.Length > 0 && e.Arguments[0] != null)
						MessageBox.Show(e.Arguments[0].ToString());
					break;

				case "Prompt":
					{
						PromptDialog dlg = new PromptDialog();

						if (e.Arguments.Length > 0 && e.Arguments[0] != null)
							dlg.Text = e.Arguments[0].ToString();

						// The prompt's Value becomes the call's result, and cancelling yields
						// null. A choice whose expression depends directly on that null fails in
						// Process with "Failed to evaluate choice."
						if (dlg.ShowDialog(this) == DialogResult.OK)
							e.Result = dlg.Value;
						else
							e.Result = null; // cancelled
					}
					break;

				default:
					// try user-defined function
					FunctionNode functionNode = FindFunctionNode(e.Name);
					// When no function node has this name, e.Result is left untouched here.
					if (functionNode != null)
					{
						// A fresh context per call keeps the function's parameters and locals
						// separate from the caller's variables and from other calls. Because the
						// same dispatcher is attached, a function can call itself recursively.
						EvaluationContext context = new EvaluationContext(this);
						context.DispatchFunctionCall += new EventHandler<EvaluateFunctionEventArgs>(OnDispatchFunctionCall);

						// add the parameters into the context
						string[] paramNames = functionNode.ParameterNames;
						// The counts must match exactly. A function with no parameter names
						// accepts only zero arguments, and one declaring n called with two
						// arguments throws.
						if (paramNames == null && e.Arguments.Length > 0 ||
							paramNames != null && paramNames.Length != e.Arguments.Length)
							throw new Exception(String.Format("The number of formal and actual arguments of the function {0} do not match.", e.Name));
						if (paramNames != null)
						{
							for (int i = 0; i < paramNames.Length; i++)
								context.LocalVars.Add(paramNames[i], e.Arguments[i]);
						}

						// Execute also rewrites the variable list with this function context's
						// locals. The caller's own Execute replaces them once the outer expression
						// finishes.
						e.Result = Execute(functionNode.Code, context);
					}
					break;
			}
		}

		#region OnToolbarButtonClick

		private void startButton_Click(object sender, EventArgs e)
		{
			// clear active selection
			diagram.Selection.Clear();

			// bring existing item into view
			foreach (DiagramNode node in diagram.Nodes)
			{
				// Reuses the first existing start node instead of adding another, so the button
				// only creates one when none exists.
				TerminatorNode terminatorNode = node as TerminatorNode;
				if (terminatorNode != null && terminatorNode.Type == TerminatorNodeType.Start)
				{
					terminatorNode.Selected = true;
					diagramView.BringIntoView(terminatorNode);
					return;
				}
			}

			// create new item
			TerminatorNode newNode = new TerminatorNode(diagram);
			// Places the new node 20 units in from the current scroll position, near the top-left
			// of the visible area, as a 24 by 8 terminator.
			newNode.Bounds = new RectangleF(20 + diagramView.ScrollX, 20 + diagramView.ScrollY, 24, 8);
			newNode.Type = TerminatorNodeType.Start;
			newNode.Selected = true;
			diagram.Nodes.Add(newNode);
		}

		private void endButton_Click(object sender, EventArgs e)
		{
			// clear active selection
			diagram.Selection.Clear();

			// bring existing item into view
			foreach (DiagramNode node in diagram.Nodes)
			{
				TerminatorNode terminatorNode = node as TerminatorNode;
				// Same lookup as the start button, but for the end terminator.
				if (terminatorNode != null && terminatorNode.Type == TerminatorNodeType.End)
				{
					terminatorNode.Selected = true;
					diagramView.BringIntoView(terminatorNode);
					return;
				}
			}

			// create new item
			TerminatorNode newNode = new TerminatorNode(diagram);
			newNode.Bounds = new RectangleF(20 + diagramView.ScrollX, 20 + diagramView.ScrollY, 24, 8);
			newNode.Type = TerminatorNodeType.End;
			newNode.Selected = true;
			diagram.Nodes.Add(newNode);
		}

		private void operationButton_Click(object sender, EventArgs e)
		{
			// clear active selection
			diagram.Selection.Clear();

			// create new item
			OperationNode newNode = new OperationNode(diagram);
			newNode.Type = OperationType.Operation;
			// Operation and choice nodes share the OperationNode class and 40 by 30 size, and
			// differ only in Type, which Process and ValidateProcess branch on.
			newNode.Bounds = new RectangleF(20 + diagramView.ScrollX, 20 + diagramView.ScrollY, 40, 30);
			newNode.Selected = true;
			diagram.Nodes.Add(newNode);
		}

		private void choiceButton_Click(object sender, EventArgs e)
		{
			// clear active selection
			diagram.Selection.Clear();

			// create new item
			OperationNode newNode = new OperationNode(diagram);
			// A choice needs two outgoing links, on the true and false anchors, before
			// ValidateProcess accepts it.
			newNode.Type = OperationType.Choice;
			newNode.Bounds = new RectangleF(20 + diagramView.ScrollX, 20 + diagramView.ScrollY, 40, 30);
			newNode.Selected = true;
			diagram.Nodes.Add(newNode);
		}

		private void functionButton_Click(object sender, EventArgs e)
		{
			// clear active selection
			diagram.Selection.Clear();

			// create new item
			FunctionNode newNode = new FunctionNode(diagram);
			// Function nodes are left out of the validation graph and are reached only by name
			// through OnDispatchFunctionCall.
			newNode.Bounds = new RectangleF(20 + diagramView.ScrollX, 20 + diagramView.ScrollY, 40, 30);
			newNode.Selected = true;
			diagram.Nodes.Add(newNode);
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			// delete all user-created items
			int i = 0;
			// The index only advances past VariableListNode, because each removal shifts the
			// following nodes down. For [A, list, B], A is removed, the list is skipped at index
			// 0, and B is removed at index 1.
			while (i < diagram.Nodes.Count)
			{
				DiagramNode node = diagram.Nodes[i];
				if (node is VariableListNode)
					i++;
				else
					diagram.Nodes.Remove(diagram.Nodes[i]);
			}
		}

		private void validateButton_Click(object sender, EventArgs e)
		{
			// ValidateProcess shows its own error dialog on failure, so only success is reported
			// here.
			if (ValidateProcess())
				MessageBox.Show(this, "Validation successful!", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		private void runButton_Click(object sender, EventArgs e)
		{
			// clear old values
			variableListNode.Clear();
			evaluationContext.LocalVars.Clear();

			// validate the process
			if (!ValidateProcess())
				return;

			// process as a whole
			ScriptedNode node = FindStartNode();
			do
			{
				try
				{
					node = Process(node);
				}
				catch (Exception ex)
				{
					// Any evaluation or navigation error stops the run at the failing node.
					// Variables computed so far stay in the context.
					MessageBox.Show(this, ex.Message, "Execution Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
				}
			}
			while (node != null);
		}

		private void stepRunButton_Click(object sender, EventArgs e)
		{
			// The first click validates and enters tracing. Each later click advances exactly one
			// node, using currentNode to remember the position between clicks.
			if (!tracing)
			{
				variableListNode.Clear();
				evaluationContext.LocalVars.Clear();

				if (!ValidateProcess())
					return;

				// enter in the tracing mode
				tracing = true;

				// update the toolbar
				startButton.Enabled = false;
				operationButton.Enabled = false;
				choiceButton.Enabled = false;
				endButton.Enabled = false;
                functionButton.Enabled = false;
				clearButton.Enabled = false;
				validateButton.Enabled = false;
				runButton.Enabled = false;
				saveButton.Enabled = false;
				loadButton.Enabled = false;
				examplesListBox.Enabled = false;
				stepRunButton.Text = "Next";
				stopButton.Enabled = true;

				// show the variable list and highlight the start node
				variableListNode.Visible = true;
				currentNode = FindStartNode();
				// The start node is only highlighted here. Its outgoing link is followed on the
				// next click.
				currentNode.ShowHighlight();
				diagramView.BringIntoView(currentNode);
			}
			else
			{
				try
				{
					ScriptedNode prevNode = currentNode;
					// The next node is computed before the previous highlight is removed. If
					// Process throws, the catch block's StopRun clears all highlights instead.
					currentNode = Process(prevNode);
					prevNode.HideHighlight();

					// the tracing has finished
					if (currentNode != null)
					{
						currentNode.ShowHighlight();
						diagramView.BringIntoView(currentNode);
					}
					else
						StopRun();
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Execution Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// An error ends tracing entirely, and the toolbar returns to its editing
					// state.
					StopRun();
				}
			}
		}

		private void stopButton_Click(object sender, EventArgs e)
		{
			StopRun();
		}

		/// <summary>
		/// Stops a running process.
		/// </summary>
		private void StopRun()
		{
			// exit tracing mode
			tracing = false;

			// update toolbar
			variableListNode.Visible = false;
			// Hides the highlight on every scripted node, not just currentNode, so no stale
			// highlight survives a stop.
			ClearHighlight();
			startButton.Enabled = true;
			operationButton.Enabled = true;
			choiceButton.Enabled = true;
			endButton.Enabled = true;
            functionButton.Enabled = true;
			clearButton.Enabled = true;
			validateButton.Enabled = true;
			runButton.Enabled = true;
			saveButton.Enabled = true;
			loadButton.Enabled = true;
			examplesListBox.Enabled = true;
			// Restores the text that stepRunButton_Click replaced with "Next", and disables Stop
			// again as in the designer defaults.
			stepRunButton.Text = "Step by step";
			stopButton.Enabled = false;
		}

		private void saveButton_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*||";
			if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // Saves the whole diagram, including the variable-list node, which is why loading
                // must rebind it.
                diagram.SaveToXml(dlg.FileName);
            }
		}


		private void loadButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*||";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                diagram.LoadFromXml(dlg.FileName);
                // Must follow the load so the form's field points to the variable-list node
                // created from the file.
                OnDiagramLoaded();
            }
		}

        /// <summary>
        /// Configures the application after a diagram has been successfully loaded.
        /// </summary>
        private void OnDiagramLoaded()
        {
            foreach (DiagramNode node in diagram.Nodes)
            {
                // The first VariableListNode in the loaded diagram becomes the live list. Its
                // Resized event is rehooked so position updates keep working, and ZTop keeps it
                // above the other nodes.
                VariableListNode vlNode = node as VariableListNode;
                if (vlNode != null)
                {
                    // capture reference to the node
                    variableListNode = vlNode;
                    variableListNode.Resized += new EventHandler(OnVariableListNodeResized);
                    variableListNode.ZTop();
                    break;
                }
            }
        }

		#endregion

		#endregion

		#region Process Evaluation

		/// <summary>
		/// Validates the current process.
		/// </summary>
		private bool ValidateProcess()
		{
			// create a directed graph isomoprhic to the diagram
			Graph graph = new Graph();
			Dictionary<DiagramNode, Vertex> vertices = new Dictionary<DiagramNode, Vertex>();
			Dictionary<DiagramLink, Edge> edges = new Dictionary<DiagramLink, Edge>();
			foreach (DiagramNode node in diagram.Nodes)
				if (node != variableListNode && !(node is FunctionNode))
					vertices.Add(node, graph.AddVertex());
			foreach (DiagramLink link in diagram.Links)
			{
				// Each link's ends must be in the dictionary, or the indexer throws
				// KeyNotFoundException.
				Vertex originVertex = vertices[link.Origin];
				Vertex destinationVertex = vertices[link.Destination];
				edges.Add(link, graph.AddEdge(originVertex, destinationVertex));
			}

			// graph must be connected
			if (graph.GetConnectedComponents().Length > 1)
			{
				MessageBox.Show(this, "Validation failed! The process contains disconnected components.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// check for start and end
			bool start = false;
			bool end = false;
			foreach (DiagramNode node in diagram.Nodes)
			{
				TerminatorNode terminatorNode = node as TerminatorNode;
				if (terminatorNode != null)
				{
					if (terminatorNode.Type == TerminatorNodeType.Start)
						start = true;
					else if (terminatorNode.Type == TerminatorNodeType.End)
						end = true;
				}
			}

			if (!start)
			{
				MessageBox.Show(this, "Validation failed! The process does not have a start node.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			if (!end)
			{
				MessageBox.Show(this, "Validation failed! The process does not have an end node.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Choices need at least one input and exactly two outputs, and operations at least one
			// input and exactly one output. Terminators are not checked here.
			foreach (DiagramNode node in diagram.Nodes)
			{
				// check that all operation nodes are configured with links
				OperationNode operationNode = node as OperationNode;
				if (operationNode != null)
				{
					if (operationNode.Type == OperationType.Choice)
					{
						// inputs
						if (operationNode.IncomingLinks.Count == 0)
						{
							// Selects the offending node so the user can see which node failed.
							diagram.Selection.Change(operationNode);
							MessageBox.Show(this, "Validation failed! A choice has an undefined input.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}

						// outputs
						if (operationNode.OutgoingLinks.Count != 2)
						{
							diagram.Selection.Change(operationNode);
							MessageBox.Show(this, "Validation failed! A choice has an undefined output.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
					}
					else if (operationNode.Type == OperationType.Operation)
					{
						// inputs
						if (operationNode.IncomingLinks.Count == 0)
						{
							diagram.Selection.Change(operationNode);
							MessageBox.Show(this, "Validation failed! An operation has an undefined input.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}

						// outputs
						if (operationNode.OutgoingLinks.Count != 1)
						{
							diagram.Selection.Change(operationNode);
							MessageBox.Show(this, "Validation failed! An operation has an undefined output.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Processes the specified node and returns the next node to be processed.
		/// </summary>
		/// <param name="node">The node to process.</param>
		/// <returns>The node to process next.</returns>
		private ScriptedNode Process(ScriptedNode node)
		{
			TerminatorNode terminatorNode = node as TerminatorNode;
			if (terminatorNode != null)
			{
				// The end node returns null, which callers treat as finished.
				if (terminatorNode.Type == TerminatorNodeType.End)
					return null;	// stop

				if (terminatorNode.Type == TerminatorNodeType.Start)
					return terminatorNode.OutgoingLinks[0].Destination as ScriptedNode;

				throw new Exception("Invalid terminator.");
			}

			OperationNode operationNode = node as OperationNode;
			if (operationNode != null)
			{
				string expression = operationNode.Code;
				// Code runs for both operations and choices. Assignments inside a choice
				// expression therefore also change the context.
				object result = Execute(expression);
				if (operationNode.Type == OperationType.Operation)
					return operationNode.OutgoingLinks[0].Destination as ScriptedNode;
				
				if (operationNode.Type == OperationType.Choice)
				{
					if (result == null)
						throw new Exception("Failed to evaluate choice.");

					// Convert.ToBoolean turns the result into a branch, so "n > 1" with n = 3
					// follows the true link. This relies on the two outgoing links sitting on
					// anchors 1 and 2.
					if (Convert.ToBoolean(result))
						return FindTrueLink(operationNode).Destination as ScriptedNode;
					return FindFalseLink(operationNode).Destination as ScriptedNode;
				}
			}

			// Also reached for any other node type and for an operation of an unknown Type.
			throw new Exception("Invalid process.");
		}

		/// <summary>
		/// Executes the specified expression in evaluation context of the application itself.
		/// </summary>
		/// <param name="expression">The expression to be evaluated.</param>
		/// <returns>The result of the expression.</returns>
		private object Execute(string expression)
		{
			return Execute(expression, evaluationContext);
		}

		/// <summary>
		/// Evaluates the specified expression.
		/// </summary>
		/// <param name="expression">The expression to evaluate.</param>
		/// <param name="context">The evaluation context to use.</param>
		/// <returns>The result of the expression.</returns>
		private object Execute(string expression, EvaluationContext context)
		{
			// Each call compiles the expression anew, so edits to a node's code take effect on the
			// next evaluation.
			ByteCode byteCode = Compiler.Compile(expression, true);
			object result = byteCode.Evaluate(context);

			// update local variables
			variableListNode.Clear();
			foreach (string name in context.LocalVars.Keys)
				variableListNode.RegisterVariable(name, context.LocalVars[name]);

			return result;
		}

		/// <summary>
		/// Find the start node of the process.
		/// </summary>
		/// <returns>The process start node.</returns>
		private TerminatorNode FindStartNode()
		{
			// Returns the first start terminator in node order. Callers reach it only after
			// validation has confirmed that one exists.
			foreach (DiagramNode node in diagram.Nodes)
			{
				TerminatorNode terminatorNode = node as TerminatorNode;
				if (terminatorNode != null && terminatorNode.Type == TerminatorNodeType.Start)
					return terminatorNode;
			}
			return null;
		}

		/// <summary>
		/// Finds the specified function.
		/// </summary>
		/// <param name="name">The name of the function to find.</param>
		/// <returns>The function node.</returns>
		private FunctionNode FindFunctionNode(string name)
		{
			foreach (DiagramNode node in diagram.Nodes)
			{
				FunctionNode functionNode = node as FunctionNode;
				// Uses ordinal, case-sensitive string equality, and the first matching function
				// node wins if names repeat.
				if (functionNode != null && functionNode.Name == name)
					return functionNode;
			}
			return null;
		}

		/// <summary>
		/// Finds the link that corresponds to a true decision of the specified choice operation node.
		/// </summary>
		/// <param name="node">The choice node.</param>
		/// <returns>The link traversed in case of a true decision.</returns>
		private DiagramLink FindTrueLink(OperationNode node)
		{
			foreach (DiagramLink link in node.OutgoingLinks)
				if (link.OriginAnchor == 1)
					return link;
			return null;
		}

		/// <summary>
		/// Finds the link that corresponds to a false decision of the specified choice operation node.
		/// </summary>
		/// <param name="node">The choice node.</param>
		/// <returns>The link traversed in case of a false decision.</returns>
		private DiagramLink FindFalseLink(OperationNode node)
		{
			foreach (DiagramLink link in node.OutgoingLinks)
				if (link.OriginAnchor == 2)
					return link;
			return null;
		}

		/// <summary>
		/// Clears the highlight around an active node.
		/// </summary>
		private void ClearHighlight()
		{
			foreach (DiagramNode node in diagram.Nodes)
			{
				ScriptedNode scriptedNode = node as ScriptedNode;
				if (scriptedNode != null)
					scriptedNode.HideHighlight();
			}
		}

		/// <summary>
		/// Occurs when the user selects an item in the Examples list.
		/// </summary>
		private void examplesListBox_DoubleClick(object sender, EventArgs e)
		{
			if (examplesListBox.SelectedIndex != -1)
			{
				string exampleName = examplesListBox.SelectedItem.ToString();
				string file = "";
				// Each example name maps to an XML string resource. An unknown name leaves file
				// empty, so nothing is loaded.
				switch (exampleName)
				{
					case "Factorial":
						file = Properties.Resources.Factorial;
						break;
					case "Gcd":
						file = Properties.Resources.Gcd;
						break;
					case "Fibonacci":
						file = Properties.Resources.Fib;
						break;
				}

				if (!String.IsNullOrEmpty(file))
				{
					XmlDocument xml = new XmlDocument();
					xml.LoadXml(file);

					// Loads from the parsed XmlDocument rather than a file path, then rebinds the
					// variable list exactly as the Load button does.
					diagram.LoadFromXml(xml);
                    OnDiagramLoaded();
				}
			}
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases designer-created components only when disposing explicitly. The base class
			// handles the rest of the form.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds and lays out the editor: the diagram view fills the form between a top
		/// description label and a bottom panel. That panel holds the creation, execution and
		/// serialization button rows and the Examples list, whose handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.diagramView = new MindFusion.Diagramming.WinForms.DiagramView();
            this.diagram = new MindFusion.Diagramming.Diagram();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.examplesListBox = new System.Windows.Forms.ListBox();
            this.label9 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.loadButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.saveButton = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.runButton = new System.Windows.Forms.Button();
            this.stepRunButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.validateButton = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.choiceButton = new System.Windows.Forms.Button();
            this.startButton = new System.Windows.Forms.Button();
            this.operationButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.functionButton = new System.Windows.Forms.Button();
            this.endButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // diagramView
            // 
            this.diagramView.Diagram = this.diagram;
            this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diagramView.Location = new System.Drawing.Point(4, 52);
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new System.Drawing.Size(901, 352);
            this.diagramView.TabIndex = 0;
            this.diagramView.Text = "diagramView";
            // 
            // diagram
            // 
            this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFFFFFFF");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panel1.Size = new System.Drawing.Size(901, 48);
            this.panel1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(901, 44);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.examplesListBox);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.panel5);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(4, 404);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.panel2.Size = new System.Drawing.Size(901, 116);
            this.panel2.TabIndex = 1;
            // 
            // examplesListBox
            // 
            this.examplesListBox.FormattingEnabled = true;
            this.examplesListBox.Location = new System.Drawing.Point(591, 31);
            this.examplesListBox.Name = "examplesListBox";
            this.examplesListBox.Size = new System.Drawing.Size(174, 82);
            this.examplesListBox.TabIndex = 18;
            this.examplesListBox.DoubleClick += new System.EventHandler(this.examplesListBox_DoubleClick);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(588, 15);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(55, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Examples:";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel5.Controls.Add(this.loadButton);
            this.panel5.Controls.Add(this.label4);
            this.panel5.Controls.Add(this.saveButton);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Location = new System.Drawing.Point(6, 78);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new System.Windows.Forms.Padding(1);
            this.panel5.Size = new System.Drawing.Size(564, 30);
            this.panel5.TabIndex = 14;
            // 
            // loadButton
            // 
            this.loadButton.BackColor = System.Drawing.SystemColors.Control;
            this.loadButton.Location = new System.Drawing.Point(158, 4);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(75, 22);
            this.loadButton.TabIndex = 11;
            this.loadButton.Text = "Load";
            this.loadButton.UseVisualStyleBackColor = false;
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.SystemColors.Control;
            this.label4.Location = new System.Drawing.Point(4, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Serialization:";
            // 
            // saveButton
            // 
            this.saveButton.BackColor = System.Drawing.SystemColors.Control;
            this.saveButton.Location = new System.Drawing.Point(77, 4);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 22);
            this.saveButton.TabIndex = 10;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = false;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.SystemColors.Control;
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Location = new System.Drawing.Point(1, 1);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(562, 28);
            this.label8.TabIndex = 5;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.runButton);
            this.panel4.Controls.Add(this.stepRunButton);
            this.panel4.Controls.Add(this.stopButton);
            this.panel4.Controls.Add(this.validateButton);
            this.panel4.Controls.Add(this.label7);
            this.panel4.Location = new System.Drawing.Point(6, 42);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(1);
            this.panel4.Size = new System.Drawing.Size(565, 30);
            this.panel4.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.SystemColors.Control;
            this.label3.Location = new System.Drawing.Point(4, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Execution:";
            // 
            // runButton
            // 
            this.runButton.BackColor = System.Drawing.Color.YellowGreen;
            this.runButton.Location = new System.Drawing.Point(158, 4);
            this.runButton.Name = "runButton";
            this.runButton.Size = new System.Drawing.Size(75, 22);
            this.runButton.TabIndex = 7;
            this.runButton.Text = "Run";
            this.runButton.UseVisualStyleBackColor = false;
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            // 
            // stepRunButton
            // 
            this.stepRunButton.BackColor = System.Drawing.Color.YellowGreen;
            this.stepRunButton.Location = new System.Drawing.Point(239, 4);
            this.stepRunButton.Name = "stepRunButton";
            this.stepRunButton.Size = new System.Drawing.Size(75, 22);
            this.stepRunButton.TabIndex = 8;
            this.stepRunButton.Text = "Step by step";
            this.stepRunButton.UseVisualStyleBackColor = false;
            this.stepRunButton.Click += new System.EventHandler(this.stepRunButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.BackColor = System.Drawing.Color.Coral;
            this.stopButton.Enabled = false;
            this.stopButton.Location = new System.Drawing.Point(320, 4);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 22);
            this.stopButton.TabIndex = 8;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = false;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // validateButton
            // 
            this.validateButton.BackColor = System.Drawing.Color.Khaki;
            this.validateButton.Location = new System.Drawing.Point(77, 4);
            this.validateButton.Name = "validateButton";
            this.validateButton.Size = new System.Drawing.Size(75, 22);
            this.validateButton.TabIndex = 6;
            this.validateButton.Text = "Validate";
            this.validateButton.UseVisualStyleBackColor = false;
            this.validateButton.Click += new System.EventHandler(this.validateButton_Click);
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.SystemColors.Control;
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Location = new System.Drawing.Point(1, 1);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(563, 28);
            this.label7.TabIndex = 5;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.choiceButton);
            this.panel3.Controls.Add(this.startButton);
            this.panel3.Controls.Add(this.operationButton);
            this.panel3.Controls.Add(this.clearButton);
            this.panel3.Controls.Add(this.functionButton);
            this.panel3.Controls.Add(this.endButton);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Location = new System.Drawing.Point(6, 6);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(1);
            this.panel3.Size = new System.Drawing.Size(566, 30);
            this.panel3.TabIndex = 12;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            this.label2.Location = new System.Drawing.Point(4, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Creation:";
            // 
            // choiceButton
            // 
            this.choiceButton.BackColor = System.Drawing.SystemColors.Control;
            this.choiceButton.Location = new System.Drawing.Point(239, 4);
            this.choiceButton.Name = "choiceButton";
            this.choiceButton.Size = new System.Drawing.Size(75, 22);
            this.choiceButton.TabIndex = 3;
            this.choiceButton.Text = "Choice";
            this.choiceButton.UseVisualStyleBackColor = false;
            this.choiceButton.Click += new System.EventHandler(this.choiceButton_Click);
            // 
            // startButton
            // 
            this.startButton.BackColor = System.Drawing.SystemColors.Control;
            this.startButton.Location = new System.Drawing.Point(77, 4);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 22);
            this.startButton.TabIndex = 1;
            this.startButton.Text = "Start node";
            this.startButton.UseVisualStyleBackColor = false;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // operationButton
            // 
            this.operationButton.BackColor = System.Drawing.SystemColors.Control;
            this.operationButton.Location = new System.Drawing.Point(158, 4);
            this.operationButton.Name = "operationButton";
            this.operationButton.Size = new System.Drawing.Size(75, 22);
            this.operationButton.TabIndex = 2;
            this.operationButton.Text = "Operation";
            this.operationButton.UseVisualStyleBackColor = false;
            this.operationButton.Click += new System.EventHandler(this.operationButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.BackColor = System.Drawing.SystemColors.Control;
            this.clearButton.Location = new System.Drawing.Point(487, 4);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(75, 22);
            this.clearButton.TabIndex = 4;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = false;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // functionButton
            // 
            this.functionButton.BackColor = System.Drawing.SystemColors.Control;
            this.functionButton.Location = new System.Drawing.Point(401, 4);
            this.functionButton.Name = "functionButton";
            this.functionButton.Size = new System.Drawing.Size(75, 22);
            this.functionButton.TabIndex = 4;
            this.functionButton.Text = "Function";
            this.functionButton.UseVisualStyleBackColor = false;
            this.functionButton.Click += new System.EventHandler(this.functionButton_Click);
            // 
            // endButton
            // 
            this.endButton.BackColor = System.Drawing.SystemColors.Control;
            this.endButton.Location = new System.Drawing.Point(320, 4);
            this.endButton.Name = "endButton";
            this.endButton.Size = new System.Drawing.Size(75, 22);
            this.endButton.TabIndex = 4;
            this.endButton.Text = "End node";
            this.endButton.UseVisualStyleBackColor = false;
            this.endButton.Click += new System.EventHandler(this.endButton_Click);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.SystemColors.Control;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Location = new System.Drawing.Point(1, 1);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(564, 28);
            this.label5.TabIndex = 5;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(909, 524);
            this.Controls.Add(this.diagramView);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Text = "MindFusion.Diagramming Sample: Scripting";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Remains null unless the designer adds non-visual components. Dispose checks for that
		/// before disposing it.
		/// </summary>
		private IContainer components = null;
		/// <summary>
		/// The view is bound to the diagram below in InitializeComponent, so both refer to the same
		/// diagram for the form's lifetime.
		/// </summary>
		private DiagramView diagramView;
		private Diagram diagram;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Run, Step by step and Stop are toggled together by stepRunButton_Click and StopRun.
		/// </summary>
		private System.Windows.Forms.Button runButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button endButton;
		private System.Windows.Forms.Button choiceButton;
		private System.Windows.Forms.Button operationButton;
		private System.Windows.Forms.Button validateButton;
		private System.Windows.Forms.Button stepRunButton;
		private System.Windows.Forms.Button loadButton;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button functionButton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Filled with three example names in the constructor. A double-click loads the matching
        /// XML resource.
        /// </summary>
        private System.Windows.Forms.ListBox examplesListBox;
	}
}
