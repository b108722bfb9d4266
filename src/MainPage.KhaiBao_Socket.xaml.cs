using Xamarin.Forms;
using Newtonsoft.Json;
using GalmeVio.Classes;
using Plugin.Settings;
using Xamarin.Essentials;
using Plugin.Settings.Abstractions;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GalmeVio.CustomViews;

namespace GalmeVio
{
    public partial class MainPage : ContentPage
    {
        #region Declare variables

        /// <summary>The signed-in user.</summary>
        clsUsers m_clsUsers;

        /// <summary>The page's size, which every panel is placed from.</summary>
        double m_dWidth, m_dHeight;

        /// <summary>
        /// The screen shown: 0 sign-in, 1 register, 2 home, 3 bank, 4 profile, 5 football, 6 live
        /// room, 9 waiting on the server; -2 when the program ends.
        /// </summary>
        int m_iStatus;

        /// <summary>True while the sign-in form is shown, false for the register form.</summary>
        bool m_bIsDangNhap_DangKy;

        /// <summary>The connection to the game server.</summary>
        TcpClient _clientSocket;
        StreamWriter m_swGuiDi;

        /// <summary>The app's version, sent with the sign-in and register requests.</summary>
        int m_iphienBan;

        /// <summary>Where the mini game window stands: its top right, and its first top left.</summary>
        double[] m_adTaiXiulocation;
        double[] m_adTaiXiulocation_BanDau;

        int m_iThoigianDemNguocTaiXiuMini;
        int m_iId_taiXiuMini_HienTai;
        int m_iIdtaiXiuMini;
        byte m_bKetQuaVanTaiXiu;
        byte m_byteTrangThaiLoadLichSuDatCuocTaiXiuMini;
        byte m_byteTrangThaiCuaSoDatCuocTaiXiu;
        bool m_bTrangThaiAnHienMiniGame;
        byte m_bTrangThaiNgoaiSanAo;
        bool m_bKiemTraPhienBan;

        /// <summary>
        /// Numbers read by index: [28] 0 shows the mini game's buttons, [37] and [38] the amounts that
        /// the Tài and the Xỉu bet forms open with.
        /// </summary>
        long[] m_alThongSo = new long[39];

        /// <summary>Which pane the bank opens on: true the transfer, false the safe.</summary>
        bool m_bChuyenTien_KetSat;

        /// <summary>2 to deposit into the safe, 3 to withdraw from it.</summary>
        byte m_bTrangThaiMenu_GuiRutGold;

        /// <summary>The football table open, and "Khoa" or "MoKhoa" for the lock asked.</summary>
        int m_iidBanBongDa;
        string m_skhoaBanBD;

        HomeView m_vHomeView;
        MainMenuView m_vMainMenuView;
        ChatChungView m_vChatChungView;
        UserInfoView m_vUserInfoView;
        DoiMatKhauView m_vDoiMatKhauView;
        GiftCodeView m_vGiftCodeView;
        BangXepHangView m_vBangXepHangView;
        ChuyenTien_KetAnToan m_vChuyenTien_KetAnToan;
        LichSuGiaoDichView m_vLichSuGiaoDichView;
        Gui_RutGold m_vGui_RutGold;
        DanhSachDaiLy m_vDanhSachDaiLy;
        TaiXiuMiniView m_vTaiXiuMiniView;
        DatCuocTaiXiuMiniView m_vDatCuocTaiXiuMiniView;
        LichSuDatCuocTaiXiuMiniView m_vLichSuDatCuocTaiXiuMiniView;
        LichSuChoiTaiXiu m_vLichSuChoiTaiXiu;
        CauTaiXiuMiniView m_vCauTaiXiuMiniView;
        TopTaiXiu m_vTopTaiXiu;
        TaiXiuLiveHKView m_vTaiXiuLiveHKView;
        LichSuTaiXiuHKView m_vLichSuTaiXiuHKView;
        CauTaiXiuHKView m_vCauTaiXiuHKView;
        BongDaView m_vBongDaView;
        BongDa_TaoBan_View m_vBongDa_TaoBan_View;
        BongDa_VaoBanView m_vBongDa_VaoBanView;
        MyComboBoxView m_vMyComboBoxView;
        LichSuBongDaView m_vLichSuBongDaView;

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the size of the page shown before it (the splash fills the screen) and opens on
        /// the sign-in form.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
            m_dWidth = Xamarin.Forms.Application.Current.MainPage.Width;
            m_dHeight = Xamarin.Forms.Application.Current.MainPage.Height;
            m_adTaiXiulocation_BanDau = new double[] { (m_dWidth - 0.97 * m_dHeight) / 2, 0.28 * m_dHeight };
            m_adTaiXiulocation = new double[] { m_adTaiXiulocation_BanDau[0] + 0.97 * m_dHeight, m_adTaiXiulocation_BanDau[1] };
            m_bIsDangNhap_DangKy = true;
            Load_KhungDangNhap_DangKyAsync();
        }

        #endregion

        #region Socket

        /// <summary>
        /// Connects to the game server (setting GALMEVIO_SERVER, host:port) unless already
        /// connected, and starts reading its messages, one JSON a line.
        /// </summary>
        void Connect()
        {
            if (_clientSocket != null && _clientSocket.Connected)
                return;
            string[] server = (Environment.GetEnvironmentVariable("GALMEVIO_SERVER") ?? "127.0.0.1:7777").Split(':');
            try
            {
                _clientSocket = new TcpClient();
                _clientSocket.Connect(server[0], Convert.ToInt32(server[1]));
            }
            catch (SocketException)
            {
                ThongBao("Không kết nối được máy chủ");
                return;
            }
            var stream = _clientSocket.GetStream();
            m_swGuiDi = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            var reader = new StreamReader(stream, Encoding.UTF8);
            Task.Run(async () =>
            {
                try
                {
                    string line;
                    while ((line = await reader.ReadLineAsync()) != null)
                    {
                        string rec = line;
                        Device.BeginInvokeOnMainThread(async () => await XuLyGoiTinNhanDuocTuServerAsync(rec));
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            });
        }

        /// <summary>
        /// Sends one message; nothing is sent while not connected.
        /// </summary>
        void Send(string json)
        {
            if (_clientSocket == null || !_clientSocket.Connected)
                return;
            lock (m_swGuiDi)
                m_swGuiDi.WriteLine(json);
        }

        /// <summary>
        /// Ends the connection, and with it the reading of messages.
        /// </summary>
        void Close()
        {
            _clientSocket?.Close();
        }

        #endregion

        /// <summary>
        /// Lets the platform shrink the page above the keyboard while a field is typed in.
        /// </summary>
        void DieuChinhManHinhKhiNhapDuLieu()
        {
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

        #region Home

        /// <summary>
        /// While the home screen loads (true) the loading image shows; then (false) the home view
        /// comes up, made and wired once, with the user's name, gold and buttons.
        /// </summary>
        void FormLoadingMoveImage(bool tt)
        {
            if (tt)
            {
                Loading(true);
                return;
            }
            if (m_vHomeView == null)
            {
                m_vHomeView = new HomeView(m_dWidth, m_dHeight);
                AbsoluteLayout.SetLayoutFlags(m_vHomeView, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(m_vHomeView, new Rectangle(0, 0, 1, 1));
                abs.Children.Add(m_vHomeView);
                m_vHomeView.Menu += Menu_Click;
                m_vHomeView.QuaTang += QuaTang_Click;
                m_vHomeView.Top += BangXepHang_Click;
                m_vHomeView.NganHang += NganHang_Click;
                m_vHomeView.KetSat += KetSat_Click;
                m_vHomeView.TaiXiuHK += TaiXiuHK_Click;
                m_vHomeView.BongDa += BongDa_Click;
                m_vHomeView.Poker += BanPoker_Click;
                m_vHomeView.BaCay += BanBaCay_Click;
                m_vHomeView.TLMN += BanTienLen_Click;
                m_vHomeView.Phom += BanPhom_Click;
                m_vHomeView.XocDia += BanXocDia_Click;
                m_vHomeView.XSMB += XoSoView_Click;
                m_vHomeView.Sam += BanSam_Click;
                m_vHomeView.DoMin += BanDoMin_Click;
                m_vHomeView.XepHinh += BanXepHinh_Click;
                m_vHomeView.Chan += BanChan_Click;
                Load_Chat();
                Load_TaiXiuMini();
                m_vChatChungView.IsVisible = m_vTaiXiuMiniView.IsVisible = false;
            }
            // At home, outside the game rooms, with this version let in by the server.
            m_bTrangThaiNgoaiSanAo = 1;
            m_bKiemTraPhienBan = true;
            abs_KhungDangNhap_DangKy.IsVisible = false;
            lbTenBan.IsVisible = false;
            btnMainBack.IsVisible = false;
            foreach (View v in new View[] { m_vUserInfoView, m_vChuyenTien_KetAnToan, m_vTaiXiuLiveHKView, m_vBongDaView })
                if (v != null)
                    v.IsVisible = false;

            lbTenNhanVat.Text = m_clsUsers.sFullName.ToString();
            lbTongTien.Text = ((long)m_clsUsers.lGold).ToString("N0");
            m_vHomeView.IsVisible = true;
            abs.RaiseChild(m_vHomeView);
            foreach (View v in new View[] { btnUser, lbTenNhanVat, imgDongTien, lbTongTien, btnNapTien, btnChatChung, btnMiniGame })
            {
                v.IsVisible = true;
                abs.RaiseChild(v);
            }
            AbsoluteLayout.SetLayoutBounds(btnMiniGame, new Rectangle(0.99, 0.01685, 0.0788, 0.1401));
            Loading(false);
        }

        #endregion
    }
}
