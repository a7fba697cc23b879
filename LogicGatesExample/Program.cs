using System;
using System.Data;
using System.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms.Samples.CS.LogicGates;

namespace LogicGatesExample
{
	// Builds the circuit (A AND B) XOR C with A = 1, B = 0, C = 1, prints what it gives, then
	// prints its whole truth table.
	static class Program
	{
		static Diagram diagram = new Diagram();
		static int lastId;

		// A box of the given type code, tagged "type|id" and shaped as clsBLL says.
		static ShapeNode Box(int type, float x, float y)
		{
			ShapeNode node = diagram.Factory.CreateShapeNode(x, y, 20, 14);
			node.Tag = type + "|" + (++lastId);
			node.AnchorPattern = clsBLL.CreatePattern(type);
			node.Text = clsBLL.GetNodeName(type);
			return node;
		}

		static void Main()
		{
			ShapeNode a = Box(9, 0, 0), b = Box(8, 0, 20), c = Box(9, 0, 40);
			ShapeNode and = Box(0, 40, 10), xor = Box(6, 80, 25), end = Box(10, 120, 25);
			diagram.Factory.CreateDiagramLink(a, and);
			diagram.Factory.CreateDiagramLink(b, and);
			diagram.Factory.CreateDiagramLink(and, xor);
			diagram.Factory.CreateDiagramLink(c, xor);
			diagram.Factory.CreateDiagramLink(xor, end);

			Console.WriteLine("(A AND B) XOR C with A = 1, B = 0, C = 1: " + clsBLL.circuitCalculator(ref diagram));

			DataTable transactions = clsBLL.TransactionTable;
			DataTable truth = clsBLL.BuildTruthTable();
			clsBLL.initializeTmpArray();
			int inputs = clsBLL.TruthTablePrepare(ref transactions, ref truth);
			Console.WriteLine("Truth table of its " + inputs + " inputs:");
			foreach (DataRow row in clsBLL.GeneratedTruthTable.Rows)
				Console.WriteLine(string.Join(" ", row.ItemArray.Select(v => v.ToString().PadRight(7))));
		}
	}
}
