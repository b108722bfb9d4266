/*
 * Holds one GiftCodes row in SqlTypes fields and offers two stored-procedure calls on the
 * inherited connection. Update sends five of the fields (id, code, gold, user and visibility) to
 * pr_GiftCodes_Update. SelectOne_MaGiftCode looks a row up by its code, records its id in
 * iId_giftCode and returns its gold amount. Callers set properties before each call. The start and
 * end time fields are only stored and read through their properties and are never sent or filled
 * by either call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    public class clsGiftCodes : clsDBInteractionBase
    {
        #region Declare variables

        //- Declare 'GiftCodes' table data
        private SqlInt64 m_lGold;
        private SqlBoolean m_bIsVisible;
        private SqlDateTime m_daStart_time;
        private SqlDateTime m_daEnd_time;
        private SqlInt32 m_iId_giftCode;
        private SqlInt32 m_iId_user;
        private SqlString m_sMa_giftCode;

        #endregion

        /// <summary>
        /// Returns true whenever the procedure runs, and failures come out as exceptions. Any sent
        /// field that was never set goes as database NULL, since default SqlTypes values are Null.
        /// </summary>
        public Boolean Update()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_GiftCodes_Update]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;
            objSQLCommand.Connection = this.m_scoMainConnection;

            //- Assign parameters with stored procedure
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_giftCode", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_giftCode));
            // The code is declared non-Unicode varchar(20), the same declaration
            // SelectOne_MaGiftCode uses for its lookup.
            objSQLCommand.Parameters.Add(new SqlParameter("@sma_giftCode", SqlDbType.VarChar, 20, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sMa_giftCode));
            objSQLCommand.Parameters.Add(new SqlParameter("@lgold", SqlDbType.BigInt, 8, ParameterDirection.Input, false, 19, 0, "", DataRowVersion.Proposed, m_lGold));
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user));
            objSQLCommand.Parameters.Add(new SqlParameter("@bisVisible", SqlDbType.Bit, 1, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_bIsVisible));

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

        #region Public Properties

        public SqlInt32 iId_giftCode
        {
            set { m_iId_giftCode = value; }
            get { return m_iId_giftCode; }
        }

        public SqlString sMa_giftCode
        {
            set { m_sMa_giftCode = value; }
            get { return m_sMa_giftCode; }
        }
        public SqlInt64 lGold
        {
            set { m_lGold = value; }
            get { return m_lGold; }
        }
        public SqlDateTime daEnd_time
        {
            set { m_daEnd_time = value; }
            get { return m_daEnd_time; }
        }
        public SqlDateTime daStart_time
        {
            set { m_daStart_time = value; }
            get { return m_daStart_time; }
        }
        public SqlInt32 iId_user
        {
            set { m_iId_user = value; }
            get { return m_iId_user; }
        }
        public SqlBoolean bIsVisible
        {
            set { m_bIsVisible = value; }
            get { return m_bIsVisible; }
        }

        #endregion


        #region Add more

        /// <summary>
        /// Finds the row whose code equals sMa_giftCode and returns its gold as a plain Int64
        /// rather than a SqlInt64. As a side effect it sets iId_giftCode from the same row.
        /// </summary>
        public Int64 SelectOne_MaGiftCode()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_GiftCodes_SelectOne_Ma]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("GiftCodes");
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Assign stored procedure parameters
            objSQLCommand.Parameters.Add(new SqlParameter("@sma_giftCode", SqlDbType.VarChar, 20, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_sMa_giftCode));

            // Starts at 0 and stays 0 when no row matches or when gold is NULL, so a caller sees 0
            // in both cases. For example, a match with gold 5000 returns 5000.
            Int64 lGoldReturn = 0;
            //- Open connection
            m_scoMainConnection.Open();
            try
            {
                //- Fill data values to the data table
                objSQLDataAdapter.Fill(dtbTemp);
                if (dtbTemp.Rows.Count > 0)
                {
                    // Only row 0 is read. id_giftCode is unboxed with no DBNull check, so it must
                    // come back as a non-null int. With no rows, iId_giftCode keeps whatever it
                    // held before the call.
                    m_iId_giftCode = (SqlInt32)(int)dtbTemp.Rows[0]["id_giftCode"];
                    // gold must come back as a bigint column, because the boxed value is unboxed
                    // straight to Int64 and any other type throws InvalidCastException.
                    lGoldReturn = dtbTemp.Rows[0]["gold"] == System.DBNull.Value ? 0 : (Int64)dtbTemp.Rows[0]["gold"];
                }
            }
            finally
            {
                //- Close connection
                m_scoMainConnection.Close();
                objSQLCommand.Dispose();
                objSQLDataAdapter.Dispose();
            }

            return lGoldReturn;
        }


        #endregion
    }
}
