/*
 * Facts that sign in users on separate DienThoai objects and compare their chat screens. Say types
 * a message and returns the screen after the send tap, where the sender's line "| name: text" must
 * show at once. The other client's screen is then read with "wait 0" inside Db.Until until the
 * same line appears there.
 */
using GalmeVio.Host;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>Job 19: the general chat and the live-room chat, seen by the other clients.</summary>
    public class ChatTests
    {
        static string Say(DienThoai phone, string text)
        {
            phone.Lenh("type txtNoiDung_Chat " + text);
            return phone.Lenh("tap btnSend_Chat");
        }

        [Fact]
        public void GeneralChatMessageShowsAtOnceAndOnAnotherClient()
        {
            var a = Db.SignedIn(Db.NewUser(fullName: "An"));
            var b = Db.SignedIn(Db.NewUser(fullName: "Bình"));
            a.Lenh("tap btnChatChung");
            b.Lenh("tap btnChatChung");
            // Six hex digits from a new Guid make the text unique, so a message left from an
            // earlier run cannot pass the check.
            string text = "chào " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.Contains("| An: " + text, Say(a, text));
            Db.Until(() => b.Lenh("wait 0").Contains("| An: " + text), b);
        }

        [Fact]
        public void LiveRoomChatIsKeptApartFromTheGeneralOne()
        {
            var a = Db.SignedIn(Db.NewUser(fullName: "Chi"));
            var b = Db.SignedIn(Db.NewUser(fullName: "Dũng"));
            a.Lenh("tap btnTaiXiu_Home");
            b.Lenh("tap btnTaiXiu_Home");
            a.Lenh("tap btnChatChung");
            b.Lenh("tap btnChatChung");
            string text = "phòng " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.Contains("| Chi: " + text, Say(a, text));
            Db.Until(() => b.Lenh("wait 0").Contains("| Chi: " + text), b);

            // A third user who never entered the live room opens the general chat, which must not
            // hold the room's message.
            var c = Db.SignedIn(Db.NewUser(fullName: "Em"));
            Assert.DoesNotContain(text, c.Lenh("tap btnChatChung"));
        }

        [Fact]
        public void RudeMessageIsRefusedWithItsNotice()
        {
            var a = Db.SignedIn(Db.NewUser(fullName: "Giang"));
            a.Lenh("tap btnChatChung");
            // A short message that must be refused, with the notice returned on the screen just
            // after sending.
            Assert.Contains("Vui lòng nói chuyện lịch sự", Say(a, "đm"));
        }
    }
}
