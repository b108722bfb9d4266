/*
 * Facts that drive the app through a DienThoai: they send text commands (tap, type, toggle, wait)
 * with Lenh and read the screen as text, either from Lenh's return or from ManHinh, then look for
 * labels, switches and notices in it. Register fills the registration form in a fixed order and
 * returns the screen half a second after the submit tap. Accounts come from Db.NewUser. Anything
 * that must outlast a sign-in, such as a remembered password or a setting, is checked on a second,
 * new DienThoai.
 */
using GalmeVio.Host;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>Jobs 2 to 5: register, sign in, home, settings menu and log out.</summary>
    public class AccountTests
    {
        static string Register(DienThoai phone, string name, string password, string fullName, string mobile)
        {
            // The same button is tapped before and after the fields are typed. The first tap must
            // bring up the registration fields, and the second sends them.
            phone.Lenh("tap btnDangKy_KhungDangNhap_DangKy");
            phone.Lenh("type txtTenDangNhap_KhungDangNhap_DangKy " + name);
            phone.Lenh("type txtMatKhau_KhungDangNhap_DangKy " + password);
            phone.Lenh("type txtTenNhanVat_KhungDangNhap_DangKy " + fullName);
            phone.Lenh("type txtSDT_KhungDangNhap_DangKy " + mobile);
            phone.Lenh("tap btnDangKy_KhungDangNhap_DangKy");
            // The screen is taken half a second after submitting, and callers search this text for
            // the outcome.
            return phone.Lenh("wait 0.5");
        }

        [Fact]
        public void RegisterCreatesTheAccountAndSignsItInToHome()
        {
            // "r" followed by ten hex digits from a new Guid, such as r3f2a9c41b0, keeps the name
            // unused from one run to the next.
            string name = "r" + System.Guid.NewGuid().ToString("N").Substring(0, 10);
            string screen = Register(new DienThoai(), name, "matkhau1", "Bé Na", Db.Phone());
            Assert.Contains("m_vHomeView: HomeView", screen);
            Assert.Contains("lbTenNhanVat: Label \"Bé Na\"", screen);
            // The stored password is upper-cased before it is compared with a fixed 32-digit hex
            // value, so the case it was stored in does not matter.
            Assert.Equal("B59667EE737294672ECCCC741DB2F0D6", Db.Scalar("SELECT UPPER(password) FROM Users WHERE userName = @n", ("@n", name)));
        }

        [Fact]
        public void RegisterIsRefusedForATakenNameOrPhoneAndByTheFormsChecks()
        {
            int id = Db.NewUser();
            string mobile = (string)Db.Scalar("SELECT mobile FROM Users WHERE id_user = @i", ("@i", id));
            // Each refusal uses a new DienThoai and changes one input from a valid registration,
            // so the notice can only come from that input. The inputs are, in order: the taken
            // name, the taken mobile, an empty full name, the three-letter password mk1 and the
            // five-digit phone 09123.
            Assert.Contains("Tài khoản đã tồn tại", Register(new DienThoai(), Db.UserName(id), "matkhau1", "Ai Đó", Db.Phone()));
            Assert.Contains("Số điện thoại đã được đăng ký", Register(new DienThoai(), "free" + id, "matkhau1", "Ai Đó", mobile));
            Assert.Contains("Chưa nhập tên nhân vật", Register(new DienThoai(), "free" + id, "matkhau1", "", Db.Phone()));
            Assert.Contains("Mật khẩu phải lớn hơn 4 ký tự", Register(new DienThoai(), "free" + id, "mk1", "Ai Đó", Db.Phone()));
            Assert.Contains("Số điện thoại không hợp lệ", Register(new DienThoai(), "free" + id, "matkhau1", "Ai Đó", "09123"));
        }

        [Fact]
        public void SignInRefusesWrongPasswordAndLockedAccountAndRemembersTheRightOne()
        {
            var phone = new DienThoai();
            int id = Db.NewUser(gold: 1234567);
            int locked = Db.NewUser(locked: true);
            // Both refusals happen on one phone, with a three-second wait between the
            // wrong-password try and the locked-account try.
            Assert.Contains("Tài khoản hoặc mật khẩu không đúng!", Db.SignIn(phone, Db.UserName(id), "sai"));
            phone.Lenh("wait 3");
            Assert.Contains("Tài khoản của bạn hiện đang bị tạm khóa!", Db.SignIn(phone, Db.UserName(locked)));

            phone.Lenh("type txtTenDangNhap_KhungDangNhap_DangKy " + Db.UserName(id));
            phone.Lenh("type txtMatKhau_KhungDangNhap_DangKy 123456");
            // Lenh toggles the switch, flipping it, so the test only toggles it when it is not
            // already on; it may be left on from an earlier sign-in.
            if (!phone.ManHinh().Contains("swNhoMatKhau_KhungDangNhap_DangKy: Switch on"))
                phone.Lenh("toggle swNhoMatKhau_KhungDangNhap_DangKy");
            phone.Lenh("tap btnDangNhap_KhungDangNhap_DangKy");
            string home = phone.Lenh("wait 0.5");
            // The 1234567 gold given to the user must show with dots as thousands separators:
            // 1.234.567.
            Assert.Contains("lbTongTien: Label \"1.234.567\"", home);

            // A new DienThoai reads the saved values, so it must show the remembered name and a
            // masked password of six stars, as many as 123456 has characters.
            string next = new DienThoai().ManHinh();
            Assert.Contains("txtTenDangNhap_KhungDangNhap_DangKy: CustomEntry \"" + Db.UserName(id) + "\"", next);
            Assert.Contains("txtMatKhau_KhungDangNhap_DangKy: CustomEntry \"******\"", next);
        }

        [Fact]
        public void HomeShowsTheEventsAndMaintenanceNoticeAndSettingsLastAndLogOutReturnsToSignIn()
        {
            // The events table is emptied and one event is inserted, running from now for a day,
            // so the title checked is the only one that can show.
            Db.Scalar("DELETE FROM SuKien; INSERT INTO SuKien (startTime, endTime, tieuDe) VALUES (NOW(), NOW() + INTERVAL 1 DAY, 'Đua top Tết')");
            var phone = new DienThoai();
            string name = Db.UserName(Db.NewUser());
            Db.SignIn(phone, name);
            Db.Until(() => phone.ManHinh().Contains("lbTieuDeSuKien: Label \"Đua top Tết\""), phone);
            Assert.Contains("Xin lỗi! Poker đang bảo trì", phone.Lenh("tap btnPoker_Home"));

            // The sound switch's starting state is read first, so the test works whichever way it
            // was left. After one toggle, a second sign-in on a new DienThoai must show the
            // opposite.
            bool amThanh = phone.Lenh("tap btnMainMenu").Contains("swAmThanh: Switch on");
            phone.Lenh("toggle swAmThanh");
            var again = new DienThoai();
            Db.SignIn(again, name);
            Assert.Contains("swAmThanh: Switch " + (amThanh ? "off" : "on"), again.Lenh("tap btnMainMenu"));

            // Logging out must bring back the sign-in form, recognised by its title label.
            Assert.Contains("lbTieuDe_KhungDangNhap_DangKy: Label \"ĐĂNG NHẬP\"", again.Lenh("tap btnDangXuat"));
        }
    }
}
