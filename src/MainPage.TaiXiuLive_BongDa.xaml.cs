/*
 * Part of the main page that brings a series of overlay screens into view: the live Tai Xiu board
 * with its history, chart and top-winner lists, the football table list and its join and
 * create-table screens, and the password change screen. Each loader creates its view only on first
 * use, lays it out off-screen, adds it to the shared `abs` layout and wires its events once, then
 * on every call reloads data and slides it into place with a 200 ms `TranslateTo`. Views are
 * cached in `m_v...` fields, so later calls reuse the same instance and its handlers. Event
 * handlers queue their work with `Device.BeginInvokeOnMainThread` and call `Loading(true)` at
 * once, so the spinner shows before the queued work runs and calls `Loading(false)`. The loaders
 * are `async void`, so callers regain control at the first await, before the slide finishes.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalmeVio.StaticClasses;
using Newtonsoft.Json;
using GalmeVio.Classes;
using GalmeVio.Structs;
using System.Data.SqlTypes;
using System.Timers;
using GalmeVio.CustomViews;
using GalmeVio.CustomViews.Value;
using FFImageLoading.Forms;
using GalmeVio.Values;
using FFImageLoading;
using System.Net.WebSockets;
using System.Text;
using System.Data;

namespace GalmeVio
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Shows the winners list from `clsLichSuTaiXiu` in the shared `m_vTopTaiXiu` view. The
        /// live-board handler below fills the same instance from `clsLichSuTaiXiu_HK`, so whichever
        /// runs last decides its contents. The view is laid out one screen height below the top (y
        /// = `m_dHeight`), and the -`m_dHeight` translation brings it to y = 0. For example, with a
        /// height of 720 the bounds put it at 720, and the translation of -720 lands it at the top.
        /// </summary>
        private async void Load_TopTaiXiuMini()
        {
            if (m_vTopTaiXiu == null)
            {
                m_vTopTaiXiu = new CustomViews.TopTaiXiu();
                // SizeProportional makes the width and height of 1 mean full layout size, while x
                // and y stay absolute device units.
                AbsoluteLayout.SetLayoutFlags(m_vTopTaiXiu, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout.SetLayoutBounds(m_vTopTaiXiu, new Rectangle(0, m_dHeight, 1, 1));
                abs.Children.Add(m_vTopTaiXiu);
            }
            using (clsLichSuTaiXiu cls = new clsLichSuTaiXiu())
            {
                DataTable dt = cls.Select_TopThang();
                // Raising before showing puts this view above every other child already in `abs`,
                // including views added after it on earlier calls.
                abs.RaiseChild(m_vTopTaiXiu);
                m_vTopTaiXiu.LoadDuLieu(dt);
                m_vTopTaiXiu.IsVisible = true;
                await m_vTopTaiXiu.TranslateTo(0, -m_dHeight, 200, null);
            }
        }
        /// <summary>
        /// Shows the live Tai Xiu board with the given bet data and rearranges the shared header
        /// controls for that screen. The view is placed one screen width to the right (x =
        /// `m_dWidth`) and slides left by -`m_dWidth` to land at x = 0. Its four event handlers are
        /// attached only when the view is first created, so later calls do not stack duplicate
        /// subscriptions.
        /// </summary>
        private async void Load_TaiXiuLive(DataTable _dtDatCuoc)
        {
            if (m_vTaiXiuLiveHKView == null)
            {
                // The view receives the screen size and the current position of `imgDongTien`,
                // read at creation time; later moves of that image are not passed on.
                m_vTaiXiuLiveHKView = new CustomViews.TaiXiuLiveHKView(m_dWidth, m_dHeight, imgDongTien.X, imgDongTien.Y);
                AbsoluteLayout.SetLayoutFlags(m_vTaiXiuLiveHKView, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout.SetLayoutBounds(m_vTaiXiuLiveHKView, new Rectangle(m_dWidth, 0, 1, 1));
                abs.Children.Add(m_vTaiXiuLiveHKView);
                m_vTaiXiuLiveHKView.DatCuocTaiXiuLiveHK += (o, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Loading(false) follows the bet call in the same queued action, so the
                        // spinner clears right after `DatCuoc_TaiXiuHK` returns.
                        DatCuoc_TaiXiuHK(o, e);
                        Loading(false);
                    });
                };
                m_vTaiXiuLiveHKView.LichSuTaiXiuLive_CLicked += (e, h) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // `LoadLichSuTaiXiuLive` is async void and returns at its first await, so
                        // this `Loading(false)` runs before the slide ends. The method also clears
                        // the spinner itself after the slide.
                        LoadLichSuTaiXiuLive();
                        Loading(false);
                    });

                    // This runs before the queued action above, because `BeginInvokeOnMainThread`
                    // only schedules it; the spinner therefore turns on first and is turned off by
                    // the queued work.
                    Loading(true);
                };
                m_vTaiXiuLiveHKView.SoiCauTaiXiuLiveHK += (e, h) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadCauTaiXiuAsync(true);
                        Loading(false);
                    });

                    Loading(true);
                };
                m_vTaiXiuLiveHKView.TopThangTaiXiuLiveHK += (e, h) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Uses the live history class rather than `clsLichSuTaiXiu`, but fills the
                        // same `m_vTopTaiXiu` view. The view may already exist from
                        // `Load_TopTaiXiuMini`, so it is created here only if it is still null.
                        using (clsLichSuTaiXiu_HK cls = new clsLichSuTaiXiu_HK())
                        {
                            DataTable dt2 = cls.Select_TopThang();

                            if (m_vTopTaiXiu == null)
                            {
                                m_vTopTaiXiu = new CustomViews.TopTaiXiu();
                                AbsoluteLayout.SetLayoutFlags(m_vTopTaiXiu, AbsoluteLayoutFlags.SizeProportional);
                                AbsoluteLayout.SetLayoutBounds(m_vTopTaiXiu, new Rectangle(0, m_dHeight, 1, 1));
                                abs.Children.Add(m_vTopTaiXiu);
                            }
                            abs.RaiseChild(m_vTopTaiXiu);
                            m_vTopTaiXiu.LoadDuLieu(dt2);
                            m_vTopTaiXiu.IsVisible = true;
                            await m_vTopTaiXiu.TranslateTo(0, -m_dHeight, 200, null);
                            // The spinner clears only after the slide completes, because this line
                            // follows the awaited translation.
                            Loading(false);
                        }
                    });
                    Loading(true);
                };
            }
            // Bet data is reloaded on every call, including when the view already exists.
            m_vTaiXiuLiveHKView.LoadDuLieuDatCuoc(_dtDatCuoc);
            if (m_clsUsers.siId_user.ToString() != null)
            {
                // Sends a JSON message over the page's `Send` channel, carrying the user id and
                // the text "Vao".
                Send(JsonConvert.SerializeObject(new strJson(40, m_clsUsers.siId_user.ToString(), "Vao")));
            }
            m_vTaiXiuMiniView.IsVisible = false;
            DragHienThiKetQua.IsVisible = false;
            m_vHomeView.IsVisible = false;
            btnTaiXiuMini.IsVisible = false;
            btnMiniPoker.IsVisible = false;
            btnTrenDuoiMiniGame.IsVisible = false;
            btnBauCuaCa.IsVisible = false;
            btnMainBack.IsVisible = true;
            // Removing and re-adding `btnMiniGame` moves it to the end of the children list, so it
            // draws above the other children while taking its new proportional bounds for this
            // screen.
            abs.Children.Remove(btnMiniGame);
            AbsoluteLayout.SetLayoutBounds(btnMiniGame, new Rectangle(0.99864, 0.55039, 0.07875, 0.14));
            AbsoluteLayout.SetLayoutBounds(btnChatChung, new Rectangle(0.00803, 0.54717, 0.06563, 0.11667));
            btnMiniGame.IsVisible = true;
            abs.Children.Add(btnMiniGame);
            // Gold is shown as a whole number with group separators, e.g. 1234567 becomes
            // "1,234,567" under an English culture.
            lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");
            lbTenNhanVat.Text = (string)m_clsUsers.sFullName;
            // Each `RaiseChild` moves that control to the top, so the last one raised ends up
            // uppermost. The header controls are raised here so the board added earlier does not
            // cover them.
            abs.RaiseChild(lbTongTien);
            abs.RaiseChild(lbTenNhanVat);
            abs.RaiseChild(imgDongTien);
            abs.RaiseChild(btnMainBack);
            abs.RaiseChild(btnUser);
            abs.RaiseChild(btnNapTien);
            DragHienThiKetQua.IsVisible = false;
            // The shared chat panel is closed when entering this screen, and only its toggle
            // button is shown again.
            if (m_vChatChungView != null && m_vChatChungView.IsVisible)
            {
                m_vChatChungView.IsVisible = false;
            }
            btnChatChung.IsVisible = true;
            abs.RaiseChild(btnChatChung);
            abs.RaiseChild(btnMiniGame);
            m_vTaiXiuLiveHKView.IsVisible = true;
            // The board is made visible before the slide, so it animates in from the right instead
            // of appearing at its final spot.
            await m_vTaiXiuLiveHKView.TranslateTo(-m_dWidth, 0, 200, null);
        }
        /// <summary>
        /// Loads the current user's last 30 live-history rows by user id and slides the history
        /// view up from below the screen. The method calls `Loading(false)` itself after the slide,
        /// so it can also be used without a handler that clears the spinner.
        /// </summary>
        private async void LoadLichSuTaiXiuLive()
        {
            if (m_vLichSuTaiXiuHKView == null)
            {
                m_vLichSuTaiXiuHKView = new CustomViews.LichSuTaiXiuHKView();
                AbsoluteLayout.SetLayoutFlags(m_vLichSuTaiXiuHKView, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout.SetLayoutBounds(m_vLichSuTaiXiuHKView, new Rectangle(0, m_dHeight, 1, 1));
                abs.Children.Add(m_vLichSuTaiXiuHKView);
            }
            using (clsLichSuTaiXiu_HK cls = new clsLichSuTaiXiu_HK())
            {
                cls.iId_users = m_clsUsers.siId_user;
                DataTable dt = cls.SelectTop30_With_IdUsers();
                abs.RaiseChild(m_vLichSuTaiXiuHKView);
                m_vLichSuTaiXiuHKView.LoadDuLieu(dt);
                // HienAnNen is called with false before the slide and with true once the awaited
                // translation has finished.
                m_vLichSuTaiXiuHKView.HienAnNen(false);
                m_vLichSuTaiXiuHKView.IsVisible = true;
                await m_vLichSuTaiXiuHKView.TranslateTo(0, -m_dHeight, 200, null);
                m_vLichSuTaiXiuHKView.HienAnNen(true);
                dt = null;
                Loading(false);
            }
        }
        /// <summary>
        /// Queries the top 100 live rounds before creating the view, so the first display already
        /// has data. The two chart-mode events each run a fresh copy of the same query and redraw
        /// the view. The `tt` argument is not read.
        /// </summary>
        private async void LoadCauTaiXiuAsync(bool tt)
        {
            using (clsTaiXiuHK taiXiuHK = new clsTaiXiuHK())
            {
                DataTable dt = taiXiuHK.SelectOne_Top100();
                if (m_vCauTaiXiuHKView == null)
                {
                    m_vCauTaiXiuHKView = new CustomViews.CauTaiXiuHKView(m_dWidth, m_dHeight);
                    AbsoluteLayout.SetLayoutFlags(m_vCauTaiXiuHKView, AbsoluteLayoutFlags.SizeProportional);
                    AbsoluteLayout.SetLayoutBounds(m_vCauTaiXiuHKView, new Rectangle(0, m_dHeight, 1, 1));
                    abs.Children.Add(m_vCauTaiXiuHKView);
                    // The TaiXiu and ChanLe handlers run the same query and the same
                    // `HienThiDuLieu` call; any difference between the two modes must come from
                    // state held inside the view.
                    m_vCauTaiXiuHKView.TaiXiu += (e, h) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            using (clsTaiXiuHK cls = new clsTaiXiuHK())
                            {
                                DataTable dtt = cls.SelectOne_Top100();
                                m_vCauTaiXiuHKView.HienThiDuLieu(dtt);
                                Loading(false);
                            }
                        });
                        Loading(true);
                    };
                    m_vCauTaiXiuHKView.ChanLe += (e, h) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            using (clsTaiXiuHK cls = new clsTaiXiuHK())
                            {
                                DataTable dtt = cls.SelectOne_Top100();
                                m_vCauTaiXiuHKView.HienThiDuLieu(dtt);
                                Loading(false);
                            }
                        });
                        Loading(true);
                    };
                }
                // Data is pushed on every call, so reopening the chart always shows fresh rows
                // even when the view is cached.
                m_vCauTaiXiuHKView.HienThiDuLieu(dt);
                abs.RaiseChild(m_vCauTaiXiuHKView);
                m_vCauTaiXiuHKView.HienAnNen(false);
                m_vCauTaiXiuHKView.IsVisible = true;
                await m_vCauTaiXiuHKView.TranslateTo(0, -m_dHeight, 200, null);
                m_vCauTaiXiuHKView.HienAnNen(true);
                Loading(false);
            }
        }

        /// <summary>
        /// Loads the football tables for the given table type and shows the list screen, hiding the
        /// user header and chat panel. The view is placed at x = `m_dWidth` and slid left into
        /// view. It reloads itself when the type changes, through the ChuyenLoaiBanBongDa handler,
        /// and when the join screen closes.
        /// </summary>
        private async void LoadBongDaFromAsync(byte id_loaiBanBD)
        {

            using (clsBanBongDa cls = new clsBanBongDa())
            {
                cls.byId_loaiBanBongDa = id_loaiBanBD;
                DataTable dt = cls.Select_With_idLoaiBanBongDa();
                if (m_vBongDaView == null)
                {
                    m_vBongDaView = new CustomViews.BongDaView(m_dWidth);
                    // Unlike the other views, this one uses no proportional flags, so its width
                    // and height are absolute `m_dWidth` by `m_dHeight` values taken when it is
                    // created.
                    AbsoluteLayout.SetLayoutFlags(m_vBongDaView, AbsoluteLayoutFlags.None);
                    AbsoluteLayout.SetLayoutBounds(m_vBongDaView, new Rectangle(m_dWidth, 0, m_dWidth, m_dHeight));
                    abs.Children.Add(m_vBongDaView);
                    m_vBongDaView.BackBongDa += (e, h) =>
                    {
                        // The back event runs `BackAction` directly, without queuing or the
                        // loading spinner.
                        BackAction();
                    };
                    m_vBongDaView.TaoBanMoi += (e, h) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Load_TaoBan_BongDa();
                            Loading(false);
                        });
                        Loading(true);

                    };
                    m_vBongDaView.SelectedItem += (o, e) =>
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The event sender carries the selected table id as a boxed int. It is
                            // stored in `m_iidBanBongDa` before `Load_VaoBan_BongDa` runs, because
                            // that method reads the field instead of taking a parameter.
                            m_iidBanBongDa = (int)o;
                            Load_VaoBan_BongDa();
                            Loading(false);
                        });
                        Loading(true);

                    };
                    m_vBongDaView.ChuyenLoaiBanBongDa += (o, e) =>
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {

                            // The sender is the new table type as a boxed byte. The reload
                            // re-queries and slides the same cached view, and its own final
                            // `Loading(false)` clears the spinner set just below.
                            LoadBongDaFromAsync((byte)o);
                        });
                        Loading(true);

                    };
                    m_vBongDaView.LichSuBongDa += (e, h) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Load_LichSuBongDa();
                        });
                        Loading(true);

                    };
                }
                m_vTaiXiuMiniView.IsVisible = false;
                DragHienThiKetQua.IsVisible = false;
                m_vHomeView.IsVisible = false;
                btnUser.IsVisible = false;
                lbTenNhanVat.IsVisible = false;
                imgDongTien.IsVisible = false;
                lbTongTien.IsVisible = false;
                btnNapTien.IsVisible = false;
                // The chat view may never have been created, so it is checked for null before
                // hiding it.
                if (m_vChatChungView != null)
                {
                    m_vChatChungView.IsVisible = false;
                }
                abs.Children.Remove(btnMiniGame);
                // The mini-game button gets a different proportional position on this screen than
                // on the live board; remove and re-add again puts it on top of the children.
                AbsoluteLayout.SetLayoutBounds(btnMiniGame, new Rectangle(0.7, -0.01809, 0.0788, 0.1401));
                btnMiniGame.IsVisible = true;
                abs.Children.Add(btnMiniGame);
                m_vBongDaView.LoadBanBongDa(dt);
                m_vBongDaView.IsVisible = true;
                await m_vBongDaView.TranslateTo(-m_dWidth, 0, 200, null);
                // The chat button is hidden only after the slide finishes.
                btnChatChung.IsVisible = false;
                abs.RaiseChild(btnMiniGame);
                Loading(false);
            }
        }
        /// <summary>
        /// Opens the join screen for the table whose id is held in `m_iidBanBongDa`, which must be
        /// set beforehand by the list's SelectedItem handler. The Close handler reloads the list
        /// for the table type currently held by `m_vBongDaView`, so that view must already exist.
        /// </summary>
        private async void Load_VaoBan_BongDa()
        {
            if (m_vBongDa_VaoBanView == null)
            {
                m_vBongDa_VaoBanView = new CustomViews.BongDa_VaoBanView();
                AbsoluteLayout.SetLayoutFlags(m_vBongDa_VaoBanView, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout.SetLayoutBounds(m_vBongDa_VaoBanView, new Rectangle(0, m_dHeight, 1, 1));
                abs.Children.Add(m_vBongDa_VaoBanView);
                // Bet and lock actions are forwarded to page methods, attached once when the view
                // is created.
                m_vBongDa_VaoBanView.DongYDatCuoc += DatCuoc_BongDa;
                m_vBongDa_VaoBanView.KhoaBan += KhoaBan_Function;
                m_vBongDa_VaoBanView.Close += (o, e) => LoadBongDaFromAsync(m_vBongDaView.loaiBanBD);
            }

            m_vBongDa_VaoBanView.HienAnNen(false);
            using (clsLichSuDatCuocBongDa cls = new clsLichSuDatCuocBongDa())
            {
                using (clsBanBongDa _clsbanBD = new clsBanBongDa())
                {
                    _clsbanBD.iId_BanBongDa = m_iidBanBongDa;
                    // `SelectOne` fills `_clsbanBD` with the table's own record. This is separate
                    // from `cls`, which loads the table's bet history.
                    _clsbanBD.SelectOne();
                    cls.iId_banBongDa = m_iidBanBongDa;
                    DataTable dt = cls.SelectAll_IdBanBongDa();
                    // The second argument joins the table's `bIsVisible` flag and its owner id
                    // with a comma, e.g. "True,15". The third is the current user's id, so the
                    // view receives both ids together.
                    m_vBongDa_VaoBanView.Load_DuLieu(dt, _clsbanBD.bIsVisible.ToString() + "," + _clsbanBD.iId_user, m_clsUsers.siId_user.ToString());
                    m_vBongDa_VaoBanView.IsVisible = true;
                    await m_vBongDa_VaoBanView.TranslateTo(0, -m_dHeight, 200, null);
                    m_vBongDa_VaoBanView.HienAnNen(true);
                    Loading(false);
                }
            }
        }
        /// <summary>
        /// Opens the create-table screen. Its selection, create and error events are wired once to
        /// page methods when the view is first built. The current user id is copied into the view
        /// on every call, before it is shown.
        /// </summary>
        private async void Load_TaoBan_BongDa()
        {
            if (m_vBongDa_TaoBan_View == null)
            {
                m_vBongDa_TaoBan_View = new CustomViews.BongDa_TaoBan_View();
                AbsoluteLayout.SetLayoutFlags(m_vBongDa_TaoBan_View, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout.SetLayoutBounds(m_vBongDa_TaoBan_View, new Rectangle(0, m_dHeight, 1, 1));
                abs.Children.Add(m_vBongDa_TaoBan_View);
                m_vBongDa_TaoBan_View.ChonTranDau += Load_BongDa_Function;
                m_vBongDa_TaoBan_View.ChonLoaiBan += LoaiBan_Function;
                m_vBongDa_TaoBan_View.ChonCua += Load_MyComboBox_Function;
                m_vBongDa_TaoBan_View.TaoBanBongDaMoi += TaoBan_BongDa;
                m_vBongDa_TaoBan_View.TaoBanBongDaMoiLoi += ThongBao_BongDa_Function;
            }
            abs.RaiseChild(m_vBongDa_TaoBan_View);
            m_vBongDa_TaoBan_View.HienAnNen(false);
            m_vBongDa_TaoBan_View.id_user = (int)m_clsUsers.siId_user;
            m_vBongDa_TaoBan_View.IsVisible = true;
            await m_vBongDa_TaoBan_View.TranslateTo(0, -m_dHeight, 200, null);
            m_vBongDa_TaoBan_View.HienAnNen(true);
        }
        /// <summary>
        /// Opens the password screen, which handles either the level-1 password or the level-2
        /// password depending on the view's `trangThaiDoiMatKhauCap1_Cap2` flag. Input is checked
        /// in a fixed order, and the first failing rule shows its message, clears the spinner and
        /// stops. After that, the old and new values are MD5-hashed to uppercase hex, and the user
        /// record is reloaded and compared before anything is saved.
        /// </summary>
        private async void LoadDoiMatKhau()
        {
            if (m_vDoiMatKhauView == null)
            {
                m_vDoiMatKhauView = new CustomViews.DoiMatKhauView();
                AbsoluteLayout.SetLayoutFlags(m_vDoiMatKhauView, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout.SetLayoutBounds(m_vDoiMatKhauView, new Rectangle(0, m_dHeight, 1, 1));
                abs.Children.Add(m_vDoiMatKhauView);
                m_vDoiMatKhauView.Close_DoiMatKhau_Clicked += async (e, h) =>
                {
                    m_vDoiMatKhauView.HienAnNen(false);
                    // Closing slides the view back to its zero translation, which is its laid-out
                    // position one screen height below, then hides it.
                    await m_vDoiMatKhauView.TranslateTo(0, 0, 200, null);
                    m_vDoiMatKhauView.IsVisible = false;
                };
                m_vDoiMatKhauView.DongY_DoiMatKhau_Clicked += (o2, e2) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The sender is a three-element string array in the order old, new,
                        // confirmation. Fewer elements would throw here.
                        string[] s = (string[])o2;
                        string oldPassword = s[0];
                        string newPassword = s[1];
                        string newPassword2 = s[2];
                        // Comparing with "" under OrdinalIgnoreCase only matches the empty string,
                        // so whitespace-only input passes these checks.
                        if (oldPassword == null || oldPassword.Equals("", StringComparison.OrdinalIgnoreCase))
                        {
                            ThongBao("Chưa nhập mật khẩu cũ");
                            Loading(false);
                            return;
                        }
                        if (newPassword == null || newPassword.Equals("", StringComparison.OrdinalIgnoreCase))
                        {
                            ThongBao("Chưa nhập mật khẩu mới");
                            Loading(false);
                            return;
                        }
                        if (newPassword2 == null || newPassword2.Equals("", StringComparison.OrdinalIgnoreCase))
                        {
                            ThongBao("Chưa nhập lại mật khẩu mới");
                            Loading(false);
                            return;
                        }
                        // This check ignores case, so "Abc" and "abc" count as the same password
                        // and are rejected. The confirmation check below is case-sensitive.
                        if (oldPassword.Equals(newPassword, StringComparison.OrdinalIgnoreCase))
                        {
                            ThongBao("Mật khẩu mới giống mật khẩu cũ");
                            Loading(false);
                            return;
                        }
                        if (!newPassword.Equals(newPassword2))
                        {
                            ThongBao("Nhập lại mật khẩu mới không đúng");
                            Loading(false);
                            return;
                        }
                        // `CheckPassString` returns "OK" on success and otherwise a message, which
                        // is shown as is. All three inputs are checked, including the
                        // confirmation.
                        string str = CheckString.CheckPassString(oldPassword);
                        if (!str.Equals("OK", StringComparison.OrdinalIgnoreCase))
                        {
                            ThongBao(str);
                            Loading(false);
                            return;
                        }
                        str = CheckString.CheckPassString(newPassword);
                        if (!str.Equals("OK", StringComparison.OrdinalIgnoreCase))
                        {
                            ThongBao(str);
                            Loading(false);
                            return;
                        }
                        str = CheckString.CheckPassString(newPassword2);
                        if (!str.Equals("OK", StringComparison.OrdinalIgnoreCase))
                        {
                            ThongBao(str);
                            Loading(false);
                            return;
                        }
                        // A false result from `CheckSqlInjection` on any of the three inputs
                        // rejects the change with a generic wrong-password message.
                        if (!CheckString.CheckSqlInjection(oldPassword) || !CheckString.CheckSqlInjection(newPassword) || !CheckString.CheckSqlInjection(newPassword2))
                        {
                            ThongBao("Nhập sai mật khẩu");
                            Loading(false);
                            return;
                        }


                        // ASCII encoding replaces characters outside ASCII with '?' before
                        // hashing. Each hash byte is written as two uppercase hex digits, giving a
                        // 32-character string. The confirmation is never hashed, since it was only
                        // needed for the equality check above.
                        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
                        byte[] bytes = System.Text.ASCIIEncoding.ASCII.GetBytes(oldPassword);
                        byte[] hash = md5.ComputeHash(bytes);
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < hash.Length; i++)
                        {
                            sb.Append(hash[i].ToString("X2"));
                        }
                        oldPassword = sb.ToString();

                        //tạo md5
                        bytes = System.Text.ASCIIEncoding.ASCII.GetBytes(newPassword);
                        hash = md5.ComputeHash(bytes);
                        sb = new StringBuilder();
                        for (int i = 0; i < hash.Length; i++)
                        {
                            sb.Append(hash[i].ToString("X2"));
                        }
                        newPassword = sb.ToString();


                        // True selects the level-1 password (`sPassword`); false selects the
                        // level-2 password (`sPassword2`).
                        if (m_vDoiMatKhauView.trangThaiDoiMatKhauCap1_Cap2 == true)
                        {
                            // The user record is reloaded first, so the lock flag and stored hash
                            // reflect the database rather than the values cached at login.
                            m_clsUsers.SelectOne();
                            if ((bool)m_clsUsers.bIsVisible == false)
                            {
                                ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                                // A locked account sets the login/register flag and reopens that
                                // screen instead of continuing.
                                m_bIsDangNhap_DangKy = true;
                                Load_KhungDangNhap_DangKyAsync();
                                Loading(false);
                                return;

                            }
                            // The stored and computed hashes are compared case-insensitively, so
                            // stored hex in either case matches.
                            if (!((string)m_clsUsers.sPassword).Equals(oldPassword, StringComparison.OrdinalIgnoreCase))
                            {
                                ThongBao("Mật khẩu cũ không đúng");
                                Loading(false);
                                return;
                            }
                            m_clsUsers.sPassword = newPassword;
                            m_clsUsers.Update();
                            ThongBao("Đổi mật khẩu cấp 1 thành công!");
                            m_vDoiMatKhauView.HienAnNen(false);
                            await m_vDoiMatKhauView.TranslateTo(0, 0, 200, null);
                            m_vDoiMatKhauView.IsVisible = false;

                            // After a level-1 change, any remembered password in `Settings` is
                            // cleared, so a stored value no longer matches the account.
                            if (!Settings.LastPassword.Equals("", StringComparison.OrdinalIgnoreCase))
                            {
                                Settings.LastPassword = "";
                            }

                        }
                        else
                        {
                            m_clsUsers.SelectOne();
                            if ((bool)m_clsUsers.bIsVisible == false)
                            {
                                ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
                                m_bIsDangNhap_DangKy = true;
                                Load_KhungDangNhap_DangKyAsync();
                                Loading(false);
                                return;

                            }
                            // An empty level-2 value means level 2 is being created rather than
                            // changed. In that case the "old" input must match the level-1 hash,
                            // and the new hash becomes the first level-2 password.
                            if (((string)m_clsUsers.sPassword2).Equals("", StringComparison.OrdinalIgnoreCase))
                            {
                                if (!((string)m_clsUsers.sPassword).Equals(oldPassword, StringComparison.OrdinalIgnoreCase))
                                {
                                    ThongBao("Mật khẩu cấp 1 cũ không đúng");
                                    Loading(false);
                                    return;
                                }
                                m_clsUsers.sPassword2 = newPassword;

                                m_clsUsers.Update();
                                ThongBao("Tạo mật khẩu cấp 2 thành công!");
                                m_vDoiMatKhauView.HienAnNen(false);
                                await m_vDoiMatKhauView.TranslateTo(0, 0, 200, null);
                                m_vDoiMatKhauView.IsVisible = false;
                            }
                            else
                            {
                                if (!((string)m_clsUsers.sPassword2).Equals(oldPassword, StringComparison.OrdinalIgnoreCase))
                                {
                                    ThongBao("Mật khẩu cấp 2 cũ không đúng");
                                    Loading(false);
                                    return;
                                }
                                m_clsUsers.sPassword2 = newPassword;
                                m_clsUsers.Update();
                                ThongBao("Đổi mật khẩu cấp 2 thành công!");
                                m_vDoiMatKhauView.HienAnNen(false);
                                await m_vDoiMatKhauView.TranslateTo(0, 0, 200, null);
                                m_vDoiMatKhauView.IsVisible = false;
                            }
                        }
                        Loading(false);
                    });
                    Loading(true);

                };
            }
            abs.RaiseChild(m_vDoiMatKhauView);
            // The view receives the stored level-2 value each time it opens, so it reflects
            // whether a level-2 password exists now, not when the view was built.
            m_vDoiMatKhauView.Load((string)m_clsUsers.sPassword2);
            m_vDoiMatKhauView.IsVisible = true;
            m_vDoiMatKhauView.HienAnNen(false);
            await m_vDoiMatKhauView.TranslateTo(0, -m_dHeight, 200, null);
            m_vDoiMatKhauView.HienAnNen(true);

        }
    }
}
