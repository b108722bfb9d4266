/*
 * A popup list whose title depends on trangThai and whose rows are filled by LoadDuLieu from two
 * parallel arrays. Tapping a row raises SelectedItem. The close button hides the backdrop,
 * animates the view back to its origin, then hides the view.
 */
using System;
using System.Collections.ObjectModel;
using GalmeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyComboBoxView : ContentView
    {
        ObservableCollection<MyComboBoxViewModel> model;
        /// <summary>
        /// Read only by LoadDuLieu, so set it first; values other than 1 to 3 leave the title
        /// unchanged.
        /// </summary>
        public byte trangThai = 1;
        public MyComboBoxView()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// id_noiDung must be at least as long as str: a 2-item str with a 1-item id_noiDung throws
        /// at i = 1.
        /// </summary>
        public void LoadDuLieu(string[] str, int[] id_noiDung)
        {
            switch (this.trangThai)
            {
                case 1: lbTieuDe.Text = "DANH SÁCH TRẬN ĐẤU"; break;
                case 2: lbTieuDe.Text = "DANH SÁCH LOẠI BÀN"; break;
                case 3: lbTieuDe.Text = "DANH SÁCH CỬA ĐẶT"; break;
            }
            // A new collection on each call replaces the earlier rows instead of appending to
            // them.
            model = new ObservableCollection<MyComboBoxViewModel>();
            for (int i = 0; i < str.Length; i++)
            {
                model.Add(new MyComboBoxViewModel()
                {
                    id_noiDung = id_noiDung[i],
                    noiDung = str[i]
                });
            }
            this.lst.ItemsSource = model;
        }
        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }


        /// <summary>
        /// The sender passed to handlers is the tapped MyComboBoxViewModel, not this view.
        /// </summary>
        public event EventHandler SelectedItem;

        private void Lst_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = (MyComboBoxViewModel)e.Item;
            if (item != null)
                SelectedItem?.Invoke(item, e);
        }

        private async void BtnClose_Clicked(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;
            // Waiting for the 200 ms slide lets it finish before the view disappears.
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
        }
    }
}
