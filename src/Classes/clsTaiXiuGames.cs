/*
 * Holds one TaiXiuGames record as Sql* fields and reads game rows through two stored procedures on
 * the inherited connection. Select_Top100 only returns a table. SelectOne_TOP1 also loads the
 * first returned row into the fields, which the public properties then expose. Both methods open
 * and close the shared connection themselves, so it must be closed before either one is called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    public class clsTaiXiuGames : clsDBInteractionBase
    {
        public clsTaiXiuGames() { }

        #region Properties
        /// <summary>
        /// These properties are unchecked pass-throughs. Only SelectOne_TOP1 fills them from the
        /// database, and nothing in this class writes them back.
        /// </summary>
        public SqlInt32 iId_taiXiu
        {
            get { return m_iId_taiXiu; }
            set { m_iId_taiXiu = value; }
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

        public SqlByte byResultDine1
        {
            get { return m_byResultDine1; }
            set { m_byResultDine1 = value; }
        }

        public SqlByte byResultDine2
        {
            get { return m_byResultDine2; }
            set { m_byResultDine2 = value; }
        }

        public SqlByte byResultDine3
        {
            get { return m_byResultDine3; }
            set { m_byResultDine3 = value; }
        }

        public SqlInt64 lTongTienDatTai
        {
            get { return m_lTongTienDatTai; }
            set { m_lTongTienDatTai = value; }
        }

        public SqlInt64 lTongTienDatXiu
        {
            get { return m_lTongTienDatXiu; }
            set { m_lTongTienDatXiu = value; }
        }

        #endregion

        #region Properties
        /// <summary>
        /// A field that is never assigned keeps its default, which for these Sql* types is Null.
        /// </summary>
        private SqlInt64 m_lTongTienDatTai;
        private SqlInt64 m_lTongTienDatXiu;
        private SqlDateTime m_daStartTime;
        private SqlDateTime m_daEndTime;
        private SqlInt32 m_iId_taiXiu;
        private SqlByte m_byResultDine1;
        private SqlByte m_byResultDine2;
        private SqlByte m_byResultDine3;
        #endregion
        #region Method
        /// <summary>
        /// Returns whatever rows the procedure yields as a table named TaiXiuGames; the fields are
        /// not changed.
        /// </summary>
        public DataTable Select_Top100()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_TaiXiuGames_Select_Top100]";
            cmd.CommandType = CommandType.StoredProcedure;
            var dataTbl = new DataTable("TaiXiuGames");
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

        /// <summary>
        /// Loads the first returned row into the fields and returns its id as a plain int. When no
        /// row comes back, the fields keep their earlier values.
        /// </summary>
        public int SelectOne_TOP1()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_TaiXiuGames_Select_Top1]";
            cmd.CommandType = CommandType.StoredProcedure;
            var dataTbl = new DataTable("TaiXiuGames");
            var adpData = new SqlDataAdapter(cmd);
            cmd.Connection = m_scoMainConnection;
            m_scoMainConnection.Open();
            try
            {
                adpData.Fill(dataTbl);
                if (dataTbl.Rows.Count > 0)
                {
                    m_iId_taiXiu = (int)dataTbl.Rows[0]["id_taiXiu"];
                    m_daStartTime = dataTbl.Rows[0]["startTime"] == DBNull.Value ? SqlDateTime.Null : (SqlDateTime)(DateTime)dataTbl.Rows[0]["startTime"];
                    m_daEndTime = dataTbl.Rows[0]["endTime"] == DBNull.Value ? SqlDateTime.Null : (SqlDateTime)(DateTime)dataTbl.Rows[0]["endTime"];
                    // The resultDine columns must arrive as tinyint (byte) and the two totals as
                    // bigint (long); any other type makes the unboxing casts throw
                    // InvalidCastException.
                    m_byResultDine1 = dataTbl.Rows[0]["resultDine1"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["resultDine1"];
                    m_byResultDine2 = dataTbl.Rows[0]["resultDine2"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["resultDine2"];
                    m_byResultDine3 = dataTbl.Rows[0]["resultDine3"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["resultDine3"];
                    // For example, TongTienDatTai NULL with TongTienDatXiu 5000 gives
                    // lTongTienDatTai.IsNull true and lTongTienDatXiu equal to 5000.
                    m_lTongTienDatTai = dataTbl.Rows[0]["TongTienDatTai"] == DBNull.Value ? SqlInt64.Null : (SqlInt64)(long)dataTbl.Rows[0]["TongTienDatTai"];
                    m_lTongTienDatXiu = dataTbl.Rows[0]["TongTienDatXiu"] == DBNull.Value ? SqlInt64.Null : (SqlInt64)(long)dataTbl.Rows[0]["TongTienDatXiu"];
                }
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
                adpData.Dispose();
            }

            // The id is read from the table, not the field; 0 when the procedure returns no row.
            return dataTbl.Rows.Count > 0 ? (int)dataTbl.Rows[0]["id_taiXiu"] : 0;
        }
        #endregion
    }
}
