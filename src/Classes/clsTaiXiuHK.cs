/*
 * Holds the latest taiXiuHK row as Sql* fields and answers yes/no questions about the round that
 * row describes. SelectOne_Top1, SelectOne_BatDauVanMoi and BatDauVanMoi all call the same Top1
 * procedure. Each copies the first row's id, the three xiNgau values and startEnd into the fields
 * (BatDauVanMoi also copies isVisible), then tests them, and each returns false when no row comes
 * back. SelectOne_Top100 just returns a table. Each method opens the inherited connection and
 * closes it before returning.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    public class clsTaiXiuHK : clsDBInteractionBase
    {
        public clsTaiXiuHK() { }

        /// <summary>
        /// These are unchecked pass-through properties that the select methods overwrite; no method
        /// here ever loads daTime.
        /// </summary>
        public SqlInt32 iId_taiXiuHK
        {
            get { return m_iId_taiXiuHK; }
            set { m_iId_taiXiuHK = value; }
        }

        public SqlDateTime daTime
        {
            get { return m_daTime; }
            set { m_daTime = value; }
        }

        public SqlByte byXiNgau1
        {
            get { return m_byXiNgau1; }
            set { m_byXiNgau1 = value; }
        }

        public SqlByte byXiNgau2
        {
            get { return m_byXiNgau2; }
            set { m_byXiNgau2 = value; }
        }

        public SqlByte byXiNgau3
        {
            get { return m_byXiNgau3; }
            set { m_byXiNgau3 = value; }
        }

        public SqlBoolean bIsVisible
        {
            get { return m_bIsVisible; }
            set { m_bIsVisible = value; }
        }

        public SqlBoolean bStartEnd
        {
            get { return m_bStartEnd; }
            set { m_bStartEnd = value; }
        }

        /// <summary>
        /// These fields start as Null, the default for Sql* structs, and a field not read by a
        /// given method keeps its earlier value.
        /// </summary>
        private SqlBoolean m_bIsVisible;
        private SqlBoolean m_bStartEnd;
        private SqlDateTime m_daTime;
        private SqlInt32 m_iId_taiXiuHK;
        private SqlByte m_byXiNgau2;
        private SqlByte m_byXiNgau1;
        private SqlByte m_byXiNgau3;

        #region Method
        /// <summary>
        /// Loads no fields; it returns the procedure's rows as a table named taiXiuHK.
        /// </summary>
        public DataTable SelectOne_Top100()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_TaiXiuHK_Select_Top100]";
            cmd.CommandType = CommandType.StoredProcedure;
            var dataTbl = new DataTable("taiXiuHK");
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
            }
            return dataTbl;
        }

        /// <summary>
        /// Returns true only when startEnd is false and all three xiNgau values are above 0. For
        /// example, 3, 5, 6 with startEnd false gives true, while 3, 0, 6 gives false.
        /// </summary>
        public bool SelectOne_Top1()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_taiXiuHK_Select_Top1]";
            cmd.CommandType = CommandType.StoredProcedure;
            var dataTbl = new DataTable("taiXiuHK");
            var adpData = new SqlDataAdapter(cmd);
            cmd.Connection = m_scoMainConnection;
            m_scoMainConnection.Open();
            try
            {
                adpData.Fill(dataTbl);
                if (dataTbl.Rows.Count > 0)
                {
                    m_iId_taiXiuHK = (int)dataTbl.Rows[0]["id_taiXiuHK"];
                    m_byXiNgau1 = dataTbl.Rows[0]["xiNgau1"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["xiNgau1"];
                    m_byXiNgau2 = dataTbl.Rows[0]["xiNgau2"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["xiNgau2"];
                    m_byXiNgau3 = dataTbl.Rows[0]["xiNgau3"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["xiNgau3"];
                    m_bStartEnd = dataTbl.Rows[0]["startEnd"] == DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)dataTbl.Rows[0]["startEnd"];
                    // Close and Dispose run here before the return and then again in the finally
                    // block; calling Close on a SqlConnection that is already closed has no
                    // further effect.
                    m_scoMainConnection.Close();
                    cmd.Dispose();

                    // Each comparison yields a SqlBoolean, and && on SqlBoolean only stops early
                    // on a definite false. A Null operand therefore carries Null through to the
                    // if, which treats it as false, so any Null column gives false.
                    if (m_bStartEnd == false && m_byXiNgau1 > 0 && m_byXiNgau2 > 0 && m_byXiNgau3 > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
            }
            return false;
        }

        /// <summary>
        /// Tests the opposite state: it returns true only when startEnd is true and all three
        /// xiNgau values are exactly 0, as with 0, 0, 0 and startEnd true. isVisible is not read
        /// here.
        /// </summary>
        public bool SelectOne_BatDauVanMoi()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_taiXiuHK_Select_Top1]";
            cmd.CommandType = CommandType.StoredProcedure;
            var dataTbl = new DataTable("taiXiuHK");
            var adpData = new SqlDataAdapter(cmd);
            cmd.Connection = m_scoMainConnection;
            m_scoMainConnection.Open();
            try
            {
                adpData.Fill(dataTbl);
                if (dataTbl.Rows.Count > 0)
                {
                    m_iId_taiXiuHK = (int)dataTbl.Rows[0]["id_taiXiuHK"];
                    m_byXiNgau1 = dataTbl.Rows[0]["xiNgau1"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["xiNgau1"];
                    m_byXiNgau2 = dataTbl.Rows[0]["xiNgau2"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["xiNgau2"];
                    m_byXiNgau3 = dataTbl.Rows[0]["xiNgau3"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["xiNgau3"];
                    m_bStartEnd = dataTbl.Rows[0]["startEnd"] == DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)dataTbl.Rows[0]["startEnd"];
                    m_scoMainConnection.Close();
                    cmd.Dispose();

                    if (m_bStartEnd == true && m_byXiNgau1 == 0 && m_byXiNgau2 == 0 && m_byXiNgau3 == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
            }
            return false;
        }

        /// <summary>
        /// Makes the same check as SelectOne_BatDauVanMoi and also requires isVisible to be true.
        /// It reads the extra isVisible column, so the procedure's result must include that column
        /// or the row lookup throws ArgumentException.
        /// </summary>
        public bool BatDauVanMoi()
        {
            var cmd = new SqlCommand();
            cmd.CommandText = "dbo.[pr_taiXiuHK_Select_top1]";
            cmd.CommandType = CommandType.StoredProcedure;
            var dataTbl = new DataTable("taiXiuHK");
            var adpData = new SqlDataAdapter(cmd);
            cmd.Connection = m_scoMainConnection;
            m_scoMainConnection.Open();
            try
            {
                adpData.Fill(dataTbl);
                if (dataTbl.Rows.Count > 0)
                {
                    m_iId_taiXiuHK = (int)dataTbl.Rows[0]["id_taiXiuHK"];
                    m_byXiNgau1 = dataTbl.Rows[0]["xiNgau1"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["xiNgau1"];
                    m_byXiNgau2 = dataTbl.Rows[0]["xiNgau2"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["xiNgau2"];
                    m_byXiNgau3 = dataTbl.Rows[0]["xiNgau3"] == DBNull.Value ? SqlByte.Null : (SqlByte)(byte)dataTbl.Rows[0]["xiNgau3"];
                    m_bIsVisible = dataTbl.Rows[0]["isVisible"] == DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)dataTbl.Rows[0]["isVisible"];
                    m_bStartEnd = dataTbl.Rows[0]["startEnd"] == DBNull.Value ? SqlBoolean.Null : (SqlBoolean)(bool)dataTbl.Rows[0]["startEnd"];
                    m_scoMainConnection.Close();
                    cmd.Dispose();

                    // Here the bare SqlBoolean fields are used as operands, so a Null isVisible or
                    // startEnd makes the whole condition false. For example, 0, 0, 0 with
                    // isVisible true and startEnd false returns false.
                    if (m_byXiNgau1 == 0 && m_byXiNgau2 == 0 && m_byXiNgau3 == 0 && m_bIsVisible && m_bStartEnd)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
            }
            finally
            {
                m_scoMainConnection.Close();
                cmd.Dispose();
            }
            return false;
        }
        #endregion
    }
}
