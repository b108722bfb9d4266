/*
 * Shows a popup that collects one entry plus a secondary password and works in either a
 * phone-number-change mode or a gift-code mode, set by HienThiTrangThaiDoiSDT_Giftcode. Confirming
 * raises DongY_GiftCode_Clicked with both values and clears the fields. Closing clears the fields,
 * hides lbNen, animates the view back to its origin, then hides it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftCodeView : ContentView
    {
        public event EventHandler DongY_GiftCode_Clicked;

        /// <summary>
        /// Holds the mode last set by HienThiTrangThaiDoiSDT_Giftcode; true means phone-number
        /// mode.
        /// </summary>
        public bool ttDoiSDT_Giftcode = true;

        public GiftCodeView()
        {
            InitializeComponent();
        }

        private async void BtnClose_GuiRutWin_Clicked(object sender, EventArgs e)
        {
            txtMaQuaTang.Text = "";
            txtMatKhauCap2_GiftCode.Text = "";

            lbNen.IsVisible = false;

            await this.TranslateTo(0, 0, 200);
            // Hiding runs only after the awaited 200 ms animation finishes.
            this.IsVisible = false;
        }

        public void HienThiTrangThaiDoiSDT_Giftcode(bool tt)
        {
            if (tt == true)
            {
                ttDoiSDT_Giftcode = true;
                lbTieuDe.Text = "ĐỔI SỐ ĐIỆN THOẠI";
                txtMaQuaTang.Placeholder = "Nhập số điện thoại mới";
                txtMaQuaTang.MaxLength = 10;
            }
            else
            {
                ttDoiSDT_Giftcode = false;
                lbTieuDe.Text = "QUÀ TẶNG";
                txtMaQuaTang.Placeholder = "Nhập mã quà tặng";
                txtMaQuaTang.MaxLength = 20;
            }
        }

        private void BtnHuy_GuiRutWin_Clicked(object sender, EventArgs e)
        {
            txtMaQuaTang.Text = "";
            txtMatKhauCap2_GiftCode.Text = "";
        }

        private void BtnDongY_GuiRutWin_Clicked(object sender, EventArgs e)
        {
            // Only null is rejected, so empty strings left by a reset pass.
            if (txtMaQuaTang.Text != null && txtMatKhauCap2_GiftCode.Text != null)
            {
                // Handlers get the values as sender, cast to string[]: index 0 is the entry, index
                // 1 the password.
                DongY_GiftCode_Clicked?.Invoke(new string[] { txtMaQuaTang.Text, txtMatKhauCap2_GiftCode.Text }, e);

                txtMaQuaTang.Text = "";
                txtMatKhauCap2_GiftCode.Text = "";
            }
        }
        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }
    }
}
