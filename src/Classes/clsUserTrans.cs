/*
 * Holds one transaction's values in nullable SqlTypes fields behind plain get and set properties,
 * with no logic of its own. The page fills an instance, serializes it with Newtonsoft.Json and
 * sends it inside a strJson envelope.
 */
using System;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    /// <summary>
    /// A user's card purchase, sent to the game server as JSON (code 5); it calls no procedure.
    /// </summary>
    public class clsUserTrans
    {
        #region Declare variables

        /// <summary>
        /// Fields start as their struct default, which for SqlInt32, SqlInt64 and SqlString is Null
        /// rather than 0 or empty. Reading .Value on an unassigned one throws, so check IsNull
        /// first.
        /// </summary>
        private SqlInt32 m_iType;
        private SqlInt32 m_siId_user;
        private SqlString m_sGhiChu;
        private SqlInt64 m_siMoney;
        private SqlInt32 m_iSerical;
        private SqlInt32 m_iType_NhaMang;
        private SqlInt32 m_iphienban;

        #endregion

        #region Public Properties

        public SqlInt32 iType
        {
            set { m_iType = value; }
            get { return m_iType; }
        }
        public SqlInt32 siId_user
        {
            set { m_siId_user = value; }
            get { return m_siId_user; }
        }
        public SqlString sGhiChu
        {
            set { m_sGhiChu = value; }
            get { return m_sGhiChu; }
        }
        public SqlInt64 siMoney
        {
            set { m_siMoney = value; }
            get { return m_siMoney; }
        }
        public SqlInt32 iSerical
        {
            set { m_iSerical = value; }
            get { return m_iSerical; }
        }
        public SqlInt32 iType_NhaMang
        {
            set { m_iType_NhaMang = value; }
            get { return m_iType_NhaMang; }
        }
        public SqlInt32 iphienban
        {
            set { m_iphienban = value; }
            get { return m_iphienban; }
        }

        #endregion
    }
}
