/*
 * Builds a terminator node whose text label, colour and allowed link directions all follow its
 * TerminatorNodeType. The constructor blocks links, and the Type setter later decides them. Only
 * the type number is saved, so loading re-runs the setter to restore the label, colour and link
 * rules.
 */
using System;
using System.Drawing;
using System.Xml;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Components;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	public enum TerminatorNodeType
	{
		Unspecified,
		Start,
		End
	}

	public class TerminatorNode : ScriptedNode
	{
		public TerminatorNode(MindFusion.Diagramming.Diagram diagram)
			: base(diagram)
		{
			AllowIncomingLinks = false;
			AllowOutgoingLinks = false;
		}

		#region XmlPersistence

		protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteInt((int)Type, "Type", xmlElement);
		}

		protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			Type = (TerminatorNodeType)context.ReadInt("Type", xmlElement);
		}

		#endregion

		static readonly string ContentTemplate = @"
			<Text Name=""Text"" Text="" "" />";

		protected override ComponentBase LoadContent()
		{
			// This template names no event handler and is loaded without the node.
			return XmlLoader.Load(ContentTemplate);
		}

		TerminatorNodeType type;
		TextComponent text;

		protected override void OnLoaded()
		{
			base.OnLoaded();

			text = FindComponent("Text") as TextComponent;
		}

		public TerminatorNodeType Type
		{
			get { return type; }
			set
			{
				type = value;
				if (type == TerminatorNodeType.Start)
				{
					// A Start node can only begin links, and an End node can only receive them.
					Background = new MindFusion.Drawing.SolidBrush(Color.LimeGreen);
					text.Text = "Start";
					AllowIncomingLinks = false;
					AllowOutgoingLinks = true;
				}
				else if (type == TerminatorNodeType.End)
				{
					Background = new MindFusion.Drawing.SolidBrush(Color.LightSalmon);
					text.Text = "End";
					AllowIncomingLinks = true;
					AllowOutgoingLinks = false;
				}
				else
				{
					// Any other value, including Unspecified, restores the frame's template grey
					// of 240,240,240 and blocks links both ways.
					Background = new MindFusion.Drawing.SolidBrush(Color.FromArgb(240, 240, 240));
					text.Text = " ";
					AllowIncomingLinks = false;
					AllowOutgoingLinks = false;
				}
			}
		}
	}
}
