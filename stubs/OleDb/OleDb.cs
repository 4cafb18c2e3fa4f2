// Stand-in for the Jet OLE DB provider (Access database) behind System.Data.OleDb, which Mono does
// not implement: the members AccessDbConnector uses, handing the work on to SQLite through
// Mono.Data.Sqlite. "Data Source=" of the connection string is the SQLite file (made from
// src/schema.sql); the provider and password parts mean nothing to SQLite.
// Kept Jet behaviour: '?' parameters bound by position (names ignored), #MM/dd/yyyy# date literals,
// @@identity, Date(), Long/AutoNumber/COUNT values as Int32, Yes/No as Boolean, Date/Time as DateTime,
// and a parameter whose value is null (not DBNull) counts as not given: the command fails.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Double = 5,
        Date = 7,
        BigInt = 20
    }

    public class OleDbConnection
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            string file = Regex.Match(connectionString, "Data Source=([^;]*)").Groups[1].Value;
            // Like Jet, a missing database file is an error rather than a new empty file.
            Sqlite = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True");
        }

        public ConnectionState State
        {
            get { return Sqlite.State; }
        }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Close()
        {
            Sqlite.Close();
        }
    }

    public class OleDbParameter
    {
        // Jet binds by position, so the name is not kept; a DateTime value is stored as date text
        // whatever the type given.
        public OleDbParameter(string name, object value)
        {
            Value = value;
        }

        public OleDbParameter(string name, OleDbType dataType)
        {
        }

        public object Value { get; set; }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<OleDbParameter> List = new List<OleDbParameter>();

        public OleDbParameter Add(OleDbParameter parameter)
        {
            List.Add(parameter);
            return parameter;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OleDbParameter(parameterName, value));
        }

        public void Clear()
        {
            List.Clear();
        }
    }

    public class OleDbCommand
    {
        public OleDbCommand()
        {
            Parameters = new OleDbParameterCollection();
        }

        public OleDbConnection Connection { get; set; }

        public string CommandText { get; set; }

        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite())
                return command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            OleDbDataReader reader = ExecuteReader();
            try
            {
                return reader.Read() ? reader[0] : null;
            }
            finally
            {
                reader.Close();
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            SqliteCommand command = ToSqlite();
            return new OleDbDataReader(command, command.ExecuteReader());
        }

        private SqliteCommand ToSqlite()
        {
            SqliteCommand command = Connection.Sqlite.CreateCommand();
            command.CommandText = Translate(CommandText);
            // Unnamed SQLite parameters take the '?' places in order, as Jet's do.
            foreach (OleDbParameter parameter in Parameters.List)
            {
                if (parameter.Value == null)
                    throw new InvalidOperationException("No value given for one or more required parameters.");
                command.Parameters.Add(new SqliteParameter { Value = parameter.Value is DateTime ? DateText((DateTime)parameter.Value) : parameter.Value });
            }
            return command;
        }

        // Jet SQL that SQLite reads otherwise: date literals, @@identity and Date().
        private static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"#\d\d/\d\d/\d{4}#", m => "'" + DateText(DateTime.ParseExact(m.Value, "#MM/dd/yyyy#", CultureInfo.InvariantCulture)) + "'");
            sql = Regex.Replace(sql, "@@identity", "last_insert_rowid()", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"\bDate\(\)", "date('now','localtime')", RegexOptions.IgnoreCase);
        }

        // Date/Time values are stored as ISO text: yyyy-MM-dd, plus " HH:mm:ss" when the time is not
        // midnight. Text dates the code writes ('yyyy-MM-dd') are already in that form, so the text
        // order of all stored dates and literals is their time order, as Jet compares them.
        private static string DateText(DateTime value)
        {
            return value.ToString(value.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    public class OleDbDataReader
    {
        private readonly SqliteCommand command;
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            this.command = command;
            this.reader = reader;
        }

        // Mono.Data.Sqlite reads DATETIME columns as DateTime and BOOLEAN ones as Boolean already;
        // SQLite's integers are Int64, where Jet's Long, AutoNumber, COUNT and @@identity are Int32
        // (BIGINT columns stay Int64).
        public object this[int i]
        {
            get
            {
                object value = reader.GetValue(i);
                return value is long && IsInt32(i) ? (object)Convert.ToInt32(value) : value;
            }
        }

        internal int FieldCount
        {
            get { return reader.FieldCount; }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            reader.Close();
            command.Dispose();
        }

        internal string GetName(int i)
        {
            return reader.GetName(i);
        }

        internal Type GetFieldType(int i)
        {
            Type type = reader.GetFieldType(i);
            return type == typeof(long) && IsInt32(i) ? typeof(int) : type;
        }

        private bool IsInt32(int i)
        {
            return !reader.GetDataTypeName(i).Equals("BIGINT", StringComparison.OrdinalIgnoreCase);
        }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        // Typed columns from the declared column types; like the real adapter, a closed connection
        // is opened for the fill and closed again, and the rows come in unchanged.
        public int Fill(DataTable dataTable)
        {
            bool closed = selectCommand.Connection.State == ConnectionState.Closed;
            if (closed)
                selectCommand.Connection.Open();
            OleDbDataReader reader = selectCommand.ExecuteReader();
            for (int i = 0; i < reader.FieldCount; i++)
                dataTable.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
            int count = 0;
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                for (int i = 0; i < values.Length; i++)
                    values[i] = reader[i];
                dataTable.LoadDataRow(values, true);
                count++;
            }
            reader.Close();
            if (closed)
                selectCommand.Connection.Close();
            return count;
        }
    }
}
