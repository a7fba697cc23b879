/*
 * Gives the example processes as strings, looked up by name on each get through one shared
 * ResourceManager.
 */
namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting.Properties
{
	/// <summary>The example processes, as diagram XML.</summary>
	internal static class Resources
	{
		/// <summary>
		/// The base name must match the embedded resource's name, or lookups throw
		/// MissingManifestResourceException.
		/// </summary>
		static readonly System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(
			"MindFusion.Diagramming.WinForms.Samples.CS.Scripting.Properties.Resources", typeof(Resources).Assembly);

		internal static string Factorial
		{
			get { return resourceManager.GetString("Factorial"); }
		}

		internal static string Gcd
		{
			get { return resourceManager.GetString("Gcd"); }
		}

		internal static string Fib
		{
			get { return resourceManager.GetString("Fib"); }
		}
	}
}
