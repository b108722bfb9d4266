/*
 * Maps one Users row onto nullable SqlTypes fields and moves it to and from the database through
 * stored procedures on the inherited m_scoMainConnection. Each method builds its own SqlCommand,
 * opens the shared connection, runs, closes it and disposes what it created. Calls on one instance
 * must therefore not overlap. SelectOne fills the fields from the first row and Update writes
 * every field back. Fields never loaded or set are Null and reach the procedure as NULL. The list
 * queries leave the fields alone and only return DataTables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    /// <summary>
    /// Wraps the Users stored procedures. The signed-in user also comes from the game server as
    /// JSON, with the property names below as keys.
    /// </summary>
    public class clsUsers : clsDBInteractionBase
    {
        #region Declare variables

        //- Declare 'Users' table data
        private SqlInt32 m_siId_user;
        /// <summary>
        /// Each field is a SqlTypes struct, so an unset value is Null, not 0 or empty, and it is
        /// sent to SQL Server as NULL when passed as a parameter.
        /// </summary>
        private SqlString m_sUserName;
        private SqlString m_sPassword;
        private SqlString m_sPassword2;
        private SqlString m_sFullName;
        private SqlString m_sMobile;
        private SqlInt64 m_lGold;
        private SqlInt64 m_lSilver;
        private SqlBoolean m_bIsVisible;
        private SqlInt32 m_iId_level;
        private SqlInt64 m_lTongTienThang;

        #endregion

        #region Constructor

        /// <summary>
        /// The connection is not created here; m_scoMainConnection comes from clsDBInteractionBase,
        /// and every method opens and closes it around its own command.
        /// </summary>
        public clsUsers()
        { }

        #endregion

        #region Update pr_Users_Update

        /// <summary>
        /// Writes every field to the row of siId_user.
        /// </summary>
        public Boolean Update()
        {
            // Sends all eleven fields in one call, keyed by siId_user. It returns true whenever
            // ExecuteNonQuery does not throw, including when no row has that id.
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_Users_Update]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;
            objSQLCommand.Connection = this.m_scoMainConnection;

            //- Assign parameters with stored procedure
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_siId_user));
            // String sizes bound what is sent; SqlParameter cuts a longer value to Size, so a
            // 25-character user name reaches the procedure as its first 20 characters.
            objSQLCommand.Parameters.Add(new SqlParameter("@suserName", SqlDbType.VarChar, 20, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sUserName));
            // 32 matches the login hash format: 16 MD5 bytes written as two hex digits each give
            // exactly 32 characters.
            objSQLCommand.Parameters.Add(new SqlParameter("@spassword", SqlDbType.VarChar, 32, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sPassword));
            objSQLCommand.Parameters.Add(new SqlParameter("@spassword2", SqlDbType.VarChar, 32, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sPassword2));
            objSQLCommand.Parameters.Add(new SqlParameter("@sfullName", SqlDbType.NVarChar, 50, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sFullName));
            // Size 10 lines up with the registration check that a phone number has 10 characters
            // once commas and dots are removed.
            objSQLCommand.Parameters.Add(new SqlParameter("@smobile", SqlDbType.VarChar, 10, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sMobile));
            objSQLCommand.Parameters.Add(new SqlParameter("@lgold", SqlDbType.BigInt, 8, ParameterDirection.Input, false, 19, 0, "", DataRowVersion.Proposed, m_lGold));
            objSQLCommand.Parameters.Add(new SqlParameter("@lsilver", SqlDbType.BigInt, 8, ParameterDirection.Input, false, 19, 0, "", DataRowVersion.Proposed, m_lSilver));
            objSQLCommand.Parameters.Add(new SqlParameter("@bisVisible", SqlDbType.Bit, 1, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_bIsVisible));
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_level", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_level));
            objSQLCommand.Parameters.Add(new SqlParameter("@ltongTienThang", SqlDbType.BigInt, 8, ParameterDirection.Input, false, 19, 0, "", DataRowVersion.Proposed, m_lTongTienThang));

            //- Open database connection
            this.m_scoMainConnection.Open();

            //- Execute stored procedure
            objSQLCommand.ExecuteNonQuery();

            //- Close the database connection
            this.m_scoMainConnection.Close();

            objSQLCommand.Dispose();

            return true;
        }

        #endregion

        #region Selects

        /// <summary>
        /// Loads the row of siId_user into the fields and also returns the filled table.
        /// </summary>
        public DataTable SelectOne()
        {
            // Loads by siId_user, so set that property first. When no row matches, the fields keep
            // their previous values and an empty table is returned.
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_Users_SelectOne]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("Users");
            // The adapter keeps a reference to the command, so assigning the connection on the
            // next line still applies to the Fill.
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Assign stored procedure parameters
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_siId_user));

            //- Open connection
            m_scoMainConnection.Open();

            //- Fill data values to the data table
            objSQLDataAdapter.Fill(dtbTemp);

            // Only the first row is copied into the fields, even if the procedure returns more;
            // the returned table still holds them all.
            if (dtbTemp.Rows.Count > 0)
            {
                // id_user is cast without a DBNull check, so the procedure must never return it as
                // NULL; a DBNull here throws InvalidCastException.
                m_siId_user = (SqlInt32)(int)dtbTemp.Rows[0]["id_user"];
                // Each nullable column maps DBNull to the matching SqlTypes Null. The unboxing
                // casts need the exact CLR type: gold must come back as bigint (long), and an int
                // column would throw on the (long) cast.
                m_sUserName = dtbTemp.Rows[0]["userName"] == System.DBNull.Value ? SqlString.Null : (SqlString)(string)dtbTemp.Rows[0]["userName"];
                m_sPassword = dtbTemp.Rows[0]["password"] == System.DBNull.Value ? SqlString.Null : (SqlString)(string)dtbTemp.Rows[0]["password"];
                m_sPassword2 = dtbTemp.Rows[0]["password2"] == System.DBNull.Value ? SqlString.Null : (SqlString)(string)dtbTemp.Rows[0]["password2"];
                m_sFullName = dtbTemp.Rows[0]["fullName"] == System.DBNull.Value ? SqlString.Null : (SqlString)(string)dtbTemp.Rows[0]["fullName"];
                m_sMobile = dtbTemp.Rows[0]["mobile"] == System.DBNull.Value ? SqlString.Null : (SqlString)(string)dtbTemp.Rows[0]["mobile"];
                m_lGold = dtbTemp.Rows[0]["gold"] == System.DBNull.Value ? SqlInt64.Null : (SqlInt64)(long)dtbTemp.Rows[0]["gold"];
                m_lSilver = dtbTemp.Rows[0]["silver"] == System.DBNull.Value ? SqlInt64.Null : (SqlInt64)(long)dtbTemp.Rows[0]["silver"];
                m_bIsVisible = dtbTemp.Rows[0]["isVisible"] == System.DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)dtbTemp.Rows[0]["isVisible"];
                m_iId_level = dtbTemp.Rows[0]["id_level"] == System.DBNull.Value ? SqlInt32.Null : (SqlInt32)(int)dtbTemp.Rows[0]["id_level"];
                m_lTongTienThang = dtbTemp.Rows[0]["tongTienThang"] == System.DBNull.Value ? SqlInt64.Null : (SqlInt64)(long)dtbTemp.Rows[0]["tongTienThang"];
            }

            //- Close connection
            m_scoMainConnection.Close();

            objSQLCommand.Dispose();
            objSQLDataAdapter.Dispose();

            return dtbTemp;
        }

        #endregion

        #region Public Properties

        public SqlInt32 siId_user
        {
            set { m_siId_user = value; }
            get { return m_siId_user; }
        }
        public SqlString sUserName
        {
            set { m_sUserName = value; }
            get { return m_sUserName; }
        }
        /// <summary>
        /// The login name again, under the name the service calls use.
        /// </summary>
        public SqlString sTenTruyCap
        {
            // Has no setter and reads the same field as sUserName. A JSON payload therefore fills
            // only sUserName, and this value follows it.
            get { return m_sUserName; }
        }
        public SqlString sPassword
        {
            set { m_sPassword = value; }
            get { return m_sPassword; }
        }
        public SqlString sPassword2
        {
            set { m_sPassword2 = value; }
            get { return m_sPassword2; }
        }
        public SqlString sFullName
        {
            set { m_sFullName = value; }
            get { return m_sFullName; }
        }
        public SqlString sMobile
        {
            set { m_sMobile = value; }
            get { return m_sMobile; }
        }
        public SqlInt64 lGold
        {
            set { m_lGold = value; }
            get { return m_lGold; }
        }
        public SqlInt64 lSilver
        {
            set { m_lSilver = value; }
            get { return m_lSilver; }
        }
        public SqlBoolean bIsVisible
        {
            set { m_bIsVisible = value; }
            get { return m_bIsVisible; }
        }
        public SqlInt32 iId_level
        {
            set { m_iId_level = value; }
            get { return m_iId_level; }
        }
        public SqlInt64 lTongTienThang
        {
            set { m_lTongTienThang = value; }
            get { return m_lTongTienThang; }
        }

        #endregion

        #region Add more

        /// <summary>
        /// The ten richest accounts by gold, richest first.
        /// </summary>
        public DataTable SelectAll_Top10_Gold()
        {
            return SelectAll("dbo.[pr_Users_SelectAll_Top10_Gold]");
        }

        /// <summary>
        /// The agents that users can buy gold from.
        /// </summary>
        public DataTable SelectAll_Top10_DaiLy()
        {
            return SelectAll("dbo.[pr_Users_SelectAll_Top10_DaiLy]");
        }

        /// <summary>
        /// True when an account already has the number in sMobile.
        /// </summary>
        public Boolean SelectOne_With_Mobile()
        {
            // Only the row count matters; the rows themselves are discarded, and the fields,
            // including sMobile, are left as they were.
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_Users_SelectOne_With_Mobile]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("Users");
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Assign stored procedure parameters
            objSQLCommand.Parameters.Add(new SqlParameter("@smobile", SqlDbType.VarChar, 10, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sMobile));

            //- Open connection
            m_scoMainConnection.Open();

            //- Fill data values to the data table
            objSQLDataAdapter.Fill(dtbTemp);

            //- Close connection
            m_scoMainConnection.Close();

            objSQLCommand.Dispose();
            objSQLDataAdapter.Dispose();

            // One or more matching rows give true, so a number shared by three accounts still just
            // reports true.
            return dtbTemp.Rows.Count > 0;
        }

        /// <summary>
        /// Runs a procedure without parameters and returns its rows.
        /// </summary>
        private DataTable SelectAll(string sProcedure)
        {
            // Shared by the list queries. It opens m_scoMainConnection itself, so the connection
            // must be closed on entry; SqlConnection.Open throws InvalidOperationException on an
            // already open connection.
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = sProcedure;
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            // The table is named Users whatever procedure fills it; its columns are whatever that
            // procedure returns.
            DataTable dtbTemp = new DataTable("Users");
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Open connection
            m_scoMainConnection.Open();

            //- Fill data values to the data table
            objSQLDataAdapter.Fill(dtbTemp);

            //- Close connection
            m_scoMainConnection.Close();

            objSQLCommand.Dispose();
            objSQLDataAdapter.Dispose();

            return dtbTemp;
        }

        #endregion
    }
}
