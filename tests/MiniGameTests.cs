/*
 * The Tài Xỉu mini game is exercised through its rounds, bets, settlement and panels.
 * SignedInWithMiniOpen opens the mini game for a user. Bet picks a side, then a chip, then
 * confirms, and returns the screen. Rounds are advanced with Db.NewRound, and Db.Until polls until
 * a condition holds. One test builds the trend view directly with a DataTable. Another inserts
 * bets through clsLichSuTaiXiu with no phone, to check the settlement arithmetic.
 */
using System;
using GalmeVio.Host;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>Jobs 14 and 15: the Tài Xỉu mini rounds, bets, payout and panels.</summary>
    public class MiniGameTests
    {
        static DienThoai SignedInWithMiniOpen(int id)
        {
            var phone = Db.SignedIn(id);
            phone.Lenh("tap btnMiniGame");
            return phone;
        }

        /// <summary>
        /// The side is tapped before the chip, and btnDongY confirms; the returned screen is the
        /// one after confirming.
        /// </summary>
        static string Bet(DienThoai phone, string side, string chip)
        {
            phone.Lenh("tap " + side);
            phone.Lenh("tap " + chip);
            return phone.Lenh("tap btnDongY");
        }

        [Fact]
        public void BetOnTaiTakesTheGoldRefusesTheOtherSideAndTheCloseAndALoneStakeComesBack()
        {
            int id = Db.NewUser(gold: 100_000);
            var phone = SignedInWithMiniOpen(id);
            int round = Db.NewRound("TaiXiuGames", "id_taiXiu", phone);
            string screen = Bet(phone, "btnTai", "btn10k");
            // 100,000 − 10,000 = 90,000 left, grouped with dots under the vi-VN culture the tests
            // run in.
            Assert.Contains("lbTongTien: Label \"90.000\"", screen);
            Assert.Contains("lbDatTai: Label \"10.000\"", screen);
            Assert.Contains("Bạn chỉ có thể đặt ở một cửa", phone.Lenh("tap btnXiu"));
            // Polls until the round total for Tài shows this user's 10,000.
            Db.Until(() => phone.ManHinh().Contains("lbTongTai: Label \"10.000\""), phone);

            // A non-zero resultDine1 means the round has its dice, so betting on it is closed.
            Db.Until(() => Convert.ToInt32(Db.Scalar("SELECT resultDine1 FROM TaiXiuGames WHERE id_taiXiu = @r", ("@r", round))) > 0, phone);
            Assert.Contains("Hết thời gian đặt cược", phone.Lenh("tap btnTai"));
            Db.NewRound("TaiXiuGames", "id_taiXiu", phone);
            // Nobody bet on Xỉu, so the whole 10,000 on Tài is excess and is returned, giving back
            // the full 100,000.
            Assert.Equal(100_000L, Db.Gold(id));
            Assert.Contains("lbTongTien: Label \"100.000\"", phone.Lenh("screen"));
        }

        [Fact]
        public void BetWithNoGoldIsRefusedWhicheverSeparatorGroupsTheAmount()
        {
            var phone = SignedInWithMiniOpen(Db.NewUser(gold: 0));
            Db.NewRound("TaiXiuGames", "id_taiXiu", phone);
            Assert.Contains("Không đủ tiền đặt cược", Bet(phone, "btnXiu", "btn10k"));
            // A phone whose culture groups thousands with commas shows the chip as "10,000".
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                Db.NewRound("TaiXiuGames", "id_taiXiu", phone);
                Assert.Contains("Không đủ tiền đặt cược", Bet(phone, "btnXiu", "btn10k"));
            }
            finally
            {
                // Restores vi-VN rather than the earlier culture, because other tests compare
                // amounts grouped with dots, such as "90.000".
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("vi-VN");
            }
        }

        [Fact]
        public void TrendCountsEachSideOfTheRoundsInItsWindow()
        {
            new DienThoai();
            var view = new CustomViews.CauTaiXiuMiniView(800, 360);
            var tai = (Xamarin.Forms.Label)view.FindByName("lbTongTai");
            var xiu = (Xamarin.Forms.Label)view.FindByName("lbTongXiu");
            var dt = new System.Data.DataTable();
            dt.Columns.Add("id_taiXiu", typeof(int));
            foreach (string c in new[] { "resultDine1", "resultDine2", "resultDine3" })
                dt.Columns.Add(c, typeof(byte));
            // Totals 13, 6 and 15. Here a triple such as 5-5-5 still counts for Tài, unlike in the
            // live room, giving two Tài and one Xỉu.
            dt.Rows.Add(1, 6, 6, 1);
            dt.Rows.Add(2, 1, 2, 3);
            dt.Rows.Add(3, 5, 5, 5);
            view.HienThiDuLieu(dt);
            Assert.Equal(("2", "1"), (tai.Text, xiu.Text));
            // A big round comes in and the oldest, also big, leaves.
            view.ThemDuLieu(4, 5, 6, 4);
            Assert.Equal(("2", "1"), (tai.Text, xiu.Text));
        }

        [Fact]
        public void LargerSideGetsItsExcessBackLatestBetsFirstAndAWinPaysTheStakeInPlayTimes1985()
        {
            int tai = Db.NewUser(gold: 0), xiu = Db.NewUser(gold: 0);
            int round = Db.NewRound("TaiXiuGames", "id_taiXiu");
            // Tài holds 3000 and Xỉu holds 4000 + 1000 = 5000, so 2000 of Xỉu's money is excess;
            // lateMoney must be 0 on the first bet before settling.
            foreach (var (user, side, money) in new[] { (tai, true, 3000L), (xiu, false, 4000L), (xiu, false, 1000L) })
                using (var bet = new Classes.clsLichSuTaiXiu { iId_taiXiu = round, iId_user = user, bBetLocation = side, lBetMoney = money, lLateMoney = 0 })
                    bet.Insert();
            Db.NewRound("TaiXiuGames", "id_taiXiu");
            bool taiWins = Convert.ToInt32(Db.Scalar("SELECT resultDine1 + resultDine2 + resultDine3 FROM TaiXiuGames WHERE id_taiXiu = @r", ("@r", round))) > 10;
            // The excess is returned latest bet first: the 1000 bet gives back all 1000, and then
            // the 4000 bet gives back 1000, leaving 3000 in play on each side.
            Assert.Equal("0,1000,1000", Db.Scalar("SELECT GROUP_CONCAT(lateMoney ORDER BY id_LichSuTaiXiu) FROM LichSuTaiXiu WHERE id_taiXiu = @r", ("@r", round)));
            // A win pays the stake in play times 1.985: 3000 · 1.985 = 5955. If Xỉu wins, its
            // player gets 5955 plus the 2000 returned, 7955, and Tài gets 0.
            Assert.Equal(taiWins ? 5955L : 0L, Db.Gold(tai));
            Assert.Equal(taiWins ? 2000L : 7955L, Db.Gold(xiu));
            // The round totals keep the full amounts bet, 3000 + 5000 = 8000, not the amounts left
            // in play.
            Assert.Equal(8000L, (long)Db.Scalar("SELECT TongTienDatTai + TongTienDatXiu FROM TaiXiuGames WHERE id_taiXiu = @r", ("@r", round)));

            // The Xỉu player's history shows what was credited: given back, and won.
            string history = SignedInWithMiniOpen(xiu).Lenh("tap btnLichSu");
            // The 4000 bet shows 1,000 returned and, if Xỉu won, 5,955 won; the 1000 bet was
            // returned whole and so wins nothing.
            Assert.Contains("| 4.000 | 1.000 | " + (taiWins ? "0" : "5.955"), history);
            Assert.Contains("| 1.000 | 1.000 | 0", history);
        }

        [Fact]
        public void PanelsShowTheRoundsBetsMyHistoryTheTrendAndTheTopWinners()
        {
            int id = Db.NewUser(gold: 50_000, fullName: "Người Chơi Mini");
            var phone = SignedInWithMiniOpen(id);
            int round = Db.NewRound("TaiXiuGames", "id_taiXiu", phone);
            Bet(phone, "btnXiu", "btn10k");
            Assert.Contains("Người Chơi Mini", phone.Lenh("tap btnPhien"));
            phone.Lenh("tap m_vLichSuDatCuocTaiXiuMiniView.btnClose");
            Db.NewRound("TaiXiuGames", "id_taiXiu", phone);
            // The history row must show the dice of the round bet on, joined with hyphens exactly
            // as built here.
            string dice = (string)Db.Scalar("SELECT CONCAT(resultDine1, '-', resultDine2, '-', resultDine3) FROM TaiXiuGames WHERE id_taiXiu = @r", ("@r", round));

            Assert.Contains("| Xỉu | " + dice + " | 10.000 |", phone.Lenh("tap btnLichSu"));
            phone.Lenh("tap m_vLichSuChoiTaiXiu.btnClose");
            Assert.Contains("#" + round, phone.Lenh("tap btnSoiCau"));
            phone.Lenh("tap m_vCauTaiXiuMiniView.btnClose");
            Assert.Contains("m_vTopTaiXiu: TopTaiXiu", phone.Lenh("tap m_vTaiXiuMiniView.btnTop"));
        }
    }
}
