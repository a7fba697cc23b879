/*
 * Tests the logic gates sample's clsBLL calculations on diagrams built in code, without any form.
 * Box places nodes left to right 30 units apart and tags each with its gate type and a running id.
 * It also gives each node that type's anchor pattern and name, and links every source node to it.
 * The tests then evaluate the circuit and build truth tables from clsBLL's static tables.
 */
using System.Data;
using System.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms.Samples.CS.LogicGates;
using Xunit;

namespace Samples.Tests
{
	public class LogicGatesTests
	{
		Diagram diagram = new Diagram();
		int lastId;

		ShapeNode Box(int type, params ShapeNode[] sources)
		{
			ShapeNode node = diagram.Factory.CreateShapeNode(lastId * 30, 0, 20, 14);
			// Tags have the form type|id, with ids counting from 1; for example, an AND created as
			// the third box is tagged 0|3.
			node.Tag = type + "|" + (++lastId);
			node.AnchorPattern = clsBLL.CreatePattern(type);
			node.Text = clsBLL.GetNodeName(type);
			foreach (ShapeNode source in sources)
				diagram.Factory.CreateDiagramLink(source, node);
			return node;
		}

		string TruthRow(string label)
		{
			DataRow row = clsBLL.GeneratedTruthTable.Rows.Cast<DataRow>().Single(r => (string)r[0] == label);
			// Joins every cell after the label column, so a row becomes a string such as 0011.
			return string.Concat(row.ItemArray.Skip(1));
		}

		[Fact]
		public void GatesHaveNamesAndInputAndOutputAnchors()
		{
			// Type numbers 0 to 11 map to these names, with 11 meaning no gate.
			Assert.Equal(new[] { "AND", "NAND", "NOR", "NOT", "OR", "XNOR", "XOR", "CIRCUIT", "START 0", "START 1", "END", "Nothing" },
				Enumerable.Range(0, 12).Select(clsBLL.GetNodeName));
			AnchorPattern and = clsBLL.CreatePattern(0);
			// An AND has two input-only anchors on its left edge at x 0 and one output at x 89.
			Assert.Equal(2, and.Points.Count(p => p.AllowIncoming && !p.AllowOutgoing && p.X == 0));
			Assert.Single(and.Points, p => p.AllowOutgoing && p.X == 89);
			Assert.Equal(2, clsBLL.CreatePattern(3).Points.Count);
			Assert.All(clsBLL.CreatePattern(9).Points, p => Assert.True(p.AllowOutgoing));
			Assert.All(clsBLL.CreatePattern(10).Points, p => Assert.True(p.AllowIncoming));
			// Type 11 has no anchor pattern at all.
			Assert.Null(clsBLL.CreatePattern(11));
		}

		[Fact]
		public void CircuitsEvaluateIncludingStartTextsAndCircuitBoxesBesideGates()
		{
			ShapeNode one = Box(9), zero = Box(8);
			ShapeNode and = Box(0, one, zero);
			ShapeNode circuit = Box(7);
			// A CIRCUIT box is a constant 1 beside the AND's 0.
			ShapeNode xnor = Box(5, circuit, and);
			// XNOR of 1 and 0 gives 0, and the NOT turns that into the 1 reported by END (type
			// 10).
			ShapeNode not = Box(3, xnor);
			Box(10, not);
			Assert.Equal(1, clsBLL.circuitCalculator(ref diagram));
		}

		[Fact]
		public void TruthTableListsEveryCombinationOfTheInputs()
		{
			ShapeNode a = Box(9), b = Box(8);
			// An OR (type 4) of START 1 and START 0 feeds END.
			Box(10, Box(4, a, b));
			clsBLL.circuitCalculator(ref diagram);
			DataTable transactions = clsBLL.TransactionTable, truth = clsBLL.BuildTruthTable();
			// initializeTmpArray runs before TruthTablePrepare, which returns 2 here, one for each
			// input.
			clsBLL.initializeTmpArray();
			Assert.Equal(2, clsBLL.TruthTablePrepare(ref transactions, ref truth));
			// The four columns list the inputs 00, 01, 10 and 11, with Input 1 as the high bit;
			// the OR is 0 only in the first column.
			Assert.Equal("0011", TruthRow("Input 1"));
			Assert.Equal("0101", TruthRow("Input 2"));
			Assert.Equal("0111", TruthRow("Result"));
		}

		[Fact]
		public void ACircuitWithoutInputsHasAOneColumnTruthTable()
		{
			Box(10, Box(3, Box(7)));
			// The CIRCUIT constant 1 passed through NOT gives 0.
			Assert.Equal(0, clsBLL.circuitCalculator(ref diagram));
			DataTable transactions = clsBLL.TransactionTable, truth = clsBLL.BuildTruthTable();
			Assert.Equal(0, clsBLL.TruthTablePrepare(ref transactions, ref truth));
			// With no inputs there is a single combination, so the table has a single column.
			Assert.Equal("0", TruthRow("Result"));
		}

		[Fact]
		public void AnIncorrectlyLinkedCircuitIsReported()
		{
			string message = null;
			Ui.Answer(Ui.Read(m => message = m));
			// A START drives only one of the AND's two inputs. The calculator returns -15 and
			// shows the message captured above.
			Box(10, Box(0, Box(9)));
			Assert.Equal(-15, clsBLL.circuitCalculator(ref diagram));
			Assert.Equal("Incorrect Circuit File, Please Choose another file", message);
		}
	}
}
