/*
 * Inserts and queries rows through the pr_LichSuTaiXiu_HK_* stored procedures, using SqlTypes
 * fields that callers fill through the properties before each call. Insert sends lBetMoney,
 * byId_viTriDatCuoc, iId_users, iId_taiXiuHK and lTienThang, then writes the returned key into
 * iId_lichSuTaiXiu_HK. The four select methods each fill and return a fresh DataTable named
 * LichSuTaiXiu_HK. They pass either no parameter, iId_taiXiuHK or iId_users. Each call opens the
 * inherited connection and closes it in a finally block, so calls on one instance must run one at
 * a time.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;

using System.Security.Cryptography;


namespace GalmeVio.Classes
{
    /// <summary>
    /// clsLichSuTaiXiu_HK
    /// </summary>
    /// <seealso cref="clsDBInteractionBase" />
    public class clsLichSuTaiXiu_HK : clsDBInteractionBase
    {
        /// <summary>
        /// Every SqlTypes field defaults to SQL NULL, and whatever is left unset reaches the
        /// procedure as NULL.
        /// </summary>
        private SqlInt64 m_lBetMoney;
        private SqlInt64 m_lTienThang;
        /// <summary>
        /// Neither Insert nor any select sends or fills this field; it holds only what a caller
        /// assigns through daTime.
        /// </summary>
        private SqlDateTime m_daTime;
        private SqlInt32 m_iId_users;
        private SqlInt32 m_iId_lichSuTaiXiu_HK;
        private SqlInt32 m_iId_taiXiuHK;
        /// <summary>
        /// SqlByte holds 0 to 255 and is sent as TinyInt.
        /// </summary>
        private SqlByte m_byId_viTriDatCuoc;

        #region nonQuery section

        #region Insert()
        /// <summary>
        /// Run the [pr_LichSuTaiXiu_HK_Insert]
        /// </summary>
        /// <returns>true on success</returns>
        public bool Insert()
        {
            // Parameters bind by name for a stored procedure, so adding the output key before
            // @ltienThang does not change the call.
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_HK_Insert]";
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Connection = m_scoMainConnection;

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

            // TinyInt with precision 3 matches SqlByte's 0 to 255 range.
            sqlCommand.Parameters.Add(new SqlParameter("@byid_viTriDatCuoc", 
                                                SqlDbType.TinyInt ,
                                                1, 
                                                ParameterDirection.Input, 
                                                false, 
                                                3,
                                                0,
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_byId_viTriDatCuoc));

            sqlCommand.Parameters.Add(new SqlParameter("@iid_users", 
                                                SqlDbType.Int ,
                                                4, 
                                                ParameterDirection.Input, 
                                                false, 
                                                10, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_iId_users));

            sqlCommand.Parameters.Add(new SqlParameter("@iid_taiXiuHK", 
                                                SqlDbType.Int ,
                                                4, 
                                                ParameterDirection.Input, 
                                                false, 
                                                10, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_iId_taiXiuHK));

            // Output direction: the new key comes back here after execution.
            sqlCommand.Parameters.Add(new SqlParameter("@iid_lichSuTaiXiu_HK", 
                                                SqlDbType.Int ,
                                                4, 
                                                ParameterDirection.Output, 
                                                false, 
                                                10, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_iId_lichSuTaiXiu_HK));

            sqlCommand.Parameters.Add(new SqlParameter("@ltienThang", 
                                                SqlDbType.BigInt ,
                                                8, 
                                                ParameterDirection.Input, 
                                                false, 
                                                19,
                                                0,
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_lTienThang));

            m_scoMainConnection.Open();
            try
            {
                sqlCommand.ExecuteNonQuery();

                // Storing the key lets iId_lichSuTaiXiu_HK identify the row just inserted without
                // a further query.
                m_iId_lichSuTaiXiu_HK = (SqlInt32)(sqlCommand.Parameters["@iid_lichSuTaiXiu_HK"].Value);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
            }
            // Returns true only when no exception escaped; failures surface as exceptions rather
            // than false.
            return true;
        }
        #endregion

        #endregion

        #region Variables, Properties, Constructor

        public SqlInt32 iId_lichSuTaiXiu_HK
        {
            get { return m_iId_lichSuTaiXiu_HK; }
            set { m_iId_lichSuTaiXiu_HK = value; }
        }

        public SqlInt64 lBetMoney
        {
            get { return m_lBetMoney; }
            set { m_lBetMoney = value; }
        }

        public SqlByte byId_viTriDatCuoc
        {
            get { return m_byId_viTriDatCuoc; }
            set { m_byId_viTriDatCuoc = value; }
        }

        public SqlDateTime daTime
        {
            get { return m_daTime; }
            set { m_daTime = value; }
        }

        public SqlInt32 iId_users
        {
            get { return m_iId_users; }
            set { m_iId_users = value; }
        }

        public SqlInt32 iId_taiXiuHK
        {
            get { return m_iId_taiXiuHK; }
            set { m_iId_taiXiuHK = value; }
        }

        public SqlInt64 lTienThang
        {
            get { return m_lTienThang; }
            set { m_lTienThang = value; }
        }

        #endregion

        /// <summary>
        /// No parameters are sent, so the instance fields play no part. The procedure alone decides
        /// which rows come back.
        /// </summary>
        public DataTable Select_TopThang()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_HK_Select_TopThang]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LichSuTaiXiu_HK");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;

            m_scoMainConnection.Open();
            try
            {
                sqlDataAdapter.Fill(dt);
            }
            finally
            {
                // Runs whether or not Fill throws, so the connection is closed on every path out
                // of the method.
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
            }

            return dt;
        }

        #region Additional DataAccess Methods

		/// <summary>
		/// Method SelectAll_With_IdTaiXiuHk
		/// </summary>
		/// <returns></returns>
        public DataTable SelectAll_With_IdTaiXiuHk()
        {
            // Fills the table with every row the procedure returns for m_iId_taiXiuHK. The table
            // is empty when none match; set iId_taiXiuHK first.
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_HK_SelectAll_With_IdTaiXiuHk]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LichSuTaiXiu_HK");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;

            sqlCommand.Parameters.Add(new SqlParameter("@iid_taiXiuHK", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_taiXiuHK));

            m_scoMainConnection.Open();
            try
            {
                sqlDataAdapter.Fill(dt);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
            }

            return dt;
        }

		/// <summary>
		/// Method Select_GanNhat_IdUser_With_IdUsers
		/// </summary>
		/// <returns></returns>
        public DataTable Select_GanNhat_IdUser_With_IdUsers()
        {
            SqlCommand sqlCommand = new SqlCommand();
            // The method name ends in _With_IdUsers, but the procedure it runs is
            // pr_LichSuTaiXiu_HK_Select_GanNhat_IdUser; use that name when tracing it in the
            // database.
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_HK_Select_GanNhat_IdUser]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LichSuTaiXiu_HK");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;

            // Sends the iId_users field, so that property must be set before calling or NULL is
            // passed.
            sqlCommand.Parameters.Add(new SqlParameter("@iid_users", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_users));

            m_scoMainConnection.Open();
            try
            {
                sqlDataAdapter.Fill(dt);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
            }

            return dt;
        }

		/// <summary>
		/// Method SelectTop30_With_IdUsers
		/// </summary>
		/// <returns></returns>
        public DataTable SelectTop30_With_IdUsers()
        {
            // Sends iId_users. Nothing on this side limits or trims the rows, so the table holds
            // exactly what the procedure returns.
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuTaiXiu_HK_SelectTop30_With_IdUsers]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LichSuTaiXiu_HK");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;

            sqlCommand.Parameters.Add(new SqlParameter("@iid_users", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_users));

            m_scoMainConnection.Open();
            try
            {
                sqlDataAdapter.Fill(dt);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
            }

            return dt;
        }
        #endregion
    }
}
