using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    /// <summary>
    /// Wraps the Chat stored procedures: the general chat, as clsChatPoker is the live room's.
    /// </summary>
    public class clsChat : clsDBInteractionBase
    {
        #region Declare variables

        //- Declare 'Chat' table data
        private SqlInt32 m_iId_user;
        private SqlString m_sNoiDung;

        //- Declare Stored Procedures output parameters.
        private SqlInt32 m_iId_chat;

        #endregion

        #region Constructor

        public clsChat()
        { }

        #endregion

        #region Insert pr_Chat_Insert

        /// <summary>
        /// Inserts a message for iId_user with sNoiDung.
        /// </summary>
        public Boolean Insert()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_Chat_Insert]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;
            objSQLCommand.Connection = this.m_scoMainConnection;

            //- Assign parameters with stored procedure
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user));
            objSQLCommand.Parameters.Add(new SqlParameter("@snoiDung", SqlDbType.NVarChar, 200, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sNoiDung));
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_chat", SqlDbType.Int, 4, ParameterDirection.Output, false, 10, 0, "", DataRowVersion.Proposed, m_iId_chat));

            //- Open database connection
            this.m_scoMainConnection.Open();

            //- Execute stored procedure and assign value to the object property
            objSQLCommand.ExecuteNonQuery();
            m_iId_chat = (SqlInt32)objSQLCommand.Parameters["@iid_chat"].Value;

            //- Close the database connection
            this.m_scoMainConnection.Close();

            objSQLCommand.Dispose();

            return true;
        }

        #endregion

        #region Selects

        /// <summary>
        /// Returns every message, newest first, with the writer's fullName.
        /// </summary>
        public DataTable SelectAll()
        {
            return Select("dbo.[pr_Chat_SelectAll]");
        }

        #endregion

        #region Public Properties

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

        #endregion

        #region Add more

        /// <summary>
        /// Returns the last 50 messages, newest first, with the writer's fullName.
        /// </summary>
        public DataTable SelectAll_Top50()
        {
            return Select("dbo.[pr_Chat_SelectAll_Top50]");
        }

        private DataTable Select(string sProcedure)
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = sProcedure;
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("Chat");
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
