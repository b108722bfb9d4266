using System;
using System.Linq;

namespace GalmeVio.StaticClasses
{
    /// <summary>
    /// Checks of what the user types.
    /// </summary>
    public static class CheckString
    {
        private static readonly string[] m_asKyTuCam = { "'", "\"", ";", "--", "/*", "*/" };

        private static readonly string[] m_asChuBay = { "đm", "dm", "đụ", "địt", "lồn", "cặc", "đéo", "vcl", "vl", "clm" };

        /// <summary>
        /// True when the text holds none of the characters that could break out of an SQL text.
        /// </summary>
        public static bool CheckSqlInjection(string str)
        {
            return !m_asKyTuCam.Any(str.Contains);
        }

        /// <summary>
        /// "OK" when a login name is only unaccented letters, digits and '_', else the reason.
        /// </summary>
        public static string CheckUserNameString(string str)
        {
            if (!str.All(c => c < 128 && (char.IsLetterOrDigit(c) || c == '_')))
                return "Tên đăng nhập chỉ gồm chữ không dấu, số và dấu _";
            return "OK";
        }

        /// <summary>
        /// "OK" when a password is longer than 4 characters and has no space, else the reason.
        /// </summary>
        public static string CheckPassString(string str)
        {
            if (str.Length <= 4)
                return "Mật khẩu phải lớn hơn 4 ký tự";
            if (str.Any(char.IsWhiteSpace))
                return "Mật khẩu không được có khoảng trắng";
            return "OK";
        }

        /// <summary>
        /// True when no word of the text is a rude one.
        /// </summary>
        public static bool CheckChuBay(string str)
        {
            var words = str.ToLowerInvariant().Split((" .,!?;:-_\t\n").ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            return !words.Any(m_asChuBay.Contains);
        }
    }
}
