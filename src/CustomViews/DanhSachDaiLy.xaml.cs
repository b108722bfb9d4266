/*
 * Shows agent rows from a DataTable as a numbered list that the caller slides in and out. Load
 * turns each row into a view model, HienAnNen toggles the lbNen background, and the close button
 * hides the background, animates back to offset 0 and hides the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using GalmeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    /// <summary>
    /// The agents that sell gold; tapping one raises ChuyenGold_DaiLy with the agent's id (int).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhSachDaiLy : ContentView
    {
        public event EventHandler ChuyenGold_DaiLy;

        public DanhSachDaiLy()
        {
            InitializeComponent();
        }

        public void Load(DataTable dt)
        {
            var model = new ObservableCollection<DanhSachDaiLyViewModel>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // stt is the 1-based row position, so the third row shows "3". fullName and mobile
                // are cast straight to string, so a DBNull in either throws.
                model.Add(new DanhSachDaiLyViewModel
                {
                    id_user = (int)dt.Rows[i]["id_user"],
                    stt = (i + 1).ToString(),
                    TenDaiLy = (string)dt.Rows[i]["fullName"],
                    SDT = (string)dt.Rows[i]["mobile"]
                });
            }
            lst.ItemsSource = model;
            // The caller's table is disposed here and must not be used after Load.
            dt.Dispose();
        }

        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }

        private void Lst_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The id is boxed as the sender, so handlers read it back with (int)sender; the tap
            // args pass through unchanged.
            ChuyenGold_DaiLy?.Invoke(((DanhSachDaiLyViewModel)e.Item).id_user, e);
        }

        private async void BtnClose_Clicked(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
        }
    }
}
