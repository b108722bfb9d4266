/*
 * Holds one top-player entry as four Sql* values whose setters reject Null; no method here reads
 * or writes the database.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    public class clsTopTaiXiu : clsDBInteractionBase
    {
        public clsTopTaiXiu() { }

        #region Properties
        public SqlByte byId_topTaiXiu
        {
            get { return m_byId_topTaiXiu; }
            set
            {
                // Setting Null throws ArgumentOutOfRangeException naming the property. A new
                // object's fields still start at the Sql* default, which is Null, so a read before
                // any set returns Null.
                if (value.IsNull) throw new ArgumentOutOfRangeException("byId_topTaiXiu", "byId_topTaiXiu can't be NULL");
                m_byId_topTaiXiu = value;
            }
        }

        public SqlInt16 siId_user
        {
            get { return m_siId_user; }
            set
            {
                if (value.IsNull) throw new ArgumentOutOfRangeException("siId_user", "siId_user can't be NULL");
                m_siId_user = value;
            }
        }

        public SqlInt32 iMoney
        {
            get { return m_iMoney; }
            set
            {
                if (value.IsNull) throw new ArgumentOutOfRangeException("iMoney", "iMoney can't be NULL");
                m_iMoney = value;
            }
        }

        public SqlDateTime daTime
        {
            get { return m_daTime; }
            set
            {
                if (value.IsNull) throw new ArgumentOutOfRangeException("daTime", "daTime can't be NULL");
                m_daTime = value;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Only the setters guard these fields; nothing in this class fills them from the inherited
        /// connection.
        /// </summary>
        private SqlDateTime m_daTime;
        private SqlInt32 m_iMoney;
        private SqlInt16 m_siId_user;
        private SqlByte m_byId_topTaiXiu;
        #endregion
    }
}
