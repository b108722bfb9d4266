/*
 * Profile features are checked through a signed-in phone: the profile details, both passwords, the
 * phone number, gift codes and the gold leaderboard. The tests drive the screens with tap and type
 * commands and then compare the screen text with Users and GiftCodes rows. ChangePassword runs the
 * password form once, and its level2 flag picks the second-password tab. Where a level-2 password
 * is needed, password2 is written directly to the database beforehand.
 */
using System;
using GalmeVio.Host;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>Jobs 6 to 10: profile, both passwords, phone number, gift code, gold leaderboard.</summary>
    public class ProfileTests
    {
        [Fact]
        public void ProfileShowsNameLoginGoldPhoneAndLevel()
        {
            int id = Db.NewUser(gold: 7654321, fullName: "Cô Ba");
            // The level is set directly, and the profile must show the title that matches it.
            Db.Scalar("UPDATE Users SET id_level = 12 WHERE id_user = @i", ("@i", id));
            string screen = Db.SignedIn(id).Lenh("tap btnUser");
            Assert.Contains("lbFullName: Label \"Cô Ba\"", screen);
            Assert.Contains("lbUserName: Label \"" + Db.UserName(id) + "\"", screen);
            // 7,654,321 is grouped with dots in the vi-VN style.
            Assert.Contains("lbMoney: Label \"7.654.321\"", screen);
            Assert.Contains("lbSDT: Label \"" + Db.Scalar("SELECT mobile FROM Users WHERE id_user = @i", ("@i", id)) + "\"", screen);
            Assert.Contains("lbTenChucVu: Label \"Lý trưởng\"", screen);
        }

        static string ChangePassword(DienThoai phone, bool level2, string old, string mk, string again)
        {
            phone.Lenh("tap btnDoiMatKhau");
            if (level2)
                phone.Lenh("tap btnDoiMatKhauCap2_DoiMatKhau");
            phone.Lenh("type txtMatKhauCu_DoiMatKhau " + old);
            phone.Lenh("type txtMatKhauMoi_DoiMatKhau " + mk);
            phone.Lenh("type txtMatKhauNhapLai_DoiMatKhau " + again);
            string screen = phone.Lenh("tap btnDongY_DoiMatKhau");
            // The screen is captured at the confirming tap, before this wait, so it holds that
            // action's message.
            phone.Lenh("wait 3");
            return screen;
        }

        [Fact]
        public void BothPasswordsChangeWithTheOldOneCheckedAndTheNextSignInTakesTheNewOne()
        {
            int id = Db.NewUser();
            var phone = Db.SignedIn(id);
            phone.Lenh("tap btnUser");
            // A wrong old password and then a mismatched confirmation are both refused before the
            // level-1 password changes from 123456 to 654321.
            Assert.Contains("Mật khẩu cũ không đúng", ChangePassword(phone, false, "000000", "654321", "654321"));
            Assert.Contains("Nhập lại mật khẩu mới không đúng", ChangePassword(phone, false, "123456", "654321", "654322"));
            Assert.Contains("Đổi mật khẩu cấp 1 thành công!", ChangePassword(phone, false, "123456", "654321", "654321"));
            // The first level-2 call checks the current level-1 password, 654321, and reports a
            // creation; the next call checks the level-2 password just set.
            Assert.Contains("Tạo mật khẩu cấp 2 thành công!", ChangePassword(phone, true, "654321", "222222", "222222"));
            Assert.Contains("Đổi mật khẩu cấp 2 thành công!", ChangePassword(phone, true, "222222", "333333", "333333"));

            Assert.Contains("Tài khoản hoặc mật khẩu không đúng!", Db.SignIn(new DienThoai(), Db.UserName(id)));
            Assert.Contains("m_vHomeView: HomeView", Db.SignIn(new DienThoai(), Db.UserName(id), "654321"));
        }

        [Fact]
        public void PhoneChangesWithTheLevel2PasswordAndATakenNumberIsRefused()
        {
            int id = Db.NewUser(), other = Db.NewUser();
            // password2 is written directly, so the level-2 check in this form has a stored value
            // to compare against.
            Db.Scalar("UPDATE Users SET password2 = 'E1DB6F0379E148A24BE84916D1457BD0' WHERE id_user = @i", ("@i", id));
            var phone = Db.SignedIn(id);
            phone.Lenh("tap btnUser");
            phone.Lenh("tap btnDoiSDT");
            // The number form reuses the gift-code field names for its input and level-2 password.
            phone.Lenh("type txtMaQuaTang " + Db.Scalar("SELECT mobile FROM Users WHERE id_user = @i", ("@i", other)));
            phone.Lenh("type txtMatKhauCap2_GiftCode 123456");
            // The other user's number is refused; the fresh number from Db.Phone() is then
            // accepted, and it shows both on screen and in the Users row.
            Assert.Contains("Số điện thoại đã được đăng ký", phone.Lenh("tap btnDongY_GuiRutWin"));
            phone.Lenh("wait 3");
            string mobile = Db.Phone();
            phone.Lenh("type txtMaQuaTang " + mobile);
            phone.Lenh("type txtMatKhauCap2_GiftCode 123456");
            Assert.Contains("lbSDT: Label \"" + mobile + "\"", phone.Lenh("tap btnDongY_GuiRutWin"));
            Assert.Equal(mobile, Db.Scalar("SELECT mobile FROM Users WHERE id_user = @i", ("@i", id)));
        }

        [Fact]
        public void GiftCodeAddsItsGoldOnceThenIsRefused()
        {
            int id = Db.NewUser(gold: 1000);
            Db.Scalar("UPDATE Users SET password2 = 'E1DB6F0379E148A24BE84916D1457BD0' WHERE id_user = @i", ("@i", id));
            // "Q" plus the user id gives each run its own code, so the INSERT cannot clash with
            // another test's code.
            string ma = "Q" + id;
            Db.Scalar("INSERT INTO GiftCodes (ma_giftCode, gold) VALUES (@m, 50000)", ("@m", ma));
            var phone = Db.SignedIn(id);
            phone.Lenh("tap btnGiftCode");
            phone.Lenh("type txtMaQuaTang " + ma);
            phone.Lenh("type txtMatKhauCap2_GiftCode 123456");
            // 1,000 + 50,000 = 51,000. The second use of the same code is refused as not existing,
            // and gold stays at 51,000.
            Assert.Contains("lbTongTien: Label \"51.000\"", phone.Lenh("tap btnDongY_GuiRutWin"));
            phone.Lenh("wait 3");
            phone.Lenh("type txtMaQuaTang " + ma);
            phone.Lenh("type txtMatKhauCap2_GiftCode 123456");
            Assert.Contains("Mã quà tặng không tồn tại", phone.Lenh("tap btnDongY_GuiRutWin"));
            Assert.Equal(51000L, Db.Scalar("SELECT gold FROM Users WHERE id_user = @i", ("@i", id)));
        }

        [Fact]
        public void LeaderboardListsTheRichestFirst()
        {
            // One more than the current maximum makes this user the richest, so the row must carry
            // top1.png.
            long gold = Convert.ToInt64(Db.Scalar("SELECT MAX(gold) + 1 FROM Users"));
            int id = Db.NewUser(gold: gold, fullName: "Đại Gia");
            string screen = Db.SignedIn(id).Lenh("tap btnTop");
            Assert.Contains("m_vBangXepHangView: BangXepHangView", screen);
            Assert.Contains("    | top1.png | NongDanAvata.png | Đại Gia | " + gold.ToString("N0", new System.Globalization.CultureInfo("vi-VN")), screen);
        }
    }
}
