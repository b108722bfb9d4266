using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    /// <summary>
    /// The bet form of the mini game: the side chosen and the amount on it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatCuocTaiXiuMiniView : ContentView
    {
        public DatCuocTaiXiuMiniView()
        {
            InitializeComponent();
        }

        /// <summary>cua is 1 for Tài, 2 for Xỉu.</summary>
        public void LoadFormDatCuoc(int cua, long tien)
        {
            lbCuaDat.Text = cua == 1 ? "TÀI" : "XỈU";
            lbTienDat.Text = tien.ToString("N0");
        }

        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }

        private async void BtnClose_Clicked(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
        }
    }
}
