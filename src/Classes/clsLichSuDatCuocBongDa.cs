/*
 * Inserts one row through pr_LichSuDatCuocBongDa_Insert and reads rows back by iId_banBongDa,
 * carrying the row's values in SqlTypes fields that callers set through the properties before each
 * call. Insert sends iId_user, iId_banBongDa, lBetMoney and bIsVisible, then writes the key the
 * procedure hands back into iId_lichSuDatCuocBongDa. SelectAll_IdBanBongDa sends only
 * iId_banBongDa and returns a fresh DataTable. Both methods open the connection inherited from
 * clsDBInteractionBase, use it and close it in a finally block within the same call, so nothing
 * stays open between calls.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;

using System.Security.Cryptography;


namespace GalmeVio.Classes
{
    /// <summary>
    /// clsLichSuDatCuocBongDa
    /// </summary>
    /// <seealso cref="clsDBInteractionBase" />
    public class clsLichSuDatCuocBongDa : clsDBInteractionBase
    {
        /// <summary>
        /// Every SqlTypes field starts as SQL NULL, its default struct value, so a field a caller
        /// never sets is sent to the procedure as NULL rather than as zero or false.
        /// </summary>
        private SqlInt64 m_lBetMoney;
        private SqlBoolean m_bIsVisible;
        /// <summary>
        /// Neither method here sends or fills m_daTime; it holds only what a caller assigns through
        /// daTime.
        /// </summary>
        private SqlDateTime m_daTime;
        private SqlInt32 m_iId_lichSuDatCuocBongDa;
        private SqlInt32 m_iId_user;
        private SqlInt32 m_iId_banBongDa;

        #region nonQuery section

        #region Insert()
        /// <summary>
        /// Run the [pr_LichSuDatCuocBongDa_Insert]
        /// </summary>
        /// <returns>true on success</returns>
        public bool Insert()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuDatCuocBongDa_Insert]";
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Connection = m_scoMainConnection;

            // Arguments follow SqlParameter(name, type, size, direction, isNullable, precision,
            // scale, sourceColumn, sourceVersion, value). The source column and row version only
            // matter to DataAdapter updates and have no effect on this ExecuteNonQuery call.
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

            sqlCommand.Parameters.Add(new SqlParameter("@iid_banBongDa", 
                                                SqlDbType.Int ,
                                                4, 
                                                ParameterDirection.Input, 
                                                false, 
                                                10, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_iId_banBongDa));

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

            sqlCommand.Parameters.Add(new SqlParameter("@bisVisible", 
                                                SqlDbType.Bit ,
                                                1, 
                                                ParameterDirection.Input, 
                                                false, 
                                                0, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_bIsVisible));

            // Output direction: the procedure supplies the new row's key, and the line after
            // ExecuteNonQuery reads it back.
            sqlCommand.Parameters.Add(new SqlParameter("@iid_lichSuDatCuocBongDa", 
                                                SqlDbType.Int ,
                                                4, 
                                                ParameterDirection.Output, 
                                                false, 
                                                10, 
                                                0, 
                                                "", 
                                                DataRowVersion.Proposed, 
                                                m_iId_lichSuDatCuocBongDa));

            // If ExecuteNonQuery throws, the finally below still closes the shared connection.
            m_scoMainConnection.Open();
            try
            {
                sqlCommand.ExecuteNonQuery();

                // Storing the returned key here means iId_lichSuDatCuocBongDa identifies the
                // inserted row as soon as Insert returns, without another query.
                m_iId_lichSuDatCuocBongDa = (SqlInt32)(sqlCommand.Parameters["@iid_lichSuDatCuocBongDa"].Value);
            }
            finally
            {
                m_scoMainConnection.Close();
                sqlCommand.Dispose();
            }
            // Reached only when no exception escaped. A failure in Open or in the procedure
            // surfaces as an exception and never as a false return.
            return true;
        }
        #endregion

        #endregion

        #region Variables, Properties, Constructor

        public SqlInt32 iId_lichSuDatCuocBongDa
        {
            get { return m_iId_lichSuDatCuocBongDa; }
            set { m_iId_lichSuDatCuocBongDa = value; }
        }

        public SqlInt32 iId_user
        {
            get { return m_iId_user; }
            set { m_iId_user = value; }
        }

        public SqlDateTime daTime
        {
            get { return m_daTime; }
            set { m_daTime = value; }
        }

        public SqlInt32 iId_banBongDa
        {
            get { return m_iId_banBongDa; }
            set { m_iId_banBongDa = value; }
        }

        public SqlInt64 lBetMoney
        {
            get { return m_lBetMoney; }
            set { m_lBetMoney = value; }
        }

        public SqlBoolean bIsVisible
        {
            get { return m_bIsVisible; }
            set { m_bIsVisible = value; }
        }


        /// <summary>
        /// Fills a table named LichSuDatCuocBongDa with every row the procedure returns for
        /// m_iId_banBongDa, so set iId_banBongDa before calling or NULL is sent. When nothing
        /// matches, the caller gets an empty DataTable, never null.
        /// </summary>
        public DataTable SelectAll_IdBanBongDa()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LichSuDatCuocBongDa_SelectAll_IdBanBongDa]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LichSuDatCuocBongDa");
            // The adapter keeps a reference to sqlCommand, so the connection and parameter set
            // after this line still apply when Fill runs.
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;
            
            
            sqlCommand.Parameters.Add(new SqlParameter("@iid_banBongDa", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_banBongDa));

            // Because the connection is opened first, Fill leaves it open and the finally closes
            // it. SqlConnection.Open throws if the connection is already open, so calls on one
            // instance must not overlap.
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

        #endregion
    }
}
