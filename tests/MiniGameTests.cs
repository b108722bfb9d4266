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

        static string Bet(DienThoai phone, string side, string chip)
        {
            phone.Lenh("tap " + side);
            phone.Lenh("tap " + chip);
            return phone.Lenh("tap btnDongY");
        }

        [Fact]
        public void BetOnTaiTakesTheGoldRefusesTheOtherSideAndTheCloseAndPaysAWin()
        {
            int id = Db.NewUser(gold: 100_000);
            var phone = SignedInWithMiniOpen(id);
            int round = Db.NewRound("TaiXiuGames", "id_taiXiu", phone);
            string screen = Bet(phone, "btnTai", "btn10k");
            Assert.Contains("lbTongTien: Label \"90.000\"", screen);
            Assert.Contains("lbDatTai: Label \"10.000\"", screen);
            Assert.Contains("Bạn chỉ có thể đặt ở một cửa", phone.Lenh("tap btnXiu"));
            Db.Until(() => phone.ManHinh().Contains("lbTongTai: Label \"10.000\""), phone);

            Db.Until(() => Convert.ToInt32(Db.Scalar("SELECT resultDine1 FROM TaiXiuGames WHERE id_taiXiu = @r", ("@r", round))) > 0, phone);
            Assert.Contains("Hết thời gian đặt cược", phone.Lenh("tap btnTai"));
            Db.NewRound("TaiXiuGames", "id_taiXiu", phone);
            int sum = Convert.ToInt32(Db.Scalar("SELECT resultDine1 + resultDine2 + resultDine3 FROM TaiXiuGames WHERE id_taiXiu = @r", ("@r", round)));
            long expected = sum > 10 ? 110_000 : 90_000;
            Assert.Equal(expected, Db.Gold(id));
            if (sum > 10)
                Assert.Contains("lbTongTien: Label \"110.000\"", phone.Lenh("screen"));
        }

        [Fact]
        public void BetWithNoGoldIsRefused()
        {
            var phone = SignedInWithMiniOpen(Db.NewUser(gold: 0));
            Db.NewRound("TaiXiuGames", "id_taiXiu", phone);
            Assert.Contains("Không đủ tiền đặt cược", Bet(phone, "btnXiu", "btn10k"));
        }

        [Fact]
        public void WinningSidePaysTwiceItsStakesAndTheLosingSideNothing()
        {
            int tai = Db.NewUser(gold: 0), xiu = Db.NewUser(gold: 0);
            int round = Db.NewRound("TaiXiuGames", "id_taiXiu");
            using (var bet = new Classes.clsLichSuTaiXiu { iId_taiXiu = round, iId_user = tai, bBetLocation = true, lBetMoney = 3000, lLateMoney = 0 })
                bet.Insert();
            using (var bet = new Classes.clsLichSuTaiXiu { iId_taiXiu = round, iId_user = xiu, bBetLocation = false, lBetMoney = 5000, lLateMoney = 0 })
                bet.Insert();
            Db.NewRound("TaiXiuGames", "id_taiXiu");
            bool taiWins = Convert.ToInt32(Db.Scalar("SELECT resultDine1 + resultDine2 + resultDine3 FROM TaiXiuGames WHERE id_taiXiu = @r", ("@r", round))) > 10;
            Assert.Equal(taiWins ? 6000L : 0L, Db.Gold(tai));
            Assert.Equal(taiWins ? 0L : 10000L, Db.Gold(xiu));
            Assert.Equal(8000L, (long)Db.Scalar("SELECT TongTienDatTai + TongTienDatXiu FROM TaiXiuGames WHERE id_taiXiu = @r", ("@r", round)));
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
            string dice = (string)Db.Scalar("SELECT CONCAT(resultDine1, '-', resultDine2, '-', resultDine3) FROM TaiXiuGames WHERE id_taiXiu = @r", ("@r", round));

            Assert.Contains("| Xỉu | " + dice + " | 10.000 |", phone.Lenh("tap btnLichSu"));
            phone.Lenh("tap m_vLichSuChoiTaiXiu.btnClose");
            Assert.Contains("#" + round, phone.Lenh("tap btnSoiCau"));
            phone.Lenh("tap m_vCauTaiXiuMiniView.btnClose");
            Assert.Contains("m_vTopTaiXiu: TopTaiXiu", phone.Lenh("tap m_vTaiXiuMiniView.btnTop"));
        }
    }
}
