/*
 * Builds a random graph and arranges it with a composite layout, with zoom, fit, save and load
 * controls around the diagram. The generate button clears the diagram and calls CreateBlock, which
 * appends a block of nodes, links them in a fixed frame shape, then adds seeded random links that
 * skip pairs already joined, as checked through Connected and GetCommonLinks. The layout button
 * resets every brush and stroke, then ArrangeOnce reads the check boxes, radio buttons and text
 * boxes into a CompositeLayout, which calls back into the handlers below while it runs. Those
 * handlers copy partition colours onto links and outline master-graph items in green, so the reset
 * has to come before each arrange.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections;
using System.Collections.Generic;
using MindFusion.Diagramming;
using Microsoft.Win32;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;
using System.Windows.Controls;
using Orientation = MindFusion.Diagramming.Wpf.Layout.Orientation;
using PartitionMethod = MindFusion.Layout.PartitionMethod;

namespace MindFusion.Diagramming.Wpf.Samples.CS.CompositeLayout
{
	/// <summary>
	/// Selects how CreateBlock links its nodes: Cycle joins each node to the next and wraps around,
	/// Forest joins each node to a parent at a lower index, and Star joins every node to the middle
	/// one.
	/// </summary>
	enum BlockFrame
	{
		Cycle,
		Forest,
		Star
	}

	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			InitializeComponent();

			// Initialize the display
			this.overview.Document = this.diagram;
			this.diagram.DefaultShape = Shapes.Ellipse;
			this.diagram.LinkHeadShape = ArrowHeads.PointerArrow;
			this.diagram.LinkHeadShapeSize = 4;
			this.diagram.LinkBrush = Brushes.Black;
			this.diagram.ShapeBrush = new SolidColorBrush(Colors.LightSteelBlue);
		}

		// Setting up the zoom controls
		void zoomInButton_Click(object sender, RoutedEventArgs e)
		{
			// Steps the zoom by 10 and caps it at 1000, so a factor of 995 becomes 1000 rather
			// than 1005.
			this.diagram.ZoomFactor = Math.Min(1000, this.diagram.ZoomFactor + 10);
		}

		void zoomOutButton_Click(object sender, RoutedEventArgs e)
		{
			// Uses the same step of 10, with a lower bound of 20.
			this.diagram.ZoomFactor = Math.Max(20, this.diagram.ZoomFactor - 10);
		}

		void fitButton_Click(object sender, RoutedEventArgs e)
		{
			// Union with Rect.Empty is avoided by taking the first node's bounds directly. With no
			// nodes the box stays empty and there is nothing to fit.
			Rect box = Rect.Empty;
			foreach (DiagramNode node in this.diagram.Nodes)
			{
				if (box.IsEmpty)
				{
					box = node.Bounds;
				}
				else
				{
					box.Union(node.Bounds);
				}
			}
			if (box.IsEmpty)
				return;

			// Adds 50 on every side, so a single node at (0,0) with size 30x30 gives a zoom
			// rectangle at (-50,-50) with size 130x130.
			box.Inflate(50, 50);
			diagram.ZoomToRect(box);
		}

		void noZoomButton_Click(object sender, RoutedEventArgs e)
		{
			this.diagram.ZoomFactor = 100;
		}

		private void generateGraphButton_Click(object sender, RoutedEventArgs e)
		{
			// Start from an empty diagram
			this.diagram.ClearAll();

			// These defaults stay when the text fails to parse or is not positive, so either "0"
			// or "abc" keeps 1000 nodes.
			int nodes = 1000;
			int links = 100;

			int value;
			if (int.TryParse(nodesText.Text, out value))
				if (value > 0)
					nodes = value;

			if (int.TryParse(linksText.Text, out value))
				if (value > 0)
					links = value;

			// Currently invoke only "forest" block since this is the more interesting case
			CreateBlock(nodes, links, BlockFrame.Forest, "");
		}

		private void layoutButton_Click(object sender, RoutedEventArgs e)
		{
			// Reset shapes' appearance
			foreach (DiagramNode shape in this.diagram.Nodes)
			{
				shape.Brush = this.diagram.ShapeBrush;
				shape.Stroke = Brushes.Black;
			}

			// Reset links' appearance
			foreach (DiagramLink link in this.diagram.Links)
			{
				link.Brush = this.diagram.LinkBrush;
				link.Stroke = Brushes.Black;
			}

			// Partition colouring and the master-layout handlers only set brushes for the current
			// options, so the reset above stops colours from an earlier run from surviving.
			ArrangeOnce();
			diagram.ResizeToFitItems(5);
		}

		/// <summary>
		/// Builds a new CompositeLayout from the current UI state on every call and arranges the
		/// whole diagram with it.
		/// </summary>
		private void ArrangeOnce()
		{
			// Create a composite layout
			MindFusion.Diagramming.Wpf.Layout.CompositeLayout layout = new MindFusion.Diagramming.Wpf.Layout.CompositeLayout();

			// Let subgraphs be rotated?
			layout.RotateSubgraphs = rotateCheckBox.IsChecked.GetValueOrDefault();

			// Let trees be emphasized?
			layout.EmphasizeTrees = emphasizeCheckBox.IsChecked.GetValueOrDefault();

			// Setup subgraph partition method
			if (biconnectedRadioButton.IsChecked.GetValueOrDefault())
			{
				// If none of the three buttons is checked, PartitionMethod keeps the layout's own
				// default.
				layout.PartitionMethod = PartitionMethod.Biconnected;
			}
			else if (shortestPathRadioButton.IsChecked.GetValueOrDefault())
			{
				layout.PartitionMethod = PartitionMethod.ShortestPath;
			}
			else if (customRadioButton.IsChecked.GetValueOrDefault())
			{
				layout.PartitionMethod = PartitionMethod.Custom;
			}

			// Configure the layout algorithm for drawing of the trees
			TreeLayout subtreeLayout = new TreeLayout();
			subtreeLayout.Type = TreeLayoutType.Radial;
			// The Forest frame links each child to its parent, so the tree layout treats links as
			// undirected rather than following that direction.
			subtreeLayout.IgnoreLinkDirection = true;
			subtreeLayout.LayoutNode = OnSubtreeLayoutNode;
			subtreeLayout.LayoutLink = OnSubtreeLayoutLink;
			layout.SubtreeLayout = subtreeLayout;

			// Configure the layout algorithm for drawing the subgraphs
			if (circularRadioButton.IsChecked.GetValueOrDefault())
			{
				CircularLayout circularLayout = new CircularLayout();
				circularLayout.Radius = 0;
				circularLayout.LayoutNode = OnSubgraphLayoutNode;
				circularLayout.LayoutLink = OnSubgraphLayoutLink;
				layout.SubgraphLayout = circularLayout;
			}
			else if (layeredRadioButton.IsChecked.GetValueOrDefault())
			{
				// The delegates below each receive one subgraph's items and return the result of
				// their own Arrange call. If no radio button is checked, neither SubgraphLayout
				// nor CustomLayout is set.
				layout.CustomLayout = OnCustomLayeredLayout;
			}
			else if (annealRadioButton.IsChecked.GetValueOrDefault())
			{
				layout.CustomLayout = OnCustomAnnealLayout;
			}
			else if (orthogonalRadioButton.IsChecked.GetValueOrDefault())
			{
				layout.CustomLayout = OnCustomOrthogonalLayout;
			}
			
			// Configure the layout algorithm for drawing of the subgraph graph
			AnnealLayout masterLayout = new AnnealLayout();
			// With a cost of zero, the annealing of the master graph puts no penalty on crossing
			// links.
			masterLayout.CrossingLinksCost = 0;
			masterLayout.LayoutNode = OnMasterLayoutNode;
			masterLayout.LayoutLink = OnMasterLayoutLink;
			layout.MasterLayout = masterLayout;

			// Setup custom partition
			List<IEnumerable> partition = new List<IEnumerable>();

			if (customRadioButton.IsChecked.GetValueOrDefault())
			{
				// Add all nodes in new e-collections according to the entered size
				DiagramNodeCollection nodes = null;
				for (int i = 0; i < diagram.Nodes.Count; i++)
				{
					// The size is read again for every node. TryParse writes 0 when it fails, so
					// the zero check also catches text like "abc" and falls back to 50.
					int size = 50;
					int.TryParse(subgraphSizeTextBox.Text, out size);
					if (size == 0)
						size = 50;
					
					// Close old collection and add to partition a new one
					if (i % size == 0)
					{
						nodes = new DiagramNodeCollection();
						partition.Add(nodes);
					}

					nodes.Add(diagram.Nodes[i]);
				}

				layout.CustomPartition = partition;
			}

			// Setup color partitions for each subgraph
			if (colorPartitionsCheckBox.IsChecked.GetValueOrDefault())
			{
				// Colours are assigned only here, because only the custom branch fills the
				// partition list.
				if (customRadioButton.IsChecked.GetValueOrDefault())
				{
					// The part index wraps around these ten colours, so the eleventh part is red
					// again.
					Color[] colors = {
						Colors.Red, Colors.Yellow, Colors.Green, Colors.Blue, Colors.Orange,
						Colors.Purple, Colors.LightSteelBlue, Colors.Magenta,
						Colors.Black, Colors.Turquoise
					};

					int colorPartition = 0;
					foreach (IEnumerable part in partition)
					{
						foreach (DiagramNode node in part)
						{
							node.Brush = new SolidColorBrush(colors[colorPartition % colors.Length]);
							node.Stroke = new SolidColorBrush(colors[colorPartition % colors.Length]);
						}

						colorPartition++;
					}
				}
			}

			// Apply subgraph sizing if specified
			int desiredSize = 32;

			int enteredSize;
			// Only unparsable text keeps the default of 32; any parsed number, including 0, is
			// passed through unchanged.
			if (int.TryParse(subgraphSizeTextBox.Text, out enteredSize))
				desiredSize = enteredSize;
			layout.DesiredSubgraphSize = desiredSize;

			// Apply the layout
			layout.Arrange(this.diagram);
		}

		////////////
		// Custom layered layout
		//

		private bool OnCustomLayeredLayout(Diagram diagram, IEnumerable items)
		{
			// Copies this subgraph's items into a DiagramItemCollection, so that the Arrange call
			// below moves only these items.
			DiagramItemCollection itemsColl = new DiagramItemCollection();
			foreach (DiagramItem item in items)
			{
				itemsColl.Add(item);
			}

			LayeredLayout layout = new LayeredLayout();
			layout.Orientation = Orientation.Vertical;
			layout.IgnoreNodeSize = false;
			layout.StraightenLongLinks = false;

			// The bool from Arrange is returned to the composite layout as this subgraph's result.
			return layout.Arrange(diagram, itemsColl);
		}

		////////////
		// Custom anneal layout
		//

		private bool OnCustomAnnealLayout(Diagram diagram, IEnumerable items)
		{
			DiagramItemCollection itemsColl = new DiagramItemCollection();
			foreach (DiagramItem item in items)
			{
				itemsColl.Add(item);
			}

			AnnealLayout layout = new AnnealLayout();

			return layout.Arrange(diagram, itemsColl);
		}

		////////////
		// Custom orthogonal layout
		//

		private bool OnCustomOrthogonalLayout(Diagram diagram, IEnumerable items)
		{
			DiagramItemCollection itemsColl = new DiagramItemCollection();
			foreach (DiagramItem item in items)
			{
				itemsColl.Add(item);
			}

			OrthogonalLayout layout = new OrthogonalLayout();

			return layout.Arrange(diagram, itemsColl);
		}

		////////////
		// Layout handlers
		//

		// Configure appearance of the subtrees

		private void OnSubtreeLayoutNode(object node, Rect oldBounds)
		{
		}

		private void OnSubtreeLayoutLink(object linkOrDataItem)
		{
			// The callback may receive an object that is not a DiagramLink, and such objects are
			// ignored.
			DiagramLink link = linkOrDataItem as DiagramLink;
			if (link == null)
				return;

			if (customRadioButton.IsChecked.GetValueOrDefault())
			{
				if (colorPartitionsCheckBox.IsChecked.GetValueOrDefault())
				{
					// The origin node already carries its partition colour from ArrangeOnce, so a
					// link takes the colour of the part it starts in.
					link.Stroke = link.Origin.Brush;
					link.Brush = link.Origin.Brush;
				}
			}
		}

		// Configure appearance of forest block's subgraphs

		private void OnSubgraphLayoutNode(object node, Rect oldBounds)
		{
		}

		private void OnSubgraphLayoutLink(object linkOrDataItem)
		{
			DiagramLink link = linkOrDataItem as DiagramLink;
			if (link == null)
				return;

			if (customRadioButton.IsChecked.GetValueOrDefault())
			{
				if (colorPartitionsCheckBox.IsChecked.GetValueOrDefault())
				{
					// Applies the same partition colouring as the subtree handler, here for links
					// placed by the circular subgraph layout.
					link.Stroke = link.Origin.Brush;
					link.Brush = link.Origin.Brush;
				}
			}
		}

		// Paint the nodes and links in the master graph

		private void OnMasterLayoutNode(object nodeOrDataItem, Rect oldBounds)
		{
			DiagramNode node = nodeOrDataItem as DiagramNode;
			if (node == null)
				return;

			// The green outline lasts until the next layout run, which resets every stroke to
			// black first.
			node.Stroke = Brushes.Green;
		}

		private void OnMasterLayoutLink(object linkOrDataItem)
		{
			DiagramLink link = linkOrDataItem as DiagramLink;
			if (link == null)
				return;

			link.Stroke = Brushes.Green;
		}


		////////////
		// Graph generation routines
		//

		private void CreateBlock(int numNodes, int extraLinks, BlockFrame frame, string label)
		{
			// Delegates to the overload below with no extra nodes.
			CreateBlock(numNodes, extraLinks, frame, label, 0);
		}

		private void CreateBlock(int numNodes, int extraLinks, BlockFrame frame, string label, int extraNodes)
		{
			DiagramNodeCollection diagNodes = this.diagram.Nodes;
			// New nodes are appended after the existing ones, so firstNode is the index of this
			// block's first node in diagNodes.
			int firstNode = diagNodes.Count;

			// Create the nodes
			for (int i = 0; i < numNodes; i++)
			{
				ShapeNode node = this.diagram.Factory.CreateShapeNode(0, 0, 30, 30);

				node.Text = label;
			}

			// Link the nodes according to the frame
			if (frame == BlockFrame.Cycle)
			{
				for (int i = 0; i < numNodes; i++)
				{
					// The modulo closes the ring: with 4 nodes the links are 0→1, 1→2, 2→3 and
					// 3→0.
					this.diagram.Factory.CreateDiagramLink(diagNodes[(firstNode + i)], diagNodes[firstNode + ((i + 1) % numNodes)]);
				}
			}

			if (frame == BlockFrame.Forest)
			{
				for (int i = firstNode + 1; i < firstNode + numNodes; i++)
				{
					// Uses integer division on the absolute index i. With firstNode 0, nodes 1–10
					// link to 0, nodes 11–20 link to 10, and nodes 21–30 link to 20. Every link
					// points to a lower index, so the result is a single tree.
					this.diagram.Factory.CreateDiagramLink(diagNodes[i], diagNodes[((i - 1) / 10) * 10]);
				}
			}

			if (frame == BlockFrame.Star)
			{
				for (int i = firstNode; i < firstNode + numNodes; i++)
				{
					// The centre is numNodes / 2 with integer division: with 7 nodes, offset 3 is
					// the centre and the other 6 link to it.
					if (i != firstNode + numNodes / 2)
					{
						this.diagram.Factory.CreateDiagramLink(diagNodes[i], diagNodes[firstNode + numNodes / 2]);
					}
				}
			}

			// The fixed seed makes the same inputs produce the same random links every time.
			Random random = new Random(1);

			// Add extra links
			for (int i = 0; i < extraLinks; i++)
			{
				int node1 = random.Next(firstNode, firstNode + numNodes);
				int node2 = random.Next(firstNode, firstNode + numNodes);
				int attempts = 0;
				// Retries node2 up to numNodes * 10 times while it equals node1 or the two are
				// already linked in either direction. Short-circuit evaluation means attempts only
				// grows while a retry is needed.
				while ((node1 == node2 || Connected(diagNodes[node1], diagNodes[node2])) && attempts++ < numNodes * 10)
				{
					node2 = random.Next(firstNode, firstNode + numNodes);
				}

				// A pair that is still unusable is skipped, so fewer than extraLinks links can be
				// added.
				if (node1 == node2 || Connected(diagNodes[node1], diagNodes[node2]))
					continue;

				this.diagram.Factory.CreateDiagramLink(diagNodes[node1], diagNodes[node2]);
			}

			// Add extra nodes
			for (int i = 0; i < extraNodes; i++)
			{
				ShapeNode node = this.diagram.Factory.CreateShapeNode(0, 0, 5, 5);

				node.Text = label;

				// Add some random links
				int item1 = random.Next(firstNode, this.diagram.Nodes.Count - 1);
				// The upper bound of Next is exclusive, so Count - 1 leaves out the node just
				// created; both picks come from earlier nodes, starting at firstNode.
				int item2 = random.Next(firstNode, this.diagram.Nodes.Count - 1);
				while (item1 == item2)
				{
					item2 = random.Next(firstNode, this.diagram.Nodes.Count - 1);
				}

				this.diagram.Factory.CreateDiagramLink(node, diagNodes[item1]);
				this.diagram.Factory.CreateDiagramLink(node, diagNodes[item2]);
			}
		}

		private bool Connected(DiagramNode node1, DiagramNode node2)
		{
			// Two nodes count as connected if a link joins them in either direction.
			return (GetCommonLinks(node1, node2).Count > 0);
		}

		private DiagramLinkCollection GetCommonLinks(DiagramNode node1, DiagramNode node2)
		{
			DiagramLinkCollection list = new DiagramLinkCollection();

			// Outgoing links that reach node2 are collected first, then incoming links that start
			// at node2, so both directions are gathered.
			foreach (DiagramLink link in node1.OutgoingLinks)
			{
				if (link.Destination == node2)
				{
					list.Add(link);
				}
			}

			foreach (DiagramLink link in node1.IncomingLinks)
			{
				if (link.Origin == node2)
				{
					list.Add(link);
				}
			}

			return list;
		}
		
		#region Toolbar buttons
		
		private void saveButton_Click(object sender, RoutedEventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "*.xml|*.xml||";
			
			// ShowDialog returns a nullable bool, and GetValueOrDefault turns null into false, so
			// the save happens only on a confirmed dialog.
			if (dlg.ShowDialog().GetValueOrDefault() == true)
				this.diagram.SaveToXml(dlg.FileName);
		}
		
		private void loadButton_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "*.xml|*.xml||";
			
			if (dlg.ShowDialog().GetValueOrDefault() == true)
				this.diagram.LoadFromXml(dlg.FileName);
		}
		
		private void clearButton_Click(object sender, RoutedEventArgs e)
		{
			// Removes all items without asking for confirmation.
			this.diagram.ClearAll();
		}
		
		#endregion

	}
}
