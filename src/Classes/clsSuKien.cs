/*
 * Reads and writes rows of a SuKien table through stored procedures, one procedure call per
 * method, on the connection inherited from clsDBInteractionBase. The six private fields act as the
 * current record. Insert and Update send all of them, and Insert writes the new id back. Delete
 * and SelectOne use only the id, and SelectOne overwrites every field from the first row it gets.
 * SelectAll and SelectAll_TonTai return tables without touching the fields. Each method opens the
 * shared connection itself and closes it in a finally block, so the connection must be closed
 * whenever a method is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    public class clsSuKien : clsDBInteractionBase
    {
        public clsSuKien() { }

        public bool Insert()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_SuKien_Insert]";
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection = m_scoMainConnection;
            // A field holding a Sql*.Null value is sent as database NULL, so a field that was
            // never set inserts a NULL column.
            cmd.Parameters.Add(new SqlParameter("@dastartTime", SqlDbType.DateTime, 8, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_daStartTime));
            cmd.Parameters.Add(new SqlParameter("@daendTime", SqlDbType.DateTime, 8, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_daEndTime));
            // A size of 50 caps the title, and SqlClient truncates a longer input string to 50
            // characters; the size of 200 applies to the link in the same way.
            cmd.Parameters.Add(new SqlParameter("@stieuDe", SqlDbType.NVarChar, 50, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sTieuDe));
            cmd.Parameters.Add(new SqlParameter("@slink", SqlDbType.VarChar, 200, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sLink));
            cmd.Parameters.Add(new SqlParameter("@bisVisible", SqlDbType.Bit, 1, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_bIsVisible));
            // The value passed here is not sent in because the direction is Output; the procedure
            // supplies the new id.
            cmd.Parameters.Add(new SqlParameter("@iid_SuKien", SqlDbType.Int, 4, ParameterDirection.Output, false, 10, 0, "", DataRowVersion.Proposed, m_iId_SuKien));
            // The connection must be closed at this point. SqlConnection.Open throws
            // InvalidOperationException if it is already open, so these methods cannot be nested
            // or run at the same time on one instance.
            m_scoMainConnection.Open();
            try
            {
                cmd.ExecuteNonQuery();
                // Copying the output back means a later Update or Delete on this object targets
                // the row just created.
                m_iId_SuKien = (SqlInt32)cmd.Parameters["@iid_SuKien"].Value;
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Uses the same parameters as Insert, except that the id is an input that selects the row.
        /// Set iId_SuKien first, for example through Insert or SelectOne.
        /// </summary>
        public bool Update()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_SuKien_Update]";
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection = m_scoMainConnection;
            cmd.Parameters.Add(new SqlParameter("@iid_SuKien", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_SuKien));
            cmd.Parameters.Add(new SqlParameter("@dastartTime", SqlDbType.DateTime, 8, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_daStartTime));
            cmd.Parameters.Add(new SqlParameter("@daendTime", SqlDbType.DateTime, 8, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_daEndTime));
            cmd.Parameters.Add(new SqlParameter("@stieuDe", SqlDbType.NVarChar, 50, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sTieuDe));
            cmd.Parameters.Add(new SqlParameter("@slink", SqlDbType.VarChar, 200, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sLink));
            cmd.Parameters.Add(new SqlParameter("@bisVisible", SqlDbType.Bit, 1, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_bIsVisible));
            m_scoMainConnection.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Only the id is sent; the other fields keep their values after the call.
        /// </summary>
        public bool Delete()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_SuKien_Delete]";
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Connection = m_scoMainConnection;
            cmd.Parameters.Add(new SqlParameter("@iid_SuKien", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_SuKien));
            m_scoMainConnection.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Returns the filled table and also loads the first row into the fields. When no row comes
        /// back, the table is empty and every field keeps its earlier value.
        /// </summary>
        public DataTable SelectOne()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_SuKien_SelectOne]";
            cmd.CommandType = CommandType.StoredProcedure;
            var dataTbl = new DataTable("SuKien");
            // The adapter holds the command object itself, so setting cmd.Connection afterwards
            // still takes effect when Fill runs.
            var adpData = new SqlDataAdapter(cmd);
            cmd.Connection = m_scoMainConnection;
            cmd.Parameters.Add(new SqlParameter("@iid_SuKien", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_SuKien));
            m_scoMainConnection.Open();
            try
            {
                // Fill leaves a connection that was already open still open, so the Close in the
                // finally block is what releases it.
                adpData.Fill(dataTbl);
                if (dataTbl.Rows.Count > 0)
                {
                    m_iId_SuKien = (int)dataTbl.Rows[0]["id_SuKien"]; ;
                    // Each nullable column maps DBNull to the matching Sql*.Null. For example, a
                    // row with endTime NULL leaves daEndTime.IsNull true instead of failing on the
                    // DateTime cast.
                    m_daStartTime = dataTbl.Rows[0]["startTime"] == DBNull.Value ? SqlDateTime.Null : (SqlDateTime)(DateTime)dataTbl.Rows[0]["startTime"];
                    m_daEndTime = dataTbl.Rows[0]["endTime"] == DBNull.Value ? SqlDateTime.Null : (SqlDateTime)(DateTime)dataTbl.Rows[0]["endTime"];
                    m_sTieuDe = dataTbl.Rows[0]["tieuDe"] == DBNull.Value ? SqlString.Null : (SqlString)(string)dataTbl.Rows[0]["tieuDe"];
                    m_sLink = dataTbl.Rows[0]["link"] == DBNull.Value ? SqlString.Null : (SqlString)(string)dataTbl.Rows[0]["link"];
                    m_bIsVisible = dataTbl.Rows[0]["isVisible"] == DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)dataTbl.Rows[0]["isVisible"];
                }
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
                adpData.Dispose();
            }
            return dataTbl;
        }

        /// <summary>
        /// Returns every row the procedure yields as a table named SuKien; the record fields are
        /// not changed.
        /// </summary>
        public DataTable SelectAll()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_SuKien_SelectAll]";
            cmd.CommandType = CommandType.StoredProcedure;
            var dataTbl = new DataTable("SuKien");
            var adpData = new SqlDataAdapter(cmd);
            cmd.Connection = m_scoMainConnection;
            m_scoMainConnection.Open();
            try
            {
                adpData.Fill(dataTbl);
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
                adpData.Dispose();
            }
            return dataTbl;
        }
        #region Properties
        /// <summary>
        /// These are pass-through properties with no validation. Null values are accepted and are
        /// later sent as NULL by Insert and Update.
        /// </summary>
        public SqlInt32 iId_SuKien
        {
            get { return m_iId_SuKien; }
            set { m_iId_SuKien = value; }
        }

        public SqlDateTime daStartTime
        {
            get { return m_daStartTime; }
            set { m_daStartTime = value; }
        }

        public SqlDateTime daEndTime
        {
            get { return m_daEndTime; }
            set { m_daEndTime = value; }
        }

        public SqlString sTieuDe
        {
            get { return m_sTieuDe; }
            set { m_sTieuDe = value; }
        }

        public SqlString sLink
        {
            get { return m_sLink; }
            set { m_sLink = value; }
        }

        public SqlBoolean bIsVisible
        {
            get { return m_bIsVisible; }
            set { m_bIsVisible = value; }
        }

        #endregion

        #region Properties
        /// <summary>
        /// The default value of each of these Sql* structs is Null, so a new object holds all-Null
        /// fields until they are set or loaded.
        /// </summary>
        private SqlBoolean m_bIsVisible;
        private SqlDateTime m_daEndTime;
        private SqlDateTime m_daStartTime;
        private SqlInt32 m_iId_SuKien;
        private SqlString m_sTieuDe;
        private SqlString m_sLink;
        #endregion
        #region Method
        /// <summary>
        /// Works the same way as SelectAll but calls a different procedure; which rows come back is
        /// decided in the database.
        /// </summary>
        public DataTable SelectAll_TonTai()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_SuKien_SelectAll_TonTai]";
            cmd.CommandType = CommandType.StoredProcedure;
            var dataTbl = new DataTable("SuKien");
            var adpData = new SqlDataAdapter(cmd);
            cmd.Connection = m_scoMainConnection;
            m_scoMainConnection.Open();
            try
            {
                adpData.Fill(dataTbl);
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
                adpData.Dispose();
            }
            return dataTbl;
        }
        #endregion
    }
}
