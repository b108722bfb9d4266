/*
 * Carries one record of a user's online state, including the ids, the online time, the IP and MAC
 * address strings, sDevies_name and an online flag. Each value is a SqlTypes field behind a plain
 * get/set property, and the class defines no database calls of its own.
 */
using System.Data.SqlTypes;
using System.Data.SqlClient;

using System.Security.Cryptography;


namespace GalmeVio.Classes
{
    /// <summary>
    /// clsOnline_Users
    /// </summary>
    /// <seealso cref="clsDBInteractionBase" />
    public class clsOnline_Users : clsDBInteractionBase
    {
        /// <summary>
        /// All seven fields start as SQL NULL. A property read before any assignment therefore
        /// reports IsNull true, rather than false, zero or an empty string.
        /// </summary>
        private SqlBoolean m_bIsOnline;
        private SqlDateTime m_daOnline_time;
        private SqlInt32 m_iId_online_users;
        private SqlInt32 m_iId_user;
        private SqlString m_sDevies_name;
        private SqlString m_sMacAddress;
        private SqlString m_sIpAddress;

        #region Variables, Properties, Constructor
        public SqlInt32 iId_online_users
        {
            get { return m_iId_online_users; }
            set { m_iId_online_users = value; }
        }

        public SqlInt32 iId_user
        {
            get { return m_iId_user; }
            set { m_iId_user = value; }
        }

        public SqlDateTime daOnline_time
        {
            get { return m_daOnline_time; }
            set { m_daOnline_time = value; }
        }

        public SqlString sIpAddress
        {
            get { return m_sIpAddress; }
            set { m_sIpAddress = value; }
        }

        public SqlBoolean bIsOnline
        {
            get { return m_bIsOnline; }
            set { m_bIsOnline = value; }
        }

        public SqlString sMacAddress
        {
            get { return m_sMacAddress; }
            set { m_sMacAddress = value; }
        }

        public SqlString sDevies_name
        {
            get { return m_sDevies_name; }
            set { m_sDevies_name = value; }
        }

        #endregion
    }
}
