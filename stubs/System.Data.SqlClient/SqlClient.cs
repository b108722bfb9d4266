// Stand-in for SQL Server's client (System.Data.SqlClient), for running GalmeVio on MariaDB.
// Only the members that the data classes call. Each stored-procedure call is handed on to
// MariaDB through MySqlConnector: "dbo.[pr_X]" becomes the procedure pr_X, "@name" binds to the
// procedure parameter "name", Sql* values go in as CLR values or NULL, and output parameters
// come back as the Sql type of their SqlDbType.
using System.Collections.Generic;
using System.Data.SqlTypes;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        internal readonly MySqlConnection Inner;

        public SqlConnection(string connectionString) { Inner = new MySqlConnection(connectionString); }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        public void Dispose() { Inner.Dispose(); }
    }

    public sealed class SqlParameter
    {
        /// <summary>
        /// Only the name, type, direction and value are kept. Size, nullability, precision, scale,
        /// source column and version are dropped, whereas SQL Server's SqlParameter keeps them.
        /// </summary>
        public SqlParameter(string parameterName, SqlDbType dbType, int size, ParameterDirection direction, bool isNullable,
            byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
            Direction = direction;
            Value = value;
        }

        public string ParameterName { get; }
        public SqlDbType SqlDbType { get; }
        public ParameterDirection Direction { get; }
        public object Value { get; set; }

        /// <summary>The value as MariaDB takes it: the CLR value inside a Sql* value, or DBNull.</summary>
        internal object ClrValue()
        {
            if (Value == null || (Value is INullable n && n.IsNull))
                return DBNull.Value;
            var inner = Value.GetType().Namespace == "System.Data.SqlTypes" ? Value.GetType().GetProperty("Value") : null;
            return inner == null ? Value : inner.GetValue(Value);
        }

        /// <summary>Sets Value from what MariaDB gave back, as the Sql type of SqlDbType.</summary>
        internal void SetFromClr(object v)
        {
            bool nul = v == null || v is DBNull;
            switch (SqlDbType)
            {
                case SqlDbType.Int: Value = nul ? SqlInt32.Null : new SqlInt32(Convert.ToInt32(v)); break;
                case SqlDbType.BigInt: Value = nul ? SqlInt64.Null : new SqlInt64(Convert.ToInt64(v)); break;
                case SqlDbType.SmallInt: Value = nul ? SqlInt16.Null : new SqlInt16(Convert.ToInt16(v)); break;
                case SqlDbType.TinyInt: Value = nul ? SqlByte.Null : new SqlByte(Convert.ToByte(v)); break;
                case SqlDbType.Bit: Value = nul ? SqlBoolean.Null : new SqlBoolean(Convert.ToBoolean(v)); break;
                case SqlDbType.DateTime: Value = nul ? SqlDateTime.Null : new SqlDateTime(Convert.ToDateTime(v)); break;
                default: Value = nul ? SqlString.Null : new SqlString(Convert.ToString(v)); break;
            }
        }
    }

    public sealed class SqlParameterCollection
    {
        private readonly List<SqlParameter> m_lst = new List<SqlParameter>();

        public SqlParameter Add(SqlParameter value) { m_lst.Add(value); return value; }

        /// <summary>
        /// A name that is not in the list gives null here, whereas SQL Server's collection throws
        /// IndexOutOfRangeException.
        /// </summary>
        public SqlParameter this[string parameterName] { get { return m_lst.Find(p => p.ParameterName == parameterName); } }

        internal IEnumerable<SqlParameter> All { get { return m_lst; } }
    }

    public sealed class SqlCommand : IDisposable
    {
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public SqlConnection Connection { get; set; }
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public int ExecuteNonQuery()
        {
            using (var cmd = ToMariaDb())
            {
                int n = cmd.ExecuteNonQuery();
                ReadOutputs(cmd);
                return n;
            }
        }

        internal MySqlCommand ToMariaDb()
        {
            var cmd = new MySqlCommand(CommandText.Replace("dbo.", "").Replace("[", "").Replace("]", ""), Connection.Inner)
            {
                CommandType = CommandType
            };
            foreach (var p in Parameters.All)
            {
                // InputOutput parameters go out as NULL, so their Value never reaches the
                // procedure, unlike SQL Server's client, which sends it.
                cmd.Parameters.Add(new MySqlParameter(p.ParameterName.TrimStart('@'), p.Direction == ParameterDirection.Input ? p.ClrValue() : DBNull.Value)
                {
                    Direction = p.Direction
                });
            }
            return cmd;
        }

        internal void ReadOutputs(MySqlCommand cmd)
        {
            foreach (var p in Parameters.All)
                if (p.Direction != ParameterDirection.Input)
                    p.SetFromClr(cmd.Parameters[p.ParameterName.TrimStart('@')].Value);
        }

        public void Dispose() { }
    }

    public sealed class SqlDataAdapter : IDisposable
    {
        private readonly SqlCommand m_cmd;

        public SqlDataAdapter(SqlCommand selectCommand) { m_cmd = selectCommand; }

        public int Fill(DataTable dataTable)
        {
            using (var cmd = m_cmd.ToMariaDb())
            {
                using (var reader = cmd.ExecuteReader())
                    dataTable.Load(reader);
                m_cmd.ReadOutputs(cmd);
            }
            // This returns every row now in the table, including rows it held before. SQL Server's
            // Fill returns only the rows it added or refreshed.
            return dataTable.Rows.Count;
        }

        public void Dispose() { }
    }
}
