using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    /// <summary>
    /// Wraps the BanBongDa stored procedures: a football table that a user opens on one match,
    /// one side and one type, with a stake that the other users bet against.
    /// </summary>
    public class clsBanBongDa : clsDBInteractionBase
    {
        #region Declare variables

        //- Declare 'BanBongDa' table data
        private SqlInt32 m_iId_BanBongDa;
        private SqlInt32 m_iId_keoBongDa;
        private SqlInt32 m_iId_user;
        private SqlByte m_byId_loaiBanBongDa;
        private SqlByte m_byTyLeAn;
        private SqlByte m_byTyLeBo;
        private SqlBoolean m_bChuBanChon_ChuKhach;
        private SqlInt64 m_lBetMoney;
        private SqlInt64 m_lBetMoney_ConLai;
        private SqlBoolean m_bIsVisible;

        #endregion

        #region Constructor

        public clsBanBongDa()
        { }

        #endregion

        #region Insert pr_BanBongDa_Insert

        /// <summary>
        /// Inserts a table from the fields and stores the new id in iId_BanBongDa.
        /// </summary>
        public Boolean Insert()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_BanBongDa_Insert]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;
            objSQLCommand.Connection = this.m_scoMainConnection;

            //- Assign parameters with stored procedure
            AddColumnParameters(objSQLCommand);
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_BanBongDa", SqlDbType.Int, 4, ParameterDirection.Output, false, 10, 0, "", DataRowVersion.Proposed, m_iId_BanBongDa));

            //- Open database connection
            this.m_scoMainConnection.Open();

            //- Execute stored procedure and assign value to the object property
            objSQLCommand.ExecuteNonQuery();
            m_iId_BanBongDa = (SqlInt32)objSQLCommand.Parameters["@iid_BanBongDa"].Value;

            //- Close the database connection
            this.m_scoMainConnection.Close();

            objSQLCommand.Dispose();

            return true;
        }

        #endregion

        #region Update pr_BanBongDa_Update

        /// <summary>
        /// Writes the fields that are set to the table of iId_BanBongDa.
        /// </summary>
        public Boolean Update()
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = "dbo.[pr_BanBongDa_Update]";
            objSQLCommand.CommandType = CommandType.StoredProcedure;
            objSQLCommand.Connection = this.m_scoMainConnection;

            //- Assign parameters with stored procedure
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_BanBongDa", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_BanBongDa));
            AddColumnParameters(objSQLCommand);

            //- Open database connection
            this.m_scoMainConnection.Open();

            //- Execute stored procedure
            objSQLCommand.ExecuteNonQuery();

            //- Close the database connection
            this.m_scoMainConnection.Close();

            objSQLCommand.Dispose();

            return true;
        }

        private void AddColumnParameters(SqlCommand objSQLCommand)
        {
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_keoBongDa", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_keoBongDa));
            objSQLCommand.Parameters.Add(new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user));
            objSQLCommand.Parameters.Add(new SqlParameter("@byid_loaiBanBongDa", SqlDbType.TinyInt, 1, ParameterDirection.Input, false, 3, 0, "", DataRowVersion.Proposed, m_byId_loaiBanBongDa));
            objSQLCommand.Parameters.Add(new SqlParameter("@bytyLeAn", SqlDbType.TinyInt, 1, ParameterDirection.Input, false, 3, 0, "", DataRowVersion.Proposed, m_byTyLeAn));
            objSQLCommand.Parameters.Add(new SqlParameter("@bytyLeBo", SqlDbType.TinyInt, 1, ParameterDirection.Input, false, 3, 0, "", DataRowVersion.Proposed, m_byTyLeBo));
            objSQLCommand.Parameters.Add(new SqlParameter("@bchuBanChon_ChuKhach", SqlDbType.Bit, 1, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_bChuBanChon_ChuKhach));
            objSQLCommand.Parameters.Add(new SqlParameter("@lbetMoney", SqlDbType.BigInt, 8, ParameterDirection.Input, false, 19, 0, "", DataRowVersion.Proposed, m_lBetMoney));
            objSQLCommand.Parameters.Add(new SqlParameter("@lbetMoney_ConLai", SqlDbType.BigInt, 8, ParameterDirection.Input, false, 19, 0, "", DataRowVersion.Proposed, m_lBetMoney_ConLai));
            objSQLCommand.Parameters.Add(new SqlParameter("@bisVisible", SqlDbType.Bit, 1, ParameterDirection.Input, false, 0, 0, "", DataRowVersion.Proposed, m_bIsVisible));
        }

        #endregion

        #region Selects

        /// <summary>
        /// Loads the table of iId_BanBongDa into the fields and also returns the filled table.
        /// </summary>
        public DataTable SelectOne()
        {
            DataTable dtbTemp = Select("dbo.[pr_BanBongDa_SelectOne]", IdParameter());

            if (dtbTemp.Rows.Count > 0)
            {
                DataRow row = dtbTemp.Rows[0];
                m_iId_BanBongDa = (SqlInt32)(int)row["id_BanBongDa"];
                m_iId_keoBongDa = row["id_keoBongDa"] == System.DBNull.Value ? SqlInt32.Null : (SqlInt32)(int)row["id_keoBongDa"];
                m_iId_user = row["id_user"] == System.DBNull.Value ? SqlInt32.Null : (SqlInt32)(int)row["id_user"];
                m_byId_loaiBanBongDa = row["id_loaiBanBongDa"] == System.DBNull.Value ? SqlByte.Null : (SqlByte)(byte)row["id_loaiBanBongDa"];
                m_byTyLeAn = row["tyLeAn"] == System.DBNull.Value ? SqlByte.Null : (SqlByte)(byte)row["tyLeAn"];
                m_byTyLeBo = row["tyLeBo"] == System.DBNull.Value ? SqlByte.Null : (SqlByte)(byte)row["tyLeBo"];
                m_bChuBanChon_ChuKhach = row["chuBanChon_ChuKhach"] == System.DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)row["chuBanChon_ChuKhach"];
                m_lBetMoney = row["betMoney"] == System.DBNull.Value ? SqlInt64.Null : (SqlInt64)(long)row["betMoney"];
                m_lBetMoney_ConLai = row["betMoney_ConLai"] == System.DBNull.Value ? SqlInt64.Null : (SqlInt64)(long)row["betMoney_ConLai"];
                m_bIsVisible = row["isVisible"] == System.DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)row["isVisible"];
            }

            return dtbTemp;
        }

        #endregion

        #region Public Properties

        public SqlInt32 iId_BanBongDa
        {
            set { m_iId_BanBongDa = value; }
            get { return m_iId_BanBongDa; }
        }
        public SqlInt32 iId_keoBongDa
        {
            set { m_iId_keoBongDa = value; }
            get { return m_iId_keoBongDa; }
        }
        public SqlInt32 iId_user
        {
            set { m_iId_user = value; }
            get { return m_iId_user; }
        }
        public SqlByte byId_loaiBanBongDa
        {
            set { m_byId_loaiBanBongDa = value; }
            get { return m_byId_loaiBanBongDa; }
        }
        public SqlByte byTyLeAn
        {
            set { m_byTyLeAn = value; }
            get { return m_byTyLeAn; }
        }
        public SqlByte byTyLeBo
        {
            set { m_byTyLeBo = value; }
            get { return m_byTyLeBo; }
        }
        public SqlBoolean bChuBanChon_ChuKhach
        {
            set { m_bChuBanChon_ChuKhach = value; }
            get { return m_bChuBanChon_ChuKhach; }
        }
        public SqlInt64 lBetMoney
        {
            set { m_lBetMoney = value; }
            get { return m_lBetMoney; }
        }
        public SqlInt64 lBetMoney_ConLai
        {
            set { m_lBetMoney_ConLai = value; }
            get { return m_lBetMoney_ConLai; }
        }
        public SqlBoolean bIsVisible
        {
            set { m_bIsVisible = value; }
            get { return m_bIsVisible; }
        }

        #endregion

        #region Add more

        /// <summary>
        /// The open tables of type byId_loaiBanBongDa, with the match, its odds and the owner.
        /// </summary>
        public DataTable Select_With_idLoaiBanBongDa()
        {
            return Select("dbo.[pr_BanBongDa_Select_With_idLoaiBanBongDa]", new SqlParameter("@byid_loaiBanBongDa", SqlDbType.TinyInt, 1, ParameterDirection.Input, false, 3, 0, "", DataRowVersion.Proposed, m_byId_loaiBanBongDa));
        }

        /// <summary>
        /// The last 30 tables and bets of iId_user.
        /// </summary>
        public DataTable Select_With_Select_Top30()
        {
            return Select("dbo.[pr_BanBongDa_Select_With_Select_Top30]", new SqlParameter("@iid_user", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_user));
        }

        /// <summary>
        /// Whether the match (khoaKeo) and the table (khoaBan) of iId_BanBongDa are open, when the
        /// match starts and what is left of the stake.
        /// </summary>
        public DataTable BanBongDa_SelectOne_KeoBD()
        {
            return Select("dbo.[pr_BanBongDa_SelectOne_KeoBD]", IdParameter());
        }

        private SqlParameter IdParameter()
        {
            return new SqlParameter("@iid_BanBongDa", SqlDbType.Int, 4, ParameterDirection.Input, false, 10, 0, "", DataRowVersion.Proposed, m_iId_BanBongDa);
        }

        /// <summary>
        /// Runs a select with the one parameter that its procedure takes.
        /// </summary>
        private DataTable Select(string sProcedure, SqlParameter objParameter)
        {
            SqlCommand objSQLCommand = new SqlCommand();

            //- Set command object properties
            objSQLCommand.CommandText = sProcedure;
            objSQLCommand.CommandType = CommandType.StoredProcedure;

            DataTable dtbTemp = new DataTable("BanBongDa");
            SqlDataAdapter objSQLDataAdapter = new SqlDataAdapter(objSQLCommand);
            objSQLCommand.Connection = m_scoMainConnection;

            //- Assign stored procedure parameters
            objSQLCommand.Parameters.Add(objParameter);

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
