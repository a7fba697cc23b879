// Stand-in for MindFusion.Collections and the diagram's item collections.
using System;
using System.Collections.ObjectModel;

// The shape designer stand-in edits shapes' elements in place.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MindFusion.Tools.ShapeDesignerCtrl")]

namespace MindFusion.Collections
{
	/// <summary>A list that tells its owner of every item added or removed.</summary>
	public class ItemCollection<T> : Collection<T>
	{
		internal Action<T> Added;
		internal Action<T> Removed;

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			Added?.Invoke(item);
		}

		protected override void SetItem(int index, T item)
		{
			Removed?.Invoke(this[index]);
			base.SetItem(index, item);
			Added?.Invoke(item);
		}

		protected override void RemoveItem(int index)
		{
			T item = this[index];
			base.RemoveItem(index);
			Removed?.Invoke(item);
		}

		/// <summary>Puts the item last, telling no one: it stays in the collection.</summary>
		internal void MoveToEnd(T item)
		{
			if (Items.Remove(item))
				Items.Add(item);
		}

		protected override void ClearItems()
		{
			while (Count > 0)
				RemoveItem(Count - 1);
		}
	}
}

namespace MindFusion.Diagramming
{
	public class DiagramItemCollection : MindFusion.Collections.ItemCollection<DiagramItem> { }
	public class DiagramNodeCollection : MindFusion.Collections.ItemCollection<DiagramNode> { }
	public class DiagramLinkCollection : MindFusion.Collections.ItemCollection<DiagramLink> { }
}
