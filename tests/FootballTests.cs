/*
 * Football betting tables are driven end to end through the app's command interface, with matches
 * and tables set up directly in the database. Match and Table insert the rows a test needs.
 * AtTheTables opens the football screen for a user. Create and Bet each run one full form and
 * return the screen read right after the confirming tap, so refusals and results can be checked on
 * it. Each test then checks the database to confirm what the screen reported.
 */
using System;
using GalmeVio.Host;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>Job 18: football tables by type, create, join and bet, lock and unlock, history.</summary>
    public class FootballTests
    {
        /// <summary>A match of a fresh name, starting after the given minutes; gives its name.</summary>
        static string Match(int minutes = 24 * 60, bool locked = false)
        {
            // Eight hex digits of a new Guid give every match its own name, so tests can find
            // their rows by name and never match another run's rows.
            string name = "Trận " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The kickoff time is NOW() plus the given minutes, and isVisible is the negation of
            // locked, so Match(locked: true) inserts a match that is already hidden.
            Db.Scalar("INSERT INTO KeoBongDa (name, time, tyLeChapThangThua, tyLeChapTaiXiu, isVisible) VALUES (@n, NOW() + INTERVAL @m MINUTE, '0.5', '2.5', @v)",
                ("@n", name), ("@m", minutes), ("@v", !locked));
            return name;
        }

        /// <summary>A table of type 1 on the match, owned by the user, with what is left of its stake.</summary>
        static void Table(string match, int owner, long left)
        {
            // The INSERT ... SELECT takes its match id from the name, so a name with no KeoBongDa
            // row inserts nothing. Ratios are fixed at 100 each and the stake at 500000, while
            // betMoney_ConLai is the part still open to bets; Table(…, 0) gives an exhausted
            // table.
            Db.Scalar("INSERT INTO BanBongDa (id_keoBongDa, id_user, id_loaiBanBongDa, tyLeAn, tyLeBo, chuBanChon_ChuKhach, betMoney, betMoney_ConLai) " +
                "SELECT id_keoBongDa, @u, 1, 100, 100, TRUE, 500000, @l FROM KeoBongDa WHERE name = @n", ("@u", owner), ("@l", left), ("@n", match));
        }

        static DienThoai AtTheTables(int id)
        {
            var phone = Db.SignedIn(id);
            phone.Lenh("tap btnBongDa_Home");
            return phone;
        }

        /// <summary>
        /// The form is always a Tài/Xỉu table on the Xỉu side; an fills the second ratio, which the
        /// listing shows as 100:an.
        /// </summary>
        static string Create(DienThoai phone, string match, string gold, string an = "90")
        {
            phone.Lenh("tap m_vBongDaView.btnTaoBan");
            phone.Lenh("tap txtTranDau");
            phone.Lenh("tap m_vMyComboBoxView.lst " + match);
            phone.Lenh("tap txtLoaiBan");
            phone.Lenh("tap m_vMyComboBoxView.lst Tài/Xỉu");
            phone.Lenh("tap txtCuaDat");
            phone.Lenh("tap m_vMyComboBoxView.lst Xỉu");
            phone.Lenh("type txtAn " + an);
            phone.Lenh("type txtGoldDat " + gold);
            string screen = phone.Lenh("tap m_vBongDa_TaoBan_View.btnTaoBan");
            // The screen is captured at the tap, before this wait, so a refusal message shown
            // after the tap is still in the returned text.
            phone.Lenh("wait 2");
            return screen;
        }

        static string Bet(DienThoai phone, string match, string gold)
        {
            // The join view is closed after the confirming tap so that the next Bet starts from
            // the table list again.
            phone.Lenh("tap m_vBongDaView.lst " + match);
            phone.Lenh("type txtBongDa_GoldDat " + gold);
            string screen = phone.Lenh("tap btnBongDa_DongYDatCuoc");
            phone.Lenh("tap m_vBongDa_VaoBanView.btnClose");
            phone.Lenh("wait 1.5");
            return screen;
        }

        [Fact]
        public void CreateTakesTheGoldAndListsTheTableUnderItsTypeAndRefusals()
        {
            int owner = Db.NewUser(gold: 1_000_000, fullName: "Chủ Bàn");
            string match = Match(), locked = Match(locked: true);
            var phone = AtTheTables(owner);
            Assert.Contains("Kèo đã khóa", Create(phone, locked, "100000"));
            Assert.Contains("Không đủ tiền đặt cược", Create(phone, match, "2000000"));
            Assert.Contains("Chưa chọn GOLD đặt", Create(phone, match, "-"));
            Assert.Contains("Chưa chọn GOLD đặt", Create(phone, match, "-50000"));
            Create(phone, match, "300000");
            // The only accepted create is for 300,000, so 1,000,000 − 300,000 = 700,000.
            Assert.Equal(700_000L, Db.Gold(owner));
            // The new table appears under the Tài/Xỉu tab with 100:90, from the default an of
            // "90", and does not appear under the Thắng/Thua tab.
            Assert.Contains(match + " | Chủ Bàn | Xỉu | 2.5 | 100:90 |", phone.Lenh("tap m_vBongDaView.btnTaiXiu"));
            Assert.DoesNotContain(match, phone.Lenh("tap m_vBongDaView.btnThangThua"));

            string other = Match();
            // A negative ratio of "-5" is still accepted, and the table is expected to list as
            // 100:100 rather than 100:-5.
            Create(phone, other, "100000", "-5");
            Assert.Contains(other + " | Chủ Bàn | Xỉu | 2.5 | 100:100 |", phone.Lenh("tap m_vBongDaView.btnTaiXiu"));
        }

        [Fact]
        public void JoinAndBetTakesTheGoldAndShrinksTheTableAndRefusals()
        {
            int owner = Db.NewUser(), player = Db.NewUser(gold: 0, fullName: "Người Đặt");
            // Five separate matches, so that each refusal case has its own table. The "started"
            // match is five minutes away, and betting on it is still expected to be refused as
            // started.
            string open = Match(), started = Match(minutes: 5), lockedMatch = Match(), lockedTable = Match(), empty = Match();
            Table(open, owner, 500_000);
            Table(started, owner, 500_000);
            Table(lockedMatch, owner, 500_000);
            Db.Scalar("UPDATE KeoBongDa SET isVisible = FALSE WHERE name = @n", ("@n", lockedMatch));
            Table(lockedTable, owner, 500_000);
            Db.Scalar("UPDATE BanBongDa b JOIN KeoBongDa k ON k.id_keoBongDa = b.id_keoBongDa SET b.isVisible = FALSE WHERE k.name = @n", ("@n", lockedTable));
            Table(empty, owner, 0);
            var phone = AtTheTables(player);

            Assert.Contains("Hết thời gian đặt. Trận đấu đã bắt đầu", Bet(phone, started, "10000"));
            Assert.Contains("Kèo đã khóa", Bet(phone, lockedMatch, "10000"));
            Assert.Contains("Chủ bàn đã khóa bàn", Bet(phone, lockedTable, "10000"));
            Assert.Contains("Bàn đã hết tiền", Bet(phone, empty, "10000"));
            Assert.Contains("Không đủ tiền đặt cược", Bet(phone, open, "100000"));
            Db.Scalar("UPDATE Users SET gold = 150000 WHERE id_user = @i", ("@i", player));
            // A negative amount is expected to take nothing: gold stays at the 150,000 set just
            // above.
            Bet(phone, open, "-100000");
            Assert.Equal(150_000L, Db.Gold(player));
            string screen = Bet(phone, open, "100000");
            Assert.Contains("| Người Đặt | 100.000", screen);
            Assert.Equal(50_000L, Db.Gold(player));
            Assert.Contains(open + " |", phone.Lenh("screen"));
            Assert.Contains("400.000/500.000", phone.Lenh("screen").Split(open)[1]);
        }

        [Fact]
        public void OwnerLocksAndUnlocksTheTableAndHistoryListsTablesAndBets()
        {
            int owner = Db.NewUser(), player = Db.NewUser(gold: 100_000);
            string match = Match();
            Table(match, owner, 500_000);
            var phone = AtTheTables(owner);
            phone.Lenh("tap m_vBongDaView.lst " + match);
            // The lock action goes through an OK/Cancel confirmation; once confirmed, the same
            // button's label switches to the unlock text, and isVisible is cleared.
            phone.Lenh("tap btnKhoaMoKhoaBan");
            Assert.Contains("btnKhoaMoKhoaBan: Button \"Mở khóa bàn\"", phone.Lenh("tap btnOK_OkCancel"));
            Assert.False(Convert.ToBoolean(Db.Scalar("SELECT b.isVisible FROM BanBongDa b JOIN KeoBongDa k ON k.id_keoBongDa = b.id_keoBongDa WHERE k.name = @n", ("@n", match))));
            // A second signed-in phone for the player sees the lock at once.
            Assert.Contains("Chủ bàn đã khóa bàn", Bet(AtTheTables(player), match, "10000"));

            phone.Lenh("tap btnKhoaMoKhoaBan");
            Assert.Contains("btnKhoaMoKhoaBan: Button \"Khóa bàn\"", phone.Lenh("tap btnOK_OkCancel"));
            var other = AtTheTables(player);
            Assert.Contains("Thành công!", Bet(other, match, "10000"));

            Assert.Contains("| " + match + " | Thắng/Thua | 2.5 | 100:100 | Khách |", other.Lenh("tap m_vBongDaView.btnLichSu"));
            phone.Lenh("tap m_vBongDa_VaoBanView.btnClose");
            Assert.Contains("| " + match + " | Thắng/Thua | 2.5 | 100:100 | Chủ |", phone.Lenh("tap m_vBongDaView.btnLichSu"));
        }
    }
}
