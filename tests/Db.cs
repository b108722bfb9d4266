using System;
using System.Runtime.CompilerServices;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalmeVio.Tests
{
    /// <summary>
    /// The tests' database (galmevio_test, made by db/setup.sh) and the rows the tests put in it.
    /// </summary>
    static class Db
    {
        public const string ConnectionString = "Server=localhost;Database=galmevio_test;User ID=galmevio;Password=galmevio";

        [ModuleInitializer]
        internal static void UseTestDatabase()
        {
            Environment.SetEnvironmentVariable("GALMEVIO_DB", ConnectionString);
            // The app's settings file goes to a folder of the tests' own.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galmevio-tests"));
            // The live room's chat numbers its messages 1 to 255 (a tinyint key): start it empty.
            Scalar("TRUNCATE TABLE ChatPoker");
            // The matches of earlier runs count as played, so their tables leave the lists.
            Scalar("UPDATE KeoBongDa SET kqThangThua = 1 WHERE kqThangThua = 0");
            // The game server's stand-in, in this process, on a free port of this machine.
            var server = new GameServer.MayChu(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0));
            server.Start();
            server.ChayVan(new GameServer.ThoiGianVan { MiniDatCuoc = 12, MiniKetQua = 2, LiveDatCuoc = 8, LiveQuay = 2 });
            Environment.SetEnvironmentVariable("GALMEVIO_SERVER", "127.0.0.1:" + server.Port);
        }

        public static object Scalar(string sql, params (string, object)[] args)
        {
            using var con = new MySqlConnection(ConnectionString);
            con.Open();
            using var cmd = new MySqlCommand(sql, con);
            foreach (var (name, value) in args)
                cmd.Parameters.AddWithValue(name, value);
            return cmd.ExecuteScalar();
        }

        public static System.Data.DataTable Table(string sql)
        {
            using var con = new MySqlConnection(ConnectionString);
            con.Open();
            var dt = new System.Data.DataTable();
            using (var r = new MySqlCommand(sql, con).ExecuteReader())
                dt.Load(r);
            return dt;
        }

        /// <summary>A new account with a fresh name; its password is "123456" as the client hashes it.</summary>
        public static int NewUser(long gold = 0, string fullName = null, bool locked = false)
        {
            string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            return Convert.ToInt32(Scalar(
                "INSERT INTO Users (userName, password, fullName, mobile, gold, isVisible) VALUES (@n, @p, @f, @m, @g, @v); SELECT LAST_INSERT_ID();",
                ("@n", name), ("@p", "E10ADC3949BA59ABBE56E057F20F883E"), ("@f", fullName ?? name), ("@m", Phone()), ("@g", gold), ("@v", !locked)));
        }

        public static string UserName(int id) => (string)Scalar("SELECT userName FROM Users WHERE id_user = @i", ("@i", id));

        public static long Gold(int id) => (long)Scalar("SELECT gold FROM Users WHERE id_user = @i", ("@i", id));

        /// <summary>A new phone, signed in to the account.</summary>
        public static Host.DienThoai SignedIn(int id)
        {
            var phone = new Host.DienThoai();
            SignIn(phone, UserName(id));
            return phone;
        }

        /// <summary>Signs in on the phone's sign-in form and returns the screen after it.</summary>
        public static string SignIn(Host.DienThoai phone, string userName, string password = "123456")
        {
            phone.Lenh("type txtTenDangNhap_KhungDangNhap_DangKy " + userName);
            phone.Lenh("type txtMatKhau_KhungDangNhap_DangKy " + password);
            phone.Lenh("tap btnDangNhap_KhungDangNhap_DangKy");
            return phone.Lenh("wait 0.5");
        }

        /// <summary>
        /// Waits up to 30 seconds for the condition; the phone, if any, goes on taking the
        /// server's messages meanwhile.
        /// </summary>
        public static void Until(Func<bool> condition, Host.DienThoai phone = null)
        {
            for (var end = DateTime.UtcNow.AddSeconds(30); !condition(); )
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException();
                if (phone != null)
                    phone.Lenh("wait 0");
                else
                    System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>Waits until a round opens in the table, and gives its id.</summary>
        public static int NewRound(string table, string id, Host.DienThoai phone = null)
        {
            string max = "SELECT MAX(" + id + ") FROM " + table;
            object last = Scalar(max);
            Until(() => !Equals(Scalar(max), last), phone);
            return Convert.ToInt32(Scalar(max));
        }

        public static string Phone() => "09" + Random.Shared.Next(10000000, 99999999);
    }
}
