/*
 * Holds one KeoBongDa row in ten SqlTypes fields and reads such rows through stored procedures on
 * the inherited connection. SelectOne uses iId_keoBongDa as its key and copies the first returned
 * row into all ten fields. SelectAll and SelectAll_ChuaTongKet take no parameters and only return
 * a DataTable. Only read calls are offered, so the properties carry a loaded record to callers or
 * set the key before SelectOne. Each call opens the connection, runs one procedure and closes it
 * in a finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    public class clsKeoBongDa : clsDBInteractionBase
    {
        #region Declare variables

        //- Declare 'KeoBongDa' table data
        private SqlBoolean m_bIsVisible;
        private SqlDateTime m_daTime;
        private SqlInt32 m_iId_keoBongDa;
        /// <summary>
        /// The four kq fields are SqlByte, matching tinyint columns, so each holds 0 to 255 or
        /// Null.
        /// </summary>
        private SqlByte m_byKqChanLe;
        private SqlByte m_byKqGiaoBong;
        private SqlByte m_byKqThangThua;
        private SqlByte m_byKqTaiXiu;
        /// <summary>
        /// The two tyLeChap values are kept as the strings the columns return, and nothing in this
        /// class parses them.
        /// </summary>
        private SqlString m_sTyLeChapTaiXiu;
        private SqlString m_sName;
        private SqlString m_sTyLeChapThangThua;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every field at its SqlTypes default, which is Null, so calling SelectOne before
        /// setting iId_keoBongDa sends NULL as the key.
        /// </summary>
        public clsKeoBongDa()
        { }

        #endregion

        #region Selects


        /// <summary>
        /// Looks a row up by iId_keoBongDa. With one or more rows it overwrites every field from
        /// row 0. With none it leaves the fields as they were and returns an empty table.
        /// </summary>
        public DataTable SelectOne()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_KeoBongDa_SelectOne]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("KeoBongDa");
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Assign stored procedure parameters
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_keoBongDa", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_keoBongDa));

            //- Open connection
            m_scoMainConnection.Open();
            // Because the connection is already open, Fill does not close it itself. The finally
            // block closes it and disposes the command and adapter even if Fill or a cast below
            // throws.
            try
            {
                //- Fill data values to the data table
                objSQLDataAdapter.Fill(dtbTemp);

                if (dtbTemp.Rows.Count > 0)
                {
                    // Only id_keoBongDa is unboxed without a DBNull check, so it must be a
                    // non-null int. Every other column maps DBNull to the matching SqlTypes Null.
                    m_iId_keoBongDa = (SqlInt32)(int)dtbTemp.Rows[0]["id_keoBongDa"];
                    m_sName = dtbTemp.Rows[0]["name"] == System.DBNull.Value ? SqlString.Null : (SqlString)(string)dtbTemp.Rows[0]["name"];
                    // time is unboxed as DateTime and wrapped in SqlDateTime, which covers only
                    // the SQL datetime range of years 1753 to 9999.
                    m_daTime = dtbTemp.Rows[0]["time"] == System.DBNull.Value ? SqlDateTime.Null : (SqlDateTime)(DateTime)dtbTemp.Rows[0]["time"];
                    m_sTyLeChapThangThua = dtbTemp.Rows[0]["tyLeChapThangThua"] == System.DBNull.Value ? SqlString.Null : (SqlString)(string)dtbTemp.Rows[0]["tyLeChapThangThua"];
                    m_sTyLeChapTaiXiu = dtbTemp.Rows[0]["tyLeChapTaiXiu"] == System.DBNull.Value ? SqlString.Null : (SqlString)(string)dtbTemp.Rows[0]["tyLeChapTaiXiu"];
                    // The result columns are unboxed as byte, so they must come back as tinyint,
                    // and an int column would throw InvalidCastException here. A NULL kqThangThua,
                    // for instance, leaves byKqThangThua.IsNull true.
                    m_byKqThangThua = dtbTemp.Rows[0]["kqThangThua"] == System.DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dtbTemp.Rows[0]["kqThangThua"];
                    m_byKqTaiXiu = dtbTemp.Rows[0]["kqTaiXiu"] == System.DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dtbTemp.Rows[0]["kqTaiXiu"];
                    m_byKqGiaoBong = dtbTemp.Rows[0]["kqGiaoBong"] == System.DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dtbTemp.Rows[0]["kqGiaoBong"];
                    m_byKqChanLe = dtbTemp.Rows[0]["kqChanLe"] == System.DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dtbTemp.Rows[0]["kqChanLe"];
                    m_bIsVisible = dtbTemp.Rows[0]["isVisible"] == System.DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)dtbTemp.Rows[0]["isVisible"];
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
        /// Runs pr_KeoBongDa_SelectAll without parameters and returns its rows. No field is
        /// touched.
        /// </summary>
        public DataTable SelectAll()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_KeoBongDa_SelectAll]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("KeoBongDa");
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

        public SqlInt32 iId_keoBongDa
        {
            set { m_iId_keoBongDa = value; }
            get { return m_iId_keoBongDa; }
        }

        public SqlString sName
        {
            set { m_sName = value; }
            get { return m_sName; }
        }
        public SqlDateTime daTime
        {
            set { m_daTime = value; }
            get { return m_daTime; }
        }
        public SqlString sTyLeChapThangThua
        {
            set { m_sTyLeChapThangThua = value; }
            get { return m_sTyLeChapThangThua; }
        }
        public SqlString sTyLeChapTaiXiu
        {
            set { m_sTyLeChapTaiXiu = value; }
            get { return m_sTyLeChapTaiXiu; }
        }
        public SqlByte byKqThangThua
        {
            set { m_byKqThangThua = value; }
            get { return m_byKqThangThua; }
        }
        public SqlByte byKqTaiXiu
        {
            set { m_byKqTaiXiu = value; }
            get { return m_byKqTaiXiu; }
        }
        public SqlByte byKqGiaoBong
        {
            set { m_byKqGiaoBong = value; }
            get { return m_byKqGiaoBong; }
        }
        public SqlByte byKqChanLe
        {
            set { m_byKqChanLe = value; }
            get { return m_byKqChanLe; }
        }
        public SqlBoolean bIsVisible
        {
            set { m_bIsVisible = value; }
            get { return m_bIsVisible; }
        }

        #endregion

        #region Add more

        /// <summary>
        /// Has the same shape as SelectAll but calls pr_KeoBongDa_SelectAll_ChuaTongKet. Which rows
        /// it returns is decided entirely by that procedure, and no field changes.
        /// </summary>
        public DataTable SelectAll_ChuaTongKet()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_KeoBongDa_SelectAll_ChuaTongKet]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("KeoBongDa");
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
