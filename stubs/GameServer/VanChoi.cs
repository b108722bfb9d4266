// Stand-in for GalmeVio's game server: the timed rounds. Plain rules:
// - Tài Xỉu mini: a TaiXiuGames row is open while its startTime equals its endTime. Each second
//   every signed-in client gets XuLy_TaiXiu (name the seconds left, data the round and its
//   totals); at 0 betting closes (endTime moves on), three dice are rolled and stored, and
//   ChayDemNguoc ticks follow (name -1, -2, ..., data the round with its dice). Tài is a sum of
//   11 to 17, Xỉu 4 to 10. The side with more staked gets its excess over the other side back:
//   its bets, the latest first, take it as lateMoney (all of it when only one side has bets). A
//   winning bet pays (long)((betMoney - lateMoney) * 1.985), as the client's history shows. What
//   is given back and won is credited in the database in one transaction, and each owner credited
//   is told with DatCuocThanhCong_TaiXiu (name the new gold, data the amount credited).
// - Tài Xỉu live: a taiXiuHK row a round, open while startEnd is set and its dice are 0. The
//   clients in the room (code 40) get ThoiGian_TaiXiuLive (50) each second while bets are open,
//   then DangQuay_TaiXiuLive (51) while the dice spin, then NhanKetQuaTaiXiuLive (42) with the
//   dice. A winning spot pays its stake plus stake x odds (the spot's tyLe, times 2 or 3 for a
//   single face that shows on two or three dice) less the house's 2% of the winnings; the
//   winnings are credited in the database and stored in the bet's tienThang. MayChayDenGio gets
//   TinhTien_TaiXiuLive (52) once per user and round.
// Round lengths in seconds come from the command line: --mini BET RESULT --live BET SPIN.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalmeVio.Classes;
using GalmeVio.Structs;
using MySqlConnector;
using Newtonsoft.Json;

namespace GalmeVio.GameServer
{
    /// <summary>How long each phase of a round lasts, in seconds.</summary>
    public sealed class ThoiGianVan
    {
        public int MiniDatCuoc = 30, MiniKetQua = 15, LiveDatCuoc = 30, LiveQuay = 10;

        public static ThoiGianVan Doc(string[] args)
        {
            var tg = new ThoiGianVan();
            for (int i = 0; i + 2 < args.Length; i++)
            {
                if (args[i] == "--mini") { tg.MiniDatCuoc = int.Parse(args[i + 1]); tg.MiniKetQua = int.Parse(args[i + 2]); }
                if (args[i] == "--live") { tg.LiveDatCuoc = int.Parse(args[i + 1]); tg.LiveQuay = int.Parse(args[i + 2]); }
            }
            return tg;
        }
    }

    public sealed partial class MayChu
    {
        const double PheTaiXiuLive = 0.02;
        static readonly Random m_rd = new Random();
        readonly HashSet<(int, int)> m_daTinhTien = new HashSet<(int, int)>();
        int m_iIdVanLive;

        /// <summary>Starts the mini and the live rounds.</summary>
        public void ChayVan(ThoiGianVan tg)
        {
            _ = Task.Run(() => VongLap(() => VanMini(tg)));
            _ = Task.Run(() => VongLap(() => VanLive(tg)));
        }

        async Task VongLap(Func<Task> van)
        {
            while (!m_dung.IsCancellationRequested)
            {
                try { await van(); }
                catch (MySqlException ex) { Console.Error.WriteLine("game server: " + ex.Message); await Task.Delay(1000); }
                catch (TaskCanceledException) { return; }
            }
        }

        Task Cho() => Task.Delay(1000, m_dung.Token);

        partial void XuLyVanChoi(KetNoi kn, strJson msg)
        {
            if ((int)msg.id == 40)
                kn.TrongPhongLive = true;
            else if (msg.id == Enums.etCode.MayChayDenGio)
            {
                int id = m_iIdVanLive;
                lock (m_daTinhTien)
                    if (id == 0 || !m_daTinhTien.Add((kn.IdUser, id)))
                        return;
                Gui(kn, Enums.etCode.TinhTien_TaiXiuLive, JsonConvert.SerializeObject(DocVanLive(id), m_config), id.ToString());
            }
        }

        async Task VanMini(ThoiGianVan tg)
        {
            int id = Convert.ToInt32(ChayLenh("INSERT INTO TaiXiuGames (startTime, endTime) VALUES (NOW(), NOW()); SELECT LAST_INSERT_ID();"));
            for (int t = tg.MiniDatCuoc; t >= 0; t--)
            {
                var tx = new strTaiXiu { id_taiXiu = id };
                using (var con = new MySqlConnection(ChuoiKetNoi))
                {
                    con.Open();
                    var cmd = new MySqlCommand("SELECT TongTienDatTai, TongTienDatXiu FROM TaiXiuGames WHERE id_taiXiu = @i", con);
                    cmd.Parameters.AddWithValue("@i", id);
                    using var r = cmd.ExecuteReader();
                    r.Read();
                    tx.TongTienDatTai = r.GetInt64(0);
                    tx.TongTienDatXiu = r.GetInt64(1);
                }
                foreach (KetNoi kn in DangNhapRoi())
                    Gui(kn, Enums.etCode.XuLy_TaiXiu, t.ToString(), JsonConvert.SerializeObject(tx));
                if (t > 0)
                    await Cho();
            }

            int[] d = { m_rd.Next(1, 7), m_rd.Next(1, 7), m_rd.Next(1, 7) };
            ChayLenh("UPDATE TaiXiuGames SET endTime = startTime + INTERVAL 1 SECOND, resultDine1 = @a, resultDine2 = @b, resultDine3 = @c WHERE id_taiXiu = @i",
                ("@a", d[0]), ("@b", d[1]), ("@c", d[2]), ("@i", id));
            var thang = TraTienMini(id, d.Sum() > 10);
            string ketQua = JsonConvert.SerializeObject(new clsTaiXiuGames { iId_taiXiu = id, byResultDine1 = (byte)d[0], byResultDine2 = (byte)d[1], byResultDine3 = (byte)d[2] }, m_config);
            for (int t = -1; t >= -tg.MiniKetQua; t--)
            {
                await Cho();
                List<KetNoi> ds = DangNhapRoi();
                foreach (KetNoi kn in ds)
                    Gui(kn, Enums.etCode.ChayDemNguoc, t.ToString(), ketQua);
                if (t == -1)
                    foreach (KetNoi kn in ds.Where(k => thang.ContainsKey(k.IdUser)))
                        Gui(kn, Enums.etCode.DatCuocThanhCong_TaiXiu, thang[kn.IdUser].Item1.ToString(), thang[kn.IdUser].Item2.ToString());
            }
        }

        /// <summary>
        /// Settles a mini round: gives back the larger side's excess and pays the winning bets;
        /// gives each owner credited their new gold and the amount credited.
        /// </summary>
        static Dictionary<int, (long, long)> TraTienMini(int id, bool tai)
        {
            var thang = new Dictionary<int, (long, long)>();
            using var con = new MySqlConnection(ChuoiKetNoi);
            con.Open();
            using var tr = con.BeginTransaction();
            var bets = new List<(int, int, bool, long)>();
            var cmd = new MySqlCommand("SELECT id_LichSuTaiXiu, id_user, betLocation, betMoney FROM LichSuTaiXiu WHERE id_taiXiu = @i ORDER BY id_LichSuTaiXiu DESC", con, tr);
            cmd.Parameters.AddWithValue("@i", id);
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                    bets.Add((r.GetInt32(0), r.GetInt32(1), r.GetBoolean(2), r.GetInt64(3)));
            long du = bets.Sum(b => b.Item3 ? b.Item4 : -b.Item4);
            bool cuaDu = du > 0;
            du = Math.Abs(du);
            foreach (var (bet, user, cua, tien) in bets)
            {
                long traVe = cua == cuaDu ? Math.Min(tien, du) : 0;
                du -= traVe;
                long nhan = traVe + (cua == tai ? (long)((tien - traVe) * 1.985) : 0);
                if (traVe > 0)
                {
                    var late = new MySqlCommand("UPDATE LichSuTaiXiu SET lateMoney = @l WHERE id_LichSuTaiXiu = @b", con, tr);
                    late.Parameters.AddWithValue("@l", traVe);
                    late.Parameters.AddWithValue("@b", bet);
                    late.ExecuteNonQuery();
                }
                if (nhan > 0)
                    thang[user] = (0, (thang.TryGetValue(user, out var c) ? c.Item2 : 0) + nhan);
            }
            foreach (int user in thang.Keys.ToList())
            {
                var up = new MySqlCommand("UPDATE Users SET gold = gold + @g WHERE id_user = @u; SELECT gold FROM Users WHERE id_user = @u", con, tr);
                up.Parameters.AddWithValue("@g", thang[user].Item2);
                up.Parameters.AddWithValue("@u", user);
                thang[user] = (Convert.ToInt64(up.ExecuteScalar()), thang[user].Item2);
            }
            tr.Commit();
            return thang;
        }

        async Task VanLive(ThoiGianVan tg)
        {
            var truoc = DocVanLive(Convert.ToInt32(ChayLenh("SELECT IFNULL(MAX(id_taiXiuHK), 0) FROM taiXiuHK WHERE xiNgau1 > 0")));
            int id = Convert.ToInt32(ChayLenh("INSERT INTO taiXiuHK (startEnd, isVisible) VALUES (TRUE, TRUE); SELECT LAST_INSERT_ID();"));
            int luot = Convert.ToInt32(ChayLenh("SELECT COUNT(*) FROM taiXiuHK"));
            string TenVan(clsTaiXiuHK x) => string.Join(",", id, x.byXiNgau1.IsNull ? 0 : x.byXiNgau1.Value, x.byXiNgau2.IsNull ? 0 : x.byXiNgau2.Value,
                x.byXiNgau3.IsNull ? 0 : x.byXiNgau3.Value, TrongPhong().Count + " người chơi", luot);
            for (int t = tg.LiveDatCuoc; t > 0; t--)
            {
                foreach (KetNoi kn in TrongPhong())
                    Gui(kn, Enums.etCode.ThoiGian_TaiXiuLive, TenVan(truoc), t.ToString());
                await Cho();
            }
            ChayLenh("UPDATE taiXiuHK SET startEnd = FALSE WHERE id_taiXiuHK = @i", ("@i", id));
            for (int t = tg.LiveQuay; t > 0; t--)
            {
                foreach (KetNoi kn in TrongPhong())
                    Gui(kn, Enums.etCode.DangQuay_TaiXiuLive, TenVan(new clsTaiXiuHK()), t.ToString());
                await Cho();
            }
            byte[] d = { (byte)m_rd.Next(1, 7), (byte)m_rd.Next(1, 7), (byte)m_rd.Next(1, 7) };
            ChayLenh("UPDATE taiXiuHK SET xiNgau1 = @a, xiNgau2 = @b, xiNgau3 = @c WHERE id_taiXiuHK = @i", ("@a", d[0]), ("@b", d[1]), ("@c", d[2]), ("@i", id));
            TraTienLive(id, d);
            m_iIdVanLive = id;
            foreach (KetNoi kn in TrongPhong())
                Gui(kn, Enums.etCode.NhanKetQuaTaiXiuLive, "", JsonConvert.SerializeObject(DocVanLive(id), m_config));
            await Cho();
            await Cho();
        }

        /// <summary>How much a stake on a spot brings back with these dice: 0 when it loses.</summary>
        public static long TienThangLive(byte viTri, byte tyLe, long betMoney, byte[] d)
        {
            int tong = d[0] + d[1] + d[2];
            bool ba = d[0] == d[1] && d[1] == d[2];
            int mat(int m) => d.Count(x => x == m);
            bool thang = viTri switch
            {
                1 => !ba && tong >= 11,
                2 => !ba && tong <= 10,
                3 => !ba && tong % 2 == 0,
                4 => !ba && tong % 2 == 1,
                5 => ba,
                <= 19 => tong == viTri - 2,
                <= 25 => mat(viTri - 19) >= 2,
                <= 31 => mat(viTri - 25) >= 1,
                _ => mat(viTri - 31) == 3
            };
            if (!thang)
                return 0;
            int heSo = viTri >= 26 && viTri <= 31 ? mat(viTri - 25) : 1;
            return betMoney + (long)(betMoney * (byte)(tyLe * heSo) * (1 - PheTaiXiuLive));
        }

        static void TraTienLive(int id, byte[] d)
        {
            using var con = new MySqlConnection(ChuoiKetNoi);
            con.Open();
            using var tr = con.BeginTransaction();
            var bets = new List<(int, int, long)>();
            var cmd = new MySqlCommand("SELECT l.id_lichSuTaiXiu_HK, l.id_users, l.id_viTriDatCuoc, v.tyLe, l.betMoney FROM LichSuTaiXiu_HK l JOIN ViTriDatCuoc v ON v.id_viTriDatCuoc = l.id_viTriDatCuoc WHERE l.id_taiXiuHK = @i", con, tr);
            cmd.Parameters.AddWithValue("@i", id);
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                    bets.Add((r.GetInt32(0), r.GetInt32(1), TienThangLive(r.GetByte(2), r.GetByte(3), r.GetInt64(4), d)));
            foreach (var (bet, user, tien) in bets.Where(b => b.Item3 > 0))
            {
                var up = new MySqlCommand("UPDATE LichSuTaiXiu_HK SET tienThang = @t WHERE id_lichSuTaiXiu_HK = @b; UPDATE Users SET gold = gold + @t WHERE id_user = @u", con, tr);
                up.Parameters.AddWithValue("@t", tien);
                up.Parameters.AddWithValue("@b", bet);
                up.Parameters.AddWithValue("@u", user);
                up.ExecuteNonQuery();
            }
            tr.Commit();
        }

        static clsTaiXiuHK DocVanLive(int id)
        {
            var x = new clsTaiXiuHK { iId_taiXiuHK = id };
            using var con = new MySqlConnection(ChuoiKetNoi);
            con.Open();
            using var cmd = new MySqlCommand("SELECT xiNgau1, xiNgau2, xiNgau3 FROM taiXiuHK WHERE id_taiXiuHK = @i", con);
            cmd.Parameters.AddWithValue("@i", id);
            using var r = cmd.ExecuteReader();
            if (r.Read())
            {
                x.byXiNgau1 = r.GetByte(0);
                x.byXiNgau2 = r.GetByte(1);
                x.byXiNgau3 = r.GetByte(2);
            }
            x.Dispose();
            return x;
        }

        List<KetNoi> TrongPhong()
        {
            lock (m_ketNoi) return m_ketNoi.Where(k => k.IdUser != 0 && k.TrongPhongLive).ToList();
        }
    }
}
