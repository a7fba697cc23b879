/*
 * Builds a sequence-diagram editor on a MindFusion diagram with two custom shapes, objects and
 * messages, offered in a list box. Dropped nodes are told apart by shape id. The order of object
 * nodes in NodeCollection fixes each object's horizontal slot, and the background handler reads
 * the same list to draw a dashed lifeline under each object. A dropped message snaps onto a nearby
 * lifeline and may then only move vertically. Objects refuse links, and ArrangeLinks re-lays out
 * every link after each new link and each node change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MindFusion.Diagramming;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SequenceDiagram
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Ordered list of object nodes: an object's index is its horizontal slot, and this list
        /// also decides which lifelines are drawn and which objects a message can snap to.
        /// </summary>
        List<DiagramNode> NodeCollection = new List<DiagramNode>();
        List<DiagramNode> TextCollection = new List<DiagramNode>();
        public MainForm()
        {  
            InitializeComponent();

            //Set Diagram properties
            diagram1.AllowSelfLoops = false;
            diagram1.AllowLinksRepeat = false;

            GlassEffect newGlassEffect = new GlassEffect();
            newGlassEffect.Type = GlassEffectType.Type2;
            diagram1.NodeEffects.Add(newGlassEffect);

            //Create shape for Object
            Shape objectShape = new Shape(new ElementTemplate[]
              {
                 new LineTemplate( 0, 100, 80, 100 ),
			     new LineTemplate( 80, 100, 80, 90 ),
			     new LineTemplate( 80, 90, 90, 90 ),
			     new LineTemplate( 90, 90, 90, 80 ),
			     new LineTemplate( 90, 80, 100, 80 ),
			     new LineTemplate( 100, 80, 100, 0 ),
			     new LineTemplate( 100, 0, 20, 0 ),
			     new LineTemplate( 20, 0, 20, 10 ),
			     new LineTemplate( 20, 10, 10, 10 ),
			     new LineTemplate( 10, 10, 10, 20 ),
			     new LineTemplate( 10, 20, 0, 20 ),
			     new LineTemplate( 0, 20, 0, 100 ),
              },
              new ElementTemplate[]
              {
                 new LineTemplate( 10, 20, 80, 20 ),
			     new LineTemplate( 80, 20, 80, 90 ),
			     new LineTemplate( 20, 10, 90, 10 ),
			     new LineTemplate( 90, 10, 90, 80 ),
              },
              new ElementTemplate[]
              {
                 new LineTemplate( 0, 100, 80, 100 ),
			     new LineTemplate( 80, 100, 80, 20 ),
			     new LineTemplate( 80, 20, 0, 20 ),
			     new LineTemplate( 0, 20, 0, 100 ),
              }, System.Drawing.Drawing2D.FillMode.Winding, "SequenceObject");

            //Create shape for Message
            Shape messageShape = new Shape(new ElementTemplate[]
              {
                 new LineTemplate( 0, 0, 100, 0 ),
			     new LineTemplate( 100, 0, 100, 100 ),
			     new LineTemplate( 100, 100, 0, 100 ),
			     new LineTemplate( 0, 100, 0, 0 ),
              },
              new ElementTemplate[]
              {
                 new LineTemplate( 15, 0, 15, 100 ),
			     new LineTemplate( 85, 0, 85, 100 ),
              },
              new ElementTemplate[]
              {
                 new LineTemplate( 15, 0, 85, 0 ),
			     new LineTemplate( 85, 0, 85, 100 ),
			     new LineTemplate( 85, 100, 15, 100 ),
			     new LineTemplate( 15, 100, 15, 0 ),
              }, System.Drawing.Drawing2D.FillMode.Winding, "SequenceMessage");

            // The ids "SequenceObject" and "SequenceMessage" passed to the Shape constructors are
            // what diagram1_NodeCreated compares against; DisplayName takes no part in that test.
            objectShape.DisplayName = "Object";
            messageShape.DisplayName = "Message";

            // Dragging one of these onto the view creates a node, which diagram1_NodeCreated then
            // sets up according to its shape id.
            shapeListBox1.Shapes = new Shape[] { objectShape, messageShape };

            //Create two nodes of Object type and fill them to diagram1
            for (int i = 0; i < 2; i++)
            {
                // The two starting objects get the same settings diagram1_NodeCreated gives a
                // dropped object, including their entry in NodeCollection.
                ShapeNode RootLifeLine = new ShapeNode(diagram1);
                RootLifeLine.HandlesStyle = HandlesStyle.InvisibleMove;
                RootLifeLine.Text = "Enter Text";
                // Objects refuse links in both directions, so links can only join message nodes.
                RootLifeLine.AllowOutgoingLinks = false;
                RootLifeLine.AllowIncomingLinks = false;
                RootLifeLine.Shape = objectShape;
                // With no enabled handles the user cannot drag or resize an object; its place
                // comes only from its index in NodeCollection.
                RootLifeLine.EnabledHandles = AdjustmentHandles.None;
                RootLifeLine.Brush = new MindFusion.Drawing.LinearGradientBrush(Color.White, Color.LimeGreen, 90);
                NodeCollection.Add(RootLifeLine);
                diagram1.Items.Add(RootLifeLine);
            }

            //Position the root Objects
            for (int i = 0; i < NodeCollection.Count; i++)
            {
                // Slot i sits at x = 44 * i + 10 with a fixed y of 10 and a 24 by 24 size: slot 0
                // is at x 10 and slot 1 at x 54, which leaves 20 units between objects.
                NodeCollection[i].Bounds = new RectangleF(44 * i + 10, 10, 24, 24);
            }
        }

        /// <summary>
        /// Handles every new node. An object is set up and listed first, so the repacking loop
        /// already includes it. A message is placed only after that, so it snaps against final
        /// object positions.
        /// </summary>
        private void diagram1_NodeCreated(object sender, NodeEventArgs e)
        {
            ShapeNode shapeNode = e.Node as ShapeNode;
            shapeNode.HandlesStyle = HandlesStyle.InvisibleMove;

            //Initialize lifeline for the new Object node and add it to NodeCollection
            if (shapeNode.Shape.Id == "SequenceObject")
            {
                //Set properties to new node
                shapeNode.AllowOutgoingLinks = false;
                shapeNode.AllowIncomingLinks = false;
                shapeNode.EnabledHandles = AdjustmentHandles.None;
                shapeNode.Brush = new MindFusion.Drawing.LinearGradientBrush(Color.White, Color.LimeGreen, 90);
                NodeCollection.Add(shapeNode);
            }

            //Position the Objects
            for (int i = 0; i < NodeCollection.Count; i++)
            {
                // Repacks all objects by index, which also closes gaps: if the object at index 0
                // was deleted, the former index 1 moves from x 54 back to x 10 here.
                NodeCollection[i].Bounds = new RectangleF(44 * i + 10, 10, 24, 24);
            }

            //Initialize the new Message node Brush and add it to TextCollection
            if (shapeNode.Shape.Id == "SequenceMessage")
            {
                //Set properties to the new node
                shapeNode.Brush = new MindFusion.Drawing.LinearGradientBrush(Color.White, Color.Red, 90);
                TextCollection.Add(shapeNode);

                //Calculates message's position to an Object
                for (int i = 0; i < NodeCollection.Count; i++)
                {
                    // A message snaps to object i when its X lies strictly between object X - 20
                    // and X + 30. For the object at 54 that is 34 to 84. Neighbouring windows
                    // overlap, between 34 and 40 for slots 0 and 1, and the lowest index wins
                    // because of the break. If nothing matches, the message keeps its drop
                    // position, its default handles and free movement.
                    if((shapeNode.Bounds.X > NodeCollection[i].Bounds.X - 20)&&(shapeNode.Bounds.X < NodeCollection[i].Bounds.X + 30))
                    {
                        //Constraints message's size and position
                        shapeNode.EnabledHandles = AdjustmentHandles.ResizeTopCenter | AdjustmentHandles.ResizeBottomCenter | AdjustmentHandles.Move;
                        shapeNode.Constraints.MoveDirection = DirectionConstraint.Vertical;
                        // X + 6 centres the 12-wide bar on the object's lifeline: an object at 54
                        // has its lifeline at 66, and the bar spans 60 to 72. The dropped Y is
                        // kept.
                        shapeNode.Bounds = new RectangleF(NodeCollection[i].Bounds.X + 6, e.Node.Bounds.Y, 12, 24);
                        break;
                    }
                }
            }

            // Commits any in-place edit still open, then opens the editor on the new node so its
            // label can be typed right away.
            diagramView1.EndEdit(true);
            diagramView1.BeginEdit(shapeNode);

            // Repaints both the diagram and the view so that lifelines and repacked objects show
            // at once.
            diagram1.Invalidate();
            diagramView1.Invalidate();
        }

        /// <summary>
        /// Draws each object's lifeline from its bottom centre down to y 2100. An object at x 10, y
        /// 10, size 24 gives a line at x 22 from y 34 to 2100.
        /// </summary>
        private void diagram1_DrawBackground(object sender, DiagramEventArgs e)
        {
            foreach(DiagramNode node in NodeCollection)
            {
                Pen lifelinePen = new Pen(Color.Black);
                lifelinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                lifelinePen.Width = 0.5f;

                e.Graphics.DrawLine(lifelinePen, node.Bounds.X + node.Bounds.Width / 2, node.Bounds.Y + node.Bounds.Height, node.Bounds.X + node.Bounds.Width / 2, 2100);
                lifelinePen.Dispose();
            }
        }

        /// <summary>
        /// A deleted object leaves NodeCollection, so its lifeline goes and its slot is free.
        /// </summary>
        private void diagram1_NodeDeleting(object sender, NodeValidationEventArgs e)
        {
            // Removing a message finds nothing, since only objects are listed. The remaining
            // objects keep their places until the next NodeCreated repacks them.
            NodeCollection.Remove(e.Node);
        }

        private void diagram1_LinkCreated(object sender, LinkEventArgs e)
        {
            // Every link is re-laid out, not just the new one.
            ArrangeLinks();
        }

        /// <summary>
        /// Sets every link's geometry from its two end nodes. The branch on X only picks which side
        /// edges the link leaves and enters; both halves use the same vertical-overlap test.
        /// </summary>
        private void ArrangeLinks()
        {
            foreach (DiagramLink link in diagram1.Links)
            {
                // The origin lies to the left, so the link leaves the origin's right edge and
                // enters the destination's left edge. Equal X falls to the else branch.
                if (link.Origin.Bounds.X < link.Destination.Bounds.X)
                {
                    float minY;
                    float maxY;

                    // minY is the lower of the two tops and maxY the higher of the two bottoms,
                    // which together give the band where the nodes overlap vertically. Origin 50
                    // to 74 and destination 60 to 84 give minY 60 and maxY 74.
                    if (link.Origin.Bounds.Y > link.Destination.Bounds.Y)
                        minY = link.Origin.Bounds.Y;
                    else
                        minY = link.Destination.Bounds.Y;

                    if (link.Origin.Bounds.Y + link.Origin.Bounds.Height < link.Destination.Bounds.Y + link.Destination.Bounds.Height)
                        maxY = link.Origin.Bounds.Y + link.Origin.Bounds.Height;
                    else
                        maxY = link.Destination.Bounds.Y + link.Destination.Bounds.Height;

                    // With no vertical overlap, a straight line cannot join the nodes, so the link
                    // gets a routed cascading path between the middles of the facing edges.
                    if (maxY < minY)
                    {
                        link.Shape = LinkShape.Cascading;

                        link.ControlPoints[0] = new PointF(link.Origin.Bounds.X + link.Origin.Bounds.Width, link.Origin.Bounds.Y + link.Origin.Bounds.Height / 2);
                        link.ControlPoints[link.ControlPoints.Count - 1] = new PointF(link.Destination.Bounds.X, link.Destination.Bounds.Y + link.Destination.Bounds.Height / 2);

                        // These routing options apply to the whole diagram and are set just before
                        // Route so the path starts and ends horizontally.
                        diagram1.RoutingOptions.StartOrientation = Orientation.Horizontal;
                        diagram1.RoutingOptions.EndOrientation = Orientation.Horizontal;

                        link.Route();
                    }
                    else
                    {
                        // With overlap, a single unrouted horizontal segment runs at the middle of
                        // the band; for the band 60 to 74 that is y 67.
                        link.SegmentCount = 1;
                        link.AutoRoute = false;
                        link.Shape = LinkShape.Polyline;
                        float middleY = minY + (maxY - minY) / 2;
                        link.ControlPoints[0] = new PointF(link.Origin.Bounds.X + link.Origin.Bounds.Width, middleY);
                        link.ControlPoints[1] = new PointF(link.Destination.Bounds.X, middleY);
                    }
                }
                else
                {
                    float minY;
                    float maxY;

                    if (link.Origin.Bounds.Y > link.Destination.Bounds.Y)
                        minY = link.Origin.Bounds.Y;
                    else
                        minY = link.Destination.Bounds.Y;

                    if (link.Origin.Bounds.Y + link.Origin.Bounds.Height < link.Destination.Bounds.Y + link.Destination.Bounds.Height)
                        maxY = link.Origin.Bounds.Y + link.Origin.Bounds.Height;
                    else
                        maxY = link.Destination.Bounds.Y + link.Destination.Bounds.Height;

                    // Mirror of the branch above: the link leaves the origin's left edge and
                    // enters the destination's right edge.
                    if (maxY < minY)
                    {
                        link.Shape = LinkShape.Cascading;

                        link.ControlPoints[0] = new PointF(link.Origin.Bounds.X, link.Origin.Bounds.Y + link.Origin.Bounds.Height / 2);
                        link.ControlPoints[link.ControlPoints.Count - 1] = new PointF(link.Destination.Bounds.X + link.Destination.Bounds.Width, link.Destination.Bounds.Y + link.Destination.Bounds.Height / 2);

                        diagram1.RoutingOptions.StartOrientation = Orientation.Horizontal;
                        diagram1.RoutingOptions.EndOrientation = Orientation.Horizontal;

                        link.Route();
                    }
                    else
                    {
                        link.SegmentCount = 1;
                        link.AutoRoute = false;
                        link.Shape = LinkShape.Polyline;
                        float middleY = minY + (maxY - minY) / 2;
                        link.ControlPoints[0] = new PointF(link.Origin.Bounds.X, middleY);
                        link.ControlPoints[1] = new PointF(link.Destination.Bounds.X + link.Destination.Bounds.Width, middleY);
                    }
                }

                // Updates the link from the control points just written.
                link.UpdateFromPoints();
            }
        }

        /// <summary>
        /// Moving or resizing a message changes the overlaps ArrangeLinks tests, so the whole link
        /// layout pass runs again.
        /// </summary>
        private void diagram1_NodeModified(object sender, NodeEventArgs e)
        {
            ArrangeLinks();
            ArrangeLinks();
        }
    }
}
