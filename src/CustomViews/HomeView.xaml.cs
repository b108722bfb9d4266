/*
 * A home screen view that sizes a few labels from the screen dimensions passed to its constructor,
 * loads a table of event rows once, and rotates through them when the caller supplies countdown
 * ticks. Its button handlers do no work of their own: each raises a matching public event with the
 * original sender and arguments, so the hosting page decides what happens. Most game buttons
 * disable themselves before raising their event, and nothing in this class turns them back on.
 * Tapping the event area raises ChonSuKien with the link of the event currently shown, using the
 * same index that HienThiSuKien advances.
 */
using System;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : ContentView
    {
        public event EventHandler QuaTang;
        public event EventHandler NganHang;
        public event EventHandler KetSat;
        public event EventHandler Noti;
        public event EventHandler Menu;
        public event EventHandler Top;
        public event EventHandler fanpage;
        public event EventHandler group;
        public event EventHandler TaiXiuHK;
        public event EventHandler BongDa;
        public event EventHandler Poker;
        public event EventHandler BaCay;
        public event EventHandler Sam;
        public event EventHandler Phom;
        public event EventHandler XSMB;
        public event EventHandler TLMN;
        public event EventHandler XocDia;
        public event EventHandler Chan;
        public event EventHandler DoMin;
        public event EventHandler XepHinh;
        public event EventHandler ChonSuKien;


        double w = 0;

        /// <summary>
        /// Index of the next event row to display. After a display it points one past the shown
        /// row, and the tap handler relies on that to find the row on screen.
        /// </summary>
        int soSuKien = 0;
        DataTable dataSuKien;
        /// <summary>
        /// Font sizes scale with _w and _h. The event table is read only here, so events added or
        /// removed later are not seen until a new view is created. The clsSuKien instance is
        /// disposed as soon as the query returns.
        /// </summary>
        public HomeView(double _w, double _h)
        {
            InitializeComponent();
            w = _w;
            lbPay.FontSize = _w * 0.10734 / 8;
            lbSafe.FontSize = _w * 0.10734 / 8;

            lbTieuDeSuKien.FontSize = 0.052335 * _h;
            lbThoiGianSuKien.FontSize = 0.031401 * _h;

            using (GalmeVio.Classes.clsSuKien sk = new GalmeVio.Classes.clsSuKien())
            {
                dataSuKien = sk.SelectAll_TonTai();
            }
        }

        /// <summary>
        /// Only countdown values divisible by 5 change the display. For example, 10, 5 and 0 each
        /// show a row, while 9 through 6 leave it unchanged. An empty table returns before any
        /// label is touched.
        /// </summary>
        public void HienThiSuKien(int thoiGianDemNguoc)
        {
            int n = dataSuKien.Rows.Count;
            if (n == 0)
                return;
            if (thoiGianDemNguoc % 5 == 0)
            {
                // The index wraps to 0 after the last row, so three rows are shown in the order 0,
                // 1, 2, 0.
                if (soSuKien == n)
                {
                    soSuKien =  0;
                }
                lbTieuDeSuKien.Text = (string)dataSuKien.Rows[soSuKien]["tieuDe"];
                // A null startTime renders as an empty string, so the time label is skipped. In
                // that case the previous row's time text stays on screen under the new title.
                if (dataSuKien.Rows[soSuKien]["startTime"].ToString() != "")
                    lbThoiGianSuKien.Text = ((DateTime)dataSuKien.Rows[soSuKien]["startTime"]).ToString("HH:mm dd/MM") + " - " + ((DateTime)dataSuKien.Rows[soSuKien]["endTime"]).ToString("HH:mm dd/MM");
                soSuKien++;
            }
        }

        private void BtnTaiXiu_Home_Clicked(object sender, EventArgs e)
        {
            TaiXiuHK?.Invoke(sender, e);
        }



        private void BtnPoker_Home_Clicked(object sender, EventArgs e)
        {
            // The button is disabled before the event is raised, so a second tap cannot raise
            // Poker again. The other game handlers below follow the same pattern.
            btnPoker_Home.IsEnabled = false;
            Poker?.Invoke(sender, e);
        }

        private void BtnSam_Home_Clicked(object sender, EventArgs e)
        {

            btnSam_Home.IsEnabled = false;
            Sam?.Invoke(sender, e);
        }

        private void BtnTLMNDemLa_Home_Clicked(object sender, EventArgs e)
        {
            btnTLMNDemLa_Home.IsEnabled = false;
            TLMN?.Invoke(sender, e);
        }

        private void BtnPhom_Home_Clicked(object sender, EventArgs e)
        {
            btnPhom_Home.IsEnabled = false;
            Phom?.Invoke(sender, e);
        }


        private void BtnBacay_Home_Clicked(object sender, EventArgs e)
        {

            btnBacay_Home.IsEnabled = false;
            BaCay?.Invoke(sender, e);
        }

        private void BtnXocDia_Home_Clicked(object sender, EventArgs e)
        {
            btnXocDia_Home.IsEnabled = false;
            XocDia?.Invoke(sender, e);
        }

        private void BtnChan_Home_Clicked(object sender, EventArgs e)
        {
            btnChan_Home.IsEnabled = false;
            Chan?.Invoke(sender, e);
        }

        private void BtnXoSoMienBac_Home_Clicked(object sender, EventArgs e)
        {
            btnXoSoMienBac_Home.IsEnabled = false;
            XSMB?.Invoke(sender, e);
        }

        /// <summary>
        /// Unlike the card and lottery buttons, this handler and the TaiXiu one do not disable
        /// their button, so repeated taps raise the event each time.
        /// </summary>
        private void BtnBongDa_Home_Clicked(object sender, EventArgs e)
        {
            BongDa?.Invoke(sender, e);
        }
        private void BtnMainMenu_Clicked(object sender, EventArgs e)
        {
            Menu?.Invoke(sender, e);

        }

        private void BtnNoti_Clicked(object sender, EventArgs e)
        {
            Noti?.Invoke(sender, e);
        }

        private void Btnfacebook_Clicked(object sender, EventArgs e)
        {
            fanpage?.Invoke(sender, e);
        }

        private void BtnGroup_Clicked(object sender, EventArgs e)
        {
            group?.Invoke(sender, e);
        }

        private void BtnTop_Clicked(object sender, EventArgs e)
        {

            Top?.Invoke(sender, e);
        }

        private void BtnPay_Clicked(object sender, EventArgs e)
        {
            NganHang?.Invoke(sender, e);
        }

        private void BtnGiftCode_Clicked(object sender, EventArgs e)
        {
            QuaTang?.Invoke(sender, e);
        }

        private void BtnSafe_Clicked(object sender, EventArgs e)
        {
            KetSat?.Invoke(sender, e);
        }

        private void BtnDoMin_Home_Clicked(object sender, EventArgs e)
        {
            btnDoMin_Home.IsEnabled = false;
            DoMin?.Invoke(sender, e);

        }

        private void BtnXepHinh_Home_Clicked(object sender, EventArgs e)
        {
            btnXepHinh_Home.IsEnabled = false;
            XepHinh?.Invoke(sender, e);

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Before any display soSuKien is 0, so row 0 is used. The bounds check keeps an empty
            // table from being indexed. The link string is passed as the sender argument rather
            // than the tapped control.
            int dangHienThi = soSuKien > 0 ? soSuKien - 1 : 0;
            if (dangHienThi < dataSuKien.Rows.Count)
                ChonSuKien?.Invoke((string)dataSuKien.Rows[dangHienThi]["link"], e);
        }
    }
}
