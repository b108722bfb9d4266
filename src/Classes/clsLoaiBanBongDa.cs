/*
 * Loads one or all rows through the pr_LoaiBanBongDa_* procedures. SelectOne sends
 * m_byId_loaiBanBongDa and, when a row comes back, copies its id, name and isVisible columns into
 * the fields, so the properties then mirror that row. SelectAll only returns the table and leaves
 * the fields untouched. Both methods open and close the inherited connection within the call.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;

using System.Security.Cryptography;


namespace GalmeVio.Classes
{
    /// <summary>
    /// clsLoaiBanBongDa
    /// </summary>
    /// <seealso cref="clsDBInteractionBase" />
    public class clsLoaiBanBongDa : clsDBInteractionBase
    {
        private SqlBoolean m_bIsVisible;
        private SqlString m_sName;
        private SqlByte m_byId_loaiBanBongDa;

        #region Variables, Properties, Constructor
        public clsLoaiBanBongDa()
        {
        }
        /// <summary>
        /// Set byId_loaiBanBongDa before calling. With no matching row, the fields keep their
        /// earlier values and an empty table is returned, so check Rows.Count rather than the
        /// properties to know whether anything was found.
        /// </summary>
        public DataTable SelectOne()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LoaiBanBongDa_SelectOne]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LoaiBanBongDa");
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);

            sqlCommand.Connection = m_scoMainConnection;

            sqlCommand.Parameters.Add(new SqlParameter("@byid_loaiBanBongDa", SqlDbType.TinyInt, 1, ParameterDirection.Input, false, 3, 0, "", DataRowVersion.Proposed, m_byId_loaiBanBongDa));

            m_scoMainConnection.Open();
            try
            {
                sqlDataAdapter.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    // Only the first row is read. The id is cast without a DBNull check, unlike
                    // the two columns below, so a NULL id would throw InvalidCastException.
                    m_byId_loaiBanBongDa = (SqlByte)(byte)dt.Rows[0]["id_loaiBanBongDa"];
                    // DBNull becomes SqlString.Null, which lets sName.IsNull tell a missing name
                    // apart from an empty one.
                    m_sName = (dt.Rows[0]["name"] == DBNull.Value) ? SqlString.Null :      (SqlString)(System.String)dt.Rows[0]["name"];
                    m_bIsVisible = (dt.Rows[0]["isVisible"] == DBNull.Value) ? SqlBoolean.Null :      (SqlBoolean)(System.Boolean)dt.Rows[0]["isVisible"];
                }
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
        /// Reads no fields and changes none; the returned table is the whole result.
        /// </summary>
        public DataTable SelectAll()
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "dbo.[pr_LoaiBanBongDa_SelectAll]";
            sqlCommand.CommandType = CommandType.StoredProcedure;

            DataTable dt = new DataTable("LoaiBanBongDa");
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

        public SqlByte byId_loaiBanBongDa
        {
            get { return m_byId_loaiBanBongDa; }
            set { m_byId_loaiBanBongDa = value; }
        }

        public SqlString sName
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        public SqlBoolean bIsVisible
        {
            get { return m_bIsVisible; }
            set { m_bIsVisible = value; }
        }
        #endregion
    }
}
