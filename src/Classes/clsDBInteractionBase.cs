using System;
using System.Data.SqlClient;

namespace GalmeVio.Classes
{
    /// <summary>
    /// Base of every data class. It creates the connection, unopened, from the setting
    /// GALMEVIO_DB (this machine's database when unset); each data method opens and closes it.
    /// </summary>
    public abstract class clsDBInteractionBase : IDisposable
    {
        #region Declare variables

        protected SqlConnection m_scoMainConnection;

        #endregion

        #region Constructor

        protected clsDBInteractionBase()
        {
            m_scoMainConnection = new SqlConnection(Environment.GetEnvironmentVariable("GALMEVIO_DB")
                ?? "Server=localhost;Database=galmevio;User ID=galmevio;Password=galmevio");
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            m_scoMainConnection.Dispose();
        }

        #endregion
    }
}
