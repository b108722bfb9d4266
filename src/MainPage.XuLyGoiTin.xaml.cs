/*
 * Parses one JSON message from the server into a strJson and acts on its id, an Enums.etCode,
 * inside one large switch. Most cases read myJson.name and myJson.data as strings. An empty name
 * usually means the request failed and data holds the message to show. Each case updates the
 * shared user object m_clsUsers and the balance label lbTongTien, shows or hides panels on the
 * absolute layout abs, and for some codes reloads rows through the cls* data classes or sends a
 * follow-up message with Send. Any exception is swallowed, and Loading(false) runs at the end of
 * every path except the two early returns.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Threading.Tasks;
using GalmeVio.Classes;
using GalmeVio.CustomViews;
using GalmeVio.Structs;
using Xamarin.Forms;

namespace GalmeVio {
    public partial class MainPage {
        /// <summary>
        /// Entry point for one received message, awaited so that panel slide animations in some
        /// cases finish before those panels are hidden. Callers get no result; all effects are on
        /// the page's fields and views.
        /// </summary>
        public async Task XuLyGoiTinNhanDuocTuServerAsync(string rec) {
            try {
                // Builds the serializer settings with the SQL primitive converters on each call.
                // The same settings are used to read strJson, clsUsers and DataTable payloads, and
                // to write the follow-up LoginThongTinUser requests.
                var config = StaticClasses.SqlPrimitiveConverters.AddSqlConverters(new JsonSerializerSettings());
                // Null or empty input returns before parsing. This return is inside the try, so it
                // also skips the final Loading(false).
                if (rec == null || rec == "") {
                    return;
                }
                // If the text is the JSON literal null, myJson is null. The switch below then
                // throws, and the catch ends the call.
                var myJson = JsonConvert.DeserializeObject<strJson>(rec, config);
                #region Nhận tín hiệu
                // Every case reads name and data with its own meaning, so a new code needs its own
                // case that uses the same field layout the server sends.
                switch (myJson.id) {
                    #region _Close
                    case Enums.etCode._Close:
                        // Only closes the socket. The UI is not reset here.
                        _clientSocket.Close();
                        break;
                    #endregion
                    #region BiKhoaTaiKhoan
                    // Sets m_bIsDangNhap_DangKy before calling Load_KhungDangNhap_DangKyAsync,
                    // which is started but not awaited. The DangNhapNoiKhac case below makes the
                    // same call without setting the flag.
                    case Enums.etCode.BiKhoaTaiKhoan:
                        ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                        Close();
                        m_bIsDangNhap_DangKy = true;
                        Load_KhungDangNhap_DangKyAsync();
                        break;
                    #endregion
                    #region DangNhapNoiKhac
                    case Enums.etCode.DangNhapNoiKhac:
                        Close();
                        Load_KhungDangNhap_DangKyAsync();
                        ThongBao("Tài khoản đang nhập trên thiết bị khác");
                        break;
                    #endregion
                    #region Login_fail
                    case Enums.etCode.Login_fail:
                        // Loading(false) is called here and again at the end of the method, so a
                        // repeated call must be harmless.
                        Loading(false);
                        ThongBao("Tài khoản hoặc mật khẩu không đúng!");
                        break;
                    #endregion
                    #region Login_sucess
                    case Enums.etCode.Login_sucess:
                        m_clsUsers = new clsUsers();
                        // The payload in data replaces the whole user object, so any field the
                        // server leaves out is lost from m_clsUsers.
                        m_clsUsers = JsonConvert.DeserializeObject<clsUsers>(myJson.data, config);
                        Load_Page();
                        break;
                    #endregion
                    #region InfoUser_sucess
                    case Enums.etCode.InfoUser_sucess: {
                            // Success is signalled by an empty name, and any other name is shown
                            // as the error text. On success the status becomes 2, the home view
                            // loads, and a LoadThongTinUser request is sent with the user id as
                            // data.
                            if (myJson.name.Equals("", StringComparison.OrdinalIgnoreCase)) {
                                m_iStatus = 2;
                                m_clsUsers = new clsUsers();
                                m_clsUsers = JsonConvert.DeserializeObject<clsUsers>(myJson.data, config);
                                Load_Home();
                                strJson str = new strJson(Enums.etCode.LoadThongTinUser, "clsLogin", m_clsUsers.siId_user.ToString());
                                // The request is serialized before str.Dispose(), so the JSON is
                                // captured before any cleanup Dispose does.
                                var json = JsonConvert.SerializeObject(str, config);
                                str.Dispose();
                                Send(json);
                            }
                            else {
                                ThongBao(myJson.name);
                            }
                            Loading(false);
                        }
                        break;
                    #endregion
                    #region LoadThanhToan
                    case Enums.etCode.LoadThanhToan:
                        m_clsUsers = new clsUsers();
                        m_clsUsers = JsonConvert.DeserializeObject<clsUsers>(myJson.data, config);
                        // The name "update" (case-insensitive) only refreshes the gold and
                        // full-name labels. Any other name goes through the account-visibility
                        // gate before the home view is loaded.
                        if (myJson.name.Equals("update", StringComparison.OrdinalIgnoreCase)) {
                            // The cast to long is applied before formatting with N0, so 1234567
                            // shows as 1,234,567 under a culture whose group separator is a comma.
                            lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");
                            lbTenNhanVat.Text = m_clsUsers.sFullName.ToString();
                        }
                        else {
                            // The cast of bIsVisible to bool throws if it fails. The catch then
                            // ends the call without loading anything.
                            if ((bool)m_clsUsers.bIsVisible) {
                                Load_Home();
                                strJson str = new strJson(Enums.etCode.LoadThongTinUser, "clsLogin", m_clsUsers.siId_user.ToString());
                                var json = JsonConvert.SerializeObject(str, config);
                                str.Dispose();
                                Send(json);
                            }
                            else {
                                ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                            }
                        }
                        break;
                    #endregion
                    #region ThanhToanThanhCong
                    case Enums.etCode.ThanhToanThanhCong:
                        // An empty name means the code was not found. Otherwise name is the amount
                        // added and data is the new total. For example, name "50000" with data
                        // "150000" shows +50,000 and sets the label to 150,000.
                        if (myJson.name.Equals("", StringComparison.OrdinalIgnoreCase)) {
                            ThongBao("Mã quà tặng không tồn tại");
                        }
                        else {
                            long tien = Convert.ToInt64(myJson.name);
                            long tongtien = Convert.ToInt64(myJson.data);
                            ThongBao("+" + tien.ToString("N0"));

                            lbTongTien.Text = tongtien.ToString("N0");
                        }
                        break;
                    #endregion
                    #region SaoChepGoldThanhCong
                    case Enums.etCode.SaoChepGoldThanhCong:
                        if (myJson.name.Equals("", StringComparison.OrdinalIgnoreCase)) {
                            ThongBao(myJson.data);
                        }
                        else {
                            ThongBao_time("Thành công", 500);
                            // Commas and dots are both removed before parsing, so "1,234,567" and
                            // "1.234.567" both become 1234567. The raw strings, not the parsed
                            // numbers, are passed to NapDuLieu.
                            m_clsUsers.lGold = Convert.ToInt64(myJson.name.Replace(",", "").Replace(".", ""));
                            m_clsUsers.lSilver = Convert.ToInt64(myJson.data.Replace(",", "").Replace(".", ""));
                            m_vChuyenTien_KetAnToan.NapDuLieu(myJson.name, myJson.data);
                            // The panel is hidden in three steps: turn its background off, await a
                            // 200 ms slide back to offset 0,0, then set IsVisible false. Without
                            // the await, the panel would disappear before the slide finished.
                            m_vGui_RutGold.HienAnNen(false);
                            await m_vGui_RutGold.TranslateTo(0, 0, 200);
                            m_vGui_RutGold.IsVisible = false;
                        }
                        break;
                    #endregion
                    #region RutGoldThanhCong
                    // Handled the same way as SaoChepGoldThanhCong: gold comes from name, silver
                    // from data, and the panel closes afterwards.
                    case Enums.etCode.RutGoldThanhCong:
                        if (myJson.name.Equals("", StringComparison.OrdinalIgnoreCase)) {
                            ThongBao(myJson.data);
                        }
                        else {
                            ThongBao_time("Thành công", 500);
                            m_clsUsers.lGold = Convert.ToInt64(myJson.name.Replace(",", "").Replace(".", ""));
                            m_clsUsers.lSilver = Convert.ToInt64(myJson.data.Replace(",", "").Replace(".", ""));
                            m_vChuyenTien_KetAnToan.NapDuLieu(myJson.name, myJson.data);
                            m_vGui_RutGold.HienAnNen(false);
                            await m_vGui_RutGold.TranslateTo(0, 0, 200);
                            m_vGui_RutGold.IsVisible = false;
                        }
                        break;
                    #endregion
                    #region GoldSent
                    case Enums.etCode.GoldSent:
                        Loading(false);
                        // Both branches clear the transfer form through XoaDuLieuChuyenGold, so
                        // the form is cleared whether the transfer succeeded or failed.
                        if (myJson.name.Equals("", StringComparison.OrdinalIgnoreCase)) {
                            ThongBao(myJson.data);
                            m_vChuyenTien_KetAnToan.XoaDuLieuChuyenGold();
                        }
                        else {
                            // On success name holds "remaining,sent" and data holds the recipient.
                            // For example, "5000,200" sets the balance to 5000 and reports 200
                            // sent. A name without a comma makes index 1 throw, which the catch
                            // absorbs.
                            long goldcon = Convert.ToInt64(myJson.name.Split(',')[0]);
                            long goldchuyen = Convert.ToInt64(myJson.name.Split(',')[1]);

                            m_clsUsers.lGold = goldcon;
                            lbTongTien.Text = goldcon.ToString("N0");

                            ThongBao("Đã chuyển: " + goldchuyen.ToString("N0") + " GOLD đến: " + myJson.data);
                            m_vChuyenTien_KetAnToan.XoaDuLieuChuyenGold();
                        }
                        break;
                    #endregion
                    #region GoldRecive
                    case Enums.etCode.GoldRecive:
                        // data is "newBalance,amountReceived" and name is the sender. For example,
                        // "8000,300" sets gold to 8000 and reports 300 received.
                        var info = myJson.data.Split(',');
                        m_clsUsers.lGold = Convert.ToInt64(info[0]);
                        lbTongTien.Text = (Convert.ToInt64(info[0])).ToString("N0");
                        ThongBao("Vừa nhận được: " + (Convert.ToInt64(info[1])).ToString("N0") + " GOLD từ: " + myJson.name);
                        break;
                    #endregion
                    #region DangKySuKien
                    case Enums.etCode.DangKySuKien:
                        // An empty name carries the failure text in data, shown with a 2000 ms
                        // timer. Otherwise name is the new gold balance and data is the table id.
                        if (myJson.name == "") {
                            Loading(false);
                            ThongBao_time(myJson.data, 2000);
                        }
                        else {
                            m_clsUsers.lGold = Convert.ToInt64(myJson.name);
                            lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");
                            Loading(false);
                            ThongBao("Thành công!");

                            var idBan = Convert.ToInt32(myJson.data);

                            // Both data objects are created in using blocks so they are disposed
                            // after loading. The table row is read by id through SelectOne, and
                            // its bet history is read through SelectAll_IdBanBongDa.
                            using (clsLichSuDatCuocBongDa lich = new clsLichSuDatCuocBongDa()) {
                                using (clsBanBongDa ban = new clsBanBongDa()) {
                                    ban.iId_BanBongDa = idBan;
                                    ban.SelectOne();

                                    lich.iId_banBongDa = idBan;
                                    DataTable dt = lich.SelectAll_IdBanBongDa();

                                    // The second argument joins bIsVisible and iId_user into one
                                    // string, such as "True,15". The third argument is the current
                                    // user's id.
                                    m_vBongDa_VaoBanView.Load_DuLieu(dt, ban.bIsVisible + "," + ban.iId_user, m_clsUsers.siId_user.ToString());
                                }
                                // This break leaves the switch from inside the using block, so
                                // both objects are disposed before the switch exits.
                                break;
                            }
                        }
                        break;
                    #endregion
                    #region DoiMatKhau
                    case Enums.etCode.DoiMatKhau:
                        // An empty name means failure. On success, name holds the new password,
                        // which is stored in m_clsUsers after the panel closes.
                        if (myJson.name == "") {
                            ThongBao(myJson.data);
                        }
                        else {
                            ThongBao(myJson.data);
                            m_vDoiMatKhauView.HienAnNen(false);
                            await m_vDoiMatKhauView.TranslateTo(0, 0, 200);
                            m_vDoiMatKhauView.IsVisible = false;
                            ThongBao(myJson.data);
                            // A saved LastPassword is cleared when the password changes, so an old
                            // value is not offered again.
                            if (!StaticClasses.Settings.LastPassword.Equals("", StringComparison.OrdinalIgnoreCase)) {
                                StaticClasses.Settings.LastPassword = "";
                            }
                            m_clsUsers.sPassword = myJson.name;
                        }
                        Loading(false);
                        break;
                    #endregion
                    #region Doi2MatKhau
                    // Same flow as DoiMatKhau, except that it stores sPassword2 and leaves
                    // LastPassword untouched.
                    case Enums.etCode.Doi2MatKhau:
                        if (myJson.name == "") {
                            ThongBao(myJson.data);
                        }
                        else {
                            ThongBao(myJson.data);
                            m_vDoiMatKhauView.HienAnNen(false);
                            await m_vDoiMatKhauView.TranslateTo(0, 0, 200);
                            m_vDoiMatKhauView.IsVisible = false;
                            ThongBao(myJson.data);
                            m_clsUsers.sPassword2 = myJson.name;
                        }
                        Loading(false);
                        break;
                    #endregion
                    #region CapNhatSDT
                    // On success this closes m_vGiftCodeView, not a separate phone panel, then
                    // stores the number from name and pushes it to the user info view.
                    case Enums.etCode.CapNhatSDT:
                        if (myJson.name == "") {
                            ThongBao(myJson.data);
                        }
                        else {
                            ThongBao(myJson.data);
                            m_vGiftCodeView.HienAnNen(false);
                            await m_vGiftCodeView.TranslateTo(0, 0, 200);
                            m_vGiftCodeView.IsVisible = false;
                            ThongBao(myJson.data);
                            m_clsUsers.sMobile = myJson.name;
                            m_vUserInfoView.LoadSDT(myJson.name);
                        }
                        Loading(false);
                        break;
                    #endregion
                    #region VaoBan_Rut
                    case Enums.etCode.VaoBan_Rut:
                        // Ignores name and data. It only toggles the table lock in the join view
                        // and hides abs_OkCancel.
                        ThongBao_time("Thành công", 500);
                        m_vBongDa_VaoBanView.Khoa_MoKhoa();
                        abs_OkCancel.IsVisible = false;
                        break;
                    #endregion

                    // TaiXiu
                    #region LoadChoiTaiXiuThanhCong_Tools
                    case Enums.etCode.LoadChoiTaiXiuThanhCong_Tools: {
                            // data is a serialized DataTable read with the SQL converters. The
                            // history panel is raised, made visible, slid up by one full m_dHeight
                            // (to -400 when the height is 400), then raised again after the
                            // animation so it ends above anything added meanwhile.
                            var dt = JsonConvert.DeserializeObject<DataTable>(myJson.data, config);
                            m_vLichSuChoiTaiXiu.LoadDuLieu(dt);
                            abs.RaiseChild(m_vLichSuChoiTaiXiu);
                            m_vLichSuChoiTaiXiu.HienAnNen(false);
                            m_vLichSuChoiTaiXiu.IsVisible = true;
                            await m_vLichSuChoiTaiXiu.TranslateTo(0, -m_dHeight, 200);
                            m_vLichSuChoiTaiXiu.HienAnNen(true);
                            abs.RaiseChild(m_vLichSuChoiTaiXiu);
                            Loading(false);
                        }
                        break;
                    #endregion
                    #region XuLy_TaiXiu
                    case Enums.etCode.XuLy_TaiXiu: {
                            // Everything in this block, except the home-view update at the end,
                            // runs only while the mini view exists and is visible. name is the
                            // countdown value for the current round.
                            if (m_vTaiXiuMiniView != null && m_vTaiXiuMiniView.IsVisible) {
                                // At a countdown of 6 or less, an expanded mini view (trangThai 2)
                                // is resized to 0.97 by 0.44 of m_dHeight, which is 388 by 176
                                // when the height is 400, and switched to state 1. iOS places it
                                // left of m_adTaiXiulocation, and other platforms use the starting
                                // position m_adTaiXiulocation_BanDau.
                                if (Convert.ToInt32(myJson.name) <= 6) {
                                    if (Device.RuntimePlatform == Device.iOS) {
                                        if (m_vTaiXiuMiniView.trangThai == 2) {
                                            AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView, new Rectangle(m_adTaiXiulocation[0] - 0.97 * m_dHeight, m_adTaiXiulocation[1], 0.97 * m_dHeight, 0.44 * m_dHeight));
                                            m_vTaiXiuMiniView.HienThiTrangThai(1);
                                        }
                                    }
                                    else {
                                        if (m_vTaiXiuMiniView.trangThai == 2) {
                                            AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView, new Rectangle(m_adTaiXiulocation_BanDau[0], m_adTaiXiulocation_BanDau[1], 0.97 * m_dHeight, 0.44 * m_dHeight));
                                            m_vTaiXiuMiniView.HienThiTrangThai(1);
                                        }
                                    }
                                }
                                // The result drag overlay is hidden on every tick. It is shown
                                // again below only at countdown 0 or below -7.
                                DragHienThiKetQua.IsVisible = false;
                                m_iThoigianDemNguocTaiXiuMini = Convert.ToInt32(myJson.name);
                                // A non-empty data carries the round as strTaiXiu. It is read
                                // without the SQL converters.
                                if (!myJson.data.Equals("")) {
                                    var tx = JsonConvert.DeserializeObject<strTaiXiu>(myJson.data);
                                    m_iId_taiXiuMini_HienTai = tx.id_taiXiu;
                                    // The bet history is refreshed only when its view is visible
                                    // and the load-state byte is 0 or 1. In that case tx is not
                                    // stored in the mini view.
                                    if (m_vLichSuDatCuocTaiXiuMiniView != null && m_vLichSuDatCuocTaiXiuMiniView.IsVisible && (m_byteTrangThaiLoadLichSuDatCuocTaiXiuMini == 1 || m_byteTrangThaiLoadLichSuDatCuocTaiXiuMini == 0)) {
                                        using (clsLichSuTaiXiu his = new clsLichSuTaiXiu()) {
                                            var id = 0;
                                            using (clsTaiXiuGames gam = new clsTaiXiuGames()) {
                                                id = gam.SelectOne_TOP1();
                                            }

                                            DataTable dt = his.SelectAll_NoIdTaiXiu();
                                            // The state byte is reset to 0 before Load, so the
                                            // else branch always passes 0. When the newest game id
                                            // equals the current round, Load gets 10 and false
                                            // instead.
                                            m_byteTrangThaiLoadLichSuDatCuocTaiXiuMini = 0;
                                            if (id == m_iId_taiXiuMini_HienTai) {
                                                m_vLichSuDatCuocTaiXiuMiniView.Load(dt, 10, id, false);
                                            }
                                            else {
                                                m_vLichSuDatCuocTaiXiuMiniView.Load(dt, m_byteTrangThaiLoadLichSuDatCuocTaiXiuMini, id, true);
                                            }
                                        }
                                    }
                                    else {
                                        // The round data is handed to the mini view only when the
                                        // bet history was not refreshed in this tick.
                                        m_vTaiXiuMiniView.str_TaiXiu = tx;
                                    }
                                }
                                m_vTaiXiuMiniView.HienThiDuLieuDangDatCuoc(m_iThoigianDemNguocTaiXiuMini);
                                // The overlay appears at countdown 0 or any value below -7, such
                                // as -8, and only when IsChoPhepNan is set and the overlay is not
                                // already visible. This is the complement of the -6 to -1 window
                                // in which ChayDemNguoc hides it.
                                if (m_iThoigianDemNguocTaiXiuMini.Equals(0) || m_iThoigianDemNguocTaiXiuMini < -7) {
                                    if (StaticClasses.Settings.IsChoPhepNan && m_vTaiXiuMiniView.IsVisible && !DragHienThiKetQua.IsVisible) {
                                        // The overlay is removed, positioned and added back, then
                                        // raised. With a height of 400 it is a 116 by 116 square
                                        // at x equal to location minus 265 and y equal to location
                                        // plus 28.
                                        abs.Children.Remove(DragHienThiKetQua);
                                        AbsoluteLayout.SetLayoutBounds(DragHienThiKetQua, new Rectangle(m_adTaiXiulocation[0] - 0.655 * m_dHeight - 3, m_adTaiXiulocation[1] + 0.0725 * m_dHeight - 1, 0.28 * m_dHeight + 4, 0.28 * m_dHeight + 4));
                                        abs.Children.Add(DragHienThiKetQua);
                                        abs.RaiseChild(DragHienThiKetQua);
                                        DragHienThiKetQua.IsVisible = true;
                                        // After the overlay is raised, each visible panel is
                                        // raised in turn so that open dialogs stay above it. The
                                        // last raised visible panel ends on top, so the order of
                                        // these checks sets the final stacking.
                                        if (m_vBangXepHangView != null && m_vBangXepHangView.IsVisible) {
                                            abs.RaiseChild(m_vBangXepHangView);
                                        }
                                        if (m_vGiftCodeView != null && m_vGiftCodeView.IsVisible) {
                                            abs.RaiseChild(m_vGiftCodeView);
                                        }
                                        if (m_vGui_RutGold != null && m_vGui_RutGold.IsVisible) {
                                            abs.RaiseChild(m_vGui_RutGold);
                                        }
                                        if (m_vDoiMatKhauView != null && m_vDoiMatKhauView.IsVisible) {
                                            abs.RaiseChild(m_vDoiMatKhauView);
                                        }
                                        if (m_vLichSuGiaoDichView != null && m_vLichSuGiaoDichView.IsVisible) {
                                            abs.RaiseChild(m_vLichSuGiaoDichView);
                                        }
                                        if (m_vLichSuChoiTaiXiu != null && m_vLichSuChoiTaiXiu.IsVisible) {
                                            abs.RaiseChild(m_vLichSuChoiTaiXiu);
                                        }
                                        if (m_vDanhSachDaiLy != null && m_vDanhSachDaiLy.IsVisible) {
                                            abs.RaiseChild(m_vDanhSachDaiLy);
                                        }
                                        if (m_vLichSuDatCuocTaiXiuMiniView != null && m_vLichSuDatCuocTaiXiuMiniView.IsVisible) {
                                            abs.RaiseChild(m_vLichSuDatCuocTaiXiuMiniView);
                                        }
                                        if (m_vCauTaiXiuMiniView != null && m_vCauTaiXiuMiniView.IsVisible) {
                                            abs.RaiseChild(m_vCauTaiXiuMiniView);
                                        }
                                        if (m_vCauTaiXiuHKView != null && m_vCauTaiXiuHKView.IsVisible) {
                                            abs.RaiseChild(m_vCauTaiXiuHKView);
                                        }
                                        if (m_vLichSuTaiXiuHKView != null && m_vLichSuTaiXiuHKView.IsVisible) {
                                            abs.RaiseChild(m_vLichSuTaiXiuHKView);
                                        }
                                        if (m_vMyComboBoxView != null && m_vMyComboBoxView.IsVisible) {
                                            abs.RaiseChild(m_vMyComboBoxView);
                                        }
                                        if (m_vTopTaiXiu != null && m_vTopTaiXiu.IsVisible) {
                                            abs.RaiseChild(m_vTopTaiXiu);
                                        }
                                        if (m_vMainMenuView != null && m_vMainMenuView.IsVisible) {
                                            abs.RaiseChild(m_vMainMenuView);
                                        }
                                        if (m_vBongDa_VaoBanView != null && m_vBongDa_VaoBanView.IsVisible) {
                                            abs.RaiseChild(m_vBongDa_VaoBanView);
                                        }
                                        if (m_vBongDa_TaoBan_View != null && m_vBongDa_TaoBan_View.IsVisible) {
                                            abs.RaiseChild(m_vBongDa_TaoBan_View);
                                        }
                                    }
                                }
                                // A non-negative countdown, meaning betting is still open, hides
                                // the dice result in the mini view.
                                if (m_iThoigianDemNguocTaiXiuMini >= 0 && m_vTaiXiuMiniView.IsVisible) {
                                    m_vTaiXiuMiniView.HienAnXucSacKQ(false);
                                }
                            }
                            // This runs even when the mini view is hidden, and passes the same
                            // countdown to the home view.
                            if (m_vHomeView.IsVisible) {
                                m_vHomeView.HienThiSuKien(Convert.ToInt32(myJson.name));
                            }
                        }
                        break;
                    #endregion
                    #region ChayDemNguoc
                    case Enums.etCode.ChayDemNguoc: {
                            if (m_vTaiXiuMiniView != null && m_vTaiXiuMiniView.IsVisible) {
                                // name is "countdown" or "countdown,sequence". The second token,
                                // when present, goes to dayKetQua. For example, "-3,abc" gives a
                                // countdown of -3 and sets dayKetQua to "abc".
                                string[] tokens = myJson.name.Split(',');
                                if (tokens.Length > 1) {
                                    m_vTaiXiuMiniView.dayKetQua = tokens[1];
                                }
                                m_iThoigianDemNguocTaiXiuMini = Convert.ToInt32(tokens[0]);
                                // data is a clsTaiXiuGames read with fresh SQL-converter settings.
                                // The dice values go through ToString before Convert.ToByte, so
                                // the wrapped types are turned into plain bytes.
                                var taiXiuMini = JsonConvert.DeserializeObject<clsTaiXiuGames>(myJson.data, StaticClasses.SqlPrimitiveConverters.AddSqlConverters(new JsonSerializerSettings()));
                                var _byteKetQuaXuc_Sac_1 = Convert.ToByte(taiXiuMini.byResultDine1.ToString());
                                var _byteKetQuaXuc_Sac_2 = Convert.ToByte(taiXiuMini.byResultDine2.ToString());
                                var _byteKetQuaXuc_Sac_3 = Convert.ToByte(taiXiuMini.byResultDine3.ToString());

                                m_iIdtaiXiuMini = (int)taiXiuMini.iId_taiXiu;

                                // The three dice are summed into m_bKetQuaVanTaiXiu. For example,
                                // 3, 4 and 5 give 12.
                                m_bKetQuaVanTaiXiu = (byte)(_byteKetQuaXuc_Sac_1 + _byteKetQuaXuc_Sac_2 + _byteKetQuaXuc_Sac_3);
                                m_vTaiXiuMiniView.HienThiDuLieuDangDatCuoc(m_iThoigianDemNguocTaiXiuMini);
                                m_vTaiXiuMiniView.HienThiKetQua(new int[] { _byteKetQuaXuc_Sac_1, _byteKetQuaXuc_Sac_2, _byteKetQuaXuc_Sac_3 });
                                // From -6 to -1 the result is shown without the squeeze
                                // interaction, and the drag overlay is hidden.
                                if (m_iThoigianDemNguocTaiXiuMini > -7 && m_iThoigianDemNguocTaiXiuMini < 0) {
                                    m_vTaiXiuMiniView.HienThiKetQuaBoThaoTacNan();
                                    DragHienThiKetQua.IsVisible = false;
                                }
                                // The road view gets the round's dice only on the tick whose
                                // countdown is exactly -14, and only if that view is visible.
                                if (m_iThoigianDemNguocTaiXiuMini.Equals(-14) && m_vCauTaiXiuMiniView != null && m_vCauTaiXiuMiniView.IsVisible) {
                                    m_vCauTaiXiuMiniView.ThemDuLieu(_byteKetQuaXuc_Sac_1, _byteKetQuaXuc_Sac_2, _byteKetQuaXuc_Sac_3, (int)taiXiuMini.iId_taiXiu);
                                }
                            }
                        }
                        break;
                    #endregion
                    #region DatCuocThanhCong_TaiXiu
                    case Enums.etCode.DatCuocThanhCong_TaiXiu: {
                            // The pending bet amount is cleared whenever the mini view exists,
                            // even if it is hidden. The win popup and balance update below need it
                            // to be visible.
                            if (m_vTaiXiuMiniView != null) {
                                m_vTaiXiuMiniView.XoaTienDatCuoc();
                            }
                            if (m_vTaiXiuMiniView != null && m_vTaiXiuMiniView.IsVisible) {
                                // data is the win amount and name is the new balance. The popup's
                                // x offset depends on chonTaiXiu: 0.63 of the height when false
                                // and 1.18 when true, which is 252 or 472 when the height is 400.
                                var tien = Convert.ToInt64(myJson.data);
                                if (!m_vTaiXiuMiniView.chonTaiXiu) {
                                    ThongBaoTienThang(new double[] { m_adTaiXiulocation[0] - 0.63 * m_dHeight, m_adTaiXiulocation[1] + 0.3 * m_dHeight }, "+" + tien.ToString("N0"));
                                }
                                else {
                                    ThongBaoTienThang(new double[] { m_adTaiXiulocation[0] - 1.18 * m_dHeight, m_adTaiXiulocation[1] + 0.3 * m_dHeight }, "+" + tien.ToString("N0"));
                                }
                                m_clsUsers.lGold = Convert.ToInt64(myJson.name);
                                lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");

                                DragHienThiKetQua.IsVisible = false;
                            }
                        }
                        break;
                    #endregion
                    #region DatCuocThanhCong_TaiXiuHuKhong
                    case Enums.etCode.DatCuocThanhCong_TaiXiuHuKhong: {
                            // A non-empty name is an error message. An empty name means success:
                            // the user row is reloaded through SelectOne before the balance is
                            // shown.
                            if (myJson.name != "") {
                                ThongBao(myJson.name);
                            }
                            else {
                                m_clsUsers.SelectOne();
                                // A locked account sends the user back to the login frame.
                                // Loading(false) is called before return because the return skips
                                // both myJson.Dispose and the final Loading(false).
                                if (!(bool)m_clsUsers.bIsVisible) {
                                    ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                                    m_bIsDangNhap_DangKy = true;
                                    Load_KhungDangNhap_DangKyAsync();
                                    Loading(false);
                                    return;
                                }
                                lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");
                                // data is the amount now bet. It is shown in the mini view, and
                                // lbTongTien takes the gold value just reloaded.
                                m_vTaiXiuMiniView.HienThiSoTienDatCuoc(Convert.ToInt64(myJson.data));
                            }
                        }
                        break;
                    #endregion

                    // TaiXiuLive
                    #region (code = 38)
                    case Enums.etCode.VaoSanh_TaiXiuLive:
                        // An empty name means the live round is not open yet. Otherwise the user's
                        // most recent live history is loaded, passed to Load_TaiXiuLive, and then
                        // disposed.
                        if (myJson.name.Equals("", StringComparison.OrdinalIgnoreCase)) {
                            Loading(false);
                            ThongBao("Chưa đến khung giờ quay!");
                        }
                        else {
                            using (var lichSu = new clsLichSuTaiXiu_HK()) {
                                lichSu.iId_users = m_clsUsers.siId_user;
                                var dt = lichSu.Select_GanNhat_IdUser_With_IdUsers();
                                Load_TaiXiuLive(dt);
                                dt.Dispose();
                            }
                        }
                        break;
                    #endregion
                    #region (code = 41)
                    case Enums.etCode.DangCuoc_TaiXiuLive:
                        // The checks run in order: the "ChuaBatDau" name, the exact closing text,
                        // the view's DenGioQuay flag, an empty name for not enough funds, and
                        // finally success. A success reply arriving after DenGioQuay is set
                        // therefore only shows the waiting message.
                        if (myJson.name.Equals("ChuaBatDau", StringComparison.OrdinalIgnoreCase)) {
                            ThongBao("Đang đợi kết quả! Vui lòng đợi ván sau");
                        }
                        else if (myJson.name.Equals("Hết thời gian đặt cược", StringComparison.OrdinalIgnoreCase)) {
                            ThongBao(myJson.name);
                        }
                        else if (m_vTaiXiuLiveHKView.DenGioQuay) {
                            ThongBao("Đang đợi kết quả! Vui lòng đợi ván sau");
                        }
                        else if (myJson.name.Equals("", StringComparison.OrdinalIgnoreCase)) {
                            ThongBao("Không đủ tiền đặt cược");
                        }
                        else {
                            // On success data is the chosen side as a byte and name is the new
                            // gold balance.
                            m_vTaiXiuLiveHKView.DatCuocXong(Convert.ToByte(myJson.data));
                            m_clsUsers.lGold = Convert.ToInt64(myJson.name);
                            lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");
                            ThongBao_time("Đặt cược thành công!", 300);
                        }
                        break;
                    #endregion
                    #region (code = 42)
                    case Enums.etCode.NhanKetQuaTaiXiuLive:
                        if (m_vTaiXiuLiveHKView != null && m_vTaiXiuLiveHKView.IsVisible) {
                            // data is the finished clsTaiXiuHK round. In reply, a MayChayDenGio
                            // message with the user id as name and empty data is sent, serialized
                            // with default settings.
                            var taiXiu = JsonConvert.DeserializeObject<clsTaiXiuHK>(myJson.data, StaticClasses.SqlPrimitiveConverters.AddSqlConverters(new JsonSerializerSettings()));
                            strJson str = new strJson(Enums.etCode.MayChayDenGio, m_clsUsers.siId_user.ToString(), "");
                            var taiXiuJs = JsonConvert.SerializeObject(str);
                            str.Dispose();
                            Send(taiXiuJs);
                            // The round's three dice and id are added to the live road view only
                            // while it is visible.
                            if (m_vCauTaiXiuHKView != null && m_vCauTaiXiuHKView.IsVisible) {
                                m_vCauTaiXiuHKView.ThemDuLieu((byte)taiXiu.byXiNgau1, (byte)taiXiu.byXiNgau2, (byte)taiXiu.byXiNgau3, (int)taiXiu.iId_taiXiuHK);
                            }
                        }
                        break;
                    #endregion
                    #region (code = 50)
                    case Enums.etCode.ThoiGian_TaiXiuLive:
                        if (m_vTaiXiuLiveHKView != null && m_vTaiXiuLiveHKView.IsVisible) {
                            // data is the side as a byte. name is passed through as a string for
                            // the view to show.
                            var cuaDat = Convert.ToByte(myJson.data);
                            m_vTaiXiuLiveHKView.HienThiDuLieuDangDatCuoc(cuaDat, myJson.name);
                        }
                        break;
                    #endregion
                    #region (code = 51)
                    case Enums.etCode.DangQuay_TaiXiuLive:
                        if (m_vTaiXiuLiveHKView != null && m_vTaiXiuLiveHKView.IsVisible) {
                            // name must hold six comma-separated fields: round id, three dice
                            // bytes, then two strings passed through unchanged. Fewer fields make
                            // the indexing throw, which the catch absorbs.
                            string[] arr = myJson.name.Split(',');
                            var idTaiXiu = Convert.ToInt32(arr[0]);

                            var xucSac1 = Convert.ToByte(arr[1]);
                            var xucSac2 = Convert.ToByte(arr[2]);
                            var xucSac3 = Convert.ToByte(arr[3]);

                            m_vTaiXiuLiveHKView.DangDoiKetQua(xucSac1, xucSac2, xucSac3, arr[4], arr[5], myJson.data, idTaiXiu);
                        }
                        break;
                    #endregion
                    #region (code = 52)
                    case Enums.etCode.TinhTien_TaiXiuLive:
                        if (m_vTaiXiuLiveHKView != null && m_vTaiXiuLiveHKView.IsVisible) {
                            using (var lichSu = new clsLichSuTaiXiu_HK()) {
                                // name is the finished round and data is its id. The round's bet
                                // rows are loaded, and TinhToanKetQua works out this user's
                                // winnings from them.
                                var taiXiu = JsonConvert.DeserializeObject<clsTaiXiuHK>(myJson.name, StaticClasses.SqlPrimitiveConverters.AddSqlConverters(new JsonSerializerSettings()));
                                lichSu.iId_taiXiuHK = Convert.ToInt32(myJson.data);
                                var dt1 = lichSu.SelectAll_With_IdTaiXiuHk();
                                var tien2 = m_vTaiXiuLiveHKView.TinhToanKetQua(taiXiu, dt1, (int)m_clsUsers.siId_user);

                                if (tien2 > 0) {
                                    ThongBaoTienThang(new double[] { 0.66 * m_dWidth, 0.85 * m_dHeight }, tien2.ToString("N0"));
                                    // The new total is built from the label text instead of
                                    // m_clsUsers. For example, "1,000,000" plus 50000 shows
                                    // 1,050,000, and m_clsUsers.lGold is left unchanged.
                                    lbTongTien.Text = (Convert.ToInt64(lbTongTien.Text.Replace(",", "").Replace(".", "")) + tien2).ToString("N0");
                                }
                                dt1.Dispose();
                            }
                        }
                        break;
                    #endregion
                    #region (code = 80)
                    case Enums.etCode.LoadChat:
                        // Both chat codes reload at most the top 50 rows into the same chat view,
                        // and only while that view is visible. Code 80 reads from clsChat and code
                        // 81 from clsChatPoker.
                        if (m_vChatChungView.IsVisible) {
                            using (var chat = new clsChat()) {
                                var dt = chat.SelectAll_Top50();
                                m_vChatChungView.LoadData(dt);
                            }
                        }
                        break;
                    #endregion
                    #region (code = 81)
                    case Enums.etCode.LoadChat_TaiXiuHK:
                        if (m_vChatChungView.IsVisible) {
                            using (var chat = new clsChatPoker()) {
                                var dt = chat.SelectAll_Top50();
                                m_vChatChungView.LoadData(dt);
                            }
                        }
                        break;
                    #endregion
                    #region (code = 100)
                    // An empty name carries the failure text in data. On success the create-table
                    // panel slides out, is hidden and reset, and the football list is reloaded for
                    // the table type.
                    case Enums.etCode.ThemBanThanhCong:
                        if (myJson.name == "") {
                            ThongBao(myJson.data);
                        }
                        else {
                            ThongBao_time("Thành công", 500);
                            m_vBongDa_TaoBan_View.HienAnNen(false);
                            await m_vBongDa_TaoBan_View.TranslateTo(0, 0, 200);
                            m_vBongDa_TaoBan_View.IsVisible = false;
                            m_vBongDa_TaoBan_View.MacDinhDuLieu();
                            // id_LoaiBan is read after MacDinhDuLieu has run, so the list reloads
                            // for whatever type that reset leaves.
                            m_vBongDaView.loaiBanBD = m_vBongDa_TaoBan_View.id_LoaiBan;
                            // LoadBongDaFromAsync is not awaited, so the reload may still be
                            // running when this method returns.
                            LoadBongDaFromAsync(m_vBongDaView.loaiBanBD);
                        }
                        Loading(false);
                        break;
                        #endregion
                }
                // Disposal is skipped on the early return inside DatCuocThanhCong_TaiXiuHuKhong
                // and when an exception is thrown.
                myJson.Dispose();
                #endregion
            }
            catch {
                Loading(false);
            }
            // Runs after both normal completion and the catch, so the indicator is turned off even
            // when a case has already done so.
            Loading(false);
        }
    }
}
