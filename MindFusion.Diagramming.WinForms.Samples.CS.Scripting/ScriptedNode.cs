/*
 * Supplies the common frame for scripted nodes: hidden selection and highlight outlines over a
 * padded, bordered frame whose content comes from a subclass. The constructor loads this template,
 * keeps the named borders, places the LoadContent result in the frame and then calls OnLoaded.
 * Both overrides therefore run before any subclass constructor body.
 */
using MindFusion.Diagramming;
using MindFusion.Diagramming.Components;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	public class ScriptedNode : CompositeNode
	{
		public ScriptedNode(MindFusion.Diagramming.Diagram diagram)
			: base(diagram)
		{
			root = XmlLoader.Load(Template, this);
			Components.Add(root);

			frame = FindComponent("Frame") as BorderComponent;

			selection = FindComponent("Selection") as BorderComponent;
			selection.Pen.Width = 1;
			// Inset alignment keeps each one-unit outline inside its border, within the one-unit
			// padding that surrounds Frame.
			selection.Pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;

			highlight = FindComponent("Highlight") as BorderComponent;
			highlight.Pen.Width = 1;
			highlight.Pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;

			var content = LoadContent();
			if (content != null)
				frame.Content = content;

			HandlesStyle = HandlesStyle.None;

			OnLoaded();
		}

		static readonly string Template = @"
			<SimplePanel>
				<Border Name=""Selection"" Pen=""LightSteelBlue"" Visible=""False"" />
				<Border Name=""Highlight"" Pen=""Red"" Visible=""False"" />
				<Border Padding=""1"">
					<Border Name=""Frame"" Background=""#F0F0F0"" Pen=""Black"" />
				</Border>
			</SimplePanel>";

		MindFusion.Diagramming.Components.ComponentBase root;
		MindFusion.Diagramming.Components.BorderComponent frame;
		MindFusion.Diagramming.Components.BorderComponent selection;
		MindFusion.Diagramming.Components.BorderComponent highlight;

		/// <summary>
		/// Returning false keeps the component tree out of saved XML. The constructor rebuilds the
		/// tree, and subclasses save their own values.
		/// </summary>
		protected override bool SerializeComponents()
		{
			return false;
		}

		virtual protected ComponentBase LoadContent()
		{
			return null;
		}

		virtual protected void OnLoaded()
		{
		}

		/// <summary>
		/// Measuring with unlimited space gives the content's natural size, and each dimension only
		/// grows: a 30x20 node wanting 40x15 becomes 40x20. Parent supplies the measuring graphics,
		/// so the node must already be in a diagram.
		/// </summary>
		protected void EnsureSize()
		{
			var graphics = Parent.CreateMeasureGraphics();
			var size = root.GetDesiredSize(
				new System.Drawing.SizeF(float.PositiveInfinity, float.PositiveInfinity),
				graphics);
			var bounds = Bounds;
			if (bounds.Width < size.Width)
				bounds.Width = size.Width;
			if (bounds.Height < size.Height)
				bounds.Height = size.Height;
			Bounds = bounds;
			root.InvalidateLayout();
			graphics.Dispose();
		}

		public void OnSelected()
		{
			selection.Visible = true;
		}

		public void OnDeselected()
		{
			selection.Visible = false;
		}

		public void ShowHighlight()
		{
			highlight.Visible = true;
			if (Parent != null)
				Parent.Invalidate(Bounds);
		}

		public void HideHighlight()
		{
			highlight.Visible = false;
			if (Parent != null)
				Parent.Invalidate(Bounds);
		}

		public Brush Background
		{
			get { return frame.Background; }
			set { frame.Background = value; }
		}
	}
}
