/*
 * Moves GOLD between the user's lGold and lSilver, places TaiXiuHK and football bets, and creates
 * football tables. Each action re-reads m_clsUsers with SelectOne and sends a locked account back
 * to the login frame. Each then debits or credits balances on m_clsUsers and saves with Update
 * before writing related records and refreshing lbTongTien or the open views. The first two
 * actions need the second password, compared as an uppercase hex MD5 digest. Loading(false) closes
 * the spinner on most exits.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using GalmeVio.Classes;
using GalmeVio.Structs;

namespace GalmeVio
{
    public partial class MainPage : Xamarin.Forms.ContentPage
    {

        #region GuiRutGold
        /// <summary>
        /// m_bTrangThaiMenu_GuiRutGold picks the direction: 2 moves lGold into lSilver, 3 moves
        /// lSilver back into lGold. Other values just close the spinner. sender holds the amount
        /// text and the second password.
        /// </summary>
        private async void GuiRutGold_DongY_Clicked(object sender, EventArgs e)
        {
            Loading(true);
            switch (m_bTrangThaiMenu_GuiRutGold)
            {
                case 2:
                    {
                        string[] data = (string[])sender;
                        // Strips '.' and ',' before parsing, so "1.250.000" becomes 1250000. Any
                        // other non-digit character makes Convert.ToInt64 throw.
                        long iGoldChuyen = Convert.ToInt64(data[0].Replace(".", "").Replace(",", ""));
                        m_clsUsers.SelectOne();
                        if (!m_clsUsers.bIsVisible)
                        {
                            ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                            m_bIsDangNhap_DangKy = true;
                            Load_KhungDangNhap_DangKyAsync();
                            Loading(false);
                            return;
                        }
                        else
                        {
                            if (m_clsUsers.sPassword2.IsNull || ((string)m_clsUsers.sPassword2).Equals(""))
                            {
                                ThongBao("Chưa có mật khẩu cấp 2");
                                Loading(false);
                                return;
                            }
                            else
                            {
                                // Deposits under 50000 are refused before the password is even
                                // checked.
                                if (iGoldChuyen < 50000)
                                {
                                    ThongBao_time("Số GOLD gửi tối thiểu là 50k", 1000);
                                    Loading(false);
                                    return;
                                }
                                MD5 md5Hash = MD5.Create();

                                byte[] data2 = Encoding.ASCII.GetBytes(data[1]);
                                byte[] hash = md5Hash.ComputeHash(data2);

                                StringBuilder sBuilder = new StringBuilder();

                                for (int i = 0; i < hash.Length; i++)
                                {
                                    sBuilder.Append(hash[i].ToString("X2"));
                                }
                                if (((string)m_clsUsers.sPassword2).Equals(sBuilder.ToString(),StringComparison.OrdinalIgnoreCase))
                                {
                                    if (iGoldChuyen.Equals(0))
                                    {
                                        ThongBao_time("Số GOLD không đủ", 1000);
                                        Loading(false);
                                        return;
                                    }
                                    // Amounts above the balance are reduced to it: asking 80000
                                    // with lGold 60000 moves 60000, leaving lGold 0.
                                    if (iGoldChuyen > (long)m_clsUsers.lGold)
                                    {
                                        iGoldChuyen = (long)m_clsUsers.lGold;
                                    }
                                    m_clsUsers.lGold = m_clsUsers.lGold - iGoldChuyen;
                                    m_clsUsers.lSilver = m_clsUsers.lSilver+ iGoldChuyen;
                                    m_clsUsers.Update();
                                    ThongBao_time("Thành công", 500);
                                    m_vChuyenTien_KetAnToan.NapDuLieu(((long)m_clsUsers.lGold).ToString("N0"), ((long)m_clsUsers.lSilver).ToString("N0"));
                                    m_vGui_RutGold.HienAnNen(false);
                                    await m_vGui_RutGold.TranslateTo(0, 0, 200);
                                    m_vGui_RutGold.IsVisible = false;
                                    Loading(false);
                                }
                                else
                                {
                                    ThongBao_time("Sai mật khẩu cấp 2", 1000);
                                    Loading(false);
                                    return;
                                }
                            }
                        }
                        break;
                    }
                case 3:        //Rút gold
                    {
                        string[] data = (string[])sender;
                        long iGoldChuyen = Convert.ToInt64(data[0].Replace(".", "").Replace(",", ""));
                        m_clsUsers.SelectOne();
                        if (!m_clsUsers.bIsVisible)
                        {
                            ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                            m_bIsDangNhap_DangKy = true;
                            Load_KhungDangNhap_DangKyAsync();
                            Loading(false);
                            return;
                        }
                        else
                        {
                            if (m_clsUsers.sPassword2.IsNull || ((string)m_clsUsers.sPassword2).Equals(""))
                            {
                                ThongBao_time("Chưa có mật khẩu cấp 2", 1000);
                                Loading(false);
                                return;
                            }
                            // A withdrawal under 50000 is refused only if it is also below
                            // lSilver. With lSilver 30000, asking 20000 is refused, but asking
                            // 40000 passes and is then cut to 30000 below.
                            if (iGoldChuyen < 50000 && iGoldChuyen < m_clsUsers.lSilver)
                            {
                                ThongBao_time("Số GOLD Rút tối thiểu là 50k", 1000);
                                Loading(false);
                                return;
                            }
                            else
                            {
                                MD5 md5Hash = MD5.Create();

                                byte[] data2 = Encoding.ASCII.GetBytes(data[1]);
                                byte[] hash = md5Hash.ComputeHash(data2);

                                StringBuilder sBuilder = new StringBuilder();

                                for (int i = 0; i < hash.Length; i++)
                                {
                                    sBuilder.Append(hash[i].ToString("X2"));
                                }
                                if (((string)m_clsUsers.sPassword2).Equals(sBuilder.ToString(), StringComparison.OrdinalIgnoreCase))
                                {
                                    // Catches a zero amount that got through the minimum check,
                                    // e.g. lSilver 0 and a request of 0, since 0 < 0 is false
                                    // above.
                                    if (iGoldChuyen.Equals(0))
                                    {
                                        ThongBao_time("Số GOLD không đủ", 1000);
                                        Loading(false);
                                        return;
                                    }
                                    if (iGoldChuyen > (long)m_clsUsers.lSilver)
                                    {
                                        iGoldChuyen = (long)m_clsUsers.lSilver;
                                    }
                                    m_clsUsers.lGold = m_clsUsers.lGold + iGoldChuyen;
                                    m_clsUsers.lSilver = m_clsUsers.lSilver - iGoldChuyen;
                                    m_clsUsers.Update();
                                    ThongBao_time("Thành công", 500);
                                    m_vChuyenTien_KetAnToan.NapDuLieu(((long)m_clsUsers.lGold).ToString("N0"), ((long)m_clsUsers.lSilver).ToString("N0"));
                                    m_vGui_RutGold.HienAnNen(false);
                                    await m_vGui_RutGold.TranslateTo(0, 0, 200);
                                    m_vGui_RutGold.IsVisible = false;
                                    Loading(false);
                                }
                                else
                                {
                                    ThongBao_time("Sai mật khẩu cấp 2", 1000);
                                    Loading(false);
                                    return;
                                }
                            }
                        }
                        break;
                    }
            }
            // Reached by menu states other than 2 and 3, and after a case 2 or 3 success.
            Loading(false);
        }

        #endregion

        #region TaiXiuHK
        /// <summary>
        /// sender is "position,amount", e.g. "1,50000" gives byViTri 1 and lTienDat 50000. Betting
        /// is open only when the latest round (SelectOne_Top1) has both dice at 0 and bStartEnd
        /// set, and SelectOne_BatDauVanMoi confirms the round.
        /// </summary>
        private void DatCuoc_TaiXiuHK(object sender, EventArgs e)
        {
            string[] data = ((string)sender).Split(',');
            long lTienDat = Convert.ToInt64(data[1]);
            byte byViTri = Convert.ToByte(data[0]);
            using (clsTaiXiuHK taiXiu = new clsTaiXiuHK())
            {
                taiXiu.SelectOne_Top1();
                if (taiXiu.byXiNgau1 == (byte)0 && taiXiu.byXiNgau2 == (byte)0 && taiXiu.bStartEnd)
                {
                    m_clsUsers.SelectOne();
                    if (!(bool)m_clsUsers.bIsVisible)
                    {
                        ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                        m_bIsDangNhap_DangKy = true;
                        Load_KhungDangNhap_DangKyAsync();
                        Loading(false);
                        return;
                    }
                    // The full stake must be covered; there is no partial bet here.
                    if ((long)m_clsUsers.lGold >= lTienDat)
                    {
                        using (clsTaiXiuHK vanMoi = new clsTaiXiuHK())
                        {
                            vanMoi.iId_taiXiuHK = taiXiu.iId_taiXiuHK;
                            if (!vanMoi.SelectOne_BatDauVanMoi())
                            {
                                ThongBao_time("Trực tiếp từ casino macao chưa được bắt đầu. Quay lại vào khung giờ trực tiếp", 5000);
                                return;
                            }
                            // Gold is debited and saved before the history row is written. That
                            // row starts with lTienThang 0 for this round and position.
                            m_clsUsers.lGold = m_clsUsers.lGold - lTienDat;
                            m_clsUsers.Update();
                            using (clsLichSuTaiXiu_HK lichSu = new clsLichSuTaiXiu_HK())
                            {
                                lichSu.byId_viTriDatCuoc = byViTri;
                                lichSu.lBetMoney = lTienDat;
                                lichSu.iId_taiXiuHK = taiXiu.iId_taiXiuHK;
                                lichSu.iId_users = m_clsUsers.siId_user;
                                lichSu.lTienThang = 0L;
                                lichSu.Insert();
                            }
                            m_vTaiXiuLiveHKView.DatCuocXong(byViTri);
                            lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");
                            ThongBao_time("Đặt cược thành công!", 300);
                            return;
                        }
                    }
                    ThongBao("Không đủ tiền đặt cược");
                    return;
                }
                ThongBao_time("Hết thời gian đặt cược", 1000);
            }
        }
        #endregion

        #region BongDa
        /// <summary>
        /// sender is the boxed stake as a long. m_iidBanBongDa of 0 means no table is open, so the
        /// method only closes the spinner.
        /// </summary>
        private void DatCuoc_BongDa(object sender, EventArgs e)
        {
            long lTienDat = (long)sender;
            if (m_iidBanBongDa == 0)
            {
                Loading(false);
                return;
            }
            using (clsBanBongDa banBongDa = new clsBanBongDa())
            {
                banBongDa.iId_BanBongDa = m_iidBanBongDa;
                DataTable keo = banBongDa.BanBongDa_SelectOne_KeoBD();
                if (keo.Rows.Count == 0)
                {
                    Loading(false);
                    return;
                }
                // Betting continues only when khoaKeo and khoaBan are both true. A false value in
                // either shows the matching locked message.
                if (!(bool)keo.Rows[0]["khoaKeo"])
                {
                    ThongBao_time("Kèo đã khóa", 1500);
                    Loading(false);
                    return;
                }
                if (!(bool)keo.Rows[0]["khoaBan"])
                {
                    ThongBao_time("Chủ bàn đã khóa bàn", 1500);
                    Loading(false);
                    return;
                }
                TimeSpan thoiGianConLai = (DateTime)keo.Rows[0]["thoiGianBatDau"] - DateTime.Now;
                // Bets close 10 minutes before kickoff: a start at 20:05 checked at 19:58 leaves 7
                // minutes, which is refused.
                if (thoiGianConLai.TotalMinutes < 10)
                {
                    ThongBao_time("Hết thời gian đặt. Trận đấu đã bắt đầu", 1500);
                    Loading(false);
                    return;
                }
                long lTienConLai = (long)keo.Rows[0]["betMoney_ConLai"];
                if (lTienConLai == 0)
                {
                    ThongBao_time("Bàn đã hết tiền", 1500);
                    Loading(false);
                    return;
                }
                // The stake is cut first to the table's remaining money, then to the user's gold.
                // With remaining 30000 and gold 20000, a 50000 bet becomes 30000 and then 20000.
                if (lTienConLai < lTienDat)
                {
                    lTienDat = lTienConLai;
                }
                m_clsUsers.SelectOne();
                if (!(bool)m_clsUsers.bIsVisible)
                {
                    ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                    m_bIsDangNhap_DangKy = true;
                    Load_KhungDangNhap_DangKyAsync();
                    Loading(false);
                    return;
                }
                if (m_clsUsers.lGold == 0L)
                {
                    ThongBao_time("Không đủ tiền đặt cược", 1500);
                    Loading(false);
                    return;
                }
                if (m_clsUsers.lGold < lTienDat)
                {
                    lTienDat = (long)m_clsUsers.lGold;
                }
                m_clsUsers.lGold = m_clsUsers.lGold - lTienDat;
                m_clsUsers.Update();
                using (clsLichSuDatCuocBongDa lichSu = new clsLichSuDatCuocBongDa())
                {
                    lichSu.iId_banBongDa = m_iidBanBongDa;
                    lichSu.iId_user = m_clsUsers.siId_user;
                    lichSu.bIsVisible = true;
                    lichSu.lBetMoney = lTienDat;
                    lichSu.Insert();
                    // Reloads the table before subtracting, so the deduction applies to the stored
                    // remaining amount.
                    banBongDa.SelectOne();
                    banBongDa.lBetMoney_ConLai = banBongDa.lBetMoney_ConLai - lTienDat;
                    banBongDa.Update();
                    lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");
                    Loading(false);
                    ThongBao("Thành công!");
                    // Reloads the table after its update so the bet list shows current state. The
                    // second argument joins bIsVisible and the owner id with a comma, e.g.
                    // "True,42".
                    banBongDa.iId_BanBongDa = m_iidBanBongDa;
                    banBongDa.SelectOne();
                    lichSu.iId_banBongDa = m_iidBanBongDa;
                    DataTable dsDatCuoc = lichSu.SelectAll_IdBanBongDa();
                    m_vBongDa_VaoBanView.Load_DuLieu(dsDatCuoc, banBongDa.bIsVisible.ToString() + "," + banBongDa.iId_user, m_clsUsers.siId_user.ToString());
                }
            }
            // Refreshes the football list for the type currently shown in m_vBongDaView.
            LoadBongDaFromAsync(m_vBongDaView.loaiBanBD);
            Loading(false);
        }

        /// <summary>
        /// sender is a strTaoBanBDMoi. The match record must be visible, and the user must hold the
        /// whole GOLD stake, which is never reduced to fit.
        /// </summary>
        private async void TaoBan_BongDa(object sender, EventArgs e)
        {
            strTaoBanBDMoi banMoi = (strTaoBanBDMoi)sender;
            using (clsKeoBongDa keo = new clsKeoBongDa())
            {
                keo.iId_keoBongDa = banMoi.id_KeoBD;
                keo.SelectOne();
                if (!(bool)keo.bIsVisible)
                {
                    ThongBao_time("Kèo đã khóa", 2000);
                    Loading(false);
                    return;
                }
            }
            m_clsUsers.SelectOne();
            if (!(bool)m_clsUsers.bIsVisible)
            {
                ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                m_bIsDangNhap_DangKy = true;
                Load_KhungDangNhap_DangKyAsync();
                Loading(false);
                return;
            }
            if (m_clsUsers.lGold < banMoi.GOLD)
            {
                ThongBao_time("Không đủ tiền đặt cược", 2000);
                Loading(false);
                return;
            }
            // The stake is deducted and saved before the table row exists. The form is then closed
            // and reset with MacDinhDuLieu.
            m_clsUsers.lGold = m_clsUsers.lGold - banMoi.GOLD;
            m_clsUsers.Update();
            ThongBao_time("Thành công", 500);
            m_vBongDa_TaoBan_View.HienAnNen(false);
            await m_vBongDa_TaoBan_View.TranslateTo(0, 0, 200);
            m_vBongDa_TaoBan_View.IsVisible = false;
            m_vBongDa_TaoBan_View.MacDinhDuLieu();
            // id_LoaiBan is read after MacDinhDuLieu, and the list reloads for whatever type it
            // holds then.
            m_vBongDaView.loaiBanBD = m_vBongDa_TaoBan_View.id_LoaiBan;
            using (clsBanBongDa banBongDa = new clsBanBongDa())
            {
                banBongDa.byTyLeAn = banMoi.tyLeAn;
                banBongDa.byTyLeBo = banMoi.tyLeBo;
                banBongDa.bChuBanChon_ChuKhach = banMoi.CuaDat;
                banBongDa.bIsVisible = true;
                banBongDa.lBetMoney = banMoi.GOLD;
                banBongDa.iId_keoBongDa = banMoi.id_KeoBD;
                banBongDa.iId_user = banMoi.id_user;
                banBongDa.byId_loaiBanBongDa = banMoi.LoaiBanBD;
                // A new table starts with its remaining amount equal to the full stake.
                // DatCuoc_BongDa lowers this value with each bet and refuses bets once it reaches
                // 0.
                banBongDa.lBetMoney_ConLai = banBongDa.lBetMoney;
                banBongDa.Insert();
            }
            LoadBongDaFromAsync(m_vBongDaView.loaiBanBD);
            Loading(false);
        }
        #endregion
    }
}
