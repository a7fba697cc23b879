namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	using System;
	using System.Drawing;
	using System.Xml.Serialization;

	/// <summary>
	/// The person a node of the family tree stands for; kept as the node's Tag, which the diagram
	/// saves with it. The photo is kept in the Person table instead.
	/// </summary>
	public class Person
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public DateTime BirthDate { get; set; }
		/// <summary>True for a man, false for a woman.</summary>
		public bool MaleOrFemale { get; set; }
		[XmlIgnore]
		public Image Photo { get; set; }
	}
}
