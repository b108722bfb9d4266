/*
 * Writes and queries rows through the pr_LichSuTaiXiu_* stored procedures, carrying one row's
 * values in SqlTypes fields that callers set through the properties before each call. Insert sends
 * iId_taiXiu, iId_user, bBetLocation, lBetMoney and lLateMoney, then stores the returned key in
 * iId_LichSuTaiXiu. Each select method builds a stored-procedure command on the inherited
 * connection, sends at most the user id and iId_taiXiu, and fills a fresh DataTable.
 * Select_With_IdTaiXiu_IdUser instead reduces its result to a byte code. Each method opens the
 * connection itself and closes it in a finally block, so one instance must not run two of them at
 * once.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;

using System.Security.Cryptography;


namespace GalmeVio.Classes
{
    /// <summary>
    /// clsLichSuTaiXiu
    /// </summary>
    /// <seealso cref="clsDBInteractionBase" />
    public class clsLichSuTaiXiu : clsDBInteractionBase
    {
        /// <summary>
        /// Unset fields stay SQL NULL by default and go to the procedures as NULL.
        /// </summary>
        private SqlInt64 m_lBetMoney;
        private SqlInt64 m_lLateMoney;
        /// <summary>
        /// Sent as a Bit. Select_With_IdTaiXiu_IdUser turns a stored betLocation of true or false
        /// into the codes 1 or 0.
        /// </summary>
        private SqlBoolean m_bBetLocation;
        /// <summary>
        /// Insert does not send this field and no method here fills it; it carries only what a
        /// caller assigns through daBetTime.
        /// </summary>
        private SqlDateTime m_daBetTime;
        private SqlInt32 m_iId_LichSuTaiXiu;
        private SqlInt32 m_iId_user;
        private SqlInt32 m_iId_taiXiu;

        #region nonQuery section

        #region Insert()
        /// <summary>
        /// Run the [pr_LichSuTaiXiu_Insert]
        /// </summary>
        /// <returns>true on success</returns>
        public bool Insert()
        {
            // With CommandType.StoredProcedure, parameters bind by name, so the order in which the
            // six are added does not matter to the call.
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_Insert]";
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Connection = m_scoMainConnection;

            sqlCommand.Parameters.Add(new SqlParameter("@iid_taiXiu", 
                                                SqlDbType.Int ,
                                                4, 
                                                ParameterDirection.Input, 
                                                false, 
                                                10, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_iId_taiXiu));

            sqlCommand.Parameters.Add(new SqlParameter("@iid_user", 
                                                SqlDbType.Int ,
                                                4, 
                                                ParameterDirection.Input, 
                                                false, 
                                                10, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_iId_user));

            // SqlBoolean.Null is sent as NULL, true as 1 and false as 0.
            sqlCommand.Parameters.Add(new SqlParameter("@bbetLocation", 
                                                SqlDbType.Bit ,
                                                1, 
                                                ParameterDirection.Input, 
                                                false, 
                                                0, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_bBetLocation));

            sqlCommand.Parameters.Add(new SqlParameter("@lbetMoney", 
                                                SqlDbType.BigInt ,
                                                8, 
                                                ParameterDirection.Input, 
                                                false, 
                                                19,
                                                0,
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_lBetMoney));

            // lLateMoney is passed as its own BigInt next to lBetMoney. Nothing here derives one
            // amount from the other; each is sent exactly as the caller set it.
            sqlCommand.Parameters.Add(new SqlParameter("@llateMoney", 
                                                SqlDbType.BigInt ,
                                                8, 
                                                ParameterDirection.Input, 
                                                false, 
                                                19,
                                                0,
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_lLateMoney));

            // Output only: the procedure fills this with the new key, which is read back right
            // after execution.
            sqlCommand.Parameters.Add(new SqlParameter("@iid_LichSuTaiXiu", 
                                                SqlDbType.Int ,
                                                4, 
                                                ParameterDirection.Output, 
                                                false, 
                                                10, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_iId_LichSuTaiXiu));

            m_scoMainConnection.Open();
            try
            {
                sqlCommand.ExecuteNonQuery();

                // After this assignment, iId_LichSuTaiXiu holds the inserted key, so a caller can
                // use it straight away.
                m_iId_LichSuTaiXiu = (SqlInt32)(sqlCommand.Parameters["@iid_LichSuTaiXiu"].Value);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
            }
            // Only reached without an exception. Errors from Open or from the procedure propagate
            // instead of producing false.
            return true;
        }
        #endregion

        #endregion

        #region Variables, Properties, Constructor

        public SqlInt32 iId_LichSuTaiXiu
        {
            get { return m_iId_LichSuTaiXiu; }
            set { m_iId_LichSuTaiXiu = value; }
        }

        public SqlInt32 iId_taiXiu
        {
            get { return m_iId_taiXiu; }
            set { m_iId_taiXiu = value; }
        }

        public SqlInt32 iId_user
        {
            get { return m_iId_user; }
            set { m_iId_user = value; }
        }

        public SqlBoolean bBetLocation
        {
            get { return m_bBetLocation; }
            set { m_bBetLocation = value; }
        }

        public SqlInt64 lBetMoney
        {
            get { return m_lBetMoney; }
            set { m_lBetMoney = value; }
        }

        public SqlDateTime daBetTime
        {
            get { return m_daBetTime; }
            set { m_daBetTime = value; }
        }

        public SqlInt64 lLateMoney
        {
            get { return m_lLateMoney; }
            set { m_lLateMoney = value; }
        }

        #endregion

        

        #region Additional DataAccess Methods

		/// <summary>
		/// Method SelectOne_With_IdUser
		/// </summary>
		/// <returns></returns>
        public DataTable SelectOne_With_IdUser()
        {
            // Fill loads every row the procedure returns for m_iId_user, not just one row, and the
            // table is empty when none match.
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_Select_With_IdUser]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LichSuTaiXiu");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;

            // Only the user id is sent; set iId_user first, or NULL is passed.
            sqlCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user));

            m_scoMainConnection.Open();
            try
            {
                sqlDataAdapter.Fill(dt);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
                sqlDataAdapter.Dispose();
            }

            return dt;
        }


        public DataTable SelectAll_NoIdTaiXiu()
        {
            // Sends no parameters, so none of the instance fields affect which rows come back.
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_SelectAll_NoIdTaiXiu]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LichSuTaiXiu");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;
            
            m_scoMainConnection.Open();
            try
            {
                sqlDataAdapter.Fill(dt);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
                sqlDataAdapter.Dispose();
            }
            
            return dt;
        }
        /// <summary>
        /// Takes no parameters. Its table is named taiXiu rather than LichSuTaiXiu, which matters
        /// to any caller that looks tables up by name or writes them out as XML.
        /// </summary>
        public DataTable Select_TopThang()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_Select_TopThang]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("taiXiu");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;

            m_scoMainConnection.Open();
            try
            {
                sqlDataAdapter.Fill(dt);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
                sqlDataAdapter.Dispose();
            }

            return dt;
        }
        /// <summary>
        /// Returns every row the procedure gives for iId_taiXiu, as a fresh table that is empty
        /// when nothing matches.
        /// </summary>
        public DataTable SelectAll_IdTaiXiu()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_SelectAll_IdTaiXiu]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LichSuTaiXiu");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;


            // Reads the iId_taiXiu property instead of the field. Both yield m_iId_taiXiu, so the
            // value sent is the same.
            sqlCommand.Parameters.Add(new SqlParameter("@iid_taiXiu", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, iId_taiXiu));

            m_scoMainConnection.Open();
            try
            {
                sqlDataAdapter.Fill(dt);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
                sqlDataAdapter.Dispose();
            }

            return dt;
        }

        /// <summary>
        /// Method Select_With_IdTaiXiu_IdUser
        /// </summary>
        /// <returns></returns>
        public byte Select_With_IdTaiXiu_IdUser()
        {
            // Collapses the lookup for one user and one iId_taiXiu into a code. It returns 1 when
            // the first row's betLocation is true, 0 when it is false, and 2 when no row comes
            // back. If several rows return, only the first one decides the result.
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_Select_With_IdTaiXiu_IdUser]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LichSuTaiXiu");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;

            // Both ids are sent; set iId_user and iId_taiXiu before calling, or NULL goes for the
            // missing one.
            sqlCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user));
            sqlCommand.Parameters.Add(new SqlParameter("@iid_taiXiu", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, iId_taiXiu));

            m_scoMainConnection.Open();
            try
            {
                // The connection stays open through the row check; the finally below closes it on
                // every path.
                sqlDataAdapter.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    // The unboxing cast needs a non-null bit value. A NULL betLocation throws
                    // InvalidCastException, which leaves the method once the finally block has
                    // closed the connection.
                    if ((bool)dt.Rows[0]["betLocation"] == true)
                    {
                        // These releases run before the return, and the finally block then repeats
                        // Close and Dispose. Calling either a second time on SqlConnection,
                        // SqlCommand or SqlDataAdapter does not throw.
                        m_scoMainConnection.Close();
                        sqlCommand.Dispose();
                        sqlDataAdapter.Dispose();

                        return 1;
                    }
                    else
                    {
                        m_scoMainConnection.Close();
                        sqlCommand.Dispose();
                        sqlDataAdapter.Dispose();

                        return 0;
                    }
                }
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
                sqlDataAdapter.Dispose();
            }

            // Reached only when Fill returned no rows, after the finally block has closed the
            // connection.
            return 2;

            
        }
        #endregion
    }
}
