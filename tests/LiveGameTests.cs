/*
 * The Tài Xỉu live room is checked both through the app's commands and by calling its views and
 * payout code directly. Two tests go through a signed-in phone: one places bets on spots, the
 * other opens the panels, and both compare what is shown with the database rows. The other two
 * build a TaiXiuLiveHKView or CauTaiXiuHKView with hand-made DataTables. The winnings the view
 * computes must equal the sum of MayChu.TienThangLive over the same spots. The trend counts must
 * follow a window that moves along the rounds.
 */
using System;
using System.Data;
using GalmeVio.Classes;
using GalmeVio.CustomViews;
using GalmeVio.GameServer;
using GalmeVio.Host;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>Jobs 16 and 17: the Tài Xỉu live room, bets on the spots, winnings and panels.</summary>
    public class LiveGameTests
    {
        static DienThoai InTheRoom(int id)
        {
            var phone = Db.SignedIn(id);
            phone.Lenh("tap btnTaiXiu_Home");
            return phone;
        }

        [Fact]
        public void BetsOnSpotsTakeGoldAndShowAndWinningsMatchTheDatabase()
        {
            int id = Db.NewUser(gold: 200_000);
            var phone = InTheRoom(id);
            int round = Db.NewRound("taiXiuHK", "id_taiXiuHK", phone);
            phone.Lenh("tap btnChip100k");
            phone.Lenh("tap btnTai");
            string screen = phone.Lenh("tap btnMotMat6");
            Assert.Contains("btnTai_2: Button \"100K\"", screen);
            Assert.Contains("btnMotMat6_2: Button \"100K\"", screen);
            Assert.Contains("lbTongTien: Label \"0\"", screen);
            Assert.Contains("Không đủ tiền đặt cược", phone.Lenh("tap btnMuoiDiem"));

            Db.Until(() => !Convert.ToBoolean(Db.Scalar("SELECT startEnd FROM taiXiuHK WHERE id_taiXiuHK = @r", ("@r", round))), phone);
            phone.Lenh("wait 1");
            Assert.Contains("Hết thời gian đặt cược", phone.Lenh("tap btnXiu"));

            Db.NewRound("taiXiuHK", "id_taiXiuHK", phone);
            // The player's balance was 0 after the two bets, so after the round settles, their
            // gold must equal exactly the sum of tienThang over that round. The header label must
            // show the same value, grouped in the vi-VN style.
            long won = (long)Db.Scalar("SELECT CAST(SUM(tienThang) AS SIGNED) FROM LichSuTaiXiu_HK WHERE id_taiXiuHK = @r", ("@r", round));
            Assert.Equal(won, Db.Gold(id));
            Assert.Contains("lbTongTien: Label \"" + won.ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + "\"", phone.Lenh("screen"));
        }

        [Fact]
        public void WinningsOfEachKindOfSpotAreTheSameOnTheViewAndInTheDatabase()
        {
            new DienThoai();
            var view = new TaiXiuLiveHKView(800, 360, 0, 0);
            DataTable spots;
            using (var cls = new clsLichSuTaiXiu_HK())
            {
                // The selection here only supplies the columns; one row per ViTriDatCuoc spot is
                // then added, each with a 1000 stake and the same 7 that is passed to
                // TinhToanKetQua.
                cls.iId_taiXiuHK = -1;
                spots = cls.SelectAll_With_IdTaiXiuHk();
            }
            foreach (DataRow v in Db.Table("SELECT id_viTriDatCuoc, tyLe, ten_viTriDatCuoc FROM ViTriDatCuoc").Rows)
                spots.Rows.Add(spots.Rows.Count, 7, 1000L, v[0], v[1], v[2]);
            // A triple, a pair and two sets of three distinct faces; for each, the view's total
            // must equal the sum of MayChu.TienThangLive over every spot.
            foreach (byte[] d in new[] { new byte[] { 2, 2, 2 }, new byte[] { 6, 6, 1 }, new byte[] { 1, 3, 5 }, new byte[] { 4, 5, 6 } })
            {
                long expected = 0;
                foreach (DataRow r in spots.Rows)
                    expected += MayChu.TienThangLive((byte)r["id_viTriDatCuoc"], (byte)r["tyLe"], 1000, d);
                var dice = new clsTaiXiuHK { byXiNgau1 = d[0], byXiNgau2 = d[1], byXiNgau3 = d[2] };
                Assert.Equal(expected, view.TinhToanKetQua(dice, spots, 7));
            }
            Assert.Equal(0, MayChu.TienThangLive(1, 1, 1000, new byte[] { 6, 6, 6 }));
            // Ratio 180 on 6-6-6 pays 1000 + 1000·180·0.98 = 177,400, the stake back plus 98% of
            // the ratio times the stake.
            Assert.Equal(1000 + (long)(1000 * 180 * 0.98), MayChu.TienThangLive(37, 180, 1000, new byte[] { 6, 6, 6 }));
            // Spot 31 is passed a ratio of 1, yet 6-6-1 is expected to pay with a multiplier of 2:
            // 1000 + 1000·2·0.98 = 2960.
            Assert.Equal(1000 + (long)(1000 * 2 * 0.98), MayChu.TienThangLive(31, 1, 1000, new byte[] { 6, 6, 1 }));
        }

        [Fact]
        public void PanelsShowMyHistoryTheTrendBothWaysAndTheTopWinners()
        {
            int id = Db.NewUser(gold: 100_000);
            // Attaches a winning row for 10000 to the latest round that has dice, so the history
            // shows a settled bet for the new user.
            Db.Scalar("INSERT INTO LichSuTaiXiu_HK (id_users, id_taiXiuHK, id_viTriDatCuoc, betMoney, tienThang) SELECT @u, MAX(id_taiXiuHK), 2, 10000, 19800 FROM taiXiuHK WHERE xiNgau1 > 0", ("@u", id));
            // A pair of ones loses on 6-6-6, whose total of 18 has no spot of its own.
            Db.Scalar("INSERT IGNORE INTO taiXiuHK (id_taiXiuHK, xiNgau1, xiNgau2, xiNgau3, startEnd) VALUES (-2, 6, 6, 6, FALSE)");
            Db.Scalar("INSERT INTO LichSuTaiXiu_HK (id_users, id_taiXiuHK, id_viTriDatCuoc, betMoney) VALUES (@u, -2, 20, 10000)", ("@u", id));
            var phone = InTheRoom(id);
            string history = phone.Lenh("tap m_vTaiXiuLiveHKView.btnLichSu");
            Assert.Contains("| Xỉu |", history);
            Assert.Contains("| Đôi 1 | 6-6-6 | Thua | 10.000 | 0", history);
            phone.Lenh("tap m_vLichSuTaiXiuHKView.btnClose");
            // The latest round with dice is the one both trend views, the default one and the one
            // shown after btnChanLe, are expected to list as "#id".
            string trend = (string)Db.Scalar("SELECT CONCAT('#', MAX(id_taiXiuHK)) FROM taiXiuHK WHERE xiNgau1 > 0");
            Assert.Contains(trend, phone.Lenh("tap m_vTaiXiuLiveHKView.btnSoiCau"));
            Assert.Contains(trend, phone.Lenh("tap btnChanLe"));
            phone.Lenh("tap m_vCauTaiXiuHKView.btnClose");
            Assert.Contains("m_vTopTaiXiu: TopTaiXiu", phone.Lenh("tap btnTopTaiXiuLive"));
        }

        [Fact]
        public void TrendCountsEachSideOfTheRoundsInItsWindowAndNoSideForATriple()
        {
            new DienThoai();
            var view = new CauTaiXiuHKView(800, 360);
            var dt = new DataTable();
            dt.Columns.Add("id_taiXiuHK", typeof(int));
            foreach (string c in new[] { "xiNgau1", "xiNgau2", "xiNgau3" })
                dt.Columns.Add(c, typeof(byte));
            // Totals 13, a triple, and 6: the triple counts for neither side, so each side starts
            // at one.
            dt.Rows.Add(1, 6, 6, 1);
            dt.Rows.Add(2, 2, 2, 2);
            dt.Rows.Add(3, 1, 2, 3);
            view.HienThiDuLieu(dt);
            var tai = (Xamarin.Forms.Label)view.FindByName("lbTongTai");
            var xiu = (Xamarin.Forms.Label)view.FindByName("lbTongXiu");
            Assert.Equal(("1", "1"), (tai.Text, xiu.Text));
            // A big round comes in and the oldest, also big, leaves; then one more while the triple leaves.
            view.ThemDuLieu(4, 5, 6, 4);
            Assert.Equal(("1", "1"), (tai.Text, xiu.Text));
            // 1-1-3 totals 5 and counts for Xỉu, while the triple that leaves counted for nothing,
            // so Xỉu goes from 1 to 2.
            view.ThemDuLieu(1, 1, 3, 5);
            Assert.Equal(("1", "2"), (tai.Text, xiu.Text));
        }
    }
}
