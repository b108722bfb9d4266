/*
 * Backs a betting panel. Load_DuLieu fills the list from a table of bets and sets the lock button
 * and gold entry from a comma-separated status string. The gold entry shows grouped digits when
 * unfocused and raw digits while focused. Confirming raises DongYDatCuoc with the parsed amount,
 * and the lock button raises KhoaBan. The lock button's own text is the lock state, which both its
 * click handler and Khoa_MoKhoa read.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using GalmeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BongDa_VaoBanView : ContentView
    {
        public event EventHandler DongYDatCuoc;
        public event EventHandler KhoaBan;
        public event EventHandler Close;

        private ObservableCollection<DanhSachDatCuocModel> danhSachModel { get; set; }

        public BongDa_VaoBanView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// tonTai needs at least two comma-separated parts. A first part of "True" means the table
        /// is open: the button offers locking and the entry is enabled. Any other value shows it as
        /// locked. The second part is compared with id_user, e.g. "True,42" with id_user "42"
        /// enables the lock button.
        /// </summary>
        public void Load_DuLieu(DataTable _dt, string tonTai, string id_user)
        {
            danhSachModel = new ObservableCollection<DanhSachDatCuocModel>();

            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                danhSachModel.Add(new DanhSachDatCuocModel
                {
                    name = (string)_dt.Rows[i]["fullName"],
                    tienDat = Convert.ToInt64(_dt.Rows[i]["tienCuoc"].ToString()).ToString("N0")
                });
            }

            lst.ItemsSource = danhSachModel;

            if (tonTai.Split(',')[0] == "True")
            {
                btnKhoaMoKhoaBan.Text = "Khóa bàn";
                btnKhoaMoKhoaBan.BackgroundColor = Color.FromHex("#7a0026");
                txtBongDa_GoldDat.IsEnabled = true;
            }
            else
            {
                btnKhoaMoKhoaBan.Text = "Mở khóa bàn";
                btnKhoaMoKhoaBan.BackgroundColor = Color.FromHex("#01920b");
                txtBongDa_GoldDat.IsEnabled = false;
            }

            if (id_user == tonTai.Split(',')[1])
            {
                btnKhoaMoKhoaBan.IsEnabled = true;
            }
            else
            {
                btnKhoaMoKhoaBan.IsEnabled = false;
            }
        }

        /// <summary>
        /// Whether the background is shown or hidden, the amount is reset to "0".
        /// </summary>
        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
            txtBongDa_GoldDat.Text = "0";            
        }

        private void BtnBongDa_HuyDatCuoc_Clicked(object sender, EventArgs e)
        {
            txtBongDa_GoldDat.Text = "0";
        }

        /// <summary>
        /// Close is raised before the reset. The view then slides back to its origin over 200 ms
        /// and is hidden afterwards.
        /// </summary>
        private async void BtnClose_Clicked(object sender, EventArgs e)
        {
            Close?.Invoke(sender, e);
            txtBongDa_GoldDat.Text = "0";

            lbNen.IsVisible = false;
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
        }

        private void TxtBongDa_GoldDat_Unfocused(object sender, FocusEventArgs e)
        {
            // The limit is widened to 11 so nine digits plus two group separators fit. Both '.'
            // and ',' are stripped so either culture's separator parses. Empty or unparsable text
            // becomes "0".
            txtBongDa_GoldDat.MaxLength = 11;

            if (Int64.TryParse(txtBongDa_GoldDat.Text.Replace(".", "").Replace(",", ""), out long goldDat))
            {
                txtBongDa_GoldDat.Text = goldDat.ToString("N0");
            }
            else
            {
                txtBongDa_GoldDat.Text = "0";
            }
        }

        /// <summary>
        /// A lone "0" is cleared so typing starts empty. Separators are stripped and input is
        /// capped at 9 raw digits, at most 999,999,999.
        /// </summary>
        private void TxtBongDa_GoldDat_Focused(object sender, FocusEventArgs e)
        {
            if (txtBongDa_GoldDat.Text == "0")
            {
                txtBongDa_GoldDat.Text = "";
            }
            txtBongDa_GoldDat.Text = txtBongDa_GoldDat.Text.Replace(".", "").Replace(",", "");
            txtBongDa_GoldDat.MaxLength = 9;
        }

        private void BtnBongDa_DongYDatCuoc_Clicked(object sender, EventArgs e)
        {
            // Text that is null or holds only separators raises nothing.
            if (txtBongDa_GoldDat.Text != null && txtBongDa_GoldDat.Text.Replace(",", "").Replace(".", "") != "")
            {
                long InputGold = Convert.ToInt64(txtBongDa_GoldDat.Text.Replace(",", "").Replace(".", ""));                
                // A negative amount is no bet. Zero still goes on: while the field is disabled it
                // is how the caller tells why no bet can be taken.
                if (InputGold < 0)
                    return;
                // The amount travels as the event's sender, so handlers get a boxed long.
                DongYDatCuoc?.Invoke(InputGold, e);
                txtBongDa_GoldDat.Text = "0";
            }
        }

        private void BtnKhoaMoKhoaBan_Clicked(object sender, EventArgs e)
        {
            // The exact button text decides which command is sent, so it must match the text set
            // in Load_DuLieu and Khoa_MoKhoa.
            if (btnKhoaMoKhoaBan.Text == "Khóa bàn")
            {
                KhoaBan?.Invoke("Khoa", e);
            }
            else
            {
                KhoaBan?.Invoke("MoKhoa", e);
            }
        }

        /// <summary>
        /// Flips the same three properties Load_DuLieu sets, without raising any event.
        /// </summary>
        public void Khoa_MoKhoa()
        {
            if (btnKhoaMoKhoaBan.Text == "Khóa bàn")
            {
                btnKhoaMoKhoaBan.Text = "Mở khóa bàn";
                btnKhoaMoKhoaBan.BackgroundColor = Color.FromHex("#01920b");
                txtBongDa_GoldDat.IsEnabled = false;
            }
            else
            {
                btnKhoaMoKhoaBan.Text = "Khóa bàn";
                btnKhoaMoKhoaBan.BackgroundColor = Color.FromHex("#7a0026");
                txtBongDa_GoldDat.IsEnabled = true;
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Focusing runs the Focused handler, which turns the grouped text back into raw
            // digits.
            txtBongDa_GoldDat.Focus();
        }
    }
}
