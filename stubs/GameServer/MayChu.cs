// Stand-in for GalmeVio's game server, which cannot be had here. It listens on TCP (setting
// GALMEVIO_SERVER, host:port, default 127.0.0.1:7777), one strJson a line each way, and works
// from the same MariaDB database as the client, with its own parameterised SQL. It does what
// the client's code asks of a server, and no more:
// - login (3): the user by name and MD5 password; a wrong pair gets Login_fail, a locked
//   account BiKhoaTaiKhoan, else InfoUser_sucess with name "" and the user as data;
// - register (2): name and phone must be free; the user is inserted and signed in the same way,
//   or InfoUser_sucess carries the reason in name;
// - LoadThongTinUser: LoadThanhToan with name "update" and the user;
// - 80 and 81 (a chat message stored): LoadChat / LoadChat_TaiXiuHK to the other clients;
// - 40 (enter the live room) and MayChayDenGio, and the timed rounds: see VanChoi.cs.
// It never sends a reply that the client would answer again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GalmeVio.Classes;
using GalmeVio.StaticClasses;
using GalmeVio.Structs;
using MySqlConnector;
using Newtonsoft.Json;

namespace GalmeVio.GameServer
{
    public sealed partial class MayChu : IDisposable
    {
        /// <summary>One connected client, and the user signed in on it (0 before).</summary>
        sealed class KetNoi
        {
            public TcpClient Tcp;
            public StreamWriter Ghi;
            public int IdUser;
            public bool TrongPhongLive;
        }

        readonly TcpListener m_listener;
        readonly List<KetNoi> m_ketNoi = new List<KetNoi>();
        readonly CancellationTokenSource m_dung = new CancellationTokenSource();
        static readonly JsonSerializerSettings m_config = SqlPrimitiveConverters.AddSqlConverters(new JsonSerializerSettings());

        public static string ChuoiKetNoi => Environment.GetEnvironmentVariable("GALMEVIO_DB")
            ?? "Server=localhost;Database=galmevio;User ID=galmevio;Password=galmevio";

        public static IPEndPoint DiaChi
        {
            get
            {
                string[] s = (Environment.GetEnvironmentVariable("GALMEVIO_SERVER") ?? "127.0.0.1:7777").Split(':');
                return new IPEndPoint(IPAddress.Parse(s[0]), int.Parse(s[1]));
            }
        }

        public MayChu(IPEndPoint diaChi)
        {
            m_listener = new TcpListener(diaChi);
        }

        public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

        public void Start()
        {
            m_listener.Start();
            _ = Task.Run(async () =>
            {
                while (!m_dung.IsCancellationRequested)
                {
                    TcpClient tcp;
                    try { tcp = await m_listener.AcceptTcpClientAsync(m_dung.Token); }
                    catch (OperationCanceledException) { return; }
                    catch (ObjectDisposedException) { return; }
                    var kn = new KetNoi { Tcp = tcp, Ghi = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
                    lock (m_ketNoi) m_ketNoi.Add(kn);
                    _ = Task.Run(() => Doc(kn));
                }
            });
        }

        async Task Doc(KetNoi kn)
        {
            try
            {
                var reader = new StreamReader(kn.Tcp.GetStream(), Encoding.UTF8);
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    try { XuLy(kn, JsonConvert.DeserializeObject<strJson>(line, m_config)); }
                    catch (Exception ex) when (ex is JsonException || ex is MySqlException || ex is FormatException)
                    {
                        Console.Error.WriteLine("game server: " + ex.Message);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (m_ketNoi) m_ketNoi.Remove(kn);
            kn.Tcp.Dispose();
        }

        void XuLy(KetNoi kn, strJson msg)
        {
            switch ((int)msg.id)
            {
                case 3:
                    DangNhap(kn, JsonConvert.DeserializeObject<strLogin>(msg.data));
                    break;
                case 2:
                    DangKy(kn, JsonConvert.DeserializeObject<strDangKy>(msg.data, m_config));
                    break;
                case (int)Enums.etCode.LoadThongTinUser:
                    Gui(kn, Enums.etCode.LoadThanhToan, "update", JsonConvert.SerializeObject(DocUser("id_user = @v", Convert.ToInt32(msg.data)), m_config));
                    break;
                case (int)Enums.etCode.LoadChat:
                case (int)Enums.etCode.LoadChat_TaiXiuHK:
                    foreach (KetNoi khac in DangNhapRoi().Where(k => k != kn))
                        Gui(khac, msg.id, "", "");
                    break;
                default:
                    XuLyVanChoi(kn, msg);
                    break;
            }
        }

        partial void XuLyVanChoi(KetNoi kn, strJson msg);

        void DangNhap(KetNoi kn, strLogin login)
        {
            clsUsers user = DocUser("userName = @v", login.userName);
            if (user == null || !string.Equals(user.sPassword.Value, login.password, StringComparison.OrdinalIgnoreCase))
                Gui(kn, Enums.etCode.Login_fail, "", "");
            else if (!user.bIsVisible.Value)
                Gui(kn, Enums.etCode.BiKhoaTaiKhoan, "", "");
            else
                VaoGame(kn, user);
        }

        void DangKy(KetNoi kn, strDangKy dk)
        {
            string loi = DocUser("userName = @v", dk.userName) != null ? "Tài khoản đã tồn tại"
                : DocUser("mobile = @v", dk.Mobile) != null ? "Số điện thoại đã được đăng ký" : null;
            if (loi != null)
            {
                Gui(kn, Enums.etCode.InfoUser_sucess, loi, "");
                return;
            }
            ChayLenh("INSERT INTO Users (userName, password, fullName, mobile) VALUES (@n, @p, @f, @m)",
                ("@n", dk.userName), ("@p", dk.password), ("@f", dk.fullName), ("@m", dk.Mobile));
            VaoGame(kn, DocUser("userName = @v", dk.userName));
        }

        void VaoGame(KetNoi kn, clsUsers user)
        {
            kn.IdUser = user.siId_user.Value;
            Gui(kn, Enums.etCode.InfoUser_sucess, "", JsonConvert.SerializeObject(user, m_config));
        }

        /// <summary>The user of the one row that the condition on @v finds, or null.</summary>
        static clsUsers DocUser(string dieuKien, object v)
        {
            using var con = new MySqlConnection(ChuoiKetNoi);
            con.Open();
            using var cmd = new MySqlCommand("SELECT id_user, userName, password, password2, fullName, mobile, gold, silver, isVisible, id_level, tongTienThang FROM Users WHERE " + dieuKien, con);
            cmd.Parameters.AddWithValue("@v", v);
            using var r = cmd.ExecuteReader();
            if (!r.Read())
                return null;
            var u = new clsUsers
            {
                siId_user = r.GetInt32(0), sUserName = r.GetString(1), sPassword = r.GetString(2), sPassword2 = r.GetString(3),
                sFullName = r.GetString(4), sMobile = r.GetString(5), lGold = r.GetInt64(6), lSilver = r.GetInt64(7),
                bIsVisible = r.GetBoolean(8), iId_level = r.GetInt32(9), lTongTienThang = r.GetInt64(10)
            };
            u.Dispose();
            return u;
        }

        /// <summary>Runs the SQL and gives the first value it selects, if any.</summary>
        static object ChayLenh(string sql, params (string, object)[] thamSo)
        {
            using var con = new MySqlConnection(ChuoiKetNoi);
            con.Open();
            using var cmd = new MySqlCommand(sql, con);
            foreach (var (ten, giaTri) in thamSo)
                cmd.Parameters.AddWithValue(ten, giaTri);
            return cmd.ExecuteScalar();
        }

        List<KetNoi> DangNhapRoi()
        {
            lock (m_ketNoi) return m_ketNoi.Where(k => k.IdUser != 0).ToList();
        }

        static void Gui(KetNoi kn, Enums.etCode id, string name, string data)
        {
            string line = JsonConvert.SerializeObject(new strJson(id, name, data));
            try
            {
                lock (kn.Ghi) kn.Ghi.WriteLine(line);
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose()
        {
            m_dung.Cancel();
            m_listener.Stop();
            lock (m_ketNoi)
                foreach (var kn in m_ketNoi)
                    kn.Tcp.Dispose();
        }
    }
}
