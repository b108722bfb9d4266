/*
 * Rebuilds the second set of betting-position buttons from a table of placed bets, one row per
 * bet. LoadDuLieuDatCuoc first calls QuayChip. It then hides every _2 button, resets each button's
 * text and the total label to "0", and hides the three dice images, and only after that walks the
 * rows. Each row's position id picks one button, which is made visible and whose text holds the
 * running sum for that position: the sum is read back with ConvertStringToInt and rewritten with
 * ConvertIntToString. Every row's amount also goes into a long total written to lbTongCuoc, so a
 * position that no case matches still counts toward the total without showing a button.
 */
using Newtonsoft.Json;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalmeVio.Models;

namespace GalmeVio.CustomViews
{
    public partial class TaiXiuLiveHKView : ContentView
    {
        /// <summary>
        /// Expects dt to have an id_viTriDatCuoc column holding boxed byte values and a betMoney
        /// column holding boxed long values; nothing else is read from the table. A null dt throws
        /// at dt.Rows, but only after the resets above have already run. Each call replaces what
        /// the previous call showed rather than adding to it, because of the reset that precedes
        /// the loop.
        /// </summary>
        public void LoadDuLieuDatCuoc(DataTable dt)
        {
            // QuayChip runs before the reset below, so any state it reads from these controls is
            // still what the previous call left.
            QuayChip();
            // Hides all 37 position buttons so that after the loop only positions with at least
            // one row are visible; a position absent from dt stays hidden.
            btnTai_2.IsVisible = false;
            btnXiu_2.IsVisible = false;
            btnChan_2.IsVisible = false;
            btnLe_2.IsVisible = false;
            btnBoBaBatKy_2.IsVisible = false;
            btnBonDiem_2.IsVisible = false;
            btnNamDiem_2.IsVisible = false;
            btnSauDiem_2.IsVisible = false;
            btnBayDiem_2.IsVisible = false;
            btnTamDiem_2.IsVisible = false;
            btnChinDiem_2.IsVisible = false;
            btnMuoiDiem_2.IsVisible = false;
            btnMuoiMotDiem_2.IsVisible = false;
            btnMuoiHaiDiem_2.IsVisible = false;
            btnMuoiBaDiem_2.IsVisible = false;
            btnMuoiBonDiem_2.IsVisible = false;
            btnMuoiNamDiem_2.IsVisible = false;
            btnMuoiSauDiem_2.IsVisible = false;
            btnMuoiBayDiem_2.IsVisible = false;
            btnHaiMat1_2.IsVisible = false;
            btnHaiMat2_2.IsVisible = false;
            btnHaiMat3_2.IsVisible = false;
            btnHaiMat4_2.IsVisible = false;
            btnHaiMat5_2.IsVisible = false;
            btnHaiMat6_2.IsVisible = false;
            btnMotMat1_2.IsVisible = false;
            btnMotMat2_2.IsVisible = false;
            btnMotMat3_2.IsVisible = false;
            btnMotMat4_2.IsVisible = false;
            btnMotMat5_2.IsVisible = false;
            btnMotMat6_2.IsVisible = false;
            btnBaMat1_2.IsVisible = false;
            btnBaMat2_2.IsVisible = false;
            btnBaMat3_2.IsVisible = false;
            btnBaMat4_2.IsVisible = false;
            btnBaMat5_2.IsVisible = false;
            btnBaMat6_2.IsVisible = false;

            // Resetting the text to "0" is required because the loop adds each amount to the
            // number already in the button text. Without it, a position would start from the value
            // the previous call displayed: for example, 500 left over plus a new 200 would show
            // 700.
            btnTai_2.Text = "0";
            btnXiu_2.Text = "0";
            btnChan_2.Text = "0";
            btnLe_2.Text = "0";
            btnBoBaBatKy_2.Text = "0";
            btnBonDiem_2.Text = "0";
            btnNamDiem_2.Text = "0";
            btnSauDiem_2.Text = "0";
            btnBayDiem_2.Text = "0";
            btnTamDiem_2.Text = "0";
            btnChinDiem_2.Text = "0";
            btnMuoiDiem_2.Text = "0";
            btnMuoiMotDiem_2.Text = "0";
            btnMuoiHaiDiem_2.Text = "0";
            btnMuoiBaDiem_2.Text = "0";
            btnMuoiBonDiem_2.Text = "0";
            btnMuoiNamDiem_2.Text = "0";
            btnMuoiSauDiem_2.Text = "0";
            btnMuoiBayDiem_2.Text = "0";
            btnHaiMat1_2.Text = "0";
            btnHaiMat2_2.Text = "0";
            btnHaiMat3_2.Text = "0";
            btnHaiMat4_2.Text = "0";
            btnHaiMat5_2.Text = "0";
            btnHaiMat6_2.Text = "0";
            btnMotMat1_2.Text = "0";
            btnMotMat2_2.Text = "0";
            btnMotMat3_2.Text = "0";
            btnMotMat4_2.Text = "0";
            btnMotMat5_2.Text = "0";
            btnMotMat6_2.Text = "0";
            btnBaMat1_2.Text = "0";
            btnBaMat2_2.Text = "0";
            btnBaMat3_2.Text = "0";
            btnBaMat4_2.Text = "0";
            btnBaMat5_2.Text = "0";
            btnBaMat6_2.Text = "0";
            // Set here as well as after the loop. For an empty table tongCuoc stays 0 and
            // 0.ToString("N0") writes "0" again, so the label reads "0" either way.
            lbTongCuoc.Text = "0";

            // The three dice images are only hidden here; nothing in this method shows them again.
            imgXiNgau1.IsVisible = false;
            imgXiNgau2.IsVisible = false;
            imgXiNgau3.IsVisible = false;
            // Sum of betMoney over all rows, kept as long to match the column's type.
            long tongCuoc = 0;

            // Rows are handled in table order; an empty table skips the loop and leaves every
            // button hidden with text "0".
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // This is an unboxing cast, so the cell must hold exactly a byte. An int, a string
                // or DBNull in this column throws InvalidCastException and stops the loop partway,
                // leaving the buttons already updated as they are and the total label at "0".
                var id_viTriDatCuoc = (byte)dt.Rows[i]["id_viTriDatCuoc"];
                // Same rule for betMoney: the boxed value must be a long, so an int-valued column
                // throws here.
                var betMoney = (long)dt.Rows[i]["betMoney"];
                tongCuoc  += betMoney;
                // Cases compare the raw byte with each ViTriDatCuoc member cast to byte, so the
                // stored id must equal the member's numeric value. An id that no case lists falls
                // through, since there is no default, and changes no button.
                switch (id_viTriDatCuoc)
                {
                    case (byte)ViTriDatCuoc.Tai:
                        btnTai_2.IsVisible = true;
                        // Worked example: two rows for Tai with 100 and 250 leave btnTai_2 showing
                        // ConvertIntToString(350), because the second row reads back the 100
                        // written by the first. For the first row's sum to be exact, the reset
                        // text "0" must read as zero through ConvertStringToInt.
                        btnTai_2.Text = ConvertIntToString( ConvertStringToInt(btnTai_2.Text) + betMoney );
                        break;
                    case (byte)ViTriDatCuoc.Xiu:
                        btnXiu_2.IsVisible = true;
                        btnXiu_2.Text = ConvertIntToString(ConvertStringToInt(btnXiu_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Chan:
                        btnChan_2.IsVisible = true;
                        btnChan_2.Text = ConvertIntToString(ConvertStringToInt(btnChan_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Le:
                        btnLe_2.IsVisible = true;
                        btnLe_2.Text = ConvertIntToString(ConvertStringToInt(btnLe_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.BoBaBatKy:
                        btnBoBaBatKy_2.IsVisible = true;
                        btnBoBaBatKy_2.Text = ConvertIntToString(ConvertStringToInt(btnBoBaBatKy_2.Text) + betMoney);
                        break;
                    // The cases from Bon through MuoiBay map one-to-one onto btnBonDiem_2 through
                    // btnMuoiBayDiem_2, fourteen buttons in the same order as the cases.
                    case (byte)ViTriDatCuoc.Bon:
                        btnBonDiem_2.IsVisible = true;
                        btnBonDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnBonDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Nam:
                        btnNamDiem_2.IsVisible = true;
                        btnNamDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnNamDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Sau:
                        btnSauDiem_2.IsVisible = true;
                        btnSauDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnSauDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Bay:
                        btnBayDiem_2.IsVisible = true;
                        btnBayDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnBayDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Tam:
                        btnTamDiem_2.IsVisible = true;
                        btnTamDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnTamDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Chin:
                        btnChinDiem_2.IsVisible = true;
                        btnChinDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnChinDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Muoi:
                        btnMuoiDiem_2.IsVisible = true;
                        btnMuoiDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MuoiMot:
                        btnMuoiMotDiem_2.IsVisible = true;
                        btnMuoiMotDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiMotDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MuoiHai:
                        btnMuoiHaiDiem_2.IsVisible = true;
                        btnMuoiHaiDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiHaiDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MuoiBa:
                        btnMuoiBaDiem_2.IsVisible = true;
                        btnMuoiBaDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiBaDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MuoiBon:
                        btnMuoiBonDiem_2.IsVisible = true;
                        btnMuoiBonDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiBonDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MuoiNam:
                        btnMuoiNamDiem_2.IsVisible = true;
                        btnMuoiNamDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiNamDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MuoiSau:
                        btnMuoiSauDiem_2.IsVisible = true;
                        btnMuoiSauDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiSauDiem_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MuoiBay:
                        btnMuoiBayDiem_2.IsVisible = true;
                        btnMuoiBayDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiBayDiem_2.Text) + betMoney);
                        break;
                    // Here the button suffix follows the order of the cases, not the digits in the
                    // member name: HaiMat12 fills btnHaiMat1_2, HaiMat23 fills btnHaiMat3_2 and
                    // HaiMat56 fills btnHaiMat6_2.
                    case (byte)ViTriDatCuoc.HaiMat12:
                        btnHaiMat1_2.IsVisible = true;
                        btnHaiMat1_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat1_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.HaiMat13:
                        btnHaiMat2_2.IsVisible = true;
                        btnHaiMat2_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat2_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.HaiMat23:
                        btnHaiMat3_2.IsVisible = true;
                        btnHaiMat3_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat3_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.HaiMat34:
                        btnHaiMat4_2.IsVisible = true;
                        btnHaiMat4_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat4_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.HaiMat45:
                        btnHaiMat5_2.IsVisible = true;
                        btnHaiMat5_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat5_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.HaiMat56:
                        btnHaiMat6_2.IsVisible = true;
                        btnHaiMat6_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat6_2.Text) + betMoney);
                        break;
                    // MotMat1 to MotMat6 map onto btnMotMat1_2 to btnMotMat6_2 by the same digit.
                    case (byte)ViTriDatCuoc.MotMat1:
                        btnMotMat1_2.IsVisible = true;
                        btnMotMat1_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat1_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MotMat2:
                        btnMotMat2_2.IsVisible = true;
                        btnMotMat2_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat2_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MotMat3:
                        btnMotMat3_2.IsVisible = true;
                        btnMotMat3_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat3_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MotMat4:
                        btnMotMat4_2.IsVisible = true;
                        btnMotMat4_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat4_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MotMat5:
                        btnMotMat5_2.IsVisible = true;
                        btnMotMat5_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat5_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.MotMat6:
                        btnMotMat6_2.IsVisible = true;
                        btnMotMat6_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat6_2.Text) + betMoney);
                        break;
                    // Ba1 to Ba6 fill btnBaMat1_2 to btnBaMat6_2. The member names lack the Mat
                    // that the button names carry, so when adding a case, pair the two by digit.
                    case (byte)ViTriDatCuoc.Ba1:
                        btnBaMat1_2.IsVisible = true;
                        btnBaMat1_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat1_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Ba2:
                        btnBaMat2_2.IsVisible = true;
                        btnBaMat2_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat2_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Ba3:
                        btnBaMat3_2.IsVisible = true;
                        btnBaMat3_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat3_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Ba4:
                        btnBaMat4_2.IsVisible = true;
                        btnBaMat4_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat4_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Ba5:
                        btnBaMat5_2.IsVisible = true;
                        btnBaMat5_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat5_2.Text) + betMoney);
                        break;
                    case (byte)ViTriDatCuoc.Ba6:
                        btnBaMat6_2.IsVisible = true;
                        btnBaMat6_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat6_2.Text) + betMoney);
                        break;
                }
            }
            // N0 formats with group separators and no decimals using the current culture; for
            // example, 1250000 shows as 1,250,000 under an English culture. The per-button texts
            // go through ConvertIntToString instead, so the total and the buttons need not share
            // one format.
            lbTongCuoc.Text = tongCuoc.ToString("N0");
        }
    }
}
