// Stand-in for the System.Data.OleDb classes that 007 uses, since Mono's throw "not implemented"
// and the Access database they reached is a host this machine lacks. 007 compiles this file into
// itself (types in the compilation win over Mono's). It hands the given SQL, unchanged, to SQLite
// through Mono.Data.Sqlite: `?` parameters bind by position, and "select @@IDENTITY" answers the
// last inserted row id. A database file that does not exist yet is made from the schema file of the
// same name with ".sql" beside it.
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		Boolean,
		DBDate,
		Integer,
		VarBinary,
		VarWChar
	}

	public sealed class OleDbConnection : IDisposable
	{
		internal SqliteConnection Sqlite;

		/// <summary>"Data Source=file"; |DataDirectory| stands for the program's folder.</summary>
		public string ConnectionString { get; set; }

		public void Open()
		{
			Match m = Regex.Match(ConnectionString ?? "", @"Data Source=([^;]+)", RegexOptions.IgnoreCase);
			string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string file = m.Groups[1].Value.Trim().Replace("|DataDirectory|", folder);
			bool create = !File.Exists(file);
			Sqlite = new SqliteConnection("Data Source=" + file + ";Version=3");
			Sqlite.Open();
			if (create && File.Exists(Path.ChangeExtension(file, ".sql")))
				using (var schema = new SqliteCommand(File.ReadAllText(Path.ChangeExtension(file, ".sql")), Sqlite))
					schema.ExecuteNonQuery();
		}

		public void Close()
		{
			Sqlite?.Close();
			Sqlite = null;
		}

		public void Dispose()
		{
			Close();
		}
	}

	public sealed class OleDbParameter : DbParameter
	{
		public OleDbParameter(string name, OleDbType type, int size, string sourceColumn)
		{
			ParameterName = name;
			OleDbType = type;
			Size = size;
			SourceColumn = sourceColumn;
		}

		public OleDbParameter(string name, OleDbType type, int size, ParameterDirection direction, bool isNullable,
			byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
			: this(name, type, size, sourceColumn)
		{
			Direction = direction;
			IsNullable = isNullable;
			SourceVersion = sourceVersion;
			Value = value;
		}

		public OleDbType OleDbType { get; set; }
		public override DbType DbType { get; set; }
		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
		public override object Value { get; set; }

		public override void ResetDbType()
		{
		}

		internal DbType SqliteType
		{
			get
			{
				switch (OleDbType)
				{
					case OleDbType.Boolean: return DbType.Boolean;
					case OleDbType.DBDate: return DbType.DateTime;
					case OleDbType.Integer: return DbType.Int32;
					case OleDbType.VarBinary: return DbType.Binary;
					default: return DbType.String;
				}
			}
		}
	}

	public sealed class OleDbParameterCollection : DbParameterCollection
	{
		readonly List<OleDbParameter> items = new List<OleDbParameter>();

		public void AddRange(OleDbParameter[] values)
		{
			items.AddRange(values);
		}

		public OleDbParameter AddWithValue(string name, object value)
		{
			var p = new OleDbParameter(name, value is byte[] ? OleDbType.VarBinary : OleDbType.VarWChar, 0, null) { Value = value };
			items.Add(p);
			return p;
		}

		public override int Count { get { return items.Count; } }
		public override object SyncRoot { get { return items; } }
		public override int Add(object value) { items.Add((OleDbParameter)value); return items.Count - 1; }
		public override void AddRange(Array values) { foreach (object v in values) Add(v); }
		public override void Clear() { items.Clear(); }
		public override bool Contains(object value) { return items.Contains(value); }
		public override bool Contains(string value) { return IndexOf(value) >= 0; }
		public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
		public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		public override int IndexOf(object value) { return items.IndexOf((OleDbParameter)value); }
		public override int IndexOf(string name) { return items.FindIndex(p => p.ParameterName == name); }
		public override void Insert(int index, object value) { items.Insert(index, (OleDbParameter)value); }
		public override void Remove(object value) { items.Remove((OleDbParameter)value); }
		public override void RemoveAt(int index) { items.RemoveAt(index); }
		public override void RemoveAt(string name) { items.RemoveAt(IndexOf(name)); }
		protected override DbParameter GetParameter(int index) { return items[index]; }
		protected override DbParameter GetParameter(string name) { return items[IndexOf(name)]; }
		protected override void SetParameter(int index, DbParameter value) { items[index] = (OleDbParameter)value; }
		protected override void SetParameter(string name, DbParameter value) { items[IndexOf(name)] = (OleDbParameter)value; }
	}

	public sealed class OleDbCommand : DbCommand
	{
		readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
		}

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}

		public new OleDbConnection Connection { get; set; }
		public new OleDbParameterCollection Parameters { get { return parameters; } }
		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		protected override DbConnection DbConnection { get { return Connection?.Sqlite; } set { } }
		protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
		protected override DbTransaction DbTransaction { get; set; }

		/// <summary>The command for SQLite: the same SQL with the values in order.</summary>
		SqliteCommand ToSqlite()
		{
			string text = Regex.IsMatch(CommandText.Trim(), @"^select\s+@@IDENTITY$", RegexOptions.IgnoreCase)
				? "select last_insert_rowid()" : CommandText;
			var command = new SqliteCommand(text, Connection.Sqlite);
			foreach (OleDbParameter p in parameters)
				command.Parameters.Add(new SqliteParameter(p.SqliteType) { Value = p.Value ?? DBNull.Value });
			return command;
		}

		public override int ExecuteNonQuery()
		{
			using (SqliteCommand command = ToSqlite())
				return command.ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			using (SqliteCommand command = ToSqlite())
				return command.ExecuteScalar();
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ToSqlite().ExecuteReader(behavior);
		}

		public override void Cancel()
		{
		}

		public override void Prepare()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return new OleDbParameter(null, OleDbType.VarWChar, 0, null);
		}
	}

	public sealed class OleDbRowUpdatedEventArgs : RowUpdatedEventArgs
	{
		public OleDbRowUpdatedEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
			: base(row, command, statementType, tableMapping)
		{
		}
	}

	public delegate void OleDbRowUpdatedEventHandler(object sender, OleDbRowUpdatedEventArgs e);

	public sealed class OleDbDataAdapter : DbDataAdapter
	{
		public new OleDbCommand SelectCommand { get { return (OleDbCommand)base.SelectCommand; } set { base.SelectCommand = value; } }
		public new OleDbCommand InsertCommand { get { return (OleDbCommand)base.InsertCommand; } set { base.InsertCommand = value; } }
		public new OleDbCommand UpdateCommand { get { return (OleDbCommand)base.UpdateCommand; } set { base.UpdateCommand = value; } }
		public new OleDbCommand DeleteCommand { get { return (OleDbCommand)base.DeleteCommand; } set { base.DeleteCommand = value; } }

		/// <summary>Raised after each row is sent to the database.</summary>
		public event OleDbRowUpdatedEventHandler RowUpdated;

		protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command,
			StatementType statementType, DataTableMapping tableMapping)
		{
			return new OleDbRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
		}

		protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command,
			StatementType statementType, DataTableMapping tableMapping)
		{
			return new RowUpdatingEventArgs(dataRow, command, statementType, tableMapping);
		}

		protected override void OnRowUpdated(RowUpdatedEventArgs value)
		{
			RowUpdated?.Invoke(this, (OleDbRowUpdatedEventArgs)value);
		}

		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
		}
	}
}
