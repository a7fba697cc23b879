// Stand-in for MindFusion.Scripting: scripts are JavaScript, run by the Jint engine. Variables live
// in the context from one script to the next; calls to functions the script does not define go to
// the context's DispatchFunctionCall handlers by name; a script's value is its last expression's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Jint;
using Jint.Native;

namespace MindFusion.Scripting
{
	public class EvaluateFunctionEventArgs : EventArgs
	{
		internal EvaluateFunctionEventArgs(string name, object[] arguments)
		{
			Name = name;
			Arguments = arguments;
		}

		public string Name { get; private set; }
		public object[] Arguments { get; private set; }
		public object Result { get; set; }
	}

	/// <summary>The variables scripts share, and the host that answers the functions they call.</summary>
	public class EvaluationContext
	{
		public EvaluationContext(object host)
		{
			Host = host;
		}

		public object Host { get; private set; }
		public Dictionary<string, object> LocalVars { get; } = new Dictionary<string, object>();
		public event EventHandler<EvaluateFunctionEventArgs> DispatchFunctionCall;

		internal object Call(string name, object[] arguments)
		{
			var e = new EvaluateFunctionEventArgs(name, arguments);
			DispatchFunctionCall?.Invoke(this, e);
			return e.Result;
		}
	}

	public static class Compiler
	{
		/// <summary>Checks the script's syntax; errors come out as exceptions saying what and where.</summary>
		public static ByteCode Compile(string source, bool script)
		{
			try
			{
				new Acornima.Parser().ParseScript(source ?? "");
			}
			catch (Acornima.ParseErrorException e)
			{
				throw new Exception(e.Message, e);
			}
			return new ByteCode(source ?? "");
		}
	}

	public class ByteCode
	{
		// Called names: an identifier followed by "(" that is not a member or a keyword.
		static readonly Regex Calls = new Regex(@"(?<![\w$.])([A-Za-z_$][\w$]*)\s*\(");
		static readonly HashSet<string> Keywords = new HashSet<string> { "if", "while", "for", "switch", "function", "return", "catch", "typeof", "new" };
		readonly string source;

		internal ByteCode(string source)
		{
			this.source = source;
		}

		/// <summary>Runs the script with the context's variables; returns the value of its last expression.</summary>
		public object Evaluate(EvaluationContext context)
		{
			var engine = new Engine();
			var builtIns = new HashSet<string>(engine.Global.GetOwnProperties().Select(p => p.Key.ToString()));
			foreach (KeyValuePair<string, object> variable in context.LocalVars)
				engine.SetValue(variable.Key, variable.Value);
			var hosted = new HashSet<string>();
			foreach (Match m in Calls.Matches(source))
			{
				string name = m.Groups[1].Value;
				if (Keywords.Contains(name) || builtIns.Contains(name) || context.LocalVars.ContainsKey(name) || !hosted.Add(name))
					continue;
				engine.SetValue(name, new Jint.Runtime.Interop.ClrFunction(engine, name, (self, args) =>
					JsValue.FromObject(engine, context.Call(name, args.Select(a => a.ToObject()).ToArray()))));
			}
			try
			{
				JsValue result = engine.Evaluate(source);
				foreach (var property in engine.Global.GetOwnProperties())
				{
					string name = property.Key.ToString();
					if (!builtIns.Contains(name) && !hosted.Contains(name))
						context.LocalVars[name] = engine.GetValue(name).ToObject();
				}
				return result.IsUndefined() ? null : result.ToObject();
			}
			catch (Jint.Runtime.JavaScriptException e)
			{
				throw new Exception(e.Message, e);
			}
		}
	}
}
