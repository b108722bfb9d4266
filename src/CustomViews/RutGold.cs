namespace GalmeVio.CustomViews
{
    /// <summary>
    /// The withdraw-as-card request.
    /// </summary>
    public static class RutGold
    {
        public struct strNoiDungMuaThe
        {
            public int iType;
            public string sNoiDung;
            public long iSoLuong;
            public int iLoaiThe;
        }
    }

    /// <summary>
    /// A service request, sent under the user's login name (code 21).
    /// </summary>
    public class DichVu
    {
        public string userName { get; set; }
    }
}
