/*
 * Lists a user's transfer history: LoadDuLieu turns each DataTable row into a view-model line,
 * signed and colored by whether the given user received it, then binds the list. Tapping the
 * overlay hides it, slides the view to its origin and then hides the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using GalmeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LichSuGiaoDichView : ContentView
    {
        ObservableCollection<LichSuGiaoDichViewModel> LichSuGiaoDich { get; set; }
        public LichSuGiaoDichView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each call replaces the whole list; the table is disposed at the end, so callers must not
        /// use it afterwards.
        /// </summary>
        public void LoadDuLieu(DataTable _dt, int id_user)
        {
            LichSuGiaoDich = new ObservableCollection<LichSuGiaoDichViewModel>();
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                int id_nhan = Convert.ToInt32(_dt.Rows[i]["id_user_nhan"].ToString());
                int id_chuyen = Convert.ToInt32(_dt.Rows[i]["id_user_chuyen"].ToString());
                Color mau;
                string _LoaiGD, _TaiKhoanGD;
                string _GOLD;
                Color _MauGold;
                // Any row not received by id_user counts as outgoing, even if id_user is neither
                // party.
                if (id_nhan.Equals(id_user))
                {
                    mau = Color.Green;
                    _LoaiGD = "Nhận";
                    _TaiKhoanGD = _dt.Rows[i]["tkChuyen"].ToString();
                    // Unboxed as long, so the column must hold Int64; 1500000 gives "+1,500,000"
                    // under an English culture.
                    _GOLD = "+" + ((long)_dt.Rows[i]["soTienChuyen"]).ToString("N0");
                    _MauGold = Color.Yellow;
                }
                else
                {
                    mau = Color.Red;
                    _LoaiGD = "Chuyển";
                    _TaiKhoanGD = _dt.Rows[i]["tkNhan"].ToString();
                    _GOLD = "-" + Convert.ToInt64(_dt.Rows[i]["soTienChuyen"]).ToString("N0");
                    _MauGold = Color.Red;
                }
                // stt numbers rows from 1 in table order.
                LichSuGiaoDich.Add(new LichSuGiaoDichViewModel
                {
                    stt = (i + 1).ToString(),
                    ThoiGian = ((DateTime)_dt.Rows[i]["time"]).ToString("HH:mm dd/MM"),
                    LyDo = (string)_dt.Rows[i]["lyDoChuyenTien"],
                    LoaiGD = _LoaiGD,
                    GOLD = _GOLD,
                    MauCuaDat = mau,
                    TaiKhoanGD = _TaiKhoanGD,
                    MauGOLD = _MauGold
                });
            }
            lst.ItemsSource = LichSuGiaoDich;
            _dt.Dispose();
        }
        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;
            // Awaiting makes the view hide only after the 200 ms slide ends.
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
        }
    }
}
