/*
 * Turns a DataTable of bet history rows into view-model items for the list control and shows them,
 * with a tap handler that hides the backdrop, animates the view to its origin and then hides it.
 * LoadDuLieu rebuilds the whole collection on each call, and HienAnNen only toggles the backdrop
 * label.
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
    public partial class LichSuChoiTaiXiu : ContentView
    {
        private ObservableCollection<LichSuTaiXiuMiniViewModel> LichSuTaiXiu { get; set; }

        public LichSuChoiTaiXiu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the given table at the end, so the caller should not use it afterwards.
        /// </summary>
        public void LoadDuLieu(DataTable dt)
        {
            LichSuTaiXiu = new ObservableCollection<LichSuTaiXiuMiniViewModel>();
            // The counter starts at 1 so it doubles as the displayed row number.
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i - 1];

                string cuaDat;
                Color mauCuaDat;
                if (Convert.ToBoolean(row["betLocation"]))
                {
                    cuaDat = "Tài";
                    mauCuaDat = Color.Red;
                }
                else
                {
                    cuaDat = "Xỉu";
                    mauCuaDat = Color.Green;
                }

                string nhan;
                // A bet wins when a kq above 10 matches betLocation true, or a kq of 10 or less
                // matches false.
                if (Convert.ToInt32(row["kq"].ToString()) > 10 && (bool)row["betLocation"]
                    || Convert.ToInt32(row["kq"].ToString()) <= 10 && !(bool)row["betLocation"])
                {
                    // The payout is truncated to a whole number, so a stake of 1000 gives 1985.
                    long tienNhan = (long)((long)row["tienDat"] * 1.985);
                    nhan = tienNhan.ToString("N0");
                }
                else
                {
                    nhan = "0";
                }

                LichSuTaiXiu.Add(new LichSuTaiXiuMiniViewModel
                {
                    stt = i.ToString(),
                    ThoiGian = ((DateTime)row["endTime"]).ToString("HH:mm:ss dd/MM"),
                    CuaDat = cuaDat,
                    MauCuaDat = mauCuaDat,
                    KetQua = string.Concat(row["resultDine1"], "-", row["resultDine2"], "-", row["resultDine3"]),
                    Dat = ((long)row["tienDat"] + (long)row["tienTraVe"]).ToString("N0"),
                    TraVe = ((long)row["tienTraVe"]).ToString("N0"),
                    Nhan = nhan
                });
            }
            lst.ItemsSource = LichSuTaiXiu;
            dt.Dispose();
        }

        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;
            // Awaiting the 200 ms slide keeps the view visible until the animation ends.
            await this.TranslateTo(0, 0, 200);
            IsVisible = false;
        }
    }
}
