/*
 * The app's cold start is checked: a fresh phone must show the sign-in form, the forgot-password
 * notice, and then the exit prompt reached by back.
 */
using GalmeVio.Host;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>Job 1: start, splash, then the sign-in form.</summary>
    public class StartTests
    {
        [Fact]
        public void StartShowsSignInFormThenForgotPasswordNoticeAndBackAsksToExit()
        {
            var phone = new DienThoai();
            string screen = phone.ManHinh();
            Assert.Contains("lbTieuDe_KhungDangNhap_DangKy: Label \"ĐĂNG NHẬP\"", screen);
            Assert.Contains("txtTenDangNhap_KhungDangNhap_DangKy: CustomEntry", screen);
            Assert.Contains("swNhoMatKhau_KhungDangNhap_DangKy: Switch", screen);
            Assert.Contains("btnDangKy_KhungDangNhap_DangKy", screen);

            Assert.Contains("Vui lòng liên hệ với CSKH để được cấp lại mật khẩu", phone.Lenh("tap btnQuenMatKhau_KhungDangNhap_DangKy"));
            Assert.Contains("\"Thoát trò chơi?\"", phone.Lenh("back"));
            // Confirming the exit prompt must leave the phone in the exited state that DaThoat
            // reports.
            phone.Lenh("tap btnOK_OkCancel");
            Assert.True(phone.DaThoat);
        }
    }
}
