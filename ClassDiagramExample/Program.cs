using System;
using System.Linq;
using System.Reflection;
using MindFusion.Diagramming.WinForms.Samples.CS.ClassDiagram;

namespace ClassDiagramExample
{
	// Sorts the public types of an assembly with TypeComparer and prints them:
	// classes, then interfaces, value types and delegates, each group by name.
	// Usage: ClassDiagramExample [assembly path] [namespace]
	// Without arguments: the namespace System.Collections.Specialized of System.dll.
	static class Program
	{
		static void Main(string[] args)
		{
			Assembly assembly = args.Length > 0 ? Assembly.LoadFrom(args[0]) : typeof(Uri).Assembly;
			string ns = args.Length > 1 ? args[1] : (args.Length > 0 ? null : "System.Collections.Specialized");

			Type[] types = assembly.GetExportedTypes()
				.Where(t => ns == null || t.Namespace == ns).ToArray();
			Array.Sort(types, new TypeComparer());

			foreach (Type type in types)
				Console.WriteLine("{0,-10} {1}", Kind(type), type.Name);
		}

		static string Kind(Type type)
		{
			if (type.IsClass)
				return type.IsSubclassOf(typeof(Delegate)) ? "delegate" : "class";
			if (type.IsInterface)
				return "interface";
			return type.IsValueType ? "value type" : "other";
		}
	}
}
