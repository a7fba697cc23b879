/*
 * Sorts Type objects by kind, classes first, then interfaces, value types, delegates and other
 * types, breaking ties by name.
 */
using System;
using System.Collections;
using System.Globalization;

namespace MindFusion.Diagramming.WinForms.Samples.CS.ClassDiagram
{
	public class TypeComparer : IComparer
	{
		private Comparer _comparer;

		public TypeComparer()
		{
			_comparer = new Comparer(CultureInfo.InvariantCulture);
		}

		public int Compare(object x, object y)
		{
			Type type1 = x as Type;
			Type type2 = y as Type;

			int priority1 = GetPriority(type1);
			int priority2 = GetPriority(type2);

			if (priority1 < priority2)
				return -1;

			if (priority1 > priority2)
				return 1;

			// Equal kinds fall back to name order under the invariant culture.
			return _comparer.Compare(type1.Name, type2.Name);
		}

		private int GetPriority(Type type)
		{

			if (type.IsClass)
			{
				// Delegate types are classes too, so they are split off here.
				if (type.IsSubclassOf(typeof(Delegate)))
				{
					return 3;
				}

				return 0;
			}

			if (type.IsInterface)
			{
				return 1;
			}

			if (type.IsValueType)
			{
				return 2;
			}

			return 4;
		}
	}

}
