/*
 * A Xamarin.Forms panel for moving gold in or out of a store, with an amount entry and a second
 * password entry. The host calls LoadForm to pick the mode, which sets the shown balance and
 * clears both inputs. The amount entry shows raw digits while focused and a grouped number such as
 * "1,234,567" otherwise. The confirm button checks the inputs and raises DongY_Clicked with the
 * amount and password. Close and cancel clear the inputs, hide lbNen and slide the panel back to
 * its origin before hiding it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GalmeVio.StaticClasses;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Gui_RutGold : ContentView
    {
        public int id_user = 0;

        //sự kiện
        public event EventHandler DongY_Clicked;
        public Gui_RutGold()
        {
            InitializeComponent();
        }
        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }
        /// <summary>
        /// Mode 3 shows the silver value as the balance and mode 2 shows the gold value, each
        /// formatted with "N0". Any other mode changes nothing and leaves the previous texts and
        /// visibility as they were.
        /// </summary>
        public void LoadForm(int trangThai, long gold, long silver)
        {
            switch (trangThai)
            {
                case 3:
                    //rút
                    {
                        lbTieuDe_GuiRutWin.Text = "RÚT GOLD TRONG KÉT";
                        lbSoWinHienCo_GuiRutWin.IsVisible = true;
                        lbTieuDelbGoldDangCo.IsVisible = true;
                        txtSoWinGuiRut_GuiRutWin.IsVisible = true;
                        txtMatKhauCap2_GuiRutWin.IsVisible = true;
                        lbSoWinHienCo_GuiRutWin.Text = silver.ToString("N0");
                        lbTieuDe_GuiRutWin.Text = "RÚT GOLD TỪ KÉT AN TOÀN";
                        txtSoWinGuiRut_GuiRutWin.Placeholder = "Nhập số GOLD muốn rút";
                        txtSoWinGuiRut_GuiRutWin.Text = "";
                        txtMatKhauCap2_GuiRutWin.Text = "";
                    }
                    break;
                case 2:
                    //gửi
                    {
                        lbTieuDe_GuiRutWin.Text = "GỬI GOLD VÀO KÉT";
                        lbSoWinHienCo_GuiRutWin.IsVisible = true;
                        lbTieuDelbGoldDangCo.IsVisible = true;
                        txtSoWinGuiRut_GuiRutWin.IsVisible = true;
                        txtMatKhauCap2_GuiRutWin.IsVisible = true;
                        lbSoWinHienCo_GuiRutWin.Text = gold.ToString("N0");
                        lbTieuDe_GuiRutWin.Text = "GỬI GOLD VÀO KÉT AN TOÀN";
                        txtSoWinGuiRut_GuiRutWin.Placeholder = "Nhập số GOLD muốn cất";
                        txtSoWinGuiRut_GuiRutWin.Text = "";
                        txtMatKhauCap2_GuiRutWin.Text = "";
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Removes '.' and ',' so the user edits plain digits. MaxLength 9 caps the amount at
        /// 999999999.
        /// </summary>
        private void TxtSoWinGuiRut_GuiRutWin_Focused(object sender, FocusEventArgs e)
        {
            txtSoWinGuiRut_GuiRutWin.Text = txtSoWinGuiRut_GuiRutWin.Text.Replace(".","").Replace(",","");
            txtSoWinGuiRut_GuiRutWin.MaxLength = 9;
        }
        private void TxtSoWinGuiRut_GuiRutWin_Completed(object sender, EventArgs e)
        {
            // The limit is raised before the formatted text is written back, because 999999999
            // becomes "999,999,999", which is 11 characters. Input that doesn't parse, such as an
            // empty field, is cleared.
            txtSoWinGuiRut_GuiRutWin.MaxLength = 11;
            if (Int64.TryParse(txtSoWinGuiRut_GuiRutWin.Text.Replace(".", "").Replace(",", ""), out long soWin))
                txtSoWinGuiRut_GuiRutWin.Text = soWin.ToString("N0");
            else
                txtSoWinGuiRut_GuiRutWin.Text = "";
        }

        private async void BtnClose_GuiRutWin_Clicked(object sender, EventArgs e)
        {
            txtMatKhauCap2_GuiRutWin.Text = "";
            txtSoWinGuiRut_GuiRutWin.Text = "";
            lbNen.IsVisible = false;
            // Animates the view back to offset (0,0) over 200 ms, then hides it.
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
        }

        private async void BtnHuy_GuiRutWin_Clicked(object sender, EventArgs e)
        {
            // While the balance label is visible, cancel only clears the inputs and keeps the
            // panel open. Otherwise it closes the panel the same way the close button does.
            if (lbSoWinHienCo_GuiRutWin.IsVisible == true)
            {
                txtMatKhauCap2_GuiRutWin.Text = "";
                txtSoWinGuiRut_GuiRutWin.Text = "";
            }
            else
            {
                lbNen.IsVisible = false;
                await this.TranslateTo(0, 0, 200);

                this.IsVisible = false;
            }
        }

        private void BtnDongY_GuiRutWin_Clicked(object sender, EventArgs e)
        {
            // When the title reads "CÀI ĐẶT", the event is forwarded with the original sender and
            // the amount and password are not checked.
            if (lbTieuDe_GuiRutWin.Text.Equals("CÀI ĐẶT", StringComparison.OrdinalIgnoreCase) == true)
            {
                DongY_Clicked?.Invoke(sender, e);
                return;
            }

            // An empty amount or password, or a password that CheckString.CheckSqlInjection
            // rejects, returns without raising the event or showing any message.
            if (txtSoWinGuiRut_GuiRutWin.Text == null || txtSoWinGuiRut_GuiRutWin.Text.Equals(""))
            {
                return;
            }

            if (txtMatKhauCap2_GuiRutWin.Text == null || txtMatKhauCap2_GuiRutWin.Text.Equals("") ||
                CheckString.CheckSqlInjection(txtMatKhauCap2_GuiRutWin.Text) == false)
            {
                return;
            }

            string[] str = new string[] { txtSoWinGuiRut_GuiRutWin.Text, txtMatKhauCap2_GuiRutWin.Text };

            // Here the sender is a string[]: the formatted amount (separators still present)
            // followed by the password. Handlers must cast the sender to string[] and strip the
            // separators themselves.
            DongY_Clicked?.Invoke(str, e);
        }

        private void TxtSoWinGuiRut_GuiRutWin_Unfocused(object sender, FocusEventArgs e)
        {
            // Does the same as the Completed handler, so leaving the field also restores the
            // 11-character limit and the grouped display.
            txtSoWinGuiRut_GuiRutWin.MaxLength = 11;
            if (Int64.TryParse(txtSoWinGuiRut_GuiRutWin.Text.Replace(".", "").Replace(",", ""), out long soWin))
                txtSoWinGuiRut_GuiRutWin.Text = soWin.ToString("N0");
            else
                txtSoWinGuiRut_GuiRutWin.Text = "";
        }
    }
}
