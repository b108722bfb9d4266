/*
 * Collects the settings for a new football table: match, table type, chosen side, two percentages
 * and a GOLD stake. Picking the match, type and side is left to the host through ChonTranDau,
 * ChonLoaiBan and ChonCua, and the host writes its results back through Load_TranDau, Load_TyLe
 * and Load_CuaDat. id_LoaiBan, id_user and tenLoaiBan are public fields that nothing here assigns,
 * so the host must set them. The create button checks the displayed texts and raises
 * TaoBanBongDaMoi with a filled strTaoBanBDMoi, or TaoBanBongDaMoiLoi with a message. While one of
 * the three numeric entries has focus the other inputs are disabled; on unfocus its text is
 * normalised and they are enabled again.
 */
using System;

using GalmeVio.Classes;
using GalmeVio.Structs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BongDa_TaoBan_View : ContentView
    {

        //---------- Các giá trị truyền unit------
        public byte trangThai = 0;

        /// <summary>
        /// Set by Load_TranDau and sent as id_KeoBD.
        /// </summary>
        public int id_tranDau = 0;
        /// <summary>
        /// BtnTaoBan_Clicked copies this into LoaiBanBD, so the host sets it together with
        /// tenLoaiBan.
        /// </summary>
        public byte id_LoaiBan = 0;
        /// <summary>
        /// Private, so only Load_CuaDat changes it; it is sent as CuaDat.
        /// </summary>
        bool cuaDat = false;
        public int id_user = 0;
        //----------Sự kiện sau khi chọn cửa------
        public event EventHandler ChonCua;
        public event EventHandler ChonLoaiBan;

        public event EventHandler ChonTranDau;


        //---------- Sự kiện tạo bàn bóng đá mới--------
        public event EventHandler TaoBanBongDaMoi;
        /// <summary>
        /// The sender is a message string, so handlers must cast sender to string rather than to a
        /// view.
        /// </summary>
        public event EventHandler TaoBanBongDaMoiLoi;

        //---------- string load tỷ lệ--------
        public string tenLoaiBan = "";

        public BongDa_TaoBan_View()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The create check tests this display text, not the id, so an empty str counts as no match
        /// chosen.
        /// </summary>
        public void Load_TranDau(int id, string str)
        {
            this.id_tranDau = id;
            this.txtTranDau.Text = str;
        }
        /// <summary>
        /// Also copies tenLoaiBan into txtLoaiBan, so tenLoaiBan must be assigned first; if it is
        /// still "" the create check reports that no table type was chosen.
        /// </summary>
        public void Load_TyLe(string tyle)
        {           
            this.lbTyLeChap.Text = tyle;
            this.txtLoaiBan.Text = this.tenLoaiBan;
        }
        public void Load_CuaDat(bool cuaDat, string str)
        {
            this.cuaDat = cuaDat;
            this.txtCuaDat.Text = str;
        }

        //Ẩn/hiện nền tối đi
        public void HienAnNen(bool tt)
        {
            // Besides showing or hiding the dark backdrop, this resets both percentages to 100 and
            // the stake to "0", but keeps the match, type and side texts.
            this.lbNen.IsVisible = tt;

            txtBo.Text = "100";
            txtAn.Text = "100";

            this.txtGoldDat.Text = "0";
        }
        //-------------Click ----------//
        void BtnTaoBan_Clicked(object sender, EventArgs e)
        {
            // The checks run in order and only the first empty field is reported; its handler gets
            // the message and nothing is created.
            if (this.txtTranDau.Text == "")
            {
                TaoBanBongDaMoiLoi?.Invoke("Chưa chọn trận đấu", e);
                return;
            }
            if (this.txtLoaiBan.Text == "")
            {
                TaoBanBongDaMoiLoi?.Invoke("Chưa chọn loại bàn", e);
                return;
            }
            if (this.txtCuaDat.Text == "")
            {
                TaoBanBongDaMoiLoi?.Invoke("Chưa chọn cửa đặt", e);
                return;
            }

            if (txtAn.Text == "")
            {
                TaoBanBongDaMoiLoi?.Invoke("Chưa chọn tỷ lệ ăn", e);
                return;
            }
            if (txtBo.Text == "")
            {
                TaoBanBongDaMoiLoi?.Invoke("Chưa chọn tỷ lệ bỏ", e);
                return;
            }

            // The empty, the zero and a negative stake are refused; the check strips the group
            // separators that TxtGoldDat_Unfocused adds, so "1,000" is tested as "1000".
            if (this.txtGoldDat.Text.Replace(",","").Replace(".","") == "" || this.txtGoldDat.Text.Replace(",", "").Replace(".", "") == "0" || this.txtGoldDat.Text.StartsWith("-"))
            {
                TaoBanBongDaMoiLoi?.Invoke("Chưa chọn GOLD đặt", e);
                return;
            }
            // Built only once every check passes. GOLDConLai starts equal to GOLD, e.g.
            // "1,500,000" gives 1500000 for both.
            strTaoBanBDMoi Data = new strTaoBanBDMoi();
            Data.CuaDat = cuaDat;
            // This works because TxtGoldDat_Unfocused clears any text that does not parse as a
            // number, so only digits and separators reach here.
            Data.GOLD = Convert.ToInt64(this.txtGoldDat.Text.Replace(",", "").Replace(".", ""));
            Data.GOLDConLai = Data.GOLD;
            Data.id_KeoBD = this.id_tranDau;
            Data.id_user = this.id_user;
            Data.LoaiBanBD = this.id_LoaiBan;
            // The unfocus handlers leave each percentage as plain digits from 0 to 100, so it fits
            // in a byte.
            Data.tyLeAn = Convert.ToByte(this.txtAn.Text);
            Data.tyLeBo = Convert.ToByte(this.txtBo.Text);

            // The view keeps its inputs after success; the host can call MacDinhDuLieu to clear
            // them.
            TaoBanBongDaMoi?.Invoke(Data, e);
        }
        /// <summary>
        /// Same reset as cancel except the stake becomes "" instead of "0"; the create check
        /// refuses both.
        /// </summary>
        public void MacDinhDuLieu()
        {
            this.txtTranDau.Text = "";
            this.txtLoaiBan.Text = "";
            this.txtCuaDat.Text = "";
            this.lbTyLeChap.Text = "";
            txtBo.Text = "100";
            txtAn.Text = "100";

            this.txtGoldDat.Text = "";
        }
       
        /// <summary>
        /// Only the texts are reset; id_tranDau, id_LoaiBan and cuaDat keep their old values, but
        /// since the create check reads the texts, nothing is sent until new choices are loaded.
        /// </summary>
        void BtnHuy_Clicked(object sender, EventArgs e)
        {

            this.txtTranDau.Text = "";
            this.txtLoaiBan.Text = "";
            this.txtCuaDat.Text = "";
            this.lbTyLeChap.Text = "";
            txtBo.Text = "100";
            txtAn.Text = "100";

            this.txtGoldDat.Text = "0";
        }

        /// <summary>
        /// The backdrop hides at once, then the view slides to offset (0,0) over 200 ms; it is
        /// hidden and cleared only after that animation finishes.
        /// </summary>
        async void BtnClose_Clicked(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;            
            this.txtTranDau.Text = "";
            this.txtLoaiBan.Text = "";
            this.txtCuaDat.Text = "";
            this.lbTyLeChap.Text = "";
            txtBo.Text = "100";
            txtAn.Text = "100";

            this.txtGoldDat.Text = "0";
        }

        /// <summary>
        /// Examples: "85" stays "85", "150" and "" become "100". Afterwards every input that
        /// TxtAn_Focused disabled is enabled again.
        /// </summary>
        void TxtAn_Unfocused(object sender, FocusEventArgs e)
        {
            if (this.txtAn.Text.Replace(",", "").Replace(".", "") != "")
            {
                // Any value above 100, below 0 or not a number is reset to 100, as is an empty
                // entry; otherwise the digits are kept without separators. Int16 is used because
                // MaxLength is 3, so at most "999" can arrive here.
                if (!Int16.TryParse(this.txtAn.Text.Replace(",", "").Replace(".", ""), out short tyLeAn) || tyLeAn > 100 || tyLeAn < 0)
                {
                    this.txtAn.Text = "100";                 
                }
                else
                {
                    this.txtAn.Text = tyLeAn.ToString();
                }
            }
            else
            {
                this.txtAn.Text = "100";
            }
            // Changing one percentage always resets the other to 100.
            this.txtBo.Text = "100";

            txtGoldDat.IsEnabled = true;

            this.txtAn.IsEnabled = true;
            this.txtCuaDat.IsEnabled = true;
            this.txtLoaiBan.IsEnabled = true;
            this.txtTranDau.IsEnabled = true;

            this.txtCuaDat2.IsEnabled = true;
            this.txtLoaiBan2.IsEnabled = true;
            this.txtTranDau2.IsEnabled = true;

            btnBo.IsEnabled = true;
            txtBo.IsEnabled = true;
            btnAn.IsEnabled = true;

            this.btnGoldDat.IsEnabled = true;
        }

        /// <summary>
        /// Mirrors TxtAn_Unfocused with the two percentages swapped; separators are stripped before
        /// parsing, so "1.5" becomes "15".
        /// </summary>
        void TxtBo_Unfocused(object sender, FocusEventArgs e)
        {
            if (this.txtBo.Text.Replace(",", "").Replace(".", "") != "")
            {
                if (!Int16.TryParse(this.txtBo.Text.Replace(",", "").Replace(".", ""), out short tyLeBo) || tyLeBo > 100 || tyLeBo < 0)
                {                  
                    this.txtBo.Text = "100";
                }
                else
                {
                    this.txtBo.Text = tyLeBo.ToString();
                }
            }
            else
            {
                this.txtBo.Text = "100";
            }
            this.txtAn.Text = "100";

            this.txtGoldDat.IsEnabled = true;

            this.txtAn.IsEnabled = true;
            this.txtCuaDat.IsEnabled = true;
            this.txtLoaiBan.IsEnabled = true;
            this.txtTranDau.IsEnabled = true;

            this.txtCuaDat2.IsEnabled = true;
            this.txtLoaiBan2.IsEnabled = true;
            this.txtTranDau2.IsEnabled = true;

            btnBo.IsEnabled = true;
            btnAn.IsEnabled = true;
            this.btnGoldDat.IsEnabled = true;
            this.txtBo.IsEnabled = true;
        }

        void TxtGoldDat_Unfocused(object sender, FocusEventArgs e)
        {
            // Raised from the 9 set on focus so the formatted text fits: "999999999" becomes
            // "999,999,999", 11 characters.
            this.txtGoldDat.MaxLength = 11;

            if (Int64.TryParse(this.txtGoldDat.Text.Replace(".", "").Replace(",", ""), out long goldDat))
            {
                // Shows the stake with group separators for the current culture, e.g. 1500000
                // becomes "1,500,000". Stripping both ',' and '.' first lets a value already
                // formatted under either culture convention be parsed again; text that is not a
                // number is cleared.
                this.txtGoldDat.Text = goldDat.ToString("N0");
            }
            else
            {
                // A cleared stake is later refused by the create check.
                this.txtGoldDat.Text = "";
            }

            txtGoldDat.IsEnabled = true;

            this.txtAn.IsEnabled = true;
            this.txtCuaDat.IsEnabled = true;
            this.txtLoaiBan.IsEnabled = true;
            this.txtTranDau.IsEnabled = true;

            this.txtCuaDat2.IsEnabled = true;
            this.txtLoaiBan2.IsEnabled = true;
            this.txtTranDau2.IsEnabled = true;

            btnBo.IsEnabled = true;
            btnAn.IsEnabled = true;
            this.btnGoldDat.IsEnabled = true;
            this.txtBo.IsEnabled = true;
        }

        /// <summary>
        /// Removes the "0" placeholder and the separators so the user edits plain digits, limited
        /// to 9, which caps the stake at 999,999,999. The other inputs are locked while the stake
        /// is edited; btnGoldDat stays enabled.
        /// </summary>
        void TxtGoldDat_Focused(object sender, FocusEventArgs e)
        {
            if (this.txtGoldDat.Text == "0")
                this.txtGoldDat.Text = "";
            this.txtGoldDat.Text = txtGoldDat.Text.Replace(".", "").Replace(",", "");
            this.txtGoldDat.MaxLength = 9;

            this.txtAn.IsEnabled = false;
            this.txtBo.IsEnabled = false;
            this.txtCuaDat.IsEnabled = false;
            this.txtLoaiBan.IsEnabled = false;
            this.txtTranDau.IsEnabled = false;

            this.txtCuaDat2.IsEnabled = false;
            this.txtLoaiBan2.IsEnabled = false;
            this.txtTranDau2.IsEnabled = false;

            btnAn.IsEnabled = false;
            btnBo.IsEnabled = false;
        }

        /// <summary>
        /// Passes the tapped control on; the host answers through Load_TranDau.
        /// </summary>
        void TxtTranDau_Clicked(object sender, EventArgs e)
        {
            ChonTranDau?.Invoke(sender, e);
        }

        void TxtLoaiBan_Clicked(object sender, EventArgs e)
        {
            ChonLoaiBan?.Invoke(sender, e);
        }
        void TxtCuaDat_Clicked(object sender, EventArgs e)
        {
            // The table-type text is passed on so the handler can offer the sides for that type,
            // then answer through Load_CuaDat.
            if (txtLoaiBan.Text != null)
                ChonCua?.Invoke(txtLoaiBan.Text, e);
            else
                ChonCua?.Invoke("", e);

        }

        /// <summary>
        /// Leaves only txtBo and btnBo enabled until TxtBo_Unfocused enables everything again.
        /// </summary>
        void TxtBo_Focused(object sender, FocusEventArgs e)
        {
            txtGoldDat.IsEnabled = false;
            this.txtAn.IsEnabled = false;
            this.txtCuaDat.IsEnabled = false;
            this.txtLoaiBan.IsEnabled = false;
            this.txtTranDau.IsEnabled = false;

            this.txtCuaDat2.IsEnabled = false;
            this.txtLoaiBan2.IsEnabled = false;
            this.txtTranDau2.IsEnabled = false;

            btnAn.IsEnabled = false;

            this.btnGoldDat.IsEnabled = false;
        }

        /// <summary>
        /// Leaves only txtAn and btnAn enabled until TxtAn_Unfocused enables everything again.
        /// </summary>
        void TxtAn_Focused(object sender, FocusEventArgs e)
        {
            this.txtGoldDat.IsEnabled = false;
            this.txtBo.IsEnabled = false;
            this.txtCuaDat.IsEnabled = false;
            this.txtLoaiBan.IsEnabled = false;
            this.txtTranDau.IsEnabled = false;

            this.txtCuaDat2.IsEnabled = false;
            this.txtLoaiBan2.IsEnabled = false;
            this.txtTranDau2.IsEnabled = false;

            btnBo.IsEnabled = false;

            this.btnGoldDat.IsEnabled = false;

        }

        /// <summary>
        /// Focusing the entry runs TxtGoldDat_Focused, so these buttons lock the other inputs just
        /// as a direct tap on the entry does.
        /// </summary>
        void BtnGoldDat_Clicked(object sender, EventArgs e)
        {
            this.txtGoldDat.Focus();
        }

        void BtnBo_Clicked(object sender, EventArgs e)
        {
            this.txtBo.Focus();
        }

        void BtnAn_Clicked(object sender, EventArgs e)
        {
            this.txtAn.Focus();
        }
    }
}
