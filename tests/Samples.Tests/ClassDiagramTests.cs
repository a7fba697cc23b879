/*
 * Sorts six mixed types with TypeComparer and expects classes first, then interfaces, then value
 * types with enum and struct together, then delegates, each group ordered by name.
 */
using System;
using MindFusion.Diagramming.WinForms.Samples.CS.ClassDiagram;
using Xunit;

namespace Samples.Tests
{
	public class ClassDiagramTests
	{
		interface ISample { }
		struct Sample { }
		delegate void SampleHandler();

		[Fact]
		public void SortsClassesInterfacesValueTypesThenDelegatesEachByName()
		{
			Type[] types = { typeof(SampleHandler), typeof(Uri), typeof(Sample), typeof(ISample), typeof(Array), typeof(DayOfWeek) };
			Array.Sort(types, new TypeComparer());
			Assert.Equal(new[] { typeof(Array), typeof(Uri), typeof(ISample), typeof(DayOfWeek), typeof(Sample), typeof(SampleHandler) }, types);
		}
	}
}
