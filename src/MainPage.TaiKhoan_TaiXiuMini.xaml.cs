/*
 * Builds and shows three overlays of the main page on the shared absolute layout `abs`: the
 * personal info panel, the bank panel with its safe and gold-gift modes, and the Tai Xiu mini
 * window with its bet history. Each overlay is created the first time it is needed and kept in a
 * field. Its event handlers are attached only in that creation branch, so later calls just reload
 * data and show it again. Most handlers call Loading(true) at once and post the real work with
 * Device.BeginInvokeOnMainThread, and that work ends with Loading(false). Sliding panels start one
 * screen height below (or one width to the right) and move into view with a 200 ms TranslateTo,
 * after which RaiseChild restores the stacking of the back and mini game buttons.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Transactions;
using GalmeVio.Classes;
using GalmeVio.CustomViews;
using GalmeVio.Managers;
using GalmeVio.Structs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Hides the home header, game buttons, chat and Tai Xiu window, then slides the user info
        /// panel in from the right. As async void it cannot be awaited by callers, and it clears
        /// the loading indicator only after both animations have finished.
        /// </summary>
        private async void Load_ThongTinNhanVat()
        {
            this.btnUser.IsVisible = false;
            this.lbTenNhanVat.IsVisible = false;
            this.lbTongTien.IsVisible = false;
            this.btnNapTien.IsVisible = false;
            this.imgDongTien.IsVisible = false;
            this.btnTaiXiuMini.IsVisible = false;
            this.btnMiniPoker.IsVisible = false;
            this.btnTrenDuoiMiniGame.IsVisible = false;
            this.btnBauCuaCa.IsVisible = false;
            this.m_vHomeView.IsVisible = false;
            this.lbTongTien.IsVisible = false;
            this.btnNapTien.IsVisible = false;
            this.imgDongTien.IsVisible = false;
            this.lbTenNhanVat.IsVisible = false;
            this.btnMiniGame.IsVisible = true;
            this.m_vTaiXiuMiniView.IsVisible = false;
            this.DragHienThiKetQua.IsVisible = false;
            if (m_vChatChungView.IsVisible)
                m_vChatChungView.IsVisible = false;
            this.btnChatChung.IsVisible = false;
            // The panel and its three handlers are created only once, so repeated visits reuse the
            // same view and never stack extra subscriptions. Only the size is proportional; X =
            // m_dWidth is absolute, which parks the panel one screen width to the right until the
            // TranslateTo(-m_dWidth) below moves it to the visible origin.
            if (this.m_vUserInfoView == null)
            {
                m_vUserInfoView = new UserInfoView(m_dWidth, m_dHeight);
                AbsoluteLayout.SetLayoutFlags(m_vUserInfoView, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout.SetLayoutBounds(m_vUserInfoView, new Rectangle(m_dWidth, 0.5, 1, 1));
                abs.Children.Add(m_vUserInfoView);

                m_vUserInfoView.BtnDoiMatKhau_Clicked_UserInfoView += (object e, EventArgs h) =>
                {
                    // BeginInvokeOnMainThread only queues this lambda, so the Loading(true) below
                    // runs first and the indicator is visible until the password screen has been
                    // loaded.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadDoiMatKhau();
                        Loading(false);
                    });
                    Loading(true);
                };

                m_vUserInfoView.BtnDoiSDT_Clicked_UserInfoView += (object oo, EventArgs ee) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadDoiSDT_GiftCode(true);
                        Loading(false);
                    });
                    Loading(true);
                };

                // The transaction history panel is shared with the bank screen's identical
                // handler, and whichever handler runs first creates it. It is laid out at Y =
                // m_dHeight, just below the screen, and a translation of -m_dHeight brings it to
                // the top.
                m_vUserInfoView.LichSuGiaoDich_NganHang_Clicked += (object e, EventArgs h) =>
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        if (m_vLichSuGiaoDichView == null)
                        {
                            m_vLichSuGiaoDichView = new LichSuGiaoDichView();
                            AbsoluteLayout.SetLayoutFlags(m_vLichSuGiaoDichView, AbsoluteLayoutFlags.SizeProportional);
                            AbsoluteLayout.SetLayoutBounds(m_vLichSuGiaoDichView, new Rectangle(0, m_dHeight, 1, 1));
                            abs.Children.Add(m_vLichSuGiaoDichView);
                        }
                        using (clsLichSuChuyenTien _clsLS = new clsLichSuChuyenTien())
                        {
                            // The current user's id is cast to int for the query and passed again
                            // to the view together with the rows Select_Top20 returns.
                            DataTable _dt = _clsLS.Select_Top20((int)m_clsUsers.siId_user);
                            m_vLichSuGiaoDichView.LoadDuLieu(_dt, (int)m_clsUsers.siId_user);
                            this.abs.RaiseChild(m_vLichSuGiaoDichView);
                            m_vLichSuGiaoDichView.IsVisible = true;
                            // HienAnNen(false) is applied before the slide and HienAnNen(true)
                            // only after the awaited animation completes, so the change happens
                            // once the panel is in place.
                            m_vLichSuGiaoDichView.HienAnNen(false);
                            await m_vLichSuGiaoDichView.TranslateTo(0, -m_dHeight, 200, null);
                            m_vLichSuGiaoDichView.HienAnNen(true);
                            Loading(false);
                        }
                    });
                    Loading(true);
                };
            }

            this.lbTenBan.Text = "THÔNG TIN CÁ NHÂN";
            this.lbTenBan.IsVisible = true;
            this.btnMainBack.IsVisible = true;
            // Proportional bounds for this screen; the bank screen places btnMiniGame elsewhere,
            // so each screen sets its own position.
            AbsoluteLayout.SetLayoutBounds(this.btnMainBack, new Rectangle(0.00862, 0.01606, 0.0548, 0.09742));
            AbsoluteLayout.SetLayoutBounds(this.btnMiniGame, new Rectangle(0.41790, 0.01685, 0.0788, 0.1401));
            m_vUserInfoView.LoadControl(m_clsUsers);

            // Awaited in order: the home view's translation is reset first, then the info panel is
            // made visible and slid to X offset -m_dWidth.
            await this.m_vHomeView.TranslateTo(0, 0, 200, null);
            this.m_vUserInfoView.IsVisible = true;
            await this.m_vUserInfoView.TranslateTo(-m_dWidth, 0, 200, null);
            // Each RaiseChild moves a child to the top, so the last raised is drawn uppermost:
            // panel, then back button, then mini game button above both.
            this.abs.RaiseChild(m_vUserInfoView);

            this.abs.RaiseChild(btnMainBack);
            this.abs.RaiseChild(btnMiniGame);
            Loading(false);
        }

        /// <summary>
        /// Opens the bank screen. With no second password stored it opens the password change
        /// screen instead and returns before any view is built. When id_daiLy is above zero the
        /// transfer form is pre-filled for that recipient; zero or less leaves it empty.
        /// </summary>
        private void Load_ChuyenTien_KetAnToan(int id_daiLy)
        {
            if (m_clsUsers.sPassword2.ToString().Equals(""))
            {
                LoadDoiMatKhau();
                ThongBao("Bạn chưa có mật khẩu cấp 2! Vui lòng tạo mật khẩu cấp 2");
                return;
            }

            if (this.m_vChuyenTien_KetAnToan == null)
            {
                // Flags All with bounds (0,0,1,1) make the panel fill the whole layout, so unlike
                // the other panels it is shown by visibility alone, without a slide.
                m_vChuyenTien_KetAnToan = new ChuyenTien_KetAnToan(m_dWidth, m_dHeight);
                AbsoluteLayout.SetLayoutFlags(m_vChuyenTien_KetAnToan, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(m_vChuyenTien_KetAnToan, new Rectangle(0, 0, 1, 1));
                this.abs.Children.Add(m_vChuyenTien_KetAnToan);
                // Like the other bank handlers, it calls DieuChinhManHinhKhiNhapDuLieu after its
                // work so that step runs once the new content is loaded.
                m_vChuyenTien_KetAnToan.DoiMatKhau_NganHang_Clicked += (object o, EventArgs e) =>
                {
                    Device.BeginInvokeOnMainThread(() => {
                        LoadDoiMatKhau();
                        Loading(false);
                        DieuChinhManHinhKhiNhapDuLieu();
                    });
                    Loading(true);
                };

                m_vChuyenTien_KetAnToan.LichSuGiaoDich_NganHang_Clicked += (object o, EventArgs e) =>
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        if (m_vLichSuGiaoDichView == null)
                        {
                            m_vLichSuGiaoDichView = new LichSuGiaoDichView();
                            AbsoluteLayout.SetLayoutFlags(m_vLichSuGiaoDichView, AbsoluteLayoutFlags.SizeProportional);
                            AbsoluteLayout.SetLayoutBounds(m_vLichSuGiaoDichView, new Rectangle(0, m_dHeight, 1, 1));
                            abs.Children.Add(m_vLichSuGiaoDichView);
                        }
                        using (clsLichSuChuyenTien _clsLS = new clsLichSuChuyenTien())
                        {
                            DataTable _dt = _clsLS.Select_Top20((int)m_clsUsers.siId_user);
                            m_vLichSuGiaoDichView.LoadDuLieu(_dt, (int)m_clsUsers.siId_user);
                            this.abs.RaiseChild(m_vLichSuGiaoDichView);
                            m_vLichSuGiaoDichView.IsVisible = true;
                            m_vLichSuGiaoDichView.HienAnNen(false);
                            await m_vLichSuGiaoDichView.TranslateTo(0, -m_dHeight, 200, null);
                            m_vLichSuGiaoDichView.HienAnNen(true);
                            Loading(false);
                        }
                        DieuChinhManHinhKhiNhapDuLieu();
                    });
                    Loading(true);
                };

                // Deposit and withdraw share one Gui_RutGold view. The shared field
                // m_bTrangThaiMenu_GuiRutGold and the first argument of LoadForm both receive 2
                // here and 3 in the withdraw handler. Whichever handler runs first creates the
                // view and attaches DongY_Clicked, so that subscription happens once.
                m_vChuyenTien_KetAnToan.GuiWin_NganHang_Clicked += (object o, EventArgs e) =>
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        m_bTrangThaiMenu_GuiRutGold = 2;
                        if (m_vGui_RutGold == null)
                        {
                            m_vGui_RutGold = new Gui_RutGold();
                            // id_user is set at creation and again on every open, so a reused view
                            // always carries the currently loaded user's id.
                            m_vGui_RutGold.id_user = (int)m_clsUsers.siId_user;
                            AbsoluteLayout.SetLayoutFlags(m_vGui_RutGold, AbsoluteLayoutFlags.SizeProportional);
                            AbsoluteLayout.SetLayoutBounds(m_vGui_RutGold, new Rectangle(0, m_dHeight, 1, 1));
                            abs.Children.Add(m_vGui_RutGold);
                            m_vGui_RutGold.DongY_Clicked += (object o2, EventArgs ee) =>
                            {
                                GuiRutGold_DongY_Clicked(o2, ee);
                            };
                        }
                        this.abs.RaiseChild(m_vGui_RutGold);
                        // The current gold and silver balances are passed as longs each time the
                        // form opens, so it shows the values held in m_clsUsers at that moment.
                        m_vGui_RutGold.LoadForm(2, (long)m_clsUsers.lGold, (long)m_clsUsers.lSilver);
                        m_vGui_RutGold.IsVisible = true;
                        await m_vGui_RutGold.TranslateTo(0, -m_dHeight, 200, null);
                        m_vGui_RutGold.HienAnNen(true);
                        m_vGui_RutGold.id_user = (int)m_clsUsers.siId_user;
                        Loading(false);
                        DieuChinhManHinhKhiNhapDuLieu();
                    });
                    Loading(true);
                };

                m_vChuyenTien_KetAnToan.RutWin_NganHang_Clicked += (object o, EventArgs e) =>
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        m_bTrangThaiMenu_GuiRutGold = 3;
                        if (m_vGui_RutGold == null)
                        {
                            m_vGui_RutGold = new Gui_RutGold();
                            m_vGui_RutGold.id_user = (int)m_clsUsers.siId_user;
                            AbsoluteLayout.SetLayoutFlags(m_vGui_RutGold, AbsoluteLayoutFlags.SizeProportional);
                            AbsoluteLayout.SetLayoutBounds(m_vGui_RutGold, new Rectangle(0, m_dHeight, 1, 1));
                            abs.Children.Add(m_vGui_RutGold);
                            m_vGui_RutGold.DongY_Clicked += (object o2, EventArgs ee) =>
                            {
                                GuiRutGold_DongY_Clicked(o2, ee);
                            };
                        }
                        this.abs.RaiseChild(m_vGui_RutGold);
                        m_vGui_RutGold.id_user = (int)m_clsUsers.siId_user;
                        m_vGui_RutGold.LoadForm(3, (long)m_clsUsers.lGold, (long)m_clsUsers.lSilver);
                        m_vGui_RutGold.IsVisible = true;
                        await m_vGui_RutGold.TranslateTo(0, -m_dHeight, 200, null);
                        m_vGui_RutGold.HienAnNen(true);
                        DieuChinhManHinhKhiNhapDuLieu();
                        Loading(false);
                    });
                    Loading(true);
                };

                // Gift transfer. The sender is a string array: [0] recipient id text, [1] amount
                // text, [2] second password typed, [4] reason; index 3 is not read here. Every
                // rejection path shows a message and calls Loading(false) before returning,
                // because Loading(true) was already set by the outer handler.
                m_vChuyenTien_KetAnToan.TangWin_NganHang_Clicked += (object o, EventArgs e) =>
                {
                    Device.BeginInvokeOnMainThread(() => {
                        string[] arr = ((string[])o);
                        // The raw id text is compared with the current user's id as a string,
                        // blocking transfers to oneself before anything is parsed.
                        if (m_clsUsers.siId_user.ToString().Equals(arr[0]))
                        {
                            ThongBao("Không thể chuyển tiền cho chính bạn");
                            Loading(false);
                            return;
                        }
                        // NguoiNhanTien is empty when no recipient name was found for the entered
                        // id, so the transfer stops here.
                        if (m_vChuyenTien_KetAnToan.NguoiNhanTien == "")
                        {
                            ThongBao("Không tồn tại tài khoản nhận");
                            Loading(false);
                            return;
                        }
                        strChuyenGOLD _chuyenGold = default(strChuyenGOLD);
                        // Dots and commas are stripped before parsing so grouped input works:
                        // "1.000.000" or "1,000,000" both become 1000000. Text that is still not
                        // numeric makes Convert throw.
                        _chuyenGold.id_TaiKhoanNhan = Convert.ToInt32(arr[0].Replace(".", "").Replace(",", ""));
                        _chuyenGold.id_TaiKhoanChuyen = (int)m_clsUsers.siId_user;
                        _chuyenGold.GOLD = Convert.ToInt64((arr[1].Replace(",", "").Replace(".", "")));
                        _chuyenGold.password2 = arr[2];
                        _chuyenGold.lyDo = arr[4];
                        // SelectOne is called on the current user before the lock flag, second
                        // password and gold are read below.
                        m_clsUsers.SelectOne();
                        // A locked account is sent back to the login/register frame with
                        // m_bIsDangNhap_DangKy set, and no transfer is attempted.
                        if (!(bool)m_clsUsers.bIsVisible)
                        {
                            ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                            m_bIsDangNhap_DangKy = true;
                            Load_KhungDangNhap_DangKyAsync();
                            Loading(false);
                            return;
                        }

                        // The typed password is encoded as ASCII, hashed with MD5, and written as
                        // uppercase hex, two characters per byte, giving 32 characters for the
                        // 16-byte digest. The comparison ignores case, so a stored lowercase hex
                        // digest matches too. Characters outside ASCII are encoded as '?' before
                        // hashing.
                        MD5 mD5 = MD5.Create();
                        byte[] inputBytes = Encoding.ASCII.GetBytes(_chuyenGold.password2);
                        byte[] hash2 = mD5.ComputeHash(inputBytes);
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < hash2.Length; i++)
                        {
                            sb.Append(hash2[i].ToString("X2"));
                        }
                        if (((string)m_clsUsers.sPassword2).Equals(sb.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            using (clsUsers _nguoiNhan = new clsUsers())
                            {
                                _nguoiNhan.siId_user = _chuyenGold.id_TaiKhoanNhan;
                                // The recipient is looked up by id. Zero rows means no such
                                // account, and the entered form data is cleared.
                                if (_nguoiNhan.SelectOne().Rows.Count <= 0)
                                {
                                    ThongBao("Không tồn tại tài khoản nhận");
                                    m_vChuyenTien_KetAnToan.XoaDuLieuChuyenGold();
                                    Loading(false);
                                    return;
                                }
                                // Minimum transfer: 99,999 is rejected, while 100,000 passes on to
                                // the balance check.
                                if (_chuyenGold.GOLD < 100000)
                                {
                                    ThongBao("Số tiền chuyển ít nhất là 100k");
                                    m_vChuyenTien_KetAnToan.XoaDuLieuChuyenGold();
                                    Loading(false);
                                    return;
                                }
                                // Amounts above the current balance are rejected. Equal to the
                                // balance is allowed and leaves zero gold.
                                if (_chuyenGold.GOLD > (long)m_clsUsers.lGold)
                                {
                                    ThongBao("Bạn không đủ tiền chuyển");
                                    m_vChuyenTien_KetAnToan.XoaDuLieuChuyenGold();
                                    Loading(false);
                                    return;
                                }
                                if (((long)m_clsUsers.lGold >= _chuyenGold.GOLD))
                                {
                                    // The debit, the credit and the history row are kept together or not at all.
                                    using (TransactionScope _tsChuyenTien = new TransactionScope())
                                    {
                                        // Sender debit and recipient credit are made on the
                                        // in-memory objects and written with Update inside the
                                        // scope, before the history row is inserted.
                                        m_clsUsers.lGold -= _chuyenGold.GOLD;
                                        m_clsUsers.Update();
                                        _nguoiNhan.lGold += _chuyenGold.GOLD;
                                        _nguoiNhan.Update();
                                        using (clsLichSuChuyenTien _lichSu = new clsLichSuChuyenTien())
                                        {
                                            // The history row records sender, recipient, amount
                                            // and the reason text from arr[4].
                                            _lichSu.iId_user_chuyen = m_clsUsers.siId_user;
                                            _lichSu.iId_user_nhan = _nguoiNhan.siId_user;
                                            _lichSu.lSoTienChuyen = _chuyenGold.GOLD;
                                            _lichSu.sLyDoChuyenTien = _chuyenGold.lyDo;
                                            _lichSu.Insert();
                                        };
                                        // Complete is reached only after all three writes return;
                                        // an exception earlier leaves the scope uncompleted, so
                                        // disposing it rolls them back.
                                        _tsChuyenTien.Complete();
                                    }
                                    // The header balance is refreshed from the debited value with
                                    // N0 grouping, e.g. 1500000 shows as 1,500,000 under a culture
                                    // using commas.
                                    this.lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");
                                    ThongBao("Đã chuyển: " + _chuyenGold.GOLD.ToString("N0") + " GOLD đến: " + (string)_nguoiNhan.sFullName);
                                    m_vChuyenTien_KetAnToan.XoaDuLieuChuyenGold();
                                }
                                else
                                {
                                    ThongBao("Bạn không đủ tiền chuyển");
                                    m_vChuyenTien_KetAnToan.XoaDuLieuChuyenGold();
                                    Loading(false);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            ThongBao("Mật khẩu cấp 2 không đúng");
                            m_vChuyenTien_KetAnToan.XoaDuLieuChuyenGold();
                            Loading(false);
                        }
                    });
                    Loading(true);
                };

                // Mode switches run directly in the event handler without the loading indicator;
                // KetSat receives the current user object and LoadTangWin takes no arguments.
                m_vChuyenTien_KetAnToan.ChuyenSangKetSat += (object e, EventArgs h) =>
                {
                    m_vChuyenTien_KetAnToan.KetSat(m_clsUsers);
                    DieuChinhManHinhKhiNhapDuLieu();
                };

                m_vChuyenTien_KetAnToan.ChuyenSangTangGold += (object e, EventArgs h) =>
                {
                    m_vChuyenTien_KetAnToan.LoadTangWin();
                    DieuChinhManHinhKhiNhapDuLieu();
                };

                // The sender is the entered recipient id. If a row is found, the recipient's full
                // name is shown in the form; otherwise a timed notice is shown, and that empty
                // name is what the gift handler checks.
                m_vChuyenTien_KetAnToan.NhapXongTaiKhoanNhan += (object o, EventArgs e) =>
                {
                    int _idNguoiNhan = Convert.ToInt32(o);
                    using (clsUsers _nguoiNhan = new clsUsers())
                    {
                        _nguoiNhan.siId_user = _idNguoiNhan;
                        if (_nguoiNhan.SelectOne().Rows.Count > 0)
                        {
                            m_vChuyenTien_KetAnToan.Load_TaiKhoanNhan((string)_nguoiNhan.sFullName);
                        }
                        else
                        {
                            ThongBao_time("Không tồn tại tài khoản nhận", 1000);
                        }
                    }
                };
            }
            // The rest runs on every call, whether or not the panel was just created: it hides the
            // home elements and shows the back button and the bank header.
            this.m_vHomeView.IsVisible = false;

            this.btnUser.IsVisible = false;
            this.lbTenNhanVat.IsVisible = false;
            this.lbTongTien.IsVisible = false;
            this.btnNapTien.IsVisible = false;
            this.imgDongTien.IsVisible = false;
            this.btnTaiXiuMini.IsVisible = false;
            this.btnMiniPoker.IsVisible = false;
            this.btnTrenDuoiMiniGame.IsVisible = false;
            this.btnBauCuaCa.IsVisible = false;
            this.btnMainBack.IsVisible = true;
            this.lbTenBan.Text = "NGÂN HÀNG";
            this.lbTenBan.IsVisible = true;
            // The live Tai Xiu view may not have been created yet, hence the null check before
            // hiding it.
            if (this.m_vTaiXiuLiveHKView != null && this.m_vTaiXiuLiveHKView.IsVisible)
            {
                this.m_vTaiXiuLiveHKView.IsVisible = false;
            }
            this.m_vTaiXiuMiniView.IsVisible = false;
            this.DragHienThiKetQua.IsVisible = false;

            if (m_vChatChungView.IsVisible)
                m_vChatChungView.IsVisible = false;
            this.btnChatChung.IsVisible = false;

            // m_bChuyenTien_KetSat chooses the opening mode, false for the safe and true for the
            // gift form. LoadData is then called with the current user in either case.
            if (!m_bChuyenTien_KetSat)
            {
                m_vChuyenTien_KetAnToan.LoadKetSat(m_clsUsers);
            }
            else
            {
                m_vChuyenTien_KetAnToan.LoadTangWin();
            }
            m_vChuyenTien_KetAnToan.LoadData(m_clsUsers);

            if (id_daiLy > 0)
            {
                m_vChuyenTien_KetAnToan.ChuyenTienChoDaiLy(id_daiLy);
            }

            // Removing and re-adding btnMiniGame puts it last in Children, so it is drawn over the
            // bank panel and is laid out with the new bounds.
            this.abs.Children.Remove(this.btnMiniGame);
            AbsoluteLayout.SetLayoutBounds(this.btnMiniGame, new Rectangle(0.54631, 0.00375, 0.0788, 0.1401));
            this.abs.Children.Add(this.btnMiniGame);

            btnMiniGame.IsVisible = true;
            m_vChuyenTien_KetAnToan.IsVisible = true;
            // Final stacking from bottom to top: password view, back button, mini game button.
            this.abs.RaiseChild(m_vDoiMatKhauView);
            this.abs.RaiseChild(btnMainBack);
            this.abs.RaiseChild(btnMiniGame);
        }

        /// <summary>
        /// Opens the Tai Xiu mini window and hides the four game-choice buttons, with
        /// m_bTrangThaiAnHienMiniGame reset to false. The window is sized in absolute units, 0.97 ×
        /// 0.44 of the screen height, at the starting position in m_adTaiXiulocation_BanDau.
        /// </summary>
        private void Load_TaiXiuMini()
        {
            this.btnTaiXiuMini.IsVisible = false;
            this.btnMiniPoker.IsVisible = false;
            this.btnBauCuaCa.IsVisible = false;
            this.btnTrenDuoiMiniGame.IsVisible = false;
            this.abs.RaiseChild(this.btnMiniGame);
            m_bTrangThaiAnHienMiniGame = false;
            if (m_vTaiXiuMiniView == null)
            {
                btnMiniGame.w = m_dWidth;
                btnMiniGame.h = m_dHeight;
                m_vTaiXiuMiniView = new TaiXiuMiniView(m_dWidth, m_dHeight);
                AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView, new Rectangle(m_adTaiXiulocation_BanDau[0], m_adTaiXiulocation_BanDau[1], 0.97 * m_dHeight, 0.44 * m_dHeight));

                DragHienThiKetQua.w = m_dWidth;
                DragHienThiKetQua.h = m_dHeight;
                // The result strip's height is 0.28 of the screen height plus 4; with m_dHeight =
                // 400 that gives 116.
                DragHienThiKetQua.height = 0.28 * m_dHeight + 4;

                // Stores the window's right edge and top: X is the start X plus the window width.
                // With start (20, 50) and m_dHeight = 400 this gives (20 + 388, 50) = (408, 50),
                // and the result strip is later placed from this X.
                m_adTaiXiulocation = new double[] { (m_adTaiXiulocation_BanDau[0] + (0.97 * m_dHeight)), m_adTaiXiulocation_BanDau[1] };
                this.abs.Children.Add(m_vTaiXiuMiniView);
                this.m_vTaiXiuMiniView.IsVisible = false;
                this.DragHienThiKetQua.IsVisible = false;
                // The window starts hidden and its result dice hidden; the final lines of this
                // method make it visible.
                m_vTaiXiuMiniView.HienAnXucSacKQ(false);
                // Closing re-raises the game buttons, hides the window and result strip, and
                // resets m_byteTrangThaiCuaSoDatCuocTaiXiu to 0, which is the closed value; the
                // bet handlers set 1 and 2.
                m_vTaiXiuMiniView.Close_TaiXiuMini += (
                    (object e, EventArgs h) =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            this.abs.RaiseChild(btnTrenDuoiMiniGame);
                            this.abs.RaiseChild(btnTaiXiuMini);
                            this.abs.RaiseChild(btnMiniPoker);
                            this.abs.RaiseChild(btnBauCuaCa);
                            this.abs.RaiseChild(btnMiniGame);
                            this.DragHienThiKetQua.IsVisible = false;
                            m_vTaiXiuMiniView.IsVisible = false;
                            m_bTrangThaiAnHienMiniGame = false;
                            this.m_byteTrangThaiCuaSoDatCuocTaiXiu = 0;
                            // If the bet history panel is showing, it is animated to translation
                            // -m_dHeight, with HienAnNen toggled around the awaited animation.
                            if (this.m_vLichSuDatCuocTaiXiuMiniView != null && this.m_vLichSuDatCuocTaiXiuMiniView.IsVisible)
                            {
                                this.m_vLichSuDatCuocTaiXiuMiniView.HienAnNen(false);
                                await this.m_vLichSuDatCuocTaiXiuMiniView.TranslateTo(0, -m_dHeight, 200, null);
                                m_vLichSuDatCuocTaiXiuMiniView.HienAnNen(true);
                            }
                        });
                    }
                );

                // The game buttons are raised first and the window last, so the window ends up
                // above them and the result strip is hidden.
                m_vTaiXiuMiniView.Top_TaiXiuMini += ((object e, EventArgs h) =>
                {
                    this.abs.RaiseChild(btnTrenDuoiMiniGame);
                    this.abs.RaiseChild(btnTaiXiuMini);
                    this.abs.RaiseChild(btnMiniPoker);
                    this.abs.RaiseChild(btnBauCuaCa);
                    this.abs.RaiseChild(btnMiniGame);
                    this.abs.RaiseChild(m_vTaiXiuMiniView);
                    this.DragHienThiKetQua.IsVisible = false;
                });

                // Betting on Tai sets state 1 and opens the bet form with mode 1 and
                // m_alThongSo[37]. The form is created once at Y = m_dHeight, below the screen,
                // and slides up by m_dHeight; the Xiu handler shares it with state and mode 2 and
                // m_alThongSo[38].
                m_vTaiXiuMiniView.DatCuocTai_TaiXiuMini += ((object e, EventArgs h) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        this.m_byteTrangThaiCuaSoDatCuocTaiXiu = 1;
                        if (this.m_vDatCuocTaiXiuMiniView == null)
                        {
                            m_vDatCuocTaiXiuMiniView = new DatCuocTaiXiuMiniView();
                            AbsoluteLayout.SetLayoutFlags(m_vDatCuocTaiXiuMiniView, AbsoluteLayoutFlags.All);
                            AbsoluteLayout.SetLayoutBounds(m_vDatCuocTaiXiuMiniView, new Rectangle(0, m_dHeight, 1, 1));
                            abs.Children.Add(m_vDatCuocTaiXiuMiniView);
                        }
                        this.abs.RaiseChild(m_vDatCuocTaiXiuMiniView);
                        m_vDatCuocTaiXiuMiniView.LoadFormDatCuoc(1, m_alThongSo[37]);
                        m_vDatCuocTaiXiuMiniView.IsVisible = true;
                        await m_vDatCuocTaiXiuMiniView.TranslateTo(0, -m_dHeight, 200, null);
                        m_vDatCuocTaiXiuMiniView.HienAnNen(true);
                    });
                });

                m_vTaiXiuMiniView.DatCuocXiu_TaiXiuMini += ((object e, EventArgs h) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        this.m_byteTrangThaiCuaSoDatCuocTaiXiu = 2;
                        if (this.m_vDatCuocTaiXiuMiniView == null)
                        {
                            m_vDatCuocTaiXiuMiniView = new DatCuocTaiXiuMiniView();
                            AbsoluteLayout.SetLayoutFlags(m_vDatCuocTaiXiuMiniView, AbsoluteLayoutFlags.All);
                            AbsoluteLayout.SetLayoutBounds(m_vDatCuocTaiXiuMiniView, new Rectangle(0, m_dHeight, 1, 1));
                            abs.Children.Add(m_vDatCuocTaiXiuMiniView);
                        }
                        this.abs.RaiseChild(m_vDatCuocTaiXiuMiniView);
                        m_vDatCuocTaiXiuMiniView.LoadFormDatCuoc(2, m_alThongSo[38]);
                        m_vDatCuocTaiXiuMiniView.IsVisible = true;
                        await m_vDatCuocTaiXiuMiniView.TranslateTo(0, -m_dHeight, 200, null);
                        m_vDatCuocTaiXiuMiniView.HienAnNen(true);
                    });
                });

                m_vTaiXiuMiniView.Clicked += ((object e, EventArgs h) =>
                {
                    this.abs.RaiseChild(btnTrenDuoiMiniGame);
                    this.abs.RaiseChild(btnTaiXiuMini);
                    this.abs.RaiseChild(btnMiniPoker);
                    this.abs.RaiseChild(btnBauCuaCa);
                    this.abs.RaiseChild(btnMiniGame);
                    this.abs.RaiseChild(m_vTaiXiuMiniView);
                    this.DragHienThiKetQua.IsVisible = false;
                });

                // The result strip is anchored at its top centre and placed at X from
                // m_adTaiXiulocation and Y just under the window's starting top: start Y + 0.44h +
                // 0.01h. With start Y 50 and h 400 that is 50 + 176 + 4 = 230. The values come
                // only from the stored positions, so every event gives the same spot.
                m_vTaiXiuMiniView.LocationChanging += ((object e, EventArgs h) =>
                {
                    double newY;
                    double newX = m_adTaiXiulocation[0];

                    newY = m_adTaiXiulocation_BanDau[1] + 0.44 * m_dHeight + 0.01 * m_dHeight;

                    this.DragHienThiKetQua.AnchorX = 0.5;
                    this.DragHienThiKetQua.AnchorY = 0;
                    this.DragHienThiKetQua.TranslationX = newX;
                    this.DragHienThiKetQua.TranslationY = newY;
                });

                m_vTaiXiuMiniView.DragEnd += ((object e, EventArgs h) =>
                {
                    DragHienThiKetQua.IsVisible = false;
                });

                m_vTaiXiuMiniView.Top_TaiXiuMini += ((object e, EventArgs h) =>
                {
                    this.abs.RaiseChild(btnTrenDuoiMiniGame);
                    this.abs.RaiseChild(btnTaiXiuMini);
                    this.abs.RaiseChild(btnMiniPoker);
                    this.abs.RaiseChild(btnBauCuaCa);
                    this.abs.RaiseChild(btnMiniGame);
                    this.abs.RaiseChild(m_vTaiXiuMiniView);
                    this.DragHienThiKetQua.IsVisible = false;
                });

                // The remaining events forward to MainPage methods. Tai, Xiu and Top also get the
                // extra named handlers attached below, so those events run more than one handler
                // each.
                m_vTaiXiuMiniView.LichSu1VanDatCuoc_TaiXiuMini += ((object e, EventArgs h) =>
                {
                    Load_LichSuDatCuoc1VanTaiXiu_Mini();
                });

                m_vTaiXiuMiniView.LichSu_TaiXiuMini += ((object e, EventArgs h) =>
                {
                    LichSuTaiXiuDayDu_Click(e, h);
                });

                m_vTaiXiuMiniView.SoiCau_TaiXiuMini += ((object e, EventArgs h) =>
                {
                    Cau_Click(e, h);
                });

                m_vTaiXiuMiniView.ChonSoTienDatCuoc += ((object e, EventArgs h) =>
                {
                    DatCuoc_Click(e, h);
                });

                m_vTaiXiuMiniView.DatCuocTai_TaiXiuMini += LocationTai_Click;
                m_vTaiXiuMiniView.DatCuocXiu_TaiXiuMini += LocationXiu_Click;
                m_vTaiXiuMiniView.Top_TaiXiuMini += BangTaiXiu_Click;

                // The event must be raised with a CustomEventObject<int>; its message text and
                // time are passed to ThongBao_time.
                m_vTaiXiuMiniView.ThongBao += ((object e, EventArgs h) =>
                {
                    var thongBao = h as CustomEventObject<int>;
                    ThongBao_time((string)thongBao.message, thongBao.time);
                });
            }
            // Visible only when m_bTrangThaiNgoaiSanAo is 1 and m_bKiemTraPhienBan is true;
            // otherwise it stays hidden, whatever its earlier state.
            this.btnMiniGame.IsVisible = m_bTrangThaiNgoaiSanAo == 1 && m_bKiemTraPhienBan;
            // HienAnChucNang receives true only when the text of m_alThongSo[28] is exactly "0".
            this.m_vTaiXiuMiniView.HienAnChucNang(m_alThongSo[28].ToString().Equals("0"));
            this.m_vTaiXiuMiniView.IsVisible = true;
            this.abs.RaiseChild(m_vTaiXiuMiniView);
        }

        /// <summary>
        /// Shows the bet history panel for the latest Tai Xiu round and slides it up from below.
        /// The panel and its request handler are created once. The handler reloads rows for
        /// whichever round id the panel sends back.
        /// </summary>
        private async void Load_LichSuDatCuoc1VanTaiXiu_Mini()
        {
            if (m_vLichSuDatCuocTaiXiuMiniView == null)
            {
                m_vLichSuDatCuocTaiXiuMiniView = new LichSuDatCuocTaiXiuMiniView();
                AbsoluteLayout.SetLayoutFlags(m_vLichSuDatCuocTaiXiuMiniView, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout.SetLayoutBounds(m_vLichSuDatCuocTaiXiuMiniView, new Rectangle(0, m_dHeight, 1, 1));
                abs.Children.Add(m_vLichSuDatCuocTaiXiuMiniView);

                m_vLichSuDatCuocTaiXiuMiniView.GuiYeuCauLenServer += ((object o, EventArgs e) =>
                {
                    using (clsLichSuTaiXiu _lichSu = new clsLichSuTaiXiu())
                    {
                        // The sender must be a boxed int round id. Rows come from
                        // SelectAll_IdTaiXiu for that id, and the load state is set to 2.
                        int _iTaiXiuID_DangChon = (int)o;
                        _lichSu.iId_taiXiu = _iTaiXiuID_DangChon;
                        DataTable _dtb = _lichSu.SelectAll_IdTaiXiu();
                        m_byteTrangThaiLoadLichSuDatCuocTaiXiuMini = 2;
                        // For the round still being played (m_iId_taiXiuMini_HienTai) the panel
                        // gets the fixed value 10 and false; for any other round it gets the
                        // current load state and true.
                        if (_iTaiXiuID_DangChon == m_iId_taiXiuMini_HienTai)
                        {
                            m_vLichSuDatCuocTaiXiuMiniView.Load(_dtb, 10, _iTaiXiuID_DangChon, false);
                        }
                        else
                        {
                            m_vLichSuDatCuocTaiXiuMiniView.Load(_dtb, m_byteTrangThaiLoadLichSuDatCuocTaiXiuMini, _iTaiXiuID_DangChon, true);
                        }
                    }
                });
            }
            this.abs.RaiseChild(m_vLichSuDatCuocTaiXiuMiniView);
            int _id_taiXiuMini;
            using (clsLichSuTaiXiu _lichSu = new clsLichSuTaiXiu())
            {
                // The newest round id comes from SelectOne_TOP1, and rows are read with
                // SelectAll_NoIdTaiXiu, no round filter, with the load state set to 1.
                _id_taiXiuMini = 0;
                using (clsTaiXiuGames _taiXiu = new clsTaiXiuGames())
                {
                    _id_taiXiuMini = _taiXiu.SelectOne_TOP1();
                }
                DataTable _dtd = _lichSu.SelectAll_NoIdTaiXiu();
                m_byteTrangThaiLoadLichSuDatCuocTaiXiuMini = 1;
                // Same rule as the request handler. If SelectOne_TOP1 returns 512 and the current
                // round is 512, the call is Load(rows, 10, 512, false); if the current round is
                // 513, it is Load(rows, 1, 512, true).
                if (_id_taiXiuMini == m_iId_taiXiuMini_HienTai)
                {
                    m_vLichSuDatCuocTaiXiuMiniView.Load(_dtd, 10, _id_taiXiuMini, false);
                }
                else
                {
                    m_vLichSuDatCuocTaiXiuMiniView.Load(_dtd, m_byteTrangThaiLoadLichSuDatCuocTaiXiuMini, _id_taiXiuMini, true);
                }
            }

            // The panel is laid out at Y = m_dHeight, so the awaited translation of -m_dHeight
            // brings it fully on screen before HienAnNen(true) is applied.
            m_vLichSuDatCuocTaiXiuMiniView.HienAnNen(false);
            m_vLichSuDatCuocTaiXiuMiniView.IsVisible = true;
            await m_vLichSuDatCuocTaiXiuMiniView.TranslateTo(0, -m_dHeight, 200, null);
            m_vLichSuDatCuocTaiXiuMiniView.HienAnNen(true);
        }
    }
}
