using GalmeVio.Host;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>Job 19: the general chat and the live-room chat, seen by the other clients.</summary>
    public class ChatTests
    {
        static DienThoai SignedIn(string fullName)
        {
            var phone = new DienThoai();
            Db.SignIn(phone, Db.UserName(Db.NewUser(fullName: fullName)));
            return phone;
        }

        static string Say(DienThoai phone, string text)
        {
            phone.Lenh("type txtNoiDung_Chat " + text);
            return phone.Lenh("tap btnSend_Chat");
        }

        [Fact]
        public void GeneralChatMessageShowsAtOnceAndOnAnotherClient()
        {
            var a = SignedIn("An");
            var b = SignedIn("Bình");
            a.Lenh("tap btnChatChung");
            b.Lenh("tap btnChatChung");
            string text = "chào " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.Contains("| An: " + text, Say(a, text));
            Db.Until(() => b.Lenh("wait 0").Contains("| An: " + text), b);
        }

        [Fact]
        public void LiveRoomChatIsKeptApartFromTheGeneralOne()
        {
            var a = SignedIn("Chi");
            var b = SignedIn("Dũng");
            a.Lenh("tap btnTaiXiu_Home");
            b.Lenh("tap btnTaiXiu_Home");
            a.Lenh("tap btnChatChung");
            b.Lenh("tap btnChatChung");
            string text = "phòng " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.Contains("| Chi: " + text, Say(a, text));
            Db.Until(() => b.Lenh("wait 0").Contains("| Chi: " + text), b);

            var c = SignedIn("Em");
            Assert.DoesNotContain(text, c.Lenh("tap btnChatChung"));
        }

        [Fact]
        public void RudeMessageIsRefusedWithItsNotice()
        {
            var a = SignedIn("Giang");
            a.Lenh("tap btnChatChung");
            Assert.Contains("Vui lòng nói chuyện lịch sự", Say(a, "đm"));
        }
    }
}
