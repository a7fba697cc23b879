// Part of the MindFusion.Diagramming stand-in: a list of shapes, each shown as a thumbnail and its name.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms
{
	public class ShapeListBox : ListBox
	{
		const int Thumbnail = 32;
		TextBox renameBox;

		public ShapeListBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = Thumbnail + 6;
			IntegralHeight = false;
		}

		/// <summary>Lets the user remove the selected shape with the Delete key.</summary>
		public bool AllowRemove { get; set; }
		/// <summary>Lets the user rename the selected shape in place.</summary>
		public bool AllowRename { get; set; }

		public event EventHandler<ShapeEventArgs> ShapeSelected;
		public event EventHandler<ShapeEventArgs> ShapeRemoved;
		public event EventHandler<ShapeEventArgs> ShapeRenamed;

		public Shape[] Shapes
		{
			get { return Items.Cast<Shape>().ToArray(); }
			set
			{
				Items.Clear();
				Items.AddRange(value);
			}
		}

		public int ShapeCount
		{
			get { return Items.Count; }
		}

		public Shape GetShapeAt(int index)
		{
			return (Shape)Items[index];
		}

		public void AddShape(Shape shape)
		{
			Items.Add(shape);
		}

		public void InsertShape(int index, Shape shape)
		{
			Items.Insert(index, shape);
		}

		public void RemoveShapeAt(int index)
		{
			Shape shape = GetShapeAt(index);
			Items.RemoveAt(index);
			if (Items.Count > 0)
				SelectedIndex = Math.Min(index, Items.Count - 1);
			ShapeRemoved?.Invoke(this, new ShapeEventArgs(shape));
		}

		public void ClearShapes()
		{
			Items.Clear();
		}

		public void InvalidateShapeAt(int index)
		{
			Invalidate(GetItemRectangle(index));
		}

		static string NameOf(Shape shape)
		{
			return shape.DisplayName ?? shape.Id;
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			ShapeSelected?.Invoke(this, new ShapeEventArgs(SelectedIndex >= 0 ? GetShapeAt(SelectedIndex) : null));
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0 || e.Index >= Items.Count)
				return;
			Shape shape = GetShapeAt(e.Index);
			Rectangle r = e.Bounds;
			var box = new RectangleF(r.X + 3, r.Y + 3, Thumbnail, Thumbnail);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (GraphicsPath path = shape.CreatePath(box))
			{
				e.Graphics.FillPath(Brushes.White, path);
				e.Graphics.DrawPath(Pens.Black, path);
			}
			using (var text = new SolidBrush(e.ForeColor))
				e.Graphics.DrawString(NameOf(shape), Font, text, new RectangleF(r.X + Thumbnail + 8, r.Y, r.Width - Thumbnail - 8, r.Height),
					new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter });
		}

		// The item the mouse was pressed on.
		int pressed = -1;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			pressed = IndexFromPoint(e.Location);
		}

		/// <summary>Dragging an item carries the shape it was pressed on, for a DiagramView to drop.</summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left && pressed >= 0 && renameBox == null)
				DoDragDrop(GetShapeAt(pressed), DragDropEffects.Copy);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Delete && AllowRemove && SelectedIndex >= 0)
				RemoveShapeAt(SelectedIndex);
			else if (e.KeyCode == Keys.F2)
				StartInlineEdit();
		}

		/// <summary>Shows a text box over the selected item; Enter gives the shape that display name.</summary>
		public void StartInlineEdit()
		{
			if (!AllowRename || SelectedIndex < 0)
				return;
			Shape shape = GetShapeAt(SelectedIndex);
			Rectangle r = GetItemRectangle(SelectedIndex);
			renameBox = new TextBox { Text = NameOf(shape), Bounds = new Rectangle(r.X + Thumbnail + 6, r.Y + (r.Height - 20) / 2, r.Width - Thumbnail - 8, 20) };
			renameBox.KeyDown += (s, e) =>
			{
				if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
					EndInlineEdit(e.KeyCode == Keys.Enter, shape);
			};
			renameBox.LostFocus += (s, e) => EndInlineEdit(true, shape);
			Controls.Add(renameBox);
			renameBox.Focus();
			renameBox.SelectAll();
		}

		void EndInlineEdit(bool accept, Shape shape)
		{
			if (renameBox == null)
				return;
			TextBox box = renameBox;
			renameBox = null;
			Controls.Remove(box);
			box.Dispose();
			if (accept)
			{
				shape.DisplayName = box.Text;
				Invalidate();
				ShapeRenamed?.Invoke(this, new ShapeEventArgs(shape));
			}
		}
	}
}
