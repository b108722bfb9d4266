/*
 * A Xamarin.Forms view with two sliding panels: one shows the two gold balances, the other is a
 * form for sending an amount to a receiving account. Button clicks mostly go straight out as
 * public events, so the hosting page does the real work and pushes results back through LoadData,
 * NapDuLieu, Load_TaiKhoanNhan, KetSat and LoadTangWin. The transfer form checks its fields
 * locally, then raises TangWin_NganHang_Clicked with the field values. Focus handlers toggle the
 * lbChe labels and reformat the amount field between raw digits and grouped form.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GalmeVio.Classes;

namespace GalmeVio.CustomViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChuyenTien_KetAnToan : ContentView
	{
        /// <summary>
        /// Panel width passed in by the host and used as the slide distance that moves a panel off
        /// screen to the right or left.
        /// </summary>
        double w;
        double h;
		public ChuyenTien_KetAnToan (double _w,double _h)
		{
			InitializeComponent ();
            w = _w;
            h = _h;
        }
        public event EventHandler DoiMatKhau_NganHang_Clicked;
        public event EventHandler LichSuGiaoDich_NganHang_Clicked;
        public event EventHandler GuiWin_NganHang_Clicked;
        public event EventHandler RutWin_NganHang_Clicked;
        public event EventHandler TangWin_NganHang_Clicked;
        public event EventHandler ChuyenSangTangGold;
        public event EventHandler ChuyenSangKetSat;
        public event EventHandler NhapXongTaiKhoanNhan;
        /// <summary>
        /// Holds the receiver's display name, set both on lookup and on submit, so the host can
        /// read it after the transfer event.
        /// </summary>
        public string NguoiNhanTien = "";
        /// <summary>
        /// Fills the receiver field with the id and raises the lookup event the same way unfocusing
        /// that field does, so one host handler serves both paths.
        /// </summary>
        public void ChuyenTienChoDaiLy(int id)
        {
            txtTaiKhoanNhan_NganHang.Text = id.ToString();
            // The boxed id is passed as the sender, so handlers must cast sender to int.
            NhapXongTaiKhoanNhan?.Invoke(id, null);
        }
        public void LoadData(clsUsers cls)
        {
            // N0 adds group separators, e.g. 1234567 shows as "1,234,567" under a culture that
            // groups with commas.
            txtSoGoldNgoaiKet_NganHang.Text = ((Int64)(cls.lGold)).ToString("N0");
            txtSoGoldTrongKet_NganHang.Text = ((Int64)(cls.lSilver)).ToString("N0");
        }
        public void XoaDuLieuChuyenGold()
        {
            txtTaiKhoanNhan_NganHang.Text = "";
            txtSoWinChuyen_NganHang.Text = "";
            txtMatKhauCap2_NganHang.Text = "";
            lbFullNameTaiKhoanNhan_NganHang.Text = "";
            txtLyDoChuyenTien_NganHang.Text = "";
        }
        /// <summary>
        /// Takes text the host has already formatted and shows it as is.
        /// </summary>
        public void NapDuLieu(string gold, string silver)
        {
            txtSoGoldNgoaiKet_NganHang.Text = gold;
            txtSoGoldTrongKet_NganHang.Text = silver;
        }
        private void BtnDoiMatKhau_NganHang_Clicked(object sender, EventArgs e)
        {
            DoiMatKhau_NganHang_Clicked?.Invoke(sender, e);
        }

        private void BtnLichSuGiaoDich_NganHang_Clicked(object sender, EventArgs e)
        {
            LichSuGiaoDich_NganHang_Clicked?.Invoke(sender, e);
        }

        private void BtnGuiWin_NganHang_Clicked(object sender, EventArgs e)
        {
            GuiWin_NganHang_Clicked?.Invoke(sender, e);
        }

        private void BtnRutWin_NganHang_Clicked(object sender, EventArgs e)
        {
            RutWin_NganHang_Clicked?.Invoke(sender, e);
        }

        /// <summary>
        /// Focusing any field shows the lbChe labels of the other three fields, and unfocusing any
        /// field hides all four.
        /// </summary>
        private void TxtSoWinChuyen_NganHang_Focused(object sender, FocusEventArgs e)
        {
            lbCheMk.IsVisible = true;
            lbCheLyDo.IsVisible = true;
            lbCheTk.IsVisible = true;
            // Strips separators so the user edits raw digits; the 9-character limit then caps the
            // amount at 999,999,999.
            txtSoWinChuyen_NganHang.Text = txtSoWinChuyen_NganHang.Text.Replace(".", "").Replace(",", "");
            txtSoWinChuyen_NganHang.MaxLength = 9;
        }

        private void BtnTangWin_NganHang_Clicked(object sender, EventArgs e)
        {
            // Submits only when receiver and password are non-empty and the amount still has
            // characters after removing separators; the reason and looked-up name may be empty.
            if (txtTaiKhoanNhan_NganHang.Text!=null && txtMatKhauCap2_NganHang.Text != null && !txtMatKhauCap2_NganHang.Text.Equals("", StringComparison.OrdinalIgnoreCase) && !txtTaiKhoanNhan_NganHang.Text.Equals("", StringComparison.OrdinalIgnoreCase) && txtSoWinChuyen_NganHang.Text !=null && !txtSoWinChuyen_NganHang.Text.Replace(",","").Replace(".","").Equals("", StringComparison.OrdinalIgnoreCase))
            {
                // Order matters to subscribers: receiver, amount as shown (still grouped),
                // password, receiver name, reason.
                string[] arr = new string[5] { txtTaiKhoanNhan_NganHang.Text, txtSoWinChuyen_NganHang.Text, txtMatKhauCap2_NganHang.Text, lbFullNameTaiKhoanNhan_NganHang.Text, txtLyDoChuyenTien_NganHang.Text };
                NguoiNhanTien = lbFullNameTaiKhoanNhan_NganHang.Text;
                // The array is passed as the sender, so handlers must cast sender to string[] to
                // read the fields.
                TangWin_NganHang_Clicked?.Invoke(arr, e);
            }
            
        }

        private void BtnHuy_NganHang_Clicked(object sender, EventArgs e)
        {
            txtTaiKhoanNhan_NganHang.Text = "";
            txtSoWinChuyen_NganHang.Text = "";
            txtLyDoChuyenTien_NganHang.Text = "";
            txtMatKhauCap2_NganHang.Text = "";
            lbFullNameTaiKhoanNhan_NganHang.Text = "";
        }

        private void BtnKetSat_NganHang_Clicked(object sender, EventArgs e)
        {
            ChuyenSangKetSat?.Invoke(sender, e);
        }
        public void KetSat(clsUsers cls)
        {
            txtSoGoldNgoaiKet_NganHang.Text = ((Int64)(cls.lGold)).ToString("N0");
            txtSoGoldTrongKet_NganHang.Text = ((Int64)(cls.lSilver)).ToString("N0");
            // TranslateTo is not awaited, so the visibility changes below happen at once while the
            // 200 ms slide runs.
            abs_KetAnToan_NganHang.TranslateTo(0, 0, 200);
            absTangWin_NganHang.TranslateTo(w, 0, 200);
            absTangWin_NganHang.IsVisible = false;
            abs_KetAnToan_NganHang.IsVisible = true;

        }

        private void TxtSoWinChuyen_NganHang_Unfocused(object sender, FocusEventArgs e)
        {
            lbCheMk.IsVisible = false;
            lbCheLyDo.IsVisible = false;
            lbCheGold.IsVisible = false;
            lbCheTk.IsVisible = false;
            // Raising the limit to 11 leaves room for separators: nine digits 123456789 become
            // "123,456,789", which is 11 characters.
            txtSoWinChuyen_NganHang.MaxLength = 11;
            if (txtSoWinChuyen_NganHang.Text.Replace(",", "").Replace(".", "").Length > 0)
            {
                // Removing both separators before parsing lets either grouping style convert back
                // to a plain number.
                txtSoWinChuyen_NganHang.Text = Convert.ToInt64(txtSoWinChuyen_NganHang.Text.Replace(".", "").Replace(",", "")).ToString("N0");
            }
            else
            {
                txtSoWinChuyen_NganHang.Text = "";
            }
        }

        private void TxtTaiKhoanNhan_NganHang_Unfocused(object sender, FocusEventArgs e)
        {
            lbCheMk.IsVisible = false;
            lbCheLyDo.IsVisible = false;
            lbCheGold.IsVisible = false;
            lbCheTk.IsVisible = false;
            // Only ids of one to four characters trigger a lookup; longer or empty input is
            // ignored without clearing the name label.
            if (txtTaiKhoanNhan_NganHang.Text != null && txtTaiKhoanNhan_NganHang.Text.Length <= 4 && txtTaiKhoanNhan_NganHang.Text.Length > 0)
            {
                // Sends the parsed id as the sender, matching ChuyenTienChoDaiLy.
                NhapXongTaiKhoanNhan?.Invoke(Convert.ToInt32(txtTaiKhoanNhan_NganHang.Text), null);
            }
        }
        private void BtnChucNangChuyenWin_NganHang_Clicked(object sender, EventArgs e)
        {
            ChuyenSangTangGold?.Invoke(sender, e);
        }
        /// <summary>
        /// Slides the balance panel out to the left and the form in, then clears every form field
        /// so a new transfer starts empty.
        /// </summary>
        public void LoadTangWin()
        {
            abs_KetAnToan_NganHang.TranslateTo(-w, 0, 200);
            absTangWin_NganHang.TranslateTo(0, 0, 200);
            absTangWin_NganHang.IsVisible = true;
            abs_KetAnToan_NganHang.IsVisible = false;
            txtSoWinChuyen_NganHang.Text = "";
            txtTaiKhoanNhan_NganHang.Text = "";
            txtMatKhauCap2_NganHang.Text = "";
            lbFullNameTaiKhoanNhan_NganHang.Text = "";
            txtLyDoChuyenTien_NganHang.Text = "";
        }

        /// <summary>
        /// Called by the host after the lookup event with the name it found.
        /// </summary>
        public void Load_TaiKhoanNhan(string tenTaiKhoan)
        {
            lbFullNameTaiKhoanNhan_NganHang.Text = tenTaiKhoan;
            NguoiNhanTien = tenTaiKhoan;
        }
        private void TxtLyDoChuyenTien_NganHang_Unfocused(object sender, FocusEventArgs e)
        {
            lbCheMk.IsVisible = false;
            lbCheLyDo.IsVisible = false;
            lbCheGold.IsVisible = false;
            lbCheTk.IsVisible = false;
        }

        private void TxtMatKhauCap2_NganHang_Unfocused(object sender, FocusEventArgs e)
        {
            lbCheMk.IsVisible = false;
            lbCheLyDo.IsVisible = false;
            lbCheGold.IsVisible = false;
            lbCheTk.IsVisible = false;
            // Setting TranslationY to minus the layout offset draws the view at its parent's top
            // edge.
            if (this.Y != 0)
            {
                this.TranslationY = -this.Y;
            }
        }

        private void TxtTaiKhoanNhan_NganHang_Focused(object sender, FocusEventArgs e)
        {
            lbCheMk.IsVisible = true;
            lbCheLyDo.IsVisible = true;
            lbCheGold.IsVisible = true;
        }

        private void TxtLyDoChuyenTien_NganHang_Focused(object sender, FocusEventArgs e)
        {
            lbCheMk.IsVisible = true;
            lbCheGold.IsVisible = true;
            lbCheTk.IsVisible = true;
        }

        private void TxtMatKhauCap2_NganHang_Focused(object sender, FocusEventArgs e)
        {
            lbCheLyDo.IsVisible = true;
            lbCheGold.IsVisible = true;
            lbCheTk.IsVisible = true;
        }
        /// <summary>
        /// Each field's button only moves focus to its entry, so the focus handlers above still
        /// run.
        /// </summary>
        private void BtnTaiKhoanNhan_NganHang_Clicked(object sender, EventArgs e)
        {
            txtTaiKhoanNhan_NganHang.Focus();
        }

        private void BtnSoWinChuyen_NganHang_Clicked(object sender, EventArgs e)
        {
            txtSoWinChuyen_NganHang.Focus();
        }

        private void BtnLyDoChuyenTien_NganHang_Clicked(object sender, EventArgs e)
        {
            txtLyDoChuyenTien_NganHang.Focus();
        }

        private void BtnMatKhauCap2_NganHang_Clicked(object sender, EventArgs e)
        {
            txtMatKhauCap2_NganHang.Focus();
        }

        /// <summary>
        /// Same steps as KetSat: refreshes both balances, then slides the balance panel back into
        /// view.
        /// </summary>
        public void LoadKetSat(clsUsers cls)
        {
            txtSoGoldNgoaiKet_NganHang.Text = ((Int64)(cls.lGold)).ToString("N0");
            txtSoGoldTrongKet_NganHang.Text = ((Int64)(cls.lSilver)).ToString("N0");
            abs_KetAnToan_NganHang.TranslateTo(0, 0, 200);
            absTangWin_NganHang.TranslateTo(w, 0, 200);
            absTangWin_NganHang.IsVisible = false;
            abs_KetAnToan_NganHang.IsVisible = true;
        }

    }
}
