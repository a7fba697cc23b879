/*
 * Shows a two-column table of variable names and values inside a diagram node, built from an XML
 * template whose grid starts with one header row. RegisterVariable maps each new name to the next
 * grid row through the dictionary, or finds the existing row's value cell and overwrites its text.
 * Clear removes everything except the header. After each change AutoSize measures the content,
 * fits the node's bounds to it and raises Resized.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using MindFusion.Diagramming.Components;
using MindFusion.Diagramming;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	public class VariableListNode : CompositeNode
	{
		static readonly string Template =
			@"
			<SimplePanel>
				<Border Name=""Frame"" Background=""#80F0F0F0"" Pen=""#909090"" />
				<Border Padding=""2"">
					<GridPanel Name=""Content"">
						<GridPanel.Columns>
							<GridColumn Width=""Auto"" />
							<GridColumn Width=""Auto"" />
						</GridPanel.Columns>
						<GridPanel.Rows>
							<GridRow />
						</GridPanel.Rows>

						<Text Name=""Variable"" Text=""Variable"" TextAlignment=""Near"" />
						<Text Name=""Value"" Text=""Value"" GridColumn=""1"" TextAlignment=""Near"" />

					</GridPanel>
				</Border>
			</SimplePanel>";

		public VariableListNode(Diagram diagram)
			: base(diagram)
		{
			variables = new Dictionary<string, int>();
			font = new Font("Verdana", 5f, FontStyle.Bold, GraphicsUnit.World);
			
			content = XmlLoader.Load(Template, this);
			Components.Add(content);

			// The two header Text elements are the grid's first two children, which Clear relies
			// on when it keeps indices 0 and 1.
			contentGrid = FindComponent("Content") as GridPanel;
			(FindComponent("Variable") as TextComponent).Font = font;
			(FindComponent("Value") as TextComponent).Font = font;

			Locked = true;
			AutoSize();
		}

		protected override bool SerializeComponents()
		{
			return false;
		}
        
		public void RegisterVariable(
			string name, 
			object value)
		{
			TextComponent valueCmp = null;
			int row = -1;
			if (variables.TryGetValue(name, out row) == false)
			{
				// The new row index is the current row count, so with only the header row the
				// first variable lands in row 1.
				row = contentGrid.Rows.Count;
				variables.Add(name, row);
				contentGrid.Rows.Add(new GridRow());

				// Name cell
				TextComponent txtName = new TextComponent();
				txtName.Font = font;
				txtName.TextColor = Color.FromArgb(96, 96, 96);
				txtName.GridRow = row;
				txtName.Text = name;
				txtName.TextFormat.FormatFlags = StringFormatFlags.NoWrap;
				txtName.TextAlignment = StringAlignment.Near;
				contentGrid.Components.Add(txtName);

				// Value cell
				valueCmp = new TextComponent();
				valueCmp.Font = font;
				valueCmp.TextColor = Color.Black;
				valueCmp.GridRow = row;
				valueCmp.GridColumn = 1;
				valueCmp.TextFormat.FormatFlags = StringFormatFlags.NoWrap;
				valueCmp.TextAlignment = StringAlignment.Near;
				contentGrid.Components.Add(valueCmp);
			}
			else
			{
				// The value cell is found by scanning for column 1 in the variable's row.
				foreach (TextComponent cmp in contentGrid.Components)
				{
					if (cmp.GridColumn == 1 && cmp.GridRow == row)
					{
						valueCmp = cmp;
						break;
					}
				}
			}

			if (valueCmp == null)
				return;

			// A null value is shown as the text "(null)".
			valueCmp.Text = value != null ? value.ToString() : "(null)";
			AutoSize();
		}
		
		public void Clear()
		{
			variables.Clear();

			// The index never advances, so the loop keeps removing at index 2 until only the two
			// header components remain.
			for (int i = 2; i < contentGrid.Components.Count; )
			{
				contentGrid.Components.RemoveAt(i);
			}

			// Rows are removed from index 1 onward, leaving only header row 0.
			for (int i = 1; i < contentGrid.Rows.Count; )
			{
				contentGrid.Rows.RemoveAt(i);
			}

			AutoSize();
		}

		private void AutoSize()
		{
			IGraphics measureGraphics = Parent.CreateMeasureGraphics();
			// An infinite constraint asks for the content's natural size, which becomes the node's
			// width and height.
			SizeF size = content.GetDesiredSize(new SizeF(float.PositiveInfinity, float.PositiveInfinity), measureGraphics);
			RectangleF currBounds = Bounds;
			currBounds.Width = size.Width;
			currBounds.Height = size.Height;
			this.Bounds = currBounds;
			content.InvalidateLayout();

			measureGraphics.Dispose();

			if (resizedHandler != null)
				resizedHandler(this, EventArgs.Empty);
		}

		ComponentBase content;
		GridPanel contentGrid;
		Dictionary<string, int> variables;
		Font font;

		#region Resized

		/// <summary>
		/// Backing delegate for the Resized event, invoked at the end of AutoSize.
		/// </summary>
		EventHandler resizedHandler;
		
		public event EventHandler Resized
		{
			add
			{
				resizedHandler += value;
			}
			remove
			{
				resizedHandler -= value;
			}
		}

		#endregion
	}
}
