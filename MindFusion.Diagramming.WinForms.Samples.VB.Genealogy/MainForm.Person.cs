namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	using System;
	using System.Drawing;

	public partial class MainForm
	{
		/// <summary>
		/// Makes a new node a person: a Person row is stored first, so the database hands back its
		/// ID through dbPersonAdapter_RowUpdated; the node is then tagged, named and coloured.
		/// </summary>
		private void AfterBoxCreated(MindFusion.Diagramming.ShapeNode node)
		{
			PersonDataSet.PersonRow row = personSet.Person.NewPersonRow();
			row.Name = "New person";
			row.BirthDate = DateTime.Today;
			row.Male = true;
			personSet.Person.AddPersonRow(row);
			dbPersonAdapter.Update(personSet);

			Person person = new Person();
			person.Id = row.ID;
			person.Name = row.Name;
			person.BirthDate = row.BirthDate;
			person.MaleOrFemale = row.Male;
			node.Tag = person;
			node.Text = person.Name;
			node.Pen = new MindFusion.Drawing.Pen(Color.DarkSlateBlue, 0);
			node.Brush = new MindFusion.Drawing.SolidBrush(Color.LightBlue);
		}
	}
}
