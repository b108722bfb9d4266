/*
 * Code-behind for a form with three text entries and two mode buttons. A boolean flag records
 * which mode is selected, and each mode switch restyles both buttons, sets the entry placeholders
 * and empties the entries. Confirm hands the three entered texts to subscribers of
 * DongY_DoiMatKhau_Clicked and then clears them. Close clears the entries and raises
 * Close_DoiMatKhau_Clicked. Load must run with a non-null string before the second mode button is
 * tapped, because that handler calls Equals on the stored value.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoiMatKhauView : ContentView
    {
        public String MatKhauCap2;
        public event EventHandler DongY_DoiMatKhau_Clicked;
        public event EventHandler Close_DoiMatKhau_Clicked;
        /// <summary>
        /// True means the first mode button is selected and false means the second; it starts in
        /// the first mode.
        /// </summary>
        public bool trangThaiDoiMatKhauCap1_Cap2 = true;
        public DoiMatKhauView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores mk2 for later checks, but changes the old-entry placeholder only while the second
        /// mode is active; in the first mode the placeholder is left as it is.
        /// </summary>
        public void Load(String mk2)
        {
            this.MatKhauCap2 = mk2;
            if (trangThaiDoiMatKhauCap1_Cap2 == false)
            {
                // An empty mk2 falls back to the first-mode placeholder text, the same choice the
                // second button's handler makes.
                if (mk2 != "")
                    txtMatKhauCu_DoiMatKhau.Placeholder = "Nhập mật khẩu cấp 2 cũ";
                else
                    txtMatKhauCu_DoiMatKhau.Placeholder = "Nhập mật khẩu cấp 1 cũ";
            }

        }
        /// <summary>
        /// Shows or hides the lbNen element.
        /// </summary>
        public void HienAnNen(Boolean tt)
        {
            lbNen.IsVisible = tt;
        }
        private void BtnDoiMatKhauCap1_DoiMatKhau_Clicked(object sender, EventArgs e)
        {
            trangThaiDoiMatKhauCap1_Cap2 = true;
            btnDoiMatKhauCap1_DoiMatKhau.BackgroundColor = Color.Blue;
            btnDoiMatKhauCap2_DoiMatKhau.BackgroundColor = Color.Black;
            btnDoiMatKhauCap1_DoiMatKhau.Opacity = 1.0;
            btnDoiMatKhauCap2_DoiMatKhau.Opacity = 0.5;
            txtMatKhauCu_DoiMatKhau.Placeholder = "Nhập mật khẩu cấp 1 cũ";
            txtMatKhauMoi_DoiMatKhau.Placeholder = "Nhập mật khẩu cấp 1 mới";
            // The selected button gets a bottom margin of 0 and the other keeps 5, so the pair
            // swaps margins when the mode changes.
            btnDoiMatKhauCap1_DoiMatKhau.Margin = new Thickness(30, 5, 10, 0);
            btnDoiMatKhauCap2_DoiMatKhau.Margin = new Thickness(10, 5, 30, 5);
            txtMatKhauCu_DoiMatKhau.Text = "";
            txtMatKhauMoi_DoiMatKhau.Text = "";
            txtMatKhauNhapLai_DoiMatKhau.Text = "";

        }

        private void BtnDoiMatKhauCap2_DoiMatKhau_Clicked(object sender, EventArgs e)
        {
            trangThaiDoiMatKhauCap1_Cap2 = false;
            btnDoiMatKhauCap1_DoiMatKhau.BackgroundColor = Color.Black;
            btnDoiMatKhauCap2_DoiMatKhau.BackgroundColor = Color.Blue;
            btnDoiMatKhauCap1_DoiMatKhau.Opacity = 0.5;
            btnDoiMatKhauCap2_DoiMatKhau.Opacity = 1.0;
            // Comparing against "" with OrdinalIgnoreCase is just an emptiness test, which throws
            // if Load was never called.
            if (MatKhauCap2.Equals("", StringComparison.OrdinalIgnoreCase))
                txtMatKhauCu_DoiMatKhau.Placeholder = "Nhập mật khẩu cấp 1 cũ";
                else txtMatKhauCu_DoiMatKhau.Placeholder = "Nhập mật khẩu cấp 2 cũ";
            txtMatKhauMoi_DoiMatKhau.Placeholder = "Nhập mật khẩu cấp 2 mới";
            btnDoiMatKhauCap1_DoiMatKhau.Margin = new Thickness(30, 5, 10, 5);
            btnDoiMatKhauCap2_DoiMatKhau.Margin = new Thickness(10, 5, 30, 0);
            txtMatKhauCu_DoiMatKhau.Text = "";
            txtMatKhauMoi_DoiMatKhau.Text = "";
            txtMatKhauNhapLai_DoiMatKhau.Text = "";
        }

        private void BtnDongY_DoiMatKhau_Clicked(object sender, EventArgs e)
        {
            // Order is old, new, re-entry, and the array is passed as the event sender, so
            // handlers cast sender to string[] to read indexes 0, 1 and 2.
            string[] matKhau = new string[3] { txtMatKhauCu_DoiMatKhau.Text, txtMatKhauMoi_DoiMatKhau.Text, txtMatKhauNhapLai_DoiMatKhau.Text };
            DongY_DoiMatKhau_Clicked?.Invoke(matKhau, e);
            // Clearing happens only after the synchronous invoke returns, so handlers can still
            // read the entries as well as the array.
            txtMatKhauCu_DoiMatKhau.Text = "";
            txtMatKhauMoi_DoiMatKhau.Text = "";
            txtMatKhauNhapLai_DoiMatKhau.Text = "";
        }

        /// <summary>
        /// Only empties the entries; the mode and placeholders stay, and no event is raised.
        /// </summary>
        private void BtnHuy_DoiMatKhau_Clicked(object sender, EventArgs e)
        {
            txtMatKhauCu_DoiMatKhau.Text = "";
            txtMatKhauMoi_DoiMatKhau.Text = "";
            txtMatKhauNhapLai_DoiMatKhau.Text = "";
        }

        private void BtnClose_DoiMatKhau_Clicked(object sender, EventArgs e)
        {
            txtMatKhauCu_DoiMatKhau.Text = "";
            txtMatKhauMoi_DoiMatKhau.Text = "";
            txtMatKhauNhapLai_DoiMatKhau.Text = "";
            // Raised after the entries are emptied; sender is the tapped button, not the texts.
            Close_DoiMatKhau_Clicked?.Invoke(sender, e);
        }

        public void XoaDuLieu()
        {
            txtMatKhauCu_DoiMatKhau.Text = "";
            txtMatKhauMoi_DoiMatKhau.Text = "";
            txtMatKhauNhapLai_DoiMatKhau.Text = "";
        }

        /// <summary>
        /// Selects the second mode like its button does, but always uses the first-mode old-entry
        /// placeholder and never reads MatKhauCap2.
        /// </summary>
        public void DoiMatKhauCap2()
        {
            trangThaiDoiMatKhauCap1_Cap2 = false;
            btnDoiMatKhauCap1_DoiMatKhau.BackgroundColor = Color.Black;
            btnDoiMatKhauCap2_DoiMatKhau.BackgroundColor = Color.Blue;
            btnDoiMatKhauCap1_DoiMatKhau.Opacity = 0.5;
            btnDoiMatKhauCap2_DoiMatKhau.Opacity = 1.0;
            txtMatKhauCu_DoiMatKhau.Placeholder = "Nhập mật khẩu cấp 1 cũ";
            txtMatKhauMoi_DoiMatKhau.Placeholder = "Nhập mật khẩu cấp 2 mới";
            btnDoiMatKhauCap1_DoiMatKhau.Margin = new Thickness(30, 5, 10, 5);
            btnDoiMatKhauCap2_DoiMatKhau.Margin = new Thickness(10, 5, 30, 0);
            txtMatKhauCu_DoiMatKhau.Text = "";
            txtMatKhauMoi_DoiMatKhau.Text = "";
            txtMatKhauNhapLai_DoiMatKhau.Text = "";
        }
    }
}
