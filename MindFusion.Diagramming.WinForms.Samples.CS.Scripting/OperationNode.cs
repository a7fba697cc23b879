/*
 * Builds a node with a bold caption and an editable code field; its caption and anchor points
 * follow the OperationType it is given. The base constructor calls OnLoaded, which caches both
 * components before the Type setter or Code can use them. Only the type number and the code text
 * go to XML. Loading runs the Type setter again, so the caption and anchors are rebuilt rather
 * than stored.
 */
using System;
using System.Drawing;
using System.Xml;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Components;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	public enum OperationType
	{
		Unspecified,
		Operation,
		Choice
	}

	public class OperationNode : ScriptedNode
	{
		public OperationNode(MindFusion.Diagramming.Diagram diagram)
			: base(diagram)
		{
		}

		#region XmlPersistence

		protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteInt((int)Type, "Type", xmlElement);
			context.WriteString(Code, "Code", xmlElement);
		}

		protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			Type = (OperationType)context.ReadInt("Type", xmlElement);
			Code = context.ReadString("Code", xmlElement);
		}

		#endregion

		static readonly string ContentTemplate = @"
			<Border Padding=""2,3,2,2"">
				<GridPanel>
					<GridPanel.Rows>
						<GridRow Height=""Auto"" />
						<GridRow Height=""1"" />
						<GridRow />
					</GridPanel.Rows>
					<GridPanel.Columns>
						<GridColumn />
					</GridPanel.Columns>

					<Text Name=""Title"" Text="" "" Font=""Verdana, 3world, style=Bold"" />
					<Edit Name=""Code"" Text="""" Font=""Verdana, 3world"" GridRow=""2"" TextChanged=""OnTextChanged"" />

				</GridPanel>
			</Border>";

		protected override ComponentBase LoadContent()
		{
			return XmlLoader.Load(ContentTemplate, this);
		}

		/// <summary>
		/// The field starts as Unspecified, but the constructor never runs the setter. A new node
		/// keeps the template's blank caption and the inherited anchor pattern until Type is
		/// assigned.
		/// </summary>
		OperationType type;
		EditComponent code;
		TextComponent title;

		protected override void OnLoaded()
		{
			base.OnLoaded();

			code = FindComponent("Code") as EditComponent;
			title = FindComponent("Title") as TextComponent;
		}

		private void OnTextChanged(object sender, TextEventArgs e)
		{
			EnsureSize(); 
		}

		public OperationType Type
		{
			get { return type; }
			set
			{
				type = value;
				// A value outside the three cases, such as an unknown number cast during loading,
				// is stored but leaves the caption and anchors unchanged.
				switch (type)
				{
					case OperationType.Unspecified:
						AnchorPattern = null;
						title.Text = " ";
						break;
					case OperationType.Choice:
						title.Text = "Choice";

						// Coordinates are percentages of the node's bounds. The top-centre point
						// accepts incoming links only, while the bottom-centre and right-middle
						// points accept outgoing links only.
						AnchorPattern = new AnchorPattern(new AnchorPoint[]
						{
							new AnchorPoint(50, 0, true, false, MarkStyle.Arrow),
							new AnchorPoint(50, 100, false, true, MarkStyle.Arrow),
							new AnchorPoint(100, 50, false, true, MarkStyle.Arrow)
						});
						// Tags 0, 1 and 2 tell the three points apart. The Operation case tags its
						// bottom point 3, so no outgoing point shares a tag with one from the
						// other type.
						AnchorPattern.Points[0].Tag = 0;
						AnchorPattern.Points[1].Tag = 1;
						AnchorPattern.Points[2].Tag = 2;
						break;
					case OperationType.Operation:
						title.Text = "Operation";

						AnchorPattern = new AnchorPattern(new AnchorPoint[]
						{
							new AnchorPoint(50, 0, true, false, MarkStyle.Arrow),
							new AnchorPoint(50, 100, false, true, MarkStyle.Arrow),
						});
						AnchorPattern.Points[0].Tag = 0;
						AnchorPattern.Points[1].Tag = 3;
						break;
				}
			}
		}

		public string Code
		{
			get { return code.Text; }
			set { code.Text = value; }
		}
	}
}
