/*
 * Typed data sets for the family tree: PersonDataSet holds the Person table of people, and
 * ChartSet holds the FlowChart table with the saved diagram as text. Each table's columns are set
 * in its constructor. PersonDataTable's overrides make DataTable build PersonRow objects, so the
 * casts in NewPersonRow and FindByID hold.
 */
namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	using System;
	using System.Data;

	/// <summary>The Person table: one row for each person in the tree.</summary>
	public class PersonDataSet : DataSet
	{
		public PersonDataSet()
		{
			Person = new PersonDataTable();
			Tables.Add(Person);
		}

		public PersonDataTable Person { get; private set; }

		public class PersonDataTable : DataTable
		{
			public PersonDataTable() : base("Person")
			{
				// New rows get temporary negative IDs until the database hands back their own.
				DataColumn id = Columns.Add("ID", typeof(int));
				id.AutoIncrement = true;
				// With a seed of -1 and a step of -1, new rows get -1, -2, -3 and so on.
				id.AutoIncrementSeed = -1;
				id.AutoIncrementStep = -1;
				Columns.Add("Name", typeof(string)).MaxLength = 100;
				Columns.Add("BirthDate", typeof(DateTime));
				Columns.Add("Photo", typeof(byte[]));
				Columns.Add("Parent1", typeof(int));
				Columns.Add("Parent2", typeof(int));
				Columns.Add("Male", typeof(bool));
				// The primary key lets Rows.Find look rows up by ID; Find returns null when no row
				// has that ID.
				PrimaryKey = new[] { id };
			}

			public PersonRow FindByID(int id)
			{
				return (PersonRow)Rows.Find(id);
			}

			public PersonRow NewPersonRow()
			{
				return (PersonRow)NewRow();
			}

			public void AddPersonRow(PersonRow row)
			{
				Rows.Add(row);
			}

			protected override Type GetRowType()
			{
				return typeof(PersonRow);
			}

			/// <summary>
			/// Every row the table creates, including rows from NewRow, is a PersonRow.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new PersonRow(builder);
			}
		}

		public class PersonRow : DataRow
		{
			internal PersonRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int ID { get { return (int)this["ID"]; } }
			/// <summary>
			/// These getters cast the stored value, so a DBNull field throws InvalidCastException;
			/// check Photo with IsPhotoNull before reading it.
			/// </summary>
			public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
			public DateTime BirthDate { get { return (DateTime)this["BirthDate"]; } set { this["BirthDate"] = value; } }
			public bool Male { get { return (bool)this["Male"]; } set { this["Male"] = value; } }
			public byte[] Photo { get { return (byte[])this["Photo"]; } set { this["Photo"] = value; } }

			public bool IsPhotoNull()
			{
				return IsNull("Photo");
			}

			public void SetPhotoNull()
			{
				this["Photo"] = DBNull.Value;
			}
		}
	}

	/// <summary>The FlowChart table: the saved diagram of the tree, as text.</summary>
	public class ChartSet : DataSet
	{
		public ChartSet()
		{
			FlowChart = new FlowChartDataTable();
			Tables.Add(FlowChart);
		}

		public FlowChartDataTable FlowChart { get; private set; }

		public class FlowChartDataTable : DataTable
		{
			public FlowChartDataTable() : base("FlowChart")
			{
				DataColumn id = Columns.Add("ID", typeof(int));
				id.AutoIncrement = true;
				Columns.Add("FlowChart", typeof(string));
			}

			/// <summary>
			/// Indexes by row position, not by the ID column.
			/// </summary>
			public DataRow this[int index]
			{
				get { return Rows[index]; }
			}
		}
	}
}
