/*
 * Fills a list view with ranked player rows from a DataTable and controls an overlay label;
 * tapping slides the view back to its origin and then hides it.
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
    public partial class TopTaiXiu : ContentView
    {
        private ObservableCollection<TopTaiXiuViewModel> TopTaiXiuModel { get; set; }
       
        public TopTaiXiu()
        {
            InitializeComponent();

           
        }
        /// <summary>
        /// Rank text is the row position plus one, so ranks follow table order; tienDat must hold a
        /// boxed long and id_level a boxed int, or the casts throw.
        /// </summary>
        public void  LoadDuLieu(DataTable dt)
        {
            TopTaiXiuModel = new ObservableCollection<TopTaiXiuViewModel>();
            for (int i=0;i <dt.Rows.Count;i++)
            {
                // The first zero tienDat ends the list, so later rows are not shown.
                if ((long)dt.Rows[i]["tienDat"] == 0)
                {
                    break;                    
                }

                var imgNV = "NongDanAvata.png";
                var id_level = (int)dt.Rows[i]["id_level"];
                // Comparisons are strict: level 25 gives ChanhTongAvata.png, level 40 gives
                // TriPhuAvata.png, and level 10 or below keeps the default.
                if (id_level > 40) { imgNV = "TongDocAvata.png"; }
                else if (id_level > 30) { imgNV = "TriPhuAvata.png"; }
                else if (id_level > 20) { imgNV = "ChanhTongAvata.png"; }
                else if (id_level > 10) { imgNV = "LyTruongAvata.png"; }

                TopTaiXiuModel.Add(new TopTaiXiuViewModel()
                {

                    stt = (i + 1).ToString(),
                    IMG = imgNV,
                    NhanVat = (string)dt.Rows[i]["fullName"],
                    GOLDThang = ((long)dt.Rows[i]["tienDat"]).ToString("N0"),

                });
            }
            lst.ItemsSource = TopTaiXiuModel;
            // The table is disposed here, so callers must not use it afterwards.
            dt.Dispose();

        }
        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;
            // Awaiting the 200 ms move means the view is hidden only after it finishes.
            await this.TranslateTo( 0, 0, 200);
            this.IsVisible = false;
        }

    }
}
