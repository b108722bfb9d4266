/*
 * Drives a menu panel: the constructor copies three static settings flags into their switches, and
 * each switch's toggle handler writes its state back to the same flag. The logout button is
 * forwarded to subscribers through an event. Closing hides the background label, animates the view
 * to offset zero, then hides the view and re-enables logout.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuView : ContentView
    {
        public MainMenuView()
        {
            InitializeComponent();
            // Each check only sets the switch to true; a false flag leaves the switch in whatever
            // state InitializeComponent gave it.
            if (StaticClasses.Settings.MoiChoi)
            {
                swMoiChoi.IsToggled = true;
            }
            if (StaticClasses.Settings.AmThanh)
            {
                swAmThanh.IsToggled = true;
            }
            if (StaticClasses.Settings.XacNhanBoLuot)
            {
                swXacNhanBoLuot.IsToggled = true;
            }
        }

        public event EventHandler DangXuat_Clicked;

        public void AnHienNutDangXuat(bool tt)
        {
            btnDangXuat.IsEnabled = tt;
        }

        private void BtnDangXuat_Clicked(object sender, EventArgs e)
        {
            // Handlers receive the button as sender rather than this view.
            DangXuat_Clicked?.Invoke(sender, e);
        }

        private void SwAmThanh_Toggled(object sender, ToggledEventArgs e)
        {
            if (swAmThanh.IsToggled)
            {
                StaticClasses.Settings.AmThanh = true;
            }
            else StaticClasses.Settings.AmThanh = false;
        }

        private void SwXacNhanBoLuot_Toggled(object sender, ToggledEventArgs e)
        {
            if (swXacNhanBoLuot.IsToggled)
            {
                StaticClasses.Settings.XacNhanBoLuot = true;
            }
            else StaticClasses.Settings.XacNhanBoLuot = false;
        }

        private void SwMoiChoi_Toggled(object sender, ToggledEventArgs e)
        {
            if (swMoiChoi.IsToggled)
            {
                StaticClasses.Settings.MoiChoi = true;
            }
            else StaticClasses.Settings.MoiChoi = false;
        }

        private async void BtnClose_GuiRutWin_Clicked(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;
            // Awaited so the view is hidden only after the 200 ms translation finishes.
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
            // This re-enables logout even if AnHienNutDangXuat(false) disabled it earlier.
            btnDangXuat.IsEnabled = true;
        }

        public void HienAnNen(bool tt)
        {
            this.lbNen.IsVisible = tt;
        }
    }
}
