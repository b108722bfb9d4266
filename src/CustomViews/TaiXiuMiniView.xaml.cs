using System;
using GalmeVio.Classes;
using GalmeVio.Structs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    /// <summary>
    /// The mini Tài Xỉu window that floats over the screens: the round, its countdown and
    /// totals, the dice, the user's stakes, and, once a side is chosen, the amount picker.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaiXiuMiniView : DraggableView
    {
        public event EventHandler Close_TaiXiuMini;
        public event EventHandler Top_TaiXiuMini;
        public event EventHandler DatCuocTai_TaiXiuMini;
        public event EventHandler DatCuocXiu_TaiXiuMini;
        public event EventHandler LichSu1VanDatCuoc_TaiXiuMini;
        public event EventHandler LichSu_TaiXiuMini;
        public event EventHandler SoiCau_TaiXiuMini;
        /// <summary>Raised with the amount (long) picked to bet.</summary>
        public event EventHandler ChonSoTienDatCuoc;
        /// <summary>Raised with a CustomEventObject&lt;int&gt;: the notice and its time in ms.</summary>
        public event EventHandler ThongBao;

        /// <summary>1 the round only, 2 with the amount picker; 3 and 4 the same, wide.</summary>
        public int trangThai { get; private set; } = 1;

        /// <summary>The side chosen: true Tài, false Xỉu.</summary>
        public bool chonTaiXiu { get; set; }

        ChoseMoneyTaiXiuVIew m_vChonTien;
        long m_lDatTai, m_lDatXiu;

        public TaiXiuMiniView(double w, double h)
        {
            InitializeComponent();
            this.w = w;
            this.h = h;
            m_vChonTien = new ChoseMoneyTaiXiuVIew(h);
            m_vChonTien.ChonSoTienDatCuoc += (o, e) => ChonSoTienDatCuoc?.Invoke(o, e);
            khungChonTien.Content = m_vChonTien;
        }

        /// <summary>The last results, as the server lists them.</summary>
        public string dayKetQua
        {
            set { lbDayKetQua.Text = value; }
        }

        /// <summary>The round being played and its totals; a new round clears the stakes.</summary>
        public strTaiXiu str_TaiXiu
        {
            set
            {
                if (btnPhien.Text != "#" + value.id_taiXiu)
                    XoaTienDatCuoc();
                btnPhien.Text = "#" + value.id_taiXiu;
                lbTongTai.Text = value.TongTienDatTai.ToString("N0");
                lbTongXiu.Text = value.TongTienDatXiu.ToString("N0");
            }
        }

        public void HienThiTrangThai(int tt)
        {
            trangThai = tt;
            khungChonTien.IsVisible = tt == 2 || tt == 4;
        }

        /// <summary>
        /// Shows the seconds left to bet; at 0 and below betting is closed and the time hides.
        /// </summary>
        public void HienThiDuLieuDangDatCuoc(int thoiGianDemNguoc)
        {
            lbThoiGian.Text = thoiGianDemNguoc > 0 ? thoiGianDemNguoc.ToString() : "";
            if (thoiGianDemNguoc <= 0 && khungChonTien.IsVisible)
            {
                HienThiTrangThai(trangThai - 1);
                ThongBao?.Invoke(this, new Managers.CustomEventObject<int> { message = "Hết thời gian đặt cược", time = 2000 });
            }
        }

        public void HienThiKetQua(int[] xucSac)
        {
            imgXucSac1.Source = "MatXucXac" + xucSac[0] + ".png";
            imgXucSac2.Source = "MatXucXac" + xucSac[1] + ".png";
            imgXucSac3.Source = "MatXucXac" + xucSac[2] + ".png";
        }

        /// <summary>Shows the dice with no cover over them.</summary>
        public void HienThiKetQuaBoThaoTacNan()
        {
            HienAnXucSacKQ(true);
        }

        public void HienAnXucSacKQ(bool tt)
        {
            imgXucSac1.IsVisible = imgXucSac2.IsVisible = imgXucSac3.IsVisible = tt;
        }

        /// <summary>Adds a bet placed to the user's stake on the side chosen.</summary>
        public void HienThiSoTienDatCuoc(long tien)
        {
            if (chonTaiXiu)
                lbDatTai.Text = (m_lDatTai += tien).ToString("N0");
            else
                lbDatXiu.Text = (m_lDatXiu += tien).ToString("N0");
        }

        /// <summary>Clears the user's stakes for a new round.</summary>
        public void XoaTienDatCuoc()
        {
            m_lDatTai = m_lDatXiu = 0;
            lbDatTai.Text = lbDatXiu.Text = "0";
        }

        public void HienAnChucNang(bool tt)
        {
            stackChucNang.IsVisible = tt;
        }

        private void BtnClose_Clicked(object sender, EventArgs e)
        {
            Close_TaiXiuMini?.Invoke(sender, e);
        }

        private void BtnTai_Clicked(object sender, EventArgs e)
        {
            DatCuocTai_TaiXiuMini?.Invoke(sender, e);
        }

        private void BtnXiu_Clicked(object sender, EventArgs e)
        {
            DatCuocXiu_TaiXiuMini?.Invoke(sender, e);
        }

        private void BtnPhien_Clicked(object sender, EventArgs e)
        {
            LichSu1VanDatCuoc_TaiXiuMini?.Invoke(sender, e);
        }

        private void BtnLichSu_Clicked(object sender, EventArgs e)
        {
            LichSu_TaiXiuMini?.Invoke(sender, e);
        }

        private void BtnSoiCau_Clicked(object sender, EventArgs e)
        {
            SoiCau_TaiXiuMini?.Invoke(sender, e);
        }

        private void BtnTop_Clicked(object sender, EventArgs e)
        {
            Top_TaiXiuMini?.Invoke(sender, e);
        }
    }
}
