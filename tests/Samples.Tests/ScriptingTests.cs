/*
 * Drives the scripting sample's main form through its private event handlers and fields, as a user
 * clicking its buttons and example list would, and checks the message boxes that runs and
 * validations show. Each test gets a fresh, shown form. Ui.Answer queues one reply per modal
 * dialog before the handler that opens it. The Read property records each box's text into messages
 * before pressing OK. Dispose stops any unused answers first, so they cannot reach a later test's
 * dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Components;
using MindFusion.Diagramming.WinForms.Samples.CS.Scripting;
using Xunit;

namespace Samples.Tests
{
	public class ScriptingTests : IDisposable
	{
		readonly MainForm form = new MainForm();
		readonly Diagram diagram;
		/// <summary>
		/// Texts of the message boxes answered by Read, in the order they appeared; the tests
		/// compare the whole list at once.
		/// </summary>
		readonly List<string> messages = new List<string>();

		public ScriptingTests()
		{
			form.Show();
			diagram = Ui.Field<Diagram>(form, "diagram");
		}

		public void Dispose()
		{
			Ui.StopAnswering();
			form.Close();
			form.Dispose();
		}

		/// <summary>
		/// Returns a new answer on each get, so it can appear several times in one Ui.Answer call;
		/// each answer appends the box's text to messages and then presses OK.
		/// </summary>
		Action<Form> Read
		{
			get { return Ui.Read(messages.Add); }
		}

		/// <summary>
		/// Selects the example by its list text, then runs the list's double-click handler, which
		/// loads that example into the diagram.
		/// </summary>
		void OpenExample(string name)
		{
			ListBox examples = Ui.Field<ListBox>(form, "examplesListBox");
			examples.SelectedItem = name;
			Ui.Handler(form, "examplesListBox_DoubleClick");
		}

		/// <summary>
		/// Runs a toolbar handler, then returns the last node of type T. If the handler added
		/// nothing of that type, this is an earlier node, which the validation test relies on for
		/// its second start click.
		/// </summary>
		T Add<T>(string button) where T : DiagramNode
		{
			Ui.Handler(form, button);
			return diagram.Nodes.OfType<T>().Last();
		}

		/// <summary>
		/// The anchor index picks which output of the origin the link leaves from: the tests use 0
		/// from a start node, 1 from an operation, and 1 or 2 for a choice's two outputs.
		/// </summary>
		void Connect(DiagramNode origin, int anchor, DiagramNode destination)
		{
			diagram.Factory.CreateDiagramLink(origin, destination).OriginAnchor = anchor;
		}

		[Fact]
		public void ExamplesRunWithPromptsMessagesAndRecursiveFunctions()
		{
			OpenExample("Factorial");
			// Answers are queued before the run because the prompts open modally inside
			// runButton_Click; here the prompt gets 5 and the result box is read.
			Ui.Answer(Ui.Type("5", "OK"), Read);
			Ui.Handler(form, "runButton_Click");
			OpenExample("Gcd");
			Ui.Answer(Ui.Type("48", "OK"), Ui.Type("18", "OK"), Read);
			Ui.Handler(form, "runButton_Click");
			OpenExample("Fibonacci");
			Ui.Answer(Ui.Type("7", "OK"), Read);
			Ui.Handler(form, "runButton_Click");
			// Each input traces to one expected line: 5! is 120, gcd(48, 18) is 6, and 7 gives
			// seven Fibonacci numbers, each followed by a space.
			Assert.Equal(new[] { "5! = 120", "gcd(48, 18) = 6", "0 1 1 2 3 5 8 " }, messages);
			// Loading three examples in turn still leaves a single variable list node, the one the
			// form holds.
			Assert.Same(diagram.Nodes.OfType<VariableListNode>().Single(), Ui.Field<VariableListNode>(form, "variableListNode"));
		}

		[Fact]
		public void ExamplesEndWithAMessageWhenGivenNoNumber()
		{
			OpenExample("Gcd");
			// Cancel on both Gcd prompts and non-numeric text for Factorial each end their run
			// with one Not a number box.
			Ui.Answer(Ui.Press("Cancel"), Ui.Press("Cancel"), Read);
			Ui.Handler(form, "runButton_Click");
			OpenExample("Factorial");
			Ui.Answer(Ui.Type("abc", "OK"), Read);
			Ui.Handler(form, "runButton_Click");
			Assert.Equal(new[] { "Not a number", "Not a number" }, messages);
		}

		[Fact]
		public void StepByStepShowsTheVariablesOfThisRunUntilStopped()
		{
			// This earlier Gcd run leaves variables behind; the grid checked later must show only
			// the Factorial run's own.
			OpenExample("Gcd");
			Ui.Answer(Ui.Type("4", "OK"), Ui.Type("2", "OK"), Read);
			Ui.Handler(form, "runButton_Click");
			OpenExample("Factorial");
			Button step = Ui.Field<Button>(form, "stepRunButton");
			VariableListNode variables = Ui.Field<VariableListNode>(form, "variableListNode");
			// The first step turns the button into Next, shows the variable list, and locks Run
			// and the example list until stopped.
			Ui.Handler(form, "stepRunButton_Click");
			Assert.Equal("Next", step.Text);
			Assert.True(variables.Visible);
			Assert.False(Ui.Field<Button>(form, "runButton").Enabled);
			Assert.False(Ui.Field<ListBox>(form, "examplesListBox").Enabled);
			Ui.Handler(form, "stepRunButton_Click");
			// The prompt opens during a later step, and that step blocks until it is answered, so
			// the answer must already be pending.
			Ui.Answer(Ui.Type("3", "OK"));
			Ui.Handler(form, "stepRunButton_Click");
			Ui.Handler(form, "stepRunButton_Click");
			Ui.Handler(form, "stepRunButton_Click");
			// Cells are read row by row: the header first, then each variable and its value, with
			// no a or b left from Gcd.
			var cells = Ui.Field<GridPanel>(variables, "contentGrid").Components.OfType<TextComponent>().Select(t => t.Text).ToArray();
			Assert.Equal(new[] { "Variable", "Value", "n", "3", "result", "2", "i", "3" }, cells);
			Ui.Handler(form, "stopButton_Click");
			Assert.Equal("Step by step", step.Text);
			Assert.False(variables.Visible);
			Assert.True(Ui.Field<Button>(form, "runButton").Enabled);
		}

		[Fact]
		public void ValidationNamesTheFirstFaultOfTheBuiltProcess()
		{
			OpenExample("Gcd");
			Ui.Handler(form, "clearButton_Click");
			Assert.Equal(new[] { Ui.Field<VariableListNode>(form, "variableListNode") }, diagram.Nodes.Cast<DiagramNode>());
			Ui.Answer(Read);
			// An empty process fails first on its missing start node.
			Ui.Handler(form, "validateButton_Click");
			var start = Add<TerminatorNode>("startButton_Click");
			// A second start click adds no node, so Add returns the same one.
			Assert.Same(start, Add<TerminatorNode>("startButton_Click"));
			var choice = Add<OperationNode>("choiceButton_Click");
			var end = Add<TerminatorNode>("endButton_Click");
			Ui.Answer(Read);
			// Start, choice and end exist but are unlinked, so the fault reported is disconnected
			// components.
			Ui.Handler(form, "validateButton_Click");
			Connect(start, 0, choice);
			Connect(choice, 1, end);
			Ui.Answer(Read);
			// The choice's anchor 2 output is still unset; validation reports it and selects the
			// choice.
			Ui.Handler(form, "validateButton_Click");
			Assert.True(choice.Selected);
			var operation = Add<OperationNode>("operationButton_Click");
			Connect(choice, 2, operation);
			Connect(operation, 1, end);
			// This function node is linked to nothing, yet validation still succeeds.
			Add<FunctionNode>("functionButton_Click");
			Ui.Answer(Read);
			Ui.Handler(form, "validateButton_Click");
			Assert.Equal(new[] {
				"Validation failed! The process does not have a start node.",
				"Validation failed! The process contains disconnected components.",
				"Validation failed! A choice has an undefined output.",
				"Validation successful!" }, messages);
		}

		[Fact]
		public void ExecutionErrorsStopTheRun()
		{
			var start = Add<TerminatorNode>("startButton_Click");
			var operation = Add<OperationNode>("operationButton_Click");
			var choice = Add<OperationNode>("choiceButton_Click");
			var end = Add<TerminatorNode>("endButton_Click");
			var function = Add<FunctionNode>("functionButton_Click");
			function.Title = "add(a, b)";
			function.Code = "a + b";
			Connect(start, 0, operation);
			Connect(operation, 1, choice);
			Connect(choice, 1, end);
			Connect(choice, 2, end);
			// add is called with one argument for its two parameters; the run ends with that
			// message, so the choice never shows a box.
			operation.Code = "x = add(1)";
			choice.Code = "x == 1";
			Ui.Answer(Read);
			Ui.Handler(form, "runButton_Click");
			operation.Code = "x = add(1, 2)";
			// MessageBox(x) shows 3 before the choice then fails to evaluate, so two boxes are
			// read.
			choice.Code = "MessageBox(x)";
			Ui.Answer(Read, Read);
			Ui.Handler(form, "runButton_Click");
			Assert.Equal(new[] { "The number of formal and actual arguments of the function add do not match.", "3", "Failed to evaluate choice." }, messages);
		}

		[Fact]
		public void DrawnLinksTakeEachOutputOnce()
		{
			var view = Ui.Field<MindFusion.Diagramming.WinForms.DiagramView>(form, "diagramView");
			// Converts diagram coordinates to the view's client pixels for Ui.Drag.
			Func<float, float, System.Drawing.Point> at = (x, y) => view.DocToClient(new System.Drawing.PointF(x, y));
			var operation = Add<OperationNode>("operationButton_Click");
			var choice = Add<OperationNode>("choiceButton_Click");
			var end = Add<TerminatorNode>("endButton_Click");
			operation.Bounds = new System.Drawing.RectangleF(10, 10, 40, 30);
			choice.Bounds = new System.Drawing.RectangleF(100, 10, 40, 30);
			end.Bounds = new System.Drawing.RectangleF(100, 80, 24, 8);
			diagram.Selection.Clear();
			// Half a unit above the operation's bottom edge at 10 + 30 = 40, centered at x 30;
			// every drag starts from this point.
			System.Drawing.Point output = at(30, 39.5f);
			// The drags go to the operation itself, to the choice, then to the end; only the link
			// to the choice may remain, leaving from anchor 1.
			foreach (System.Drawing.Point target in new[] { at(30, 12), at(120, 12), at(110, 84) })
				Ui.Drag(view, output.X, output.Y, target.X, target.Y);
			DiagramLink link = diagram.Links.Cast<DiagramLink>().Single();
			Assert.Same(choice, link.Destination);
			Assert.Equal(1, link.OriginAnchor);
		}

		[Fact]
		public void CodeTypedIntoABlockGrowsIt()
		{
			var view = Ui.Field<MindFusion.Diagramming.WinForms.DiagramView>(form, "diagramView");
			var operation = Add<OperationNode>("operationButton_Click");
			operation.Bounds = new System.Drawing.RectangleF(10, 10, 40, 30);
			System.Drawing.Point code = view.DocToClient(new System.Drawing.PointF(30, 25));
			// Clicking the block's center opens an in-place text box.
			Ui.Click(view, code.X, code.Y);
			string text = "total = 0;\nfor (var k = 1; k <= 10; k++) total = total + k * k;\nresult = total;\nMessageBox(result);";
			view.Controls.OfType<TextBox>().Single().Text = text;
			// Clicking empty space away from the block ends the edit and commits the text.
			Ui.Click(view, 400, 300);
			Assert.Equal(text, operation.Code);
			// Four lines of code no longer fit the 40-unit width, so the block widens.
			Assert.True(operation.Bounds.Width > 40);
		}

		[Fact]
		public void SavedProcessLoadsWithItsBlocks()
		{
			// A unique temp file, deleted in finally even when an assertion fails.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			try
			{
				OpenExample("Gcd");
				Ui.Answer(Ui.Type(path, "Save"));
				Ui.Handler(form, "saveButton_Click");
				Ui.Handler(form, "clearButton_Click");
				Ui.Answer(Ui.Type(path, "Open"));
				Ui.Handler(form, "loadButton_Click");
				Assert.Equal("gcd", diagram.Nodes.OfType<FunctionNode>().Single().Name);
				Assert.Equal(new[] { "a", "b" }, diagram.Nodes.OfType<FunctionNode>().Single().ParameterNames);
				// Terminators come back with their types, in Start then End order.
				Assert.Equal(new[] { "Start", "End" }, diagram.Nodes.OfType<TerminatorNode>().Select(n => n.Type.ToString()));
				Ui.Answer(Ui.Type("12", "OK"), Ui.Type("8", "OK"), Read);
				Ui.Handler(form, "runButton_Click");
				Assert.Equal(new[] { "gcd(12, 8) = 4" }, messages);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
