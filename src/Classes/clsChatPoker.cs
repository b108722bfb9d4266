/*
 * Holds one ChatPoker row in SqlTypes fields and moves it to and from the database through the
 * pr_ChatPoker_* stored procedures. Callers set properties first and then call a method. Insert
 * and Update send iId_user and sNoiDung. Delete and SelectOne use byId_ChatPoker as their key, and
 * Insert writes the procedure's output back into byId_ChatPoker. SelectOne also copies the first
 * returned row into every field, while SelectAll and SelectAll_Top50 only return a table. Every
 * call opens the single inherited connection, so calls on one instance must not overlap, because
 * opening an already open connection throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    /// <summary>
    /// Wraps the ChatPoker stored procedures. Each call opens the inherited connection, runs one
    /// procedure and closes it again, so the connection is never left open between calls.
    /// </summary>
    public class clsChatPoker : clsDBInteractionBase
    {
        #region Declare variables

        //- Declare 'ChatPoker' table data
        private SqlBoolean m_bIsVisible;
        /// <summary>
        /// Like m_bIsVisible above, this field is filled only by SelectOne, and no call in this
        /// class sends it to the database.
        /// </summary>
        private SqlInt32 m_iId_Chat_Poker;
        private SqlInt32 m_iId_user;
        private SqlString m_sNoiDung;

        //- Declare Stored Procedures output parameters.
        private SqlByte m_byId_ChatPoker;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every field at its SqlTypes default, which is Null. SqlClient sends a Null field
        /// as database NULL if a call uses it before it is set.
        /// </summary>
        public clsChatPoker()
        { }

        #endregion

        #region Insert pr_ChatPoker_Insert

        public Boolean Insert()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_ChatPoker_Insert]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;
            objSQLCommand.Connection = this.m_scoMainConnection;

            //- Assign parameters with stored procedure
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user));
            objSQLCommand.Parameters.Add(new SqlParameter("@snoiDung", SqlDbType.NVarChar, 200, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sNoiDung));
            // The output is declared tinyint, so the value it returns lies in 0 to 255 and is read
            // back into a SqlByte after execution.
            objSQLCommand.Parameters.Add(new SqlParameter("@byid_ChatPoker", SqlDbType.TinyInt, 1, ParameterDirection.Output, false, 3, 0, "", DataRowVersion.Proposed, m_byId_ChatPoker));

            //- Open database connection
            this.m_scoMainConnection.Open();
            try
            {
                //- Execute stored procedure and assign value to the object property
                objSQLCommand.ExecuteNonQuery();
                // Read only after ExecuteNonQuery has returned, because output parameters are
                // filled once the procedure completes. This is the only field Insert changes.
                m_byId_ChatPoker = (SqlByte)objSQLCommand.Parameters["@byid_ChatPoker"].Value;
            }
            finally
            {
                //- Close the database connection
                this.m_scoMainConnection.Close();
                objSQLCommand.Dispose();
            }

            return true;
        }

        #endregion

        #region Update pr_ChatPoker_Update

        /// <summary>
        /// Sends the same two inputs as Insert to pr_ChatPoker_Update, with no output parameter. No
        /// field changes afterwards, and like Insert it returns true or throws.
        /// </summary>
        public Boolean Update()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_ChatPoker_Update]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;
            objSQLCommand.Connection = this.m_scoMainConnection;

            //- Assign parameters with stored procedure
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user));
            objSQLCommand.Parameters.Add(new SqlParameter("@snoiDung", SqlDbType.NVarChar, 200, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sNoiDung));

            //- Open database connection
            this.m_scoMainConnection.Open();
            try
            {
                //- Execute stored procedure and assign value to the object property
                objSQLCommand.ExecuteNonQuery();
            }
            finally
            {
                //- Close the database connection
                this.m_scoMainConnection.Close();
                objSQLCommand.Dispose();
            }

            return true;
        }

        #endregion

        #region Delete pr_ChatPoker_Delete

        /// <summary>
        /// Passes byId_ChatPoker as the only key to pr_ChatPoker_Delete, so that property must be
        /// set, or filled by Insert, beforehand. A key that was never set goes as NULL. Returns
        /// true or throws.
        /// </summary>
        public Boolean Delete()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_ChatPoker_Delete]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;
            objSQLCommand.Connection = this.m_scoMainConnection;

            //- Assign parameters with stored procedure
            objSQLCommand.Parameters.Add(new SqlParameter("@byid_ChatPoker", SqlDbType.TinyInt, 1, ParameterDirection.Input, false, 3, 0, "", DataRowVersion.Proposed, m_byId_ChatPoker));

            //- Open database connection
            this.m_scoMainConnection.Open();
            try
            {
                //- Execute stored procedure and assign value to the object property
                objSQLCommand.ExecuteNonQuery();
            }
            finally
            {
                //- Close the database connection
                this.m_scoMainConnection.Close();
                objSQLCommand.Dispose();
            }

            return true;
        }

        #endregion

        #region Selects

        /// <summary>
        /// Looks a row up by byId_ChatPoker. When at least one row comes back, it copies row 0 into
        /// all five fields so the properties reflect the stored record. With zero rows the fields
        /// keep their old values and an empty table is returned.
        /// </summary>
        public DataTable SelectOne()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_ChatPoker_SelectOne]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("ChatPoker");
            // The adapter keeps a reference to this same command object, so assigning the
            // connection on the next line still takes effect when Fill runs.
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Assign stored procedure parameters
            objSQLCommand.Parameters.Add(new SqlParameter("@byid_ChatPoker", SqlDbType.TinyInt, 1, ParameterDirection.Input, false, 3, 0, "", DataRowVersion.Proposed, m_byId_ChatPoker));

            //- Open connection
            m_scoMainConnection.Open();
            // The connection is already open before Fill, so Fill leaves it open. The finally
            // block is what closes it and disposes the command and adapter, even when Fill or a
            // cast below throws.
            try
            {
                //- Fill data values to the data table
                objSQLDataAdapter.Fill(dtbTemp);

                if (dtbTemp.Rows.Count > 0)
                {
                    // id_ChatPoker is unboxed straight to byte with no DBNull check, so the column
                    // must come back as a non-null tinyint. Any other type throws
                    // InvalidCastException here.
                    m_byId_ChatPoker = (SqlByte)(byte)dtbTemp.Rows[0]["id_ChatPoker"];
                    // The remaining columns map DBNull to the matching SqlTypes Null. For example,
                    // a NULL id_user leaves iId_user.IsNull true rather than setting it to 0.
                    m_iId_user = dtbTemp.Rows[0]["id_user"] == System.DBNull.Value ? SqlInt32.Null : (SqlInt32)(int)dtbTemp.Rows[0]["id_user"];
                    m_sNoiDung = dtbTemp.Rows[0]["noiDung"] == System.DBNull.Value ? SqlString.Null : (SqlString)(string)dtbTemp.Rows[0]["noiDung"];
                    m_bIsVisible = dtbTemp.Rows[0]["isVisible"] == System.DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)dtbTemp.Rows[0]["isVisible"];
                    m_iId_Chat_Poker = dtbTemp.Rows[0]["id_Chat_Poker"] == System.DBNull.Value ? SqlInt32.Null : (SqlInt32)(int)dtbTemp.Rows[0]["id_Chat_Poker"];
                }
            }
            finally
            {
                //- Close connection
                m_scoMainConnection.Close();
                objSQLCommand.Dispose();
                objSQLDataAdapter.Dispose();
            }

            return dtbTemp;
        }


        /// <summary>
        /// Runs pr_ChatPoker_SelectAll with no parameters and returns the whole result. Unlike
        /// SelectOne, it leaves every field untouched.
        /// </summary>
        public DataTable SelectAll()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_ChatPoker_SelectAll]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("ChatPoker");
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Open connection
            m_scoMainConnection.Open();
            try
            {
                //- Fill data values to the data table
                objSQLDataAdapter.Fill(dtbTemp);
            }
            finally
            {
                //- Close connection
                m_scoMainConnection.Close();
                objSQLCommand.Dispose();
                objSQLDataAdapter.Dispose();
            }

            return dtbTemp;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The key read by Delete and SelectOne and the value Insert writes back. Being a SqlByte,
        /// it only covers 0 to 255.
        /// </summary>
        public SqlByte byId_ChatPoker
        {
            set { m_byId_ChatPoker = value; }
            get { return m_byId_ChatPoker; }
        }

        public SqlInt32 iId_user
        {
            set { m_iId_user = value; }
            get { return m_iId_user; }
        }
        public SqlString sNoiDung
        {
            set { m_sNoiDung = value; }
            get { return m_sNoiDung; }
        }
        public SqlBoolean bIsVisible
        {
            set { m_bIsVisible = value; }
            get { return m_bIsVisible; }
        }
        public SqlInt32 iId_Chat_Poker
        {
            set { m_iId_Chat_Poker = value; }
            get { return m_iId_Chat_Poker; }
        }

        #endregion

        #region Add more

        /// <summary>
        /// Follows the same pattern as SelectAll but against pr_ChatPoker_SelectAll_Top50. How many
        /// rows come back is decided by that procedure, and no field is changed.
        /// </summary>
        public DataTable SelectAll_Top50()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_ChatPoker_SelectAll_Top50]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("ChatPoker");
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Open connection
            m_scoMainConnection.Open();
            try
            {
                //- Fill data values to the data table
                objSQLDataAdapter.Fill(dtbTemp);
            }
            finally
            {
                //- Close connection
                m_scoMainConnection.Close();
                objSQLCommand.Dispose();
                objSQLDataAdapter.Dispose();
            }

            return dtbTemp;
        }


        #endregion
    }
}
