/*
 * Code-behind event handlers for the main page. They react to taps and events from child views:
 * opening the lobby panels, showing maintenance notices for unavailable tables, placing bets in
 * the mini Tài xỉu view, and filling combo boxes for the football table setup. Most handlers queue
 * their work with Device.BeginInvokeOnMainThread and then call Loading(true), so the indicator is
 * up before the queued block runs; the block usually ends with Loading(false). The Tài xỉu
 * handlers share m_adTaiXiulocation, m_adTaiXiulocation_BanDau, m_dHeight and the view's trangThai
 * to resize and reposition m_vTaiXiuMiniView on each state change. Bets are checked against the
 * latest round and the user's gold, saved through m_clsUsers.Update and a clsLichSuTaiXiu.Insert,
 * and then shown in the label and the view.
 */
using Plugin.Settings;
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using GalmeVio.ClientLib;
using GalmeVio.CustomViews;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalmeVio
{
    public partial class MainPage : ContentPage
    {
        #region Sự kiên Events của View
        /// <summary>
        /// Opens the settings panel through Load_CaiDat, passing true.
        /// </summary>
        private void Menu_Click(object e, EventArgs h)
        {
            Load_CaiDat(true);
        }

        private void QuaTang_Click(object e, EventArgs h)
        {
            // The queued block runs after this handler returns, so the Loading(true) below takes
            // effect first and this block's Loading(false) clears it once LoadDoiSDT_GiftCode has
            // run.
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadDoiSDT_GiftCode(false);
                Loading(false);
            });
            Loading(true);
        }

        /// <summary>
        /// Shows the top-10 gold ranking in a panel that slides up from below the screen, creating
        /// that panel on first use only.
        /// </summary>
        private void BangXepHang_Click(object e, EventArgs h)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The panel is created once and reused, so later taps only reload its data and
                // animate it again.
                if (m_vBangXepHangView == null)
                {
                    m_vBangXepHangView = new BangXepHangView();
                    AbsoluteLayout.SetLayoutFlags(m_vBangXepHangView, AbsoluteLayoutFlags.SizeProportional);
                    // The size is proportional to the whole layout, but Y is the absolute
                    // m_dHeight, so the panel starts one screen height below the top and is hidden
                    // until it is translated.
                    AbsoluteLayout.SetLayoutBounds(m_vBangXepHangView, new Rectangle(0, m_dHeight, 1, 1));
                    abs.Children.Add(m_vBangXepHangView);
                }

                using (Classes.clsUsers _cls = new Classes.clsUsers())
                {
                    // Ranking rows come from SelectAll_Top10_Gold and are handed straight to the
                    // panel; the clsUsers instance is disposed when the using block ends, after
                    // the animation.
                    DataTable dt = _cls.SelectAll_Top10_Gold();

                    m_vBangXepHangView.LoadDuLieu(dt);

                    // The background is hidden while the panel moves and is shown again only after
                    // the await finishes.
                    m_vBangXepHangView.HienAnNen(false);

                    m_vBangXepHangView.IsVisible = true;
                    abs.RaiseChild(m_vBangXepHangView);
                    // TranslationY of -m_dHeight over 200 ms cancels the m_dHeight layout offset,
                    // so the panel ends at y = 0. TranslationY is absolute, so a second open lands
                    // in the same place.
                    await m_vBangXepHangView.TranslateTo(0, -m_dHeight, 200);
                    
                    m_vBangXepHangView.HienAnNen(true);

                    Loading(false);
                }
            });

            Loading(true);
        }

        /// <summary>
        /// Stores status 3 with the flag set to true, then asks for fresh character data for the
        /// current user; KetSat_Click does the same with the flag set to false.
        /// </summary>
        private void NganHang_Click(object e, EventArgs h)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // These shared fields are assigned before LayThongTinNhanVatTuSerVer is called;
                // apart from the user id cast to int, they are the only inputs this handler passes
                // on.
                m_iStatus = 3;
                m_bChuyenTien_KetSat = true;
                LayThongTinNhanVatTuSerVer((int)(m_clsUsers.siId_user));
            });

            Loading(true);
        }

        /// <summary>
        /// Same as NganHang_Click except that m_bChuyenTien_KetSat is false.
        /// </summary>
        private void KetSat_Click(object e, EventArgs h)
        {
            // No Loading(false) follows in this block, unlike the panel handlers above.
            Device.BeginInvokeOnMainThread(() =>
            {
                m_iStatus = 3;
                m_bChuyenTien_KetSat = false;
                LayThongTinNhanVatTuSerVer((int)(m_clsUsers.siId_user));
            });

            Loading(true);
        }

        private void TaiXiuHK_Click(object e, EventArgs h)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Status 6 is stored before the character data request for the current user.
                m_iStatus = 6;
                LayThongTinNhanVatTuSerVer((int)(m_clsUsers.siId_user));
            });
            Loading(true);
        }

        private void BongDa_Click(object e, EventArgs h)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Status 5 is stored before the character data request for the current user.
                m_iStatus = 5;
                LayThongTinNhanVatTuSerVer((int)(m_clsUsers.siId_user));
            });
            Loading(true);
        }

        /// <summary>
        /// This handler and the ones after it, down to BanChan_Click, only show a fixed notice
        /// through ThongBao_time with 500 as its time argument; none of them opens a table or
        /// touches the loading indicator.
        /// </summary>
        private void BanPoker_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Poker đang bảo trì", 500);
        }

        private void BanBaCay_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Ba cây đang bảo trì", 500);
        }

        private void BanTienLen_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Tiến lên miềm nam đang bảo trì", 500);
        }

        private void BanPhom_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Phỏm đang bảo trì", 500);
        }

        private void BanXocDia_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Xóc đĩa đang bảo trì", 500);
        }

        private void XoSoView_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Xổ số đang bảo trì", 500);
        }

        private void BanSam_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Sâm đang bảo trì", 500);
        }

        private void BanDoMin_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Dò mìn đang bảo trì", 500);
        }

        private void BanXepHinh_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Xếp hình đang bảo trì", 500);
        }

        /// <summary>
        /// Same pattern as the maintenance handlers above it.
        /// </summary>
        private void BanChan_Click(object e, EventArgs h)
        {
            ThongBao_time("Xin lỗi! Chắn đang bảo trì", 500);
        }
        #endregion

        #region Tài xỉu
        /// <summary>
        /// Hides the drag result overlay and the mini view, and turns off the dice result display
        /// in the view.
        /// </summary>
        private void HienAndragView_Click(object e, EventArgs h)
        {
            DragHienThiKetQua.IsVisible = false;
            m_vTaiXiuMiniView.IsVisible = false;
            m_vTaiXiuMiniView.HienAnXucSacKQ(false);
        }

        /// <summary>
        /// Picks the Tài side in the mini view. It first checks that the latest round is open and
        /// that this user may still bet on this side, and only then grows the view from state 1 to
        /// 2 or from 3 to 4.
        /// </summary>
        private void LocationTai_Click(object o, EventArgs e2)
        {
            using (Classes.clsTaiXiuGames taiXiu = new Classes.clsTaiXiuGames())
            {
                // Loads the latest round; equal start and end times count as an open round, and
                // any difference refuses the bet with a 2000 ms notice.
                taiXiu.SelectOne_TOP1();
                if ((DateTime)taiXiu.daStartTime != (DateTime)taiXiu.daEndTime)
                {
                    ThongBao_time("Hết thời gian đặt cược", 2000);
                    return;
                }

                using (Classes.clsLichSuTaiXiu lichSu = new Classes.clsLichSuTaiXiu())
                {
                    lichSu.iId_user = m_clsUsers.siId_user;
                    lichSu.iId_taiXiu = taiXiu.iId_taiXiu;
                    // A result of 0 blocks this handler and a result of 1 blocks
                    // LocationXiu_Click, so each side rejects one of the two values. On refusal an
                    // expanded view (state 2) is shrunk back to state 1 before returning.
                    if (lichSu.Select_With_IdTaiXiu_IdUser() == 0)
                    {
                        ThongBao_time("Bạn chỉ có thể đặt ở một cửa", 2000);
                        switch (Device.RuntimePlatform)
                        {
                            case Device.iOS:
                                switch (m_vTaiXiuMiniView.trangThai)
                                {
                                    case 2:
                                        // On iOS m_adTaiXiulocation[0] is treated as the right
                                        // edge: X = location[0] − width. For example, with
                                        // m_dHeight 400 and location[0] 800 the compact 388 × 176
                                        // view starts at X 412.
                                        AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                        new Rectangle(m_adTaiXiulocation[0] - 0.97 * m_dHeight,
                                                        m_adTaiXiulocation[1],
                                                        0.97 * m_dHeight,
                                                        0.44 * m_dHeight));
                                        m_vTaiXiuMiniView.HienThiTrangThai(1);
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case Device.Android:
                            default:
                                switch (m_vTaiXiuMiniView.trangThai)
                                {
                                    case 2:
                                        // On Android the stored starting point
                                        // m_adTaiXiulocation_BanDau is used directly as the
                                        // top-left corner.
                                        AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                        new Rectangle(
                                                m_adTaiXiulocation_BanDau[0],
                                                m_adTaiXiulocation_BanDau[1],
                                                0.97 * m_dHeight,
                                                0.44 * m_dHeight));
                                        m_vTaiXiuMiniView.HienThiTrangThai(1);
                                        break;
                                    default:
                                        break;
                                }
                                break;
                        }

                        return;
                    }
                }

                // The chosen side is kept in the view; DatCuoc_Click later reads it as
                // bBetLocation.
                m_vTaiXiuMiniView.chonTaiXiu = true;
            }

            // States 1 and 3 are grown to their tall versions 2 and 4; states 2 and 4 are only
            // shown again with no change to the bounds.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    switch (m_vTaiXiuMiniView.trangThai)
                    {
                        case 1:
                            if (m_adTaiXiulocation[1] > 0.25 * m_dHeight)
                            {
                                // The subtraction reduces to 0.25 × m_dHeight, so a view lower
                                // than a quarter of the screen is lifted to it. Example: height
                                // 400, Y 150 > 100, so Y becomes 100 and the 300 px tall view
                                // still fits.
                                m_adTaiXiulocation[1] = m_adTaiXiulocation[1] - (m_adTaiXiulocation[1] - 0.25 * m_dHeight);
                            }

                            // The tall form is 0.97 × m_dHeight wide and 0.75 × m_dHeight high,
                            // against 0.44 × m_dHeight for state 1.
                            AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                new Rectangle(m_adTaiXiulocation[0] - 0.97 * m_dHeight,
                                                m_adTaiXiulocation[1],
                                                0.97 * m_dHeight,
                                                0.75 * m_dHeight));

                            m_vTaiXiuMiniView.HienThiTrangThai(2);
                            break;
                        case 2:
                            m_vTaiXiuMiniView.HienThiTrangThai(2);
                            break;
                        case 3:
                            if (m_adTaiXiulocation[1] > 0.25 * m_dHeight)
                            {
                                m_adTaiXiulocation[1] = m_adTaiXiulocation[1] - (m_adTaiXiulocation[1] - 0.25 * m_dHeight);
                            }

                            // State 3 uses the wider 1.41 × m_dHeight layout and moves to state 4
                            // with the same height clamp as state 1.
                            AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                new Rectangle(m_adTaiXiulocation[0] - 1.41 * m_dHeight,
                                                m_adTaiXiulocation[1],
                                                1.41 * m_dHeight,
                                                0.75 * m_dHeight));

                            m_vTaiXiuMiniView.HienThiTrangThai(4);
                            break;
                        case 4:
                            m_vTaiXiuMiniView.HienThiTrangThai(4);
                            break;
                        default:
                            break;
                    }
                    break;
                case Device.Android:
                default:
                    switch (m_vTaiXiuMiniView.trangThai)
                    {
                        case 1:
                            if (m_adTaiXiulocation[1] > 0.25 * m_dHeight)
                            {
                                // The Android start point is moved up by the same excess before
                                // the location is clamped. Example: height 400, location Y 150,
                                // start Y 180: excess 50, so the start becomes 130 and the
                                // location becomes 100. The order matters because the excess is
                                // read from the unclamped location.
                                m_adTaiXiulocation_BanDau[1] = m_adTaiXiulocation_BanDau[1] - (m_adTaiXiulocation[1] - 0.25 * m_dHeight);
                                m_adTaiXiulocation[1] = 0.25 * m_dHeight;
                            }

                            AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                new Rectangle(
                                    m_adTaiXiulocation_BanDau[0],
                                    m_adTaiXiulocation_BanDau[1],
                                    0.97 * m_dHeight,
                                    0.75 * m_dHeight));

                            m_vTaiXiuMiniView.HienThiTrangThai(2);
                            break;
                        case 2:
                            m_vTaiXiuMiniView.HienThiTrangThai(2);
                            break;
                        case 3:
                            if (m_adTaiXiulocation[1] > 0.25 * m_dHeight)
                            {
                                // Same clamp as case 1, applied before the wide state-4 layout.
                                m_adTaiXiulocation_BanDau[1] = m_adTaiXiulocation_BanDau[1] - (m_adTaiXiulocation[1] - 0.25 * m_dHeight);
                                m_adTaiXiulocation[1] = 0.25 * m_dHeight;
                            }

                            AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                new Rectangle(
                                        m_adTaiXiulocation_BanDau[0],
                                        m_adTaiXiulocation_BanDau[1],
                                        1.41 * m_dHeight,
                                        0.75 * m_dHeight));

                            m_vTaiXiuMiniView.HienThiTrangThai(4);
                            break;
                        case 4:
                            m_vTaiXiuMiniView.HienThiTrangThai(4);
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks the Xỉu side. The checks match LocationTai_Click, except that a history result of
        /// 1 is refused and chonTaiXiu is set to false.
        /// </summary>
        private void LocationXiu_Click(object o, EventArgs e2)
        {
            using (Classes.clsTaiXiuGames taiXiu = new Classes.clsTaiXiuGames())
            {
                taiXiu.SelectOne_TOP1();
                if ((DateTime)taiXiu.daStartTime != (DateTime)taiXiu.daEndTime)
                {
                    ThongBao_time("Hết thời gian đặt cược", 2000);
                    return;
                }

                using (Classes.clsLichSuTaiXiu lichSu = new Classes.clsLichSuTaiXiu())
                {
                    lichSu.iId_user = m_clsUsers.siId_user;
                    lichSu.iId_taiXiu = taiXiu.iId_taiXiu;
                    // On refusal an expanded view is shrunk back to state 1 with the same bounds
                    // rules as the Tài handler.
                    if (lichSu.Select_With_IdTaiXiu_IdUser() == 1)
                    {
                        ThongBao_time("Bạn chỉ có thể đặt ở một cửa", 2000);
                        switch (Device.RuntimePlatform)
                        {
                            case Device.iOS:
                                switch (m_vTaiXiuMiniView.trangThai)
                                {
                                    case 2:
                                        AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                        new Rectangle(m_adTaiXiulocation[0] - 0.97 * m_dHeight,
                                                        m_adTaiXiulocation[1],
                                                        0.97 * m_dHeight,
                                                        0.44 * m_dHeight));
                                        m_vTaiXiuMiniView.HienThiTrangThai(1);
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case Device.Android:
                            default:
                                switch (m_vTaiXiuMiniView.trangThai)
                                {
                                    case 2:
                                        AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                        new Rectangle(m_adTaiXiulocation_BanDau[0],
                                                        m_adTaiXiulocation_BanDau[1],
                                                        0.97 * m_dHeight,
                                                        0.44 * m_dHeight));
                                        m_vTaiXiuMiniView.HienThiTrangThai(1);
                                        break;
                                    default:
                                        break;
                                }
                                break;
                        }

                        return;
                    }
                }

                // False here is saved as bBetLocation = false by DatCuoc_Click.
                m_vTaiXiuMiniView.chonTaiXiu = false;
            }

            // Only states 1 and 2 are handled in this switch; states 3 and 4 leave the view as it
            // is.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    switch (m_vTaiXiuMiniView.trangThai)
                    {
                        case 1:
                            if (m_adTaiXiulocation[1] > 0.25 * m_dHeight)
                            {
                                m_adTaiXiulocation[1] = m_adTaiXiulocation[1] - (m_adTaiXiulocation[1] - 0.25 * m_dHeight);
                            }

                            AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                new Rectangle(m_adTaiXiulocation[0] - 0.97 * m_dHeight,
                                                m_adTaiXiulocation[1],
                                                0.97 * m_dHeight,
                                                0.75 * m_dHeight));

                            m_vTaiXiuMiniView.HienThiTrangThai(2);
                            break;
                        case 2:
                            m_vTaiXiuMiniView.HienThiTrangThai(2);
                            break;
                        default:
                            break;
                    }
                    break;
                case Device.Android:
                default:
                    switch (m_vTaiXiuMiniView.trangThai)
                    {
                        case 1:
                            if (m_adTaiXiulocation[1] > 0.25 * m_dHeight)
                            {
                                // Same start-point shift as the Tài handler: the excess over 0.25
                                // × m_dHeight is taken from the start Y before the location Y is
                                // clamped.
                                m_adTaiXiulocation_BanDau[1] = m_adTaiXiulocation_BanDau[1] - (m_adTaiXiulocation[1] - 0.25 * m_dHeight);
                                m_adTaiXiulocation[1] = 0.25 * m_dHeight;
                            }

                            AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                                new Rectangle(
                                    m_adTaiXiulocation_BanDau[0],
                                    m_adTaiXiulocation_BanDau[1],
                                    0.97 * m_dHeight,
                                    0.75 * m_dHeight));

                            m_vTaiXiuMiniView.HienThiTrangThai(2);
                            break;
                        case 2:
                            m_vTaiXiuMiniView.HienThiTrangThai(2);
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Stores the view's reported position. A direct cast is used, so a sender that is not a
        /// Double[] throws InvalidCastException.
        /// </summary>
        private void LocationMoi_Click(object o, EventArgs e2)
        {
            m_adTaiXiulocation = (Double[])o;

        }

        private void TroVe_Click(object o, EventArgs e2)
        {
            // Hides only the drag result overlay and leaves the mini view visible.
            DragHienThiKetQua.IsVisible = false;
        }

        private void LocationStart_Click(object o, EventArgs e2)
        {
            if (o != null)
            {
                // Uses as, so a non-null sender of another type yields null here and the array is
                // then replaced by the new zeroed one below.
                m_adTaiXiulocation = o as Double[];
            }

            if (m_adTaiXiulocation == null)
            {
                // Guarantees a two-element array, so the [0] and [1] reads in the layout code
                // never hit null; its default is (0, 0).
                m_adTaiXiulocation = new Double[2];
            }
        }

        private void BangTaiXiu_Click(object o, EventArgs e2)
        {
            // Loads the Tài xỉu ranking in the queued block and clears the indicator that the
            // Loading(true) below raised.
            Device.BeginInvokeOnMainThread(() =>
            {
                Load_TopTaiXiuMini();
                Loading(false);
            });

            Loading(true);
        }

        private void LichSuTaiXiu_Click(object e, EventArgs h)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Loads the current round's bet history, using the same queue-then-Loading(true)
                // order.
                Load_LichSuDatCuoc1VanTaiXiu_Mini();
                Loading(false);
            });

            Loading(true);
        }

        /// <summary>
        /// Shows the user's full Tài xỉu history in a panel that is created once, starts one screen
        /// height below and slides up over 200 ms, like the ranking panel.
        /// </summary>
        private void LichSuTaiXiuDayDu_Click(object e, EventArgs h)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (m_vLichSuChoiTaiXiu == null)
                {
                    m_vLichSuChoiTaiXiu = new LichSuChoiTaiXiu();
                    AbsoluteLayout.SetLayoutFlags(m_vLichSuChoiTaiXiu, AbsoluteLayoutFlags.SizeProportional);
                    AbsoluteLayout.SetLayoutBounds(m_vLichSuChoiTaiXiu, new Rectangle(0, m_dHeight, 1, 1));
                    abs.Children.Add(m_vLichSuChoiTaiXiu);
                }

                using (Classes.clsLichSuTaiXiu cls = new Classes.clsLichSuTaiXiu())
                {
                    cls.iId_user = m_clsUsers.siId_user;
                    // The rows are filtered by the current user's id, which is set just before the
                    // query.
                    DataTable dt = cls.SelectOne_With_IdUser();

                    m_vLichSuChoiTaiXiu.LoadDuLieu(dt);

                    abs.RaiseChild(m_vLichSuChoiTaiXiu);

                    m_vLichSuChoiTaiXiu.HienAnNen(false);

                    m_vLichSuChoiTaiXiu.IsVisible = true;
                    await m_vLichSuChoiTaiXiu.TranslateTo(0, -m_dHeight, 200);

                    m_vLichSuChoiTaiXiu.HienAnNen(true);
                    // The panel is raised again after the await, so it ends above any child raised
                    // while the animation ran.
                    abs.RaiseChild(m_vLichSuChoiTaiXiu);

                    Loading(false);
                }
            });

            Loading(true);
        }

        /// <summary>
        /// Shows the pattern board for the last 100 rounds; the board is built with the page's
        /// width and height and reused after the first tap.
        /// </summary>
        private void Cau_Click(object e, EventArgs h)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                using (Classes.clsTaiXiuGames taiXiu = new Classes.clsTaiXiuGames())
                {
                    // The query runs before the view exists, so the data is ready when the board
                    // is created or raised.
                    DataTable dt = taiXiu.Select_Top100();

                    if (m_vCauTaiXiuMiniView == null)
                    {
                        m_vCauTaiXiuMiniView = new CauTaiXiuMiniView(m_dWidth, m_dHeight);
                        AbsoluteLayout.SetLayoutFlags(m_vCauTaiXiuMiniView, AbsoluteLayoutFlags.SizeProportional);
                        AbsoluteLayout.SetLayoutBounds(m_vCauTaiXiuMiniView, new Rectangle(0, m_dHeight, 1, 1));
                        abs.Children.Add(m_vCauTaiXiuMiniView);
                    }

                    abs.RaiseChild(m_vCauTaiXiuMiniView);
                    m_vCauTaiXiuMiniView.HienAnNen(false);

                    m_vCauTaiXiuMiniView.HienThiDuLieu(dt);

                    m_vCauTaiXiuMiniView.IsVisible = true;
                    await m_vCauTaiXiuMiniView.TranslateTo(0, -m_dHeight, 200);

                    m_vCauTaiXiuMiniView.HienAnNen(true);

                    Loading(false);
                }
            });

            Loading(true);
        }

        /// <summary>
        /// Places a bet. The amount arrives boxed in the sender and must be an Int64, because
        /// unboxing to any other numeric type throws.
        /// </summary>
        private void DatCuoc_Click(Object o, EventArgs ee)
        {
            Int64 tienDatCuoc = (Int64)o;
            // A zero amount means no bet: an expanded view (state 2) is shrunk to state 1 and the
            // method returns without touching the database.
            if (tienDatCuoc.Equals(0))
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        switch (m_vTaiXiuMiniView.trangThai)
                        {
                            case 2:
                                AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                        new Rectangle(
                                m_adTaiXiulocation[0] - 0.97 * m_dHeight,
                                m_adTaiXiulocation[1],
                                0.97 * m_dHeight,
                                0.44 * m_dHeight));
                                m_vTaiXiuMiniView.HienThiTrangThai(1);
                                break;
                            default:
                                break;
                        }
                        break;
                    case Device.Android:
                    default:
                        switch (m_vTaiXiuMiniView.trangThai)
                        {
                            case 2:
                                AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                        new Rectangle(
                                m_adTaiXiulocation_BanDau[0],
                                m_adTaiXiulocation_BanDau[1],
                                0.97 * m_dHeight,
                                0.44 * m_dHeight));
                                m_vTaiXiuMiniView.HienThiTrangThai(1);
                                break;
                            default:
                                break;
                        }
                        break;
                }
                return;
            }

            using (Classes.clsTaiXiuGames taiXiu = new Classes.clsTaiXiuGames())
            {
                taiXiu.SelectOne_TOP1();
                // The round must be open, meaning equal start and end times, as in the side
                // handlers.
                if ((DateTime)taiXiu.daEndTime != (DateTime)taiXiu.daStartTime)
                {
                    ThongBao_time("Hết thời gian đặt cược", 2000);
                    return;
                }

                // This test reads the gold value held in m_clsUsers before the SelectOne refresh
                // below.
                if (m_clsUsers.lGold == 0)
                {
                    ThongBao_time("Không đủ tiền đặt cược", 2000);
                    return;
                }

                tienDatCuoc = (Int64)o;
                // A negative amount skips the whole block, and nothing is deducted or recorded.
                if (tienDatCuoc > 0)
                {
                    // Reloads the user row, so the lock flag and the gold used below come from
                    // storage.
                    m_clsUsers.SelectOne();

                    // A locked account gets a notice, is sent back to the login/registration frame
                    // with m_bIsDangNhap_DangKy set, and the indicator is cleared.
                    if (!(bool)m_clsUsers.bIsVisible)
                    {
                        ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");

                        m_bIsDangNhap_DangKy = true;
                        Load_KhungDangNhap_DangKyAsync();
                        Loading(false);
                        return;
                    }

                    // The bet is capped at the available gold. Example: gold 300, bet 500, so the
                    // stake becomes 300 and gold ends at 0.
                    if (tienDatCuoc > (Int64)m_clsUsers.lGold)
                    {
                        tienDatCuoc = (Int64)m_clsUsers.lGold;
                    }


                    #region margin to take bet amount
                    // Gold is deducted and saved before the history row is inserted, so the stored
                    // balance already reflects the stake.
                    m_clsUsers.lGold = m_clsUsers.lGold - tienDatCuoc;
                    m_clsUsers.Update();
                    #endregion

                    #region Lưu lịch sử đặt cược

                    using (Classes.clsLichSuTaiXiu lichSu = new Classes.clsLichSuTaiXiu())
                    {
                        lichSu.iId_taiXiu = taiXiu.iId_taiXiu;
                        lichSu.iId_user = m_clsUsers.siId_user;
                        // The side from LocationTai_Click or LocationXiu_Click is stored as true
                        // for Tài and false for Xỉu.
                        if (m_vTaiXiuMiniView.chonTaiXiu)
                        {
                            lichSu.bBetLocation = true;
                        }
                        else
                        {
                            lichSu.bBetLocation = false;
                        }
                        lichSu.lBetMoney = tienDatCuoc;
                        // lLateMoney starts at 0 for every new bet row.
                        lichSu.lLateMoney = 0;
                        lichSu.Insert();
                    }
                    #endregion

                    // N0 formats with group separators and no decimals; for example 1234567 prints
                    // as 1,234,567 in a culture that uses commas.
                    lbTongTien.Text = ((Int64)m_clsUsers.lGold).ToString("N0");

                    // The view is told the stake after the cap, which can be less than the amount
                    // requested.
                    m_vTaiXiuMiniView.HienThiSoTienDatCuoc(tienDatCuoc);
                    tienDatCuoc = 0;
                }
            }


        }
        #endregion

        #region Load thong bao

        /// <summary>
        /// Shows the notice text carried in the sender, after shrinking an expanded mini view
        /// (state 2) so it does not cover the message. States 1 and 3 are left as they are.
        /// </summary>
        private void ThongBao_Function(Object o, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                switch (m_vTaiXiuMiniView.trangThai)
                {
                    #region TrangThaiTaiXiu
                    case 1:
                        break;
                    case 2:
                        // The same iOS right-edge bounds as the side handlers, back to the compact
                        // 0.44 × m_dHeight height.
                        AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                            new Rectangle(m_adTaiXiulocation[0] - 0.97 * m_dHeight,
                                            m_adTaiXiulocation[1],
                                            0.97 * m_dHeight,
                                            0.44 * m_dHeight));
                        m_vTaiXiuMiniView.HienThiTrangThai(1);
                        break;
                    case 3:
                        break;
                    default:
                        break;
                        #endregion

                }
            }
            else
            {
                switch (m_vTaiXiuMiniView.trangThai)
                {
                    #region TrangThaiTaiXiu
                    case 1:
                        break;
                    case 2:
                        AbsoluteLayout.SetLayoutBounds(m_vTaiXiuMiniView,
                            new Rectangle(
                                    m_adTaiXiulocation_BanDau[0],
                                    m_adTaiXiulocation_BanDau[1],
                                    0.97 * m_dHeight,
                                    0.44 * m_dHeight));
                        m_vTaiXiuMiniView.HienThiTrangThai(1);
                        break;
                    case 3:
                        break;
                    default:
                        break;
                        #endregion

                }
            }

            // The sender must be a String or null; any other type throws on the cast.
            ThongBao((String)o);
        }

        /// <summary>
        /// Stores the lock request text and opens confirm dialog 17 for exactly "Khoa" (ordinal,
        /// case-sensitive) or 18 for anything else, including null. The work is queued after
        /// Loading(true).
        /// </summary>
        private void ThongBao_KhoaBan(Object o, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
                        {
                            // m_skhoaBanBD is kept in a shared field, where it stays after this
                            // handler returns.
                            m_skhoaBanBD = (String)o;
                            if (m_skhoaBanBD == "Khoa")
                            {
                                Load_OKCancel(17);
                            }
                            else
                            {
                                Load_OKCancel(18);
                            }
                        });
            Loading(true);
        }

        /// <summary>
        /// Same choice between dialogs 17 and 18 as ThongBao_KhoaBan, but it runs at once and
        /// leaves the loading indicator alone.
        /// </summary>
        private void KhoaBan_Function(Object o, EventArgs e)
        {
            m_skhoaBanBD = (String)o;
            if (m_skhoaBanBD == "Khoa")
            {
                Load_OKCancel(17);
                return;
            }
            Load_OKCancel(18);
        }

        /// <summary>
        /// Shows the indicator and then clears it in the queued block, so it stays visible only
        /// until queued work ahead of it has run.
        /// </summary>
        private void Loading_Function(object e, EventArgs h)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Loading(false);
            });
            Loading(true);
        }
        #endregion

        #region BANG BÓNG ĐÁ
        /// <summary>
        /// Switches the football setup view to its match-picking state and fills the combo box with
        /// every record returned by SelectAll_ChuaTongKet, pairing each id_keoBongDa with its name.
        /// </summary>
        void Load_BongDa_Function(object o, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
                {
                    m_vBongDa_TaoBan_View.trangThai = (byte)CommonPokerGames.BongDaTrangThai.TaoBanBongDa;
                    using (Classes.clsKeoBongDa cls = new Classes.clsKeoBongDa())
                    {
                        DataTable dt = cls.SelectAll_ChuaTongKet();
                        // The combo structure is sized to the row count, so an empty table gives
                        // an empty list, not an error.
                        Structs.strMyComboBox str_cbx = new Structs.strMyComboBox(dt.Rows.Count);
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Direct unboxing requires id_keoBongDa to be stored as Int32 and name
                            // as a String; a DBNull in either column throws InvalidCastException.
                            str_cbx.id_NoiDung[i] = (Int32)dt.Rows[i]["id_keoBongDa"];
                            str_cbx.NoiDung[i] = (String)dt.Rows[i]["name"];
                        }
                        dt = null;
                        Load_MyComboBox(str_cbx);
                    }
                    Loading(false);
                });
            Loading(true);
        }
        /// <summary>
        /// Switches the setup view to table-type selection and lists every table type from the
        /// database.
        /// </summary>
        void LoaiBan_Function(object o, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
                    {
                        m_vBongDa_TaoBan_View.trangThai = (byte)CommonPokerGames.BongDaTrangThai.ChonLoaiBan;
                        using (Classes.clsLoaiBanBongDa loaiBan = new Classes.clsLoaiBanBongDa())
                        {
                            DataTable dt = loaiBan.SelectAll();
                            Structs.strMyComboBox strBan = new Structs.strMyComboBox(dt.Rows.Count);
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // id_loaiBanBongDa is unboxed as byte, so the column value must be
                                // a boxed byte.
                                strBan.id_NoiDung[i] = (byte)dt.Rows[i]["id_loaiBanBongDa"];
                                strBan.NoiDung[i] = (String)dt.Rows[i]["name"];
                            }
                            dt = null;
                            Load_MyComboBox(strBan);
                        }

                        Loading(false);
                    });
            Loading(true);
        }

        /// <summary>
        /// Builds a two-choice list for the selected table type, with ids 1 and 2. The view state
        /// is changed even when no list is loaded.
        /// </summary>
        void Load_MyComboBox_Function(object o, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
                    {
                        m_vBongDa_TaoBan_View.trangThai = (byte)CommonPokerGames.BongDaTrangThai.LuaMuaKhach;
                        // The pairs are fixed per type: home/away for win-lose and kick-off,
                        // Tài/Xỉu for over-under, and even/odd for the last type.
                        Structs.strMyComboBox strBang = new Structs.strMyComboBox(2);
                        switch ((String)o)
                        {
                            case "Thắng/Thua":
                                strBang.id_NoiDung[0] = 1;
                                strBang.id_NoiDung[1] = 2;
                                strBang.NoiDung[0] = "Chủ";
                                strBang.NoiDung[1] = "Khách";
                                Load_MyComboBox(strBang);
                                break;
                            case "Tài/Xỉu":
                                strBang.id_NoiDung[0] = 1;
                                strBang.id_NoiDung[1] = 2;
                                strBang.NoiDung[0] = "Tài";
                                strBang.NoiDung[1] = "Xỉu";
                                Load_MyComboBox(strBang);
                                break;
                            case "Giao bóng":
                                strBang.id_NoiDung[0] = 1;
                                strBang.id_NoiDung[1] = 2;
                                strBang.NoiDung[0] = "Chủ";
                                strBang.NoiDung[1] = "Khách";
                                Load_MyComboBox(strBang);
                                break;
                            case "Chẵn lẻ":
                                strBang.id_NoiDung[0] = 1;
                                strBang.id_NoiDung[1] = 2;
                                strBang.NoiDung[0] = "Chẵn";
                                strBang.NoiDung[1] = "Lẻ";
                                Load_MyComboBox(strBang);
                                break;
                            // An empty selection shows a notice instead of a list.
                            case "":
                                ThongBao("Chưa chọn loại bàn");
                                break;
                            // Any other text loads nothing; only the indicator is cleared below.
                            default:
                                break;
                        }
                        Loading(false);
                    });
            Loading(true);
        }

        /// <summary>
        /// Clears the indicator at once and then shows the football notice text from the sender,
        /// with no queuing.
        /// </summary>
        void ThongBao_BongDa_Function(Object o, EventArgs e)
        {
            Loading(false);
            ThongBao((String)o);
        }
        #endregion
    }
}
