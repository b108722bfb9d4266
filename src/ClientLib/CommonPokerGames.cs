namespace GalmeVio.ClientLib
{
    /// <summary>
    /// The states and kinds that the football screens share.
    /// </summary>
    public static class CommonPokerGames
    {
        /// <summary>What the picker of the create form is choosing.</summary>
        public enum BongDaTrangThai : byte
        {
            TaoBanBongDa = 1,
            ChonLoaiBan = 2,
            LuaMuaKhach = 3
        }

        /// <summary>The four table types.</summary>
        public enum BongDa_LoaiBan : byte
        {
            ChapThangThua = 1,
            ChapTaiXiu = 2,
            KeoXien2 = 3,
            KeoXien4 = 4
        }

        /// <summary>The side the table's owner takes.</summary>
        public enum BongDa_CuaDat : byte
        {
            ChuTranh = 1
        }
    }
}
