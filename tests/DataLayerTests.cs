/*
 * Facts that call the data classes clsUsers, clsLichSuChuyenTien, clsGiftCodes and clsSuKien
 * directly, with no phone. They compare what is read back with values set in the same fact or
 * taken by SQL queries on the tables. Usually one object writes and a fresh object reads back, so
 * the check sees what was stored rather than what the first object still holds.
 */
using System.Data;
using System.Linq;
using GalmeVio.Classes;
using Xunit;

namespace GalmeVio.Tests
{
    /// <summary>The procedures' contracts that the jobs rest on, through the data classes.</summary>
    public class DataLayerTests
    {
        [Fact]
        public void UserRowSurvivesSelectOneAndUpdateWithEveryField()
        {
            int id = Db.NewUser(gold: 500);
            using var user = new clsUsers { siId_user = id };
            // SelectOne must find exactly one row and fill the object, so the later Update sends
            // the loaded fields back along with the changed ones.
            Assert.Equal(1, user.SelectOne().Rows.Count);
            user.sPassword2 = "ABC";
            user.sFullName = "Nguyễn Văn Tèo";
            user.lGold = 777;
            user.lSilver = 33;
            user.iId_level = 4;
            user.lTongTienThang = 9;
            user.Update();

            using var again = new clsUsers { siId_user = id };
            again.SelectOne();
            // The user name and mobile are not set here, so they must survive the Update;
            // sTenTruyCap must hold the same name as sUserName.
            Assert.Equal(user.sUserName, again.sUserName);
            Assert.Equal(user.sTenTruyCap.Value, again.sUserName.Value);
            Assert.Equal("ABC", again.sPassword2.Value);
            Assert.Equal("Nguyễn Văn Tèo", again.sFullName.Value);
            Assert.Equal(user.sMobile.Value, again.sMobile.Value);
            Assert.Equal(777, again.lGold.Value);
            Assert.Equal(33, again.lSilver.Value);
            Assert.True(again.bIsVisible.Value);
            Assert.Equal(4, again.iId_level.Value);
            Assert.Equal(9, again.lTongTienThang.Value);
        }

        [Fact]
        public void MobileIsFoundOnlyWhenAnAccountHasIt()
        {
            int id = Db.NewUser();
            using var user = new clsUsers { siId_user = id };
            user.SelectOne();
            // The mobile loaded by SelectOne must be found. The number 0000000000 is assumed to
            // belong to no test user, so it must not be found.
            Assert.True(user.SelectOne_With_Mobile());
            user.sMobile = "0000000000";
            Assert.False(user.SelectOne_With_Mobile());
        }

        [Fact]
        public void TransferHistoryListsTheTransferForSenderAndReceiverWithBothNames()
        {
            int from = Db.NewUser(), to = Db.NewUser();
            using (var ls = new clsLichSuChuyenTien())
            {
                ls.iId_user_chuyen = from;
                ls.iId_user_nhan = to;
                ls.lSoTienChuyen = 150000;
                ls.sLyDoChuyenTien = "trả nợ";
                // One object inserts the row, and a fresh object is used for each side when
                // reading.
                ls.Insert();
            }
            foreach (int id in new[] { from, to })
            {
                using var ls = new clsLichSuChuyenTien();
                // Rows[0] is taken as the transfer, since both users are new and this is their
                // only one.
                DataRow row = ls.Select_Top20(id).Rows[0];
                Assert.Equal(from, (int)row["id_user_chuyen"]);
                Assert.Equal(to, (int)row["id_user_nhan"]);
                Assert.Equal(150000L, (long)row["soTienChuyen"]);
                Assert.Equal("trả nợ", (string)row["lyDoChuyenTien"]);
                // tkChuyen and tkNhan must hold the user names of sender and receiver, as the
                // Users table gives them.
                Assert.Equal(Db.Scalar("SELECT userName FROM Users WHERE id_user = @i", ("@i", from)), row["tkChuyen"]);
                Assert.Equal(Db.Scalar("SELECT userName FROM Users WHERE id_user = @i", ("@i", to)), row["tkNhan"]);
            }
        }

        [Fact]
        public void GiftCodeReadAndSpentKeepsItsGoldAndCannotBeReadAgain()
        {
            string ma = "G" + System.Guid.NewGuid().ToString("N").Substring(0, 10);
            Db.Scalar("INSERT INTO GiftCodes (ma_giftCode, gold) VALUES (@m, 50000)", ("@m", ma));
            int id = Db.NewUser();
            using (var gc = new clsGiftCodes())
            {
                gc.iId_user = id;
                gc.sMa_giftCode = ma;
                // Reading a live code returns its gold, and setting bIsVisible to false then
                // updating spends it.
                Assert.Equal(50000L, gc.SelectOne_MaGiftCode());
                gc.bIsVisible = false;
                gc.Update();
            }
            // The code keeps its 50000 gold in the table after being spent; only a later read
            // through the class returns 0.
            Assert.Equal(50000L, Db.Scalar("SELECT gold FROM GiftCodes WHERE ma_giftCode = @m", ("@m", ma)));
            using (var gc = new clsGiftCodes())
            {
                gc.sMa_giftCode = ma;
                Assert.Equal(0L, gc.SelectOne_MaGiftCode());
            }
        }

        [Fact]
        public void GoldLeaderboardIsTheTenRichestRichestFirst()
        {
            // The new user gets one more gold than the current maximum, so it must come first and
            // be among the ten.
            int rich = Db.NewUser(gold: System.Convert.ToInt64(Db.Scalar("SELECT MAX(gold) + 1 FROM Users")));
            using var user = new clsUsers();
            DataTable dt = user.SelectAll_Top10_Gold();
            // Gold is parsed from its text, so the check holds whatever numeric type the column
            // arrives as.
            var gold = dt.Rows.Cast<DataRow>().Select(r => System.Convert.ToInt64(r["gold"].ToString())).ToList();
            Assert.True(dt.Rows.Count <= 10);
            // The list must equal its own descending sort, meaning richest first; users with equal
            // gold may come in any order.
            Assert.Equal(gold.OrderByDescending(g => g), gold);
            // The row must also carry fullName as a string and id_level as an int.
            Assert.Contains(dt.Rows.Cast<DataRow>(), r => (int)r["id_user"] == rich && r["fullName"] is string && r["id_level"] is int);
        }

        [Fact]
        public void ARefusedInsertLeavesTheTransferHistoryAndTheEventsUsable()
        {
            // Nothing is set, so the database refuses the row; the next call on the object still runs.
            using var lichSu = new clsLichSuChuyenTien();
            Assert.ThrowsAny<System.Exception>(() => lichSu.Insert());
            // A brand-new user has no transfers, so an empty result shows the select ran after the
            // refused insert.
            Assert.Empty(lichSu.Select_Top20(Db.NewUser()).Rows);
            using var suKien = new clsSuKien();
            Assert.ThrowsAny<System.Exception>(() => suKien.Insert());
            // The events object must still return a table after its own refused insert.
            Assert.NotNull(suKien.SelectAll_TonTai());
        }
    }
}
