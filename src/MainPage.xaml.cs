/*
 * Runs the page's shared overlays and navigation: a loading spinner, timed message boxes, an
 * OK/Cancel confirmation box and the login/registration panel. The field m_iStatus records the
 * active screen; BackAction and Load_Page both switch on it, and both the on-screen back button
 * and the hardware back button go through BackAction. Before a user screen opens, the user record
 * is reloaded with m_clsUsers.SelectOne; if bIsVisible is false, a lock message is shown and the
 * login panel returns. Confirmation actions are picked by the title label's text, so Load_OKCancel
 * and BtnOK_OkCancel_Clicked must use identical strings.
 */
using System;
using System.Data;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;

using Newtonsoft.Json;

using GalmeVio.Classes;
using GalmeVio.StaticClasses;
using GalmeVio.Structs;
using Rectangle = Xamarin.Forms.Rectangle;
using System.Diagnostics;

namespace GalmeVio
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Reloads the current user record, then either sends a locked account back to the login
        /// panel or opens the screen that m_iStatus selects through Load_Page.
        /// </summary>
        private void LayThongTinNhanVatTuSerVer(int _id)
        {
            m_clsUsers.SelectOne();

            // A false bIsVisible counts as a suspended account; the message tells the user the
            // account is temporarily locked and to contact a technician.
            if (m_clsUsers.bIsVisible == false)
            {
                ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");

                // The flag must be set before Load_KhungDangNhap_DangKyAsync runs, because that
                // method reads it to choose the login form (status 0) over the registration form
                // (status 1).
                m_bIsDangNhap_DangKy = true;
                Load_KhungDangNhap_DangKyAsync();
                Loading(false);

                return;
            }

            Load_Page();
        }

        /// <summary>
        /// Shows or hides the loading background and image together; only showing them also brings
        /// them to the front.
        /// </summary>
        private void Loading(bool _tt)
        {
            if (_tt == true)
            {
                lbNenLoading.IsVisible = true;
                imgLoading.IsVisible = true;

                // RaiseChild moves a child to the end of the layout's children, so the image,
                // raised second, is drawn above its background.
                abs.RaiseChild(lbNenLoading);
                abs.RaiseChild(imgLoading);
            }
            else
            {
                lbNenLoading.IsVisible = false;
                imgLoading.IsVisible = false;
            }
        }

        /// <summary>
        /// Shows str in the central message box and hides it three seconds later; the spinner is
        /// hidden at the same time.
        /// </summary>
        private void ThongBao(string str)
        {
            // An empty or null message returns early, so it leaves the spinner as it was.
            if (str == null || str == "")
            {
                return;
            }

            // The box width follows the text length at 10 units per character, e.g. a 30-character
            // message gives a 300 by 40 box.
            AbsoluteLayout.SetLayoutBounds(btnNenHienThongBao, new Rectangle(0.5, 0.5, str.Length * 10, 40));

            // The hide is posted to the main thread and waits on its own, so the code below shows
            // the box right away and this call returns without waiting the three seconds.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(3));

                lbNenThongBao.IsVisible = false;
                btnNenHienThongBao.IsVisible = false;
                lbHienThongBao.IsVisible = false;
            });

            // The spinner is hidden first so it cannot cover the message raised below.
            Loading(false);

            lbNenThongBao.IsVisible = true;
            btnNenHienThongBao.IsVisible = true;
            lbHienThongBao.IsVisible = true;
            lbHienThongBao.Text = str;

            // Background, box and text are raised in this order so the text ends up on top of the
            // other two.
            abs.RaiseChild(lbNenThongBao);
            abs.RaiseChild(btnNenHienThongBao);
            abs.RaiseChild(lbHienThongBao);
        }

        /// <summary>
        /// Same as ThongBao, except the display time comes from time in milliseconds, e.g. 500
        /// keeps the message for half a second.
        /// </summary>
        private void ThongBao_time(string str, int time)
        {
            if (str == null || str == "")
            {
                return;
            }

            AbsoluteLayout.SetLayoutBounds(btnNenHienThongBao, new Rectangle(0.5, 0.5, str.Length * 10, 40));

            // The delay is TimeSpan.FromMilliseconds(time), so the caller picks how long the
            // message stays.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(TimeSpan.FromMilliseconds(time));

                lbNenThongBao.IsVisible = false;
                btnNenHienThongBao.IsVisible = false;
                lbHienThongBao.IsVisible = false;
            });

            Loading(false);

            lbNenThongBao.IsVisible = true;
            btnNenHienThongBao.IsVisible = true;
            lbHienThongBao.IsVisible = true;
            lbHienThongBao.Text = str;

            abs.RaiseChild(lbNenThongBao);
            abs.RaiseChild(btnNenHienThongBao);
            abs.RaiseChild(lbHienThongBao);
        }

        /// <summary>
        /// Shows str in its own label, placed at viTriThongBao[0], viTriThongBao[1] with a 300 by
        /// 50 size. The array needs at least two entries. The label grows, holds, then shrinks
        /// away.
        /// </summary>
        private void ThongBaoTienThang(double[] viTriThongBao, string str)
        {
            if (str == null || str == "")
            {
                return;
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                // The label grows to twice its size over 3000 ms, then stays for another 3
                // seconds, so it is on screen about 6 seconds in total.
                await lbHienThongBaoTienThang.ScaleTo(2, 3000);

                await Task.Delay(TimeSpan.FromSeconds(3));

                btnNenHienThongBao.IsVisible = false;

                // A 30 ms shrink to scale 0 hides the label while IsVisible stays true, so the
                // next call grows it again from 0 to 2.
                await lbHienThongBaoTienThang.ScaleTo(0, 30);
            });

            Loading(false);

            // Position and text are set after the animation is posted; the posted work starts
            // later, so it sees these values.
            AbsoluteLayout.SetLayoutBounds(lbHienThongBaoTienThang, new Rectangle(viTriThongBao[0], viTriThongBao[1], 300, 50));
            lbHienThongBaoTienThang.IsVisible = true;
            lbHienThongBaoTienThang.Text = str;

            abs.RaiseChild(lbHienThongBaoTienThang);
        }

        private void BtnMainBack_Pressed(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Schedules BackAction on the main thread and shows the spinner straight away; the posted
        /// work clears the spinner once BackAction returns.
        /// </summary>
        private void BtnMainBack_Released(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BackAction();

                Loading(false);
            });

            Loading(true);
        }

        /// <summary>
        /// Handles a back request. If any of the listed sub-views is showing, it does nothing.
        /// Otherwise it acts on m_iStatus.
        /// </summary>
        private void BackAction()
        {
            // These checks run before the switch, so while any one of these views is visible
            // m_iStatus is never read and nothing changes.
            if (m_vBangXepHangView != null && m_vBangXepHangView.IsVisible == true)
            {
                return;
            }

            if (m_vMainMenuView != null && m_vMainMenuView.IsVisible == true)
            {
                return;
            }

            if (m_vGiftCodeView != null && m_vGiftCodeView.IsVisible == true)
            {
                return;
            }

            if (m_vDanhSachDaiLy != null && m_vDanhSachDaiLy.IsVisible == true)
            {
                return;
            }

            if (m_vLichSuChoiTaiXiu != null && m_vLichSuChoiTaiXiu.IsVisible == true)
            {
                return;
            }

            if (m_vTopTaiXiu != null && m_vTopTaiXiu.IsVisible == true)
            {
                return;
            }

            if (m_vCauTaiXiuMiniView != null && m_vCauTaiXiuMiniView.IsVisible == true)
            {
                return;
            }

            if (m_vLichSuDatCuocTaiXiuMiniView != null && m_vLichSuDatCuocTaiXiuMiniView.IsVisible == true)
            {
                return;
            }

            if (m_vDoiMatKhauView != null && m_vDoiMatKhauView.IsVisible == true)
            {
                return;
            }

            if (m_vLichSuGiaoDichView != null && m_vLichSuGiaoDichView.IsVisible == true)
            {
                return;
            }

            if (m_vGui_RutGold != null && m_vGui_RutGold.IsVisible == true)
            {
                return;
            }

            if (m_vLichSuTaiXiuHKView != null && m_vLichSuTaiXiuHKView.IsVisible == true)
            {
                return;
            }

            if (m_vCauTaiXiuHKView != null && m_vCauTaiXiuHKView.IsVisible == true)
            {
                return;
            }

            if (m_vMyComboBoxView != null && m_vMyComboBoxView.IsVisible == true)
            {
                return;
            }

            if (m_vBongDa_TaoBan_View != null && m_vBongDa_TaoBan_View.IsVisible == true)
            {
                return;
            }

            if (m_vBongDa_VaoBanView != null && m_vBongDa_VaoBanView.IsVisible == true)
            {
                return;
            }


            switch (m_iStatus)
            {
                // Status 0 is the login form, so back there asks whether to exit through the
                // OK/Cancel box.
                case 0:
                    Load_OKCancel(1);
                    break;
                // Status 1 is the registration form; back returns to the login form.
                case 1:
                    m_bIsDangNhap_DangKy = true;
                    Load_KhungDangNhap_DangKyAsync();
                    break;
                // Status 2 opens the registration form, since a false flag makes
                // Load_KhungDangNhap_DangKyAsync set status 1.
                case 2:
                    m_bIsDangNhap_DangKy = false;
                    Load_KhungDangNhap_DangKyAsync();
                    break;
                // Cases 3 to 8 are identical. Each reloads the user, sends a locked account to
                // login and returns early, and otherwise goes to Load_Home.
                case 3:
                    {
                        m_clsUsers.SelectOne();
                        if (m_clsUsers.bIsVisible == false)
                        {
                            ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");

                            m_bIsDangNhap_DangKy = true;
                            Load_KhungDangNhap_DangKyAsync();
                            Loading(false);

                            return;
                        }

                        Load_Home();
                    }
                    break;
                case 4:
                    {
                        m_clsUsers.SelectOne();
                        if (m_clsUsers.bIsVisible == false)
                        {
                            ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");

                            m_bIsDangNhap_DangKy = true;
                            Load_KhungDangNhap_DangKyAsync();
                            Loading(false);

                            return;
                        }

                        Load_Home();
                    }
                    break;
                case 5:
                    {
                        m_clsUsers.SelectOne();
                        if (m_clsUsers.bIsVisible == false)
                        {
                            ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");

                            m_bIsDangNhap_DangKy = true;
                            Load_KhungDangNhap_DangKyAsync();
                            Loading(false);

                            return;
                        }

                        Load_Home();
                    }
                    break;
                case 6:
                    {
                        m_clsUsers.SelectOne();
                        if (m_clsUsers.bIsVisible == false)
                        {
                            ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");

                            m_bIsDangNhap_DangKy = true;
                            Load_KhungDangNhap_DangKyAsync();
                            Loading(false);

                            return;
                        }

                        Load_Home();
                    }
                    break;
                case 7:
                    {
                        m_clsUsers.SelectOne();
                        if (m_clsUsers.bIsVisible == false)
                        {
                            ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");

                            m_bIsDangNhap_DangKy = true;
                            Load_KhungDangNhap_DangKyAsync();
                            Loading(false);

                            return;
                        }

                        Load_Home();
                    }
                    break;
                case 8:
                    {
                        m_clsUsers.SelectOne();
                        if (m_clsUsers.bIsVisible == false)
                        {
                            ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");

                            m_bIsDangNhap_DangKy = true;
                            Load_KhungDangNhap_DangKyAsync();
                            Loading(false);

                            return;
                        }

                        Load_Home();
                    }
                    break;
                case 9:
                    {
                        // Status 9 only sends a message with code 95 and two empty fields,
                        // serialized with Json.NET; this method does not change the screen for it.
                        strJson structSendMessages = new strJson(95, "", "");
                        string json = JsonConvert.SerializeObject(structSendMessages);
                        Send(json);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the screen for m_iStatus: 2 home, 3 transfer/safe with 0, 4 user info, 5 football
        /// with 1, 6 Tai Xiu live with recent history. Other values only clear the spinner.
        /// </summary>
        private void Load_Page()
        {
            switch (m_iStatus)
            {
                case 2:
                    Load_Home();
                    break;
                case 3:
                    Load_ChuyenTien_KetAnToan(0);
                    break;
                case 4:
                    Load_ThongTinNhanVat();
                    break;
                case 5:
                    LoadBongDaFromAsync(1);
                    break;
                case 6:
                    {
                        // The history query object is disposed by the using block. Its rows are
                        // chosen by the current user's siId_user.
                        using (clsLichSuTaiXiu_HK clsLichSuTaiXiu_HK = new clsLichSuTaiXiu_HK())
                        {
                            clsLichSuTaiXiu_HK.iId_users = m_clsUsers.siId_user;

                            DataTable dt = clsLichSuTaiXiu_HK.Select_GanNhat_IdUser_With_IdUsers();

                            Load_TaiXiuLive(dt);

                            // dt is disposed right after Load_TaiXiuLive returns, so that call
                            // must read what it needs before returning.
                            dt.Dispose();
                        }
                        break;
                    }
                default:
                    break;
            }

            // Runs on every path, including unmatched statuses, so the spinner never stays up
            // after Load_Page.
            Loading(false);
        }

        /// <summary>
        /// Runs the same steps as the on-screen back button. Returning true marks the hardware back
        /// press as handled, so the platform does not take its own back action.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BackAction();

                Loading(false);
            });

            Loading(true);

            return true;
        }

        /// <summary>
        /// Picks the confirmed action by matching the dialog title; a title not listed here does
        /// nothing.
        /// </summary>
        private void BtnOK_OkCancel_Clicked(object sender, EventArgs e)
        {
            switch (lbTieuDe_OkCancel.Text)
            {
                // Exit: closes the socket if one exists, then asks the platform service to close
                // the app. The null-conditional skips that call when no implementation is
                // registered, and the process main window is then asked to close as well.
                case "Thoát trò chơi?":
                    {
                        if (_clientSocket != null)
                        {
                            Close();
                        }

                        // -2 matches no case in BackAction or Load_Page, so a late back press or
                        // page load does nothing.
                        m_iStatus = -2;

                        DependencyService.Get<ICloseApplication>()?.closeApplication();
                        Process.GetCurrentProcess().CloseMainWindow();

                        break;
                    }
                // Locks the football table whose id is in m_iidBanBongDa by saving bIsVisible =
                // false. It then shows a 500 ms success message, refreshes the table view's lock
                // state and closes the dialog.
                case "Chắc chắn khóa bàn?":
                    {
                        using (clsBanBongDa clsBanBongDa = new clsBanBongDa())
                        {
                            clsBanBongDa.iId_BanBongDa = m_iidBanBongDa;
                            clsBanBongDa.bIsVisible = false;
                            clsBanBongDa.Update();

                            ThongBao_time("Thành công", 500);
                            m_vBongDa_VaoBanView.Khoa_MoKhoa();
                            abs_OkCancel.IsVisible = false;
                        }

                        break;
                    }
                // Unlock mirrors lock, saving bIsVisible = true for the same table id.
                case "Chắc chắn mở khóa bàn?":
                    {
                        using (clsBanBongDa clsBanBongDa = new clsBanBongDa())
                        {
                            clsBanBongDa.iId_BanBongDa = m_iidBanBongDa;
                            clsBanBongDa.bIsVisible = true;
                            clsBanBongDa.Update();

                            ThongBao_time("Thành công", 500);
                            m_vBongDa_VaoBanView.Khoa_MoKhoa();
                            abs_OkCancel.IsVisible = false;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Opens the confirmation box for code 1 (exit), 17 (lock table) or 18 (unlock table); any
        /// other code does nothing. Each title must match a case in BtnOK_OkCancel_Clicked exactly.
        /// </summary>
        private void Load_OKCancel(int trangThai)
        {
            switch (trangThai)
            {
                case 1:
                    {
                        // The box is raised before it is shown so it appears above every other
                        // overlay.
                        abs.RaiseChild(abs_OkCancel);
                        lbTieuDe_OkCancel.Text = "Thoát trò chơi?";
                        abs_OkCancel.IsVisible = true;

                        break;
                    }
                case 17:
                    {
                        abs.RaiseChild(abs_OkCancel);
                        lbTieuDe_OkCancel.Text = "Chắc chắn khóa bàn?";
                        abs_OkCancel.IsVisible = true;

                        break;
                    }
                case 18:
                    {
                        abs.RaiseChild(abs_OkCancel);
                        lbTieuDe_OkCancel.Text = "Chắc chắn mở khóa bàn?";
                        abs_OkCancel.IsVisible = true;

                        break;
                    }
            }
        }

        /// <summary>
        /// Cancel only hides the box; the title text stays until the next Load_OKCancel sets it
        /// again.
        /// </summary>
        private void BtnCancel_OkCancel_Clicked(object sender, EventArgs e)
        {
            abs_OkCancel.IsVisible = false;
        }

        /// <summary>
        /// Clears the screen back to the login or registration form. It hides the top bar, game
        /// buttons, chat and every sub-view, then fills the form for m_bIsDangNhap_DangKy and sets
        /// m_iStatus to 0 or 1. Being async void, it returns to the caller at its first await. Code
        /// after the call runs before the animations and the status change finish.
        /// </summary>
        private async void Load_KhungDangNhap_DangKyAsync()
        {
            btnUser.IsVisible = false;
            lbTenNhanVat.IsVisible = false;
            lbTongTien.IsVisible = false;
            btnNapTien.IsVisible = false;
            imgDongTien.IsVisible = false;

            btnMiniGame.IsVisible = false;
            btnTaiXiuMini.IsVisible = false;
            btnMiniPoker.IsVisible = false;
            btnTrenDuoiMiniGame.IsVisible = false;
            btnBauCuaCa.IsVisible = false;

            btnMainBack.IsVisible = true;

            if (m_vChatChungView != null)
            {
                m_vChatChungView.IsVisible = false;
            }
            btnChatChung.IsVisible = false;

            if (m_vHomeView != null && m_vHomeView.IsVisible == true)
            {
                m_vHomeView.IsVisible = false;
            }

            // The result drag view is hidden only when the Tai Xiu mini view exists.
            if (m_vTaiXiuMiniView != null)
            {
                m_vTaiXiuMiniView.IsVisible = false;
                DragHienThiKetQua.IsVisible = false;
            }    

            if (m_vUserInfoView != null)
            {
                m_vUserInfoView.IsVisible = false;
            }

            // Each open sub-view has its backdrop hidden, slides to offset 0 over 200 ms and is
            // then hidden. These awaits run one after another, so three open views delay the form
            // by about 600 ms.
            if (m_vDoiMatKhauView != null && m_vDoiMatKhauView.IsVisible == true)
            {
                m_vDoiMatKhauView.HienAnNen(false);
                await m_vDoiMatKhauView.TranslateTo(0, 0, 200);
                m_vDoiMatKhauView.IsVisible = false;
                btnMainBack.IsVisible = true;
            }

            if (m_vChuyenTien_KetAnToan != null)
            {
                m_vChuyenTien_KetAnToan.IsVisible = false;
            }

            if (m_vMainMenuView != null)
            {
                m_vMainMenuView.IsVisible = false;
            }

            if (m_vLichSuGiaoDichView != null && m_vLichSuGiaoDichView.IsVisible == true)
            {
                m_vLichSuGiaoDichView.HienAnNen(false);
                await m_vLichSuGiaoDichView.TranslateTo(0, 0, 200);
                m_vLichSuGiaoDichView.IsVisible = false;
            }

            if (m_vBangXepHangView != null && m_vBangXepHangView.IsVisible == true)
            {
                m_vBangXepHangView.HienAnNen(false);
                await m_vBangXepHangView.TranslateTo(0, 0, 200);
                m_vBangXepHangView.IsVisible = false;
            }

            if (m_vBongDa_TaoBan_View != null && m_vBongDa_TaoBan_View.IsVisible == true)
            {
                m_vBongDa_TaoBan_View.HienAnNen(false);
                await m_vBongDa_TaoBan_View.TranslateTo(0, 0, 200);
                m_vBongDa_TaoBan_View.IsVisible = false;
            }

            if (m_vBongDa_VaoBanView != null && m_vBongDa_VaoBanView.IsVisible == true)
            {
                m_vBongDa_VaoBanView.HienAnNen(false);
                await m_vBongDa_VaoBanView.TranslateTo(0, 0, 200);
                m_vBongDa_VaoBanView.IsVisible = false;
            }  

            if (m_vLichSuDatCuocTaiXiuMiniView != null && m_vLichSuDatCuocTaiXiuMiniView.IsVisible == true)
            {
                m_vLichSuDatCuocTaiXiuMiniView.HienAnNen(false);
                await m_vLichSuDatCuocTaiXiuMiniView.TranslateTo(0, 0, 200);
                m_vLichSuDatCuocTaiXiuMiniView.IsVisible = false;
            }

            if (m_vLichSuChoiTaiXiu != null && m_vLichSuChoiTaiXiu.IsVisible == true)
            {
                m_vLichSuChoiTaiXiu.HienAnNen(false);
                await m_vLichSuChoiTaiXiu.TranslateTo(0, 0, 200);
                m_vLichSuChoiTaiXiu.IsVisible = false;
            }

            if (m_vLichSuTaiXiuHKView != null && m_vLichSuTaiXiuHKView.IsVisible == true)
            {
                m_vLichSuTaiXiuHKView.HienAnNen(false);
                await m_vLichSuTaiXiuHKView.TranslateTo(0, 0, 200);
                m_vLichSuTaiXiuHKView.IsVisible = false;
            }

            if (m_vTopTaiXiu != null && m_vTopTaiXiu.IsVisible == true)
            {
                m_vTopTaiXiu.HienAnNen(false);
                await m_vTopTaiXiu.TranslateTo(0, 0, 200);
                m_vTopTaiXiu.IsVisible = false;
            }

            if (m_vCauTaiXiuHKView != null && m_vCauTaiXiuHKView.IsVisible == true)
            {
                m_vCauTaiXiuHKView.HienAnNen(false);
                await m_vCauTaiXiuHKView.TranslateTo(0, 0, 200);
                m_vCauTaiXiuHKView.IsVisible = false;
            }

            if (m_vMyComboBoxView != null && m_vMyComboBoxView.IsVisible == true)
            {
                m_vMyComboBoxView.HienAnNen(false);
                await m_vMyComboBoxView.TranslateTo(0, 0, 200);
                m_vMyComboBoxView.IsVisible = false;
            }

            if (m_vDanhSachDaiLy != null && m_vDanhSachDaiLy.IsVisible == true)
            {
                m_vDanhSachDaiLy.HienAnNen(false);
                await m_vDanhSachDaiLy.TranslateTo(0, 0, 200);
                m_vDanhSachDaiLy.IsVisible = false;
            }

            if (m_vGui_RutGold != null && m_vGui_RutGold.IsVisible == true)
            {
                m_vGui_RutGold.HienAnNen(false);
                await m_vGui_RutGold.TranslateTo(0, 0, 200);
                m_vGui_RutGold.IsVisible = false;
            }

            // The Tai Xiu chart view is hidden without any animation, whatever its current
            // visibility.
            if (m_vCauTaiXiuMiniView != null)
            {
                m_vCauTaiXiuMiniView.IsVisible = false;
            }

            if (m_vGiftCodeView != null && m_vGiftCodeView.IsVisible == true)
            {
                m_vGiftCodeView.HienAnNen(false);
                await m_vGiftCodeView.TranslateTo(0, 0, 200);
                m_vGiftCodeView.IsVisible = false;
            }

            if (m_vTaiXiuLiveHKView != null)
            {
                m_vTaiXiuLiveHKView.IsVisible = false;
            }
            if (m_vBongDaView != null)
            {
                m_vBongDaView.IsVisible = false;
            }




            // m_iStatus is set here, after all the awaited animations above, so BackAction may
            // still see the old status while they run.
            if (m_bIsDangNhap_DangKy == true)
            {
                m_iStatus = 0;

                abs_KhungDangNhap_DangKy.IsVisible = true;

                lbTieuDe_KhungDangNhap_DangKy.Text = "ĐĂNG NHẬP";
                lbNenTieuDe_KhungDangNhap_DangKy.Text = "ĐĂNG NHẬP";

                // Login mode hides the character-name and phone fields and shows the
                // remember-password and forgot-password controls.
                btnNenTenNhanVat_KhungDangNhap_DangKy.IsVisible = false;
                txtTenNhanVat_KhungDangNhap_DangKy.IsVisible = false;

                btnNenSDT_KhungDangNhap_DangKy.IsVisible = false;
                txtSDT_KhungDangNhap_DangKy.IsVisible = false;

                swNhoMatKhau_KhungDangNhap_DangKy.IsVisible = true;
                lbNhoMatKhau_KhungDangNhap_DangKy.IsVisible = true;
                lbNenNhoMatKhau_KhungDangNhap_DangKy.IsVisible = true;

                btnQuenMatKhau_KhungDangNhap_DangKy.IsVisible = true;

                btnNenQuenMatKhau_KhungDangNhap_KhungDangKy.IsVisible = true;

                // In login mode the action buttons sit in grid row 5; registration puts them in
                // row 6 to make room for its two extra fields.
                Grid.SetRow(btnDangKy_KhungDangNhap_DangKy, 5);
                Grid.SetRow(btnDangNhap_KhungDangNhap_DangKy, 5);
                
                // When Settings holds a last user name, its saved name and password fill the form
                // and the remember switch is turned on.
                if(!Settings.LastUserName.Equals("", StringComparison.OrdinalIgnoreCase))
                {
                    txtTenDangNhap_KhungDangNhap_DangKy.Text = Settings.LastUserName;
                    txtMatKhau_KhungDangNhap_DangKy.Text = Settings.LastPassword;
                    swNhoMatKhau_KhungDangNhap_DangKy.IsToggled = true;
                }    

                // Slide-in: the panel jumps right by m_dWidth / 2 + 130 in 3 ms, then slides back
                // to 0 over 300 ms. For example, width 800 starts it at 530. Here the slide is
                // skipped until a width is known.
                if (m_dWidth > 0)
                {
                    await abs_KhungDangNhap_DangKy.TranslateTo(m_dWidth / 2 + 130, 0, 3);
                    await abs_KhungDangNhap_DangKy.TranslateTo(0, 0, 300);
                }
            }
            else
            {
                m_iStatus = 1;

                abs_KhungDangNhap_DangKy.IsVisible = true;

                lbTieuDe_KhungDangNhap_DangKy.Text = "ĐĂNG KÝ";
                lbNenTieuDe_KhungDangNhap_DangKy.Text = "ĐĂNG KÝ";

                // Registration mode shows the character-name and phone fields and hides the
                // remember and forgot-password controls.
                btnNenTenNhanVat_KhungDangNhap_DangKy.IsVisible = true;
                txtTenNhanVat_KhungDangNhap_DangKy.IsVisible = true;

                btnNenSDT_KhungDangNhap_DangKy.IsVisible = true;
                txtSDT_KhungDangNhap_DangKy.IsVisible = true;

                swNhoMatKhau_KhungDangNhap_DangKy.IsVisible = false;
                lbNhoMatKhau_KhungDangNhap_DangKy.IsVisible = false;
                lbNenNhoMatKhau_KhungDangNhap_DangKy.IsVisible = false;

                btnQuenMatKhau_KhungDangNhap_DangKy.IsVisible = false;

                btnNenQuenMatKhau_KhungDangNhap_KhungDangKy.IsVisible = false;

                Grid.SetRow(btnDangKy_KhungDangNhap_DangKy, 6);
                Grid.SetRow(btnDangNhap_KhungDangNhap_DangKy, 6);

                // Unlike the login branch, this slide runs even when m_dWidth is still 0, in which
                // case it only moves 130.
                await abs_KhungDangNhap_DangKy.TranslateTo(m_dWidth / 2 + 130, 0, 3);
                await abs_KhungDangNhap_DangKy.TranslateTo(0, 0, 300);

                // All four inputs are cleared after the slide-in each time the registration form
                // opens, so no saved login text carries over.
                txtTenDangNhap_KhungDangNhap_DangKy.Text = "";
                txtTenNhanVat_KhungDangNhap_DangKy.Text = "";
                txtMatKhau_KhungDangNhap_DangKy.Text = "";
                txtSDT_KhungDangNhap_DangKy.Text = "";
            }

            // The back button is raised last so it stays above the panel and can still be tapped.
            abs.RaiseChild(btnMainBack);
        }
    }
}
