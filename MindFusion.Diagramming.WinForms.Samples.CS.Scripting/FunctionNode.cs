/*
 * Builds a node with an editable title and code body under a fixed "Function" caption. The base
 * constructor loads the content and then calls OnLoaded, which caches the two edit components
 * behind Title and Code. Any text change re-runs the base size check, so the node grows to fit.
 * Name and ParameterNames parse the title text.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Components;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	public class FunctionNode : ScriptedNode
	{
		public FunctionNode(MindFusion.Diagramming.Diagram diagram)
			: base(diagram)
		{
			AllowIncomingLinks = false;
			AllowOutgoingLinks = false;
		}

		#region XmlPersistence

		protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			// The base class keeps its component tree out of the XML, so the edit texts are
			// written here as strings and read back under the same names.
			base.SaveToXml(xmlElement, context);
			context.WriteString(Title, "Title", xmlElement);
			context.WriteString(Code, "Code", xmlElement);
		}

		protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			Title = context.ReadString("Title", xmlElement);
			Code = context.ReadString("Code", xmlElement);
		}

		#endregion

		static readonly string ContentTemplate = @"
			<Border Padding=""2,3,2,2"" Background=""Orange"">
				<GridPanel>
					<GridPanel.Rows>
						<GridRow Height=""Auto"" />
						<GridRow Height=""1"" />
						<GridRow Height=""Auto"" />
						<GridRow Height=""1"" />
						<GridRow />
					</GridPanel.Rows>
					<GridPanel.Columns>
						<GridColumn />
					</GridPanel.Columns>

					<Text Text=""Function"" Font=""Verdana, 3world, style=Bold"" />
					<Edit Name=""Title"" Text=""Name"" Font=""Verdana, 3world, style=Bold"" GridRow=""2"" TextChanged=""OnTextChanged"" />
					<Edit Name=""Code"" Text="""" Font=""Verdana, 3world"" GridRow=""4"" TextChanged=""OnTextChanged"" />

				</GridPanel>
			</Border>";

		/// <summary>
		/// The node is passed along with the template, whose TextChanged attributes name this
		/// class's OnTextChanged handler for both edits.
		/// </summary>
		protected override ComponentBase LoadContent()
		{
			return XmlLoader.Load(ContentTemplate, this);
		}

		EditComponent title;
		EditComponent code;

		protected override void OnLoaded()
		{
			base.OnLoaded();

			// These lookups succeed because the base constructor attaches the content to the frame
			// before calling OnLoaded. Until then title and code are null, and Title or Code would
			// throw.
			title = FindComponent("Title") as EditComponent;
			code = FindComponent("Code") as EditComponent;
		}

		private void OnTextChanged(object sender, TextEventArgs e)
		{
			EnsureSize();
		}

		public string Title
		{
			get { return title.Text; }
			set { title.Text = value; }
		}

		public string Name
		{
			get
			{
				// For a title of " sum(a, b) ", the trimmed text has '(' at index 3, which gives
				// "sum". With no '(' the whole trimmed title is the name.
				var title = Title.Trim();
				int pos = title.IndexOf('(');
				if (pos == -1)
					return title;
				return title.Substring(0, pos).Trim();
			}
		}

		/// <summary>
		/// Greedy match from the first '(' to the last ')'; "f(a, b)" yields "a" and "b" with the
		/// spaces trimmed, "f()" yields an empty array, and no parentheses yields null.
		/// </summary>
		public string[] ParameterNames
		{
			get
			{
				var title = Title;

				// Without a single-line option, '.' does not cross line breaks, so parentheses
				// split across lines give no match and the getter returns null.
				var regex = new Regex(@"\(.*\)");
				var match = regex.Matches(title);

				if (match.Count > 0)
				{
					var parms = match[0].Value;
					parms = parms.Substring(1, parms.Length - 2).Trim();
					var names = parms.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					return Array.ConvertAll(names, name => name.Trim());
				}

				return null;
			}
		}

		public string Code
		{
			get { return code.Text; }
			set { code.Text = value; }
		}
	}
}
