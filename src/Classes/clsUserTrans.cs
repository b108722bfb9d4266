using System;
using System.Data.SqlTypes;

namespace GalmeVio.Classes
{
    /// <summary>
    /// A user's card purchase, sent to the game server as JSON (code 5); it calls no procedure.
    /// </summary>
    public class clsUserTrans
    {
        #region Public Properties

        public SqlInt32 iType { get; set; }
        public SqlInt32 siId_user { get; set; }
        public SqlString sGhiChu { get; set; }
        public SqlInt64 siMoney { get; set; }
        public SqlInt32 iSerical { get; set; }
        public SqlInt32 iType_NhaMang { get; set; }
        public SqlInt32 iphienban { get; set; }

        #endregion
    }
}
