/*
 * Records and lists LichSuChuyenTien rows through stored procedures on the inherited connection.
 * Insert sends the two user ids, the amount and the reason taken from the properties. It then
 * stores the procedure's @iid_lichSuChuyenTien output in iId_lichSuChuyenTien. Select_Top20 is
 * independent of the fields: it takes a user id as an argument and returns the procedure's rows as
 * a DataTable. daTime is only held through its property, and neither call sends or fills it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    public class clsLichSuChuyenTien : clsDBInteractionBase
    {
        #region Declare variables

        //- Declare 'LichSuChuyenTien' table data
        private SqlInt64 m_lSoTienChuyen;
        private SqlDateTime m_daTime;
        private SqlInt32 m_iId_user_nhan;
        private SqlInt32 m_iId_lichSuChuyenTien;
        private SqlInt32 m_iId_user_chuyen;
        private SqlString m_sLyDoChuyenTien;

        #endregion

        #region Insert pr_LichSuChuyenTien_Insert

        /// <summary>
        /// Returns true whenever the procedure completes, and errors come out as exceptions. Fields
        /// never set are sent as database NULL, since default SqlTypes values are Null.
        /// </summary>
        public Boolean Insert()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_LichSuChuyenTien_Insert]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;
            objSQLCommand.Connection = this.m_scoMainConnection;

            //- Assign parameters with stored procedure
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user_chuyen", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user_chuyen));
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user_nhan", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user_nhan));
            // The amount goes as bigint, matching the SqlInt64 field, so any Int64 value can be
            // sent.
            objSQLCommand.Parameters.Add(new SqlParameter("@lsoTienChuyen", SqlDbType.BigInt, 8, ParameterDirection.Input, false, 19, 0, "", DataRowVersion.Proposed, m_lSoTienChuyen));
            // The reason is declared nvarchar(200), so it is sent as Unicode text.
            objSQLCommand.Parameters.Add(new SqlParameter("@slyDoChuyenTien", SqlDbType.NVarChar, 200, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sLyDoChuyenTien));
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_lichSuChuyenTien", SqlDbType.Int, 4, ParameterDirection.Output, false, 10, 0, "", DataRowVersion.Proposed, m_iId_lichSuChuyenTien));

            //- Open database connection
            this.m_scoMainConnection.Open();
            try
            {
                //- Execute stored procedure and assign value to the object property
                objSQLCommand.ExecuteNonQuery();
                // Read after ExecuteNonQuery returns, when the output value is available. This is
                // the only field Insert changes.
                m_iId_lichSuChuyenTien = (SqlInt32)objSQLCommand.Parameters["@iid_lichSuChuyenTien"].Value;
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
        #region Public Properties

        public SqlInt32 iId_lichSuChuyenTien
        {
            set { m_iId_lichSuChuyenTien = value; }
            get { return m_iId_lichSuChuyenTien; }
        }
        public SqlInt32 iId_user_chuyen
        {
            set { m_iId_user_chuyen = value; }
            get { return m_iId_user_chuyen; }
        }

        public SqlInt32 iId_user_nhan
        {
            set { m_iId_user_nhan = value; }
            get { return m_iId_user_nhan; }
        }
        public SqlDateTime daTime
        {
            set { m_daTime = value; }
            get { return m_daTime; }
        }
        public SqlInt64 lSoTienChuyen
        {
            set { m_lSoTienChuyen = value; }
            get { return m_lSoTienChuyen; }
        }

        public SqlString sLyDoChuyenTien
        {
            set { m_sLyDoChuyenTien = value; }
            get { return m_sLyDoChuyenTien; }
        }

        #endregion


        #region Add more

        /// <summary>
        /// id_user is passed in as a plain int argument rather than taken from a field. This call
        /// changes no field and only returns the filled table, closing the connection in its
        /// finally block.
        /// </summary>
        public DataTable Select_Top20(int id_user)
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_LichSuChuyenTien_Select_Top20]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("LichSuChuyenTien");
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Assign stored procedure parameters
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, id_user));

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
