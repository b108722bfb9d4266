/*
 * Facts for the bank screens. Each signs in a new user whose level-2 password has first been
 * written into Users as the fixed hex value Md5Of123456, after which the screens must take 123456
 * as right and 000000 as wrong. Transfer types the receiver, amount, reason and password, keeps
 * the screen that follows the send tap, then waits three seconds before the next try on the same
 * phone. After the screens, gold and silver are checked against the Users table. Amounts on screen
 * use dots as thousands separators.
 */
using GalmeVio.Host;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>Jobs 11 to 13: gold transfer and its history, the safe, the agents list.</summary>
    public class BankTests
    {
        const string Md5Of123456 = "E10ADC3949BA59ABBE56E057F20F883E";

        static DienThoai SignedInWithLevel2(int id)
        {
            // The value is written straight into Users before signing in, so the app must compare
            // against the stored value.
            Db.Scalar("UPDATE Users SET password2 = @p WHERE id_user = @i", ("@p", Md5Of123456), ("@i", id));
            return Db.SignedIn(id);
        }

        static string Transfer(DienThoai phone, int to, string gold, string password2)
        {
            phone.Lenh("type txtTaiKhoanNhan_NganHang " + to);
            phone.Lenh("type txtSoWinChuyen_NganHang " + gold);
            phone.Lenh("type txtLyDoChuyenTien_NganHang quà");
            phone.Lenh("type txtMatKhauCap2_NganHang " + password2);
            // The notice is read from the screen just after the tap, before the wait that
            // separates tries on the same phone.
            string screen = phone.Lenh("tap btnTangWin_NganHang");
            phone.Lenh("wait 3");
            return screen;
        }

        [Fact]
        public void TransferMovesGoldAndIsListedForBothAndRefusals()
        {
            int from = Db.NewUser(gold: 1_000_000, fullName: "Người Gửi"), to = Db.NewUser(gold: 5);
            var phone = SignedInWithLevel2(from);
            phone.Lenh("tap btnPay");
            // 999999 stands as an id no test user has, 2000000 is twice the sender's gold, and
            // 000000 is the wrong password. Only the fourth call is valid.
            Assert.Contains("Không tồn tại tài khoản nhận", Transfer(phone, 999999, "200000", "123456"));
            Assert.Contains("Bạn không đủ tiền chuyển", Transfer(phone, to, "2000000", "123456"));
            Assert.Contains("Mật khẩu cấp 2 không đúng", Transfer(phone, to, "200000", "000000"));
            Assert.Contains("Đã chuyển: 200.000 GOLD đến:", Transfer(phone, to, "200000", "123456"));
            // Sending 200,000 leaves 1,000,000 - 200,000 = 800,000 for the sender and gives 5 +
            // 200,000 = 200,005 to the receiver, so the three refused tries moved nothing.
            Assert.Equal(800_000L, Db.Gold(from));
            Assert.Equal(200_005L, Db.Gold(to));
            // The sender's history row shows the receiver's name, the reason typed in Transfer and
            // a negative amount. The receiver's row shows the sender and a positive amount.
            Assert.Contains("| Chuyển | " + Db.UserName(to) + " | quà | -200.000", phone.Lenh("tap btnLichSuGiaoDich_NganHang"));

            var receiver = SignedInWithLevel2(to);
            receiver.Lenh("tap btnPay");
            Assert.Contains("| Nhận | " + Db.UserName(from) + " | quà | +200.000", receiver.Lenh("tap btnLichSuGiaoDich_NganHang"));
        }

        [Fact]
        public void SafeDepositAndWithdrawMoveGoldToSilverAndBack()
        {
            int id = Db.NewUser(gold: 500_000);
            var phone = SignedInWithLevel2(id);
            phone.Lenh("tap btnSafe");
            phone.Lenh("tap btnGuiWin_NganHang");
            phone.Lenh("type txtSoWinGuiRut_GuiRutWin -");
            phone.Lenh("type txtSoWinGuiRut_GuiRutWin 300000");
            phone.Lenh("type txtMatKhauCap2_GuiRutWin 000000");
            // The wrong password is refused, and the amount stays typed, so only the password is
            // entered again.
            Assert.Contains("Sai mật khẩu cấp 2", phone.Lenh("tap btnDongY_GuiRutWin"));
            phone.Lenh("type txtMatKhauCap2_GuiRutWin 123456");
            string screen = phone.Lenh("tap btnDongY_GuiRutWin");
            // Depositing 300,000 of 500,000 leaves 200,000 outside and 300,000 inside. Withdrawing
            // 100,000 then gives 300,000 outside and 200,000 inside, the value the silver column
            // must hold.
            Assert.Contains("txtSoGoldNgoaiKet_NganHang: Label \"200.000\"", screen);
            Assert.Contains("txtSoGoldTrongKet_NganHang: Label \"300.000\"", screen);

            phone.Lenh("tap btnRutWin_NganHang");
            phone.Lenh("type txtSoWinGuiRut_GuiRutWin 100000");
            phone.Lenh("type txtMatKhauCap2_GuiRutWin 123456");
            screen = phone.Lenh("tap btnDongY_GuiRutWin");
            Assert.Contains("txtSoGoldNgoaiKet_NganHang: Label \"300.000\"", screen);
            Assert.Contains("txtSoGoldTrongKet_NganHang: Label \"200.000\"", screen);
            Assert.Equal(200_000L, (long)Db.Scalar("SELECT silver FROM Users WHERE id_user = @i", ("@i", id)));
        }

        [Fact]
        public void PickingAnAgentOpensTheTransferPaneAddressedToThem()
        {
            // The agent flag is cleared on every user first, so the new agent is the only one,
            // shows as row 1, and is picked by "lst 1".
            Db.Scalar("UPDATE Users SET isDaiLy = FALSE");
            int agent = Db.NewUser(fullName: "Đại Lý Một");
            Db.Scalar("UPDATE Users SET isDaiLy = TRUE WHERE id_user = @i", ("@i", agent));
            var phone = SignedInWithLevel2(Db.NewUser());
            Assert.Contains("| 1 | Đại Lý Một |", phone.Lenh("tap btnNapTien"));
            string screen = phone.Lenh("tap lst 1");
            // Picking the agent must fill the receiver field with its id and show its full name.
            Assert.Contains("txtTaiKhoanNhan_NganHang: CustomEntry \"" + agent + "\"", screen);
            Assert.Contains("lbFullNameTaiKhoanNhan_NganHang: Label \"Đại Lý Một\"", screen);
        }
    }
}
