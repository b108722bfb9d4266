/*
 * Partial view code for a dice-betting table: it resets the board for a new round, turns player
 * taps into bet requests for the host, and totals the chips on screen once each bet is confirmed.
 * A tap on a betting spot changes nothing locally. It only raises DatCuocTaiXiuLiveHK with the
 * spot id and the current chip value. The host then calls DatCuocXong, which adds m_iChip to that
 * spot's overlay label and to lbTongCuoc. Amounts are kept as short "K"/"M" text in the labels and
 * are parsed back each time with ConvertStringToInt before adding. The chip handlers set m_iChip,
 * which both paths read, so a chip change between a tap and its confirmation changes the amount
 * that gets displayed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalmeVio.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    public partial class TaiXiuLiveHKView : ContentView
    {
        /// <summary>
        /// Prepares the view for a new round: it starts QuayChip, restores the normal spot images
        /// if needed, sets DenGioQuay, fills the round, player and id labels, and starts the
        /// countdown display in red from thoiGian.
        /// </summary>
        public void DangDoiKetQua(long xn1,long xn2, long xn3, string nguoiChoi,string luotChoi,string thoiGian,long id_taiXiu)
        {
            QuayChip();
            // The spot images are put back only while DaTroVeAnhChuaThangChua is false, and the
            // flag is then set to true, so repeated calls in the same state do not reassign every
            // image; the flag has to be cleared elsewhere before the next reset happens.
            if (DaTroVeAnhChuaThangChua == false)
            {
                btnBoBaBatKy.Source = "BoBaBatKy.png"; btnXiu.Source = "Xiu.png"; btnTai.Source = "Tai.png"; btnChan.Source = "Chan.png"; btnLe.Source = "Le.png";
                btnHaiMat1.Source = "HaiVien1.png"; btnHaiMat2.Source = "HaiVien2.png"; btnHaiMat3.Source = "HaiVien3.png";
                btnHaiMat4.Source = "HaiVien4.png"; btnHaiMat5.Source = "HaiVien5.png"; btnHaiMat6.Source = "HaiVien6.png";
                btnMotMat1.Source = "MotVien1.png";
                btnMotMat2.Source = "MotVien2.png";
                btnMotMat3.Source = "MotVien3.png";
                btnMotMat4.Source = "MotVien4.png";
                btnMotMat5.Source = "MotVien5.png";
                btnMotMat6.Source = "MotVien6.png";
                btnBaMat1.Source = "BaVien1.png";
                btnBaMat2.Source = "BaVien2.png";
                btnBaMat3.Source = "BaVien3.png";
                btnBaMat4.Source = "BaVien4.png";
                btnBaMat5.Source = "BaVien5.png";
                btnBaMat6.Source = "BaVien6.png";
                btnBonDiem.Source = "Bon.png";
                btnNamDiem.Source = "Nam.png";
                btnSauDiem.Source = "Sau.png";
                btnBayDiem.Source = "Bay.png";
                btnTamDiem.Source = "Tam.png";
                btnChinDiem.Source = "Chin.png";
                btnMuoiDiem.Source = "Muoi.png";
                btnMuoiMotDiem.Source = "MuoiMot.png";
                btnMuoiHaiDiem.Source = "MuoiHai.png";
                btnMuoiBaDiem.Source = "MuoiBa.png";
                btnMuoiBonDiem.Source = "MuoiBon.png";
                btnMuoiNamDiem.Source = "MuoiNam.png";
                btnMuoiSauDiem.Source = "MuoiSau.png";
                btnMuoiBayDiem.Source = "MuoiBay.png";
                DaTroVeAnhChuaThangChua = true;
            }
            DenGioQuay = true;
            // The dice images are hidden only when the result frame was hidden on entry, so a
            // frame that is already showing keeps its current dice visibility.
            if (lbKhungKetQua.IsVisible == false)
            {
                lbKhungKetQua.IsVisible = true;
                imgXiNgau1.IsVisible = imgXiNgau2.IsVisible = imgXiNgau3.IsVisible = false;
            }
            lbLuotChoi.Text = "#"+luotChoi;
            lbIDVan.Text = "#" + id_taiXiu.ToString();
            lbDangChoi.Text = nguoiChoi;
            lbThoiGianDemNguoc.TextColor = Color.Red;
            // Convert.ToInt64 returns 0 for a null string and throws FormatException for
            // non-numeric text, so thoiGian must hold a whole number.
            HienThiThoiGian(Convert.ToInt64(thoiGian));
            lbKhungKetQua.IsVisible = true;
        }
        /// <summary>
        /// Formats an amount with the current culture's N0 grouping and then shortens one trailing
        /// group pattern, for example 2000000 gives "2M", 10000 gives "10K", 1500000 gives "1,500K"
        /// (or "1.500K"), and 12345 stays "12,345".
        /// </summary>
        private string ConvertIntToString(long tien)
        {
            string chuyen= tien.ToString("N0");
            // Both the "." and "," group separators are checked, so the shortening works whichever
            // separator the device culture puts into N0.
            if(chuyen.Contains(".000.000")==true)
            {
                chuyen=chuyen.Replace(".000.000", "M");
            }
            else if (chuyen.Contains(",000,000") == true)
            {
                chuyen = chuyen.Replace(",000,000", "M");
            }
            else
            if (chuyen.Contains(".000") == true)
            {
                chuyen=chuyen.Replace(".000", "K");
            }
            else
                if (chuyen.Contains(",000") == true)
            {
                chuyen = chuyen.Replace(",000", "K");
            }
            return chuyen;
        }
        /// <summary>
        /// Reverses ConvertIntToString so a label's text can be added to, for example "1,500K"
        /// becomes 1500000 and "2M" becomes 2000000; null or empty text counts as 0, and any other
        /// non-numeric text makes Convert.ToInt64 throw.
        /// </summary>
        private long ConvertStringToInt(string str)
        {
            if (str == null || str.Equals(""))
                return 0;
            // The suffixes are expanded before the separators are removed: "1,500K" becomes
            // "1,500000" and then "1500000". Both "," and "." are stripped, so the number parses
            // the same under either grouping culture.
            string chuyen= str.Replace("K", "000").Replace("M","000000").Replace(",","").Replace(".", "");
            return Convert.ToInt64(chuyen);
        }
        /// <summary>
        /// Runs after a bet is confirmed for id_viTriDatCuoc. It makes that spot's overlay label
        /// visible and raises its amount by m_iChip, for example "50K" plus a 100000 chip gives
        /// 150000, shown as "150K". It then adds the same chip to the running total in lbTongCuoc.
        /// </summary>
        public async void DatCuocXong(long id_viTriDatCuoc)
        {
            // The long id is compared with each enum member cast to byte. An id that matches no
            // case changes no spot label, but the total below is still raised by m_iChip.
            switch (id_viTriDatCuoc)
            {
                case (byte)ViTriDatCuoc.Tai:
                    btnTai_2.IsVisible = true;
                    btnTai_2.Text = ConvertIntToString(ConvertStringToInt(btnTai_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Xiu:
                    btnXiu_2.IsVisible = true;
                    btnXiu_2.Text = ConvertIntToString(ConvertStringToInt(btnXiu_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Chan:
                    btnChan_2.IsVisible = true;
                    btnChan_2.Text = ConvertIntToString(ConvertStringToInt(btnChan_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Le:
                    btnLe_2.IsVisible = true;
                    btnLe_2.Text = ConvertIntToString(ConvertStringToInt(btnLe_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.BoBaBatKy:
                    btnBoBaBatKy_2.IsVisible = true;
                    btnBoBaBatKy_2.Text = ConvertIntToString(ConvertStringToInt(btnBoBaBatKy_2.Text) + m_iChip);
                    break;

                case (byte)ViTriDatCuoc.Bon:
                    btnBonDiem_2.IsVisible = true;
                    btnBonDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnBonDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Nam:
                    btnNamDiem_2.IsVisible = true;
                    btnNamDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnNamDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Sau:
                    btnSauDiem_2.IsVisible = true;
                    btnSauDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnSauDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Bay:
                    btnBayDiem_2.IsVisible = true;
                    btnBayDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnBayDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Tam:
                    btnTamDiem_2.IsVisible = true;
                    btnTamDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnTamDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Chin:
                    btnChinDiem_2.IsVisible = true;
                    btnChinDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnChinDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Muoi:
                    btnMuoiDiem_2.IsVisible = true;
                    btnMuoiDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MuoiMot:
                    btnMuoiMotDiem_2.IsVisible = true;
                    btnMuoiMotDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiMotDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MuoiHai:
                    btnMuoiHaiDiem_2.IsVisible = true;
                    btnMuoiHaiDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiHaiDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MuoiBa:
                    btnMuoiBaDiem_2.IsVisible = true;
                    btnMuoiBaDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiBaDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MuoiBon:
                    btnMuoiBonDiem_2.IsVisible = true;
                    btnMuoiBonDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiBonDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MuoiNam:
                    btnMuoiNamDiem_2.IsVisible = true;
                    btnMuoiNamDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiNamDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MuoiSau:
                    btnMuoiSauDiem_2.IsVisible = true;
                    btnMuoiSauDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiSauDiem_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MuoiBay:
                    btnMuoiBayDiem_2.IsVisible = true;
                    btnMuoiBayDiem_2.Text = ConvertIntToString(ConvertStringToInt(btnMuoiBayDiem_2.Text) + m_iChip);
                    break;
                // The two-dice spots are numbered by position, not by face: pair 1-2 goes to
                // btnHaiMat1_2, 1-3 to btnHaiMat2_2, 2-3 to btnHaiMat3_2, and so on up to 5-6 on
                // btnHaiMat6_2. The same index order is used by the BtnHaiMatN_Clicked handlers.
                case (byte)ViTriDatCuoc.HaiMat12:
                    btnHaiMat1_2.IsVisible = true;
                    btnHaiMat1_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat1_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.HaiMat13:
                    btnHaiMat2_2.IsVisible = true;
                    btnHaiMat2_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat2_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.HaiMat23:
                    btnHaiMat3_2.IsVisible = true;
                    btnHaiMat3_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat3_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.HaiMat34:
                    btnHaiMat4_2.IsVisible = true;
                    btnHaiMat4_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat4_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.HaiMat45:
                    btnHaiMat5_2.IsVisible = true;
                    btnHaiMat5_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat5_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.HaiMat56:
                    btnHaiMat6_2.IsVisible = true;
                    btnHaiMat6_2.Text = ConvertIntToString(ConvertStringToInt(btnHaiMat6_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MotMat1:
                    btnMotMat1_2.IsVisible = true;
                    btnMotMat1_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat1_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MotMat2:
                    btnMotMat2_2.IsVisible = true;
                    btnMotMat2_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat2_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MotMat3:
                    btnMotMat3_2.IsVisible = true;
                    btnMotMat3_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat3_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MotMat4:
                    btnMotMat4_2.IsVisible = true;
                    btnMotMat4_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat4_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MotMat5:
                    btnMotMat5_2.IsVisible = true;
                    btnMotMat5_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat5_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.MotMat6:
                    btnMotMat6_2.IsVisible = true;
                    btnMotMat6_2.Text = ConvertIntToString(ConvertStringToInt(btnMotMat6_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Ba1:
                    btnBaMat1_2.IsVisible = true;
                    btnBaMat1_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat1_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Ba2:
                    btnBaMat2_2.IsVisible = true;
                    btnBaMat2_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat2_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Ba3:
                    btnBaMat3_2.IsVisible = true;
                    btnBaMat3_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat3_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Ba4:
                    btnBaMat4_2.IsVisible = true;
                    btnBaMat4_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat4_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Ba5:
                    btnBaMat5_2.IsVisible = true;
                    btnBaMat5_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat5_2.Text) + m_iChip);
                    break;
                case (byte)ViTriDatCuoc.Ba6:
                    btnBaMat6_2.IsVisible = true;
                    btnBaMat6_2.Text = ConvertIntToString(ConvertStringToInt(btnBaMat6_2.Text) + m_iChip);
                    break;
            }
            // An empty total label is treated as zero so that the parse below does not throw on
            // the first bet of a round.
            if (lbTongCuoc.Text == null || lbTongCuoc.Text.Equals(""))
                lbTongCuoc.Text = "0";
            // The total is kept in full N0 form, not shortened to K/M. Separators are stripped
            // before parsing, for example "1,050,000" plus a 50000 chip gives "1,100,000".
            lbTongCuoc.Text = (Convert.ToInt64(lbTongCuoc.Text.Replace(",", "").Replace(".","")) + m_iChip).ToString("N0");
            // The short delay is awaited last, so it does not hold back any label update. Because
            // the method is async void, an exception thrown above goes to the synchronization
            // context and not to the caller.
            await Task.Delay(100);
        }
        /// <summary>
        /// Each spot handler sends the same kind of request and changes nothing on screen; the
        /// spot's amount is shown only when the host later calls DatCuocXong.
        /// </summary>
        private void BtnChan_Clicked(object sender, EventArgs e)
        {
            // The request travels as the sender argument: a string "spotId,chipValue" built from
            // the byte value of the spot and m_iChip at tap time, for example Chan with a 50K chip
            // gives "(byte)Chan,50000". The EventArgs argument is null, and the event is skipped
            // if nothing has subscribed.
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Chan + "," + m_iChip, null);
            
        }

        private void BtnLe_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Le + "," + m_iChip, null);
        }

        private void BtnTai_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Tai + "," + m_iChip, null);

        }

        private void BtnXiu_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Xiu + "," + m_iChip, null);
        }

        private void BtnBonDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Bon + "," + m_iChip, null);
        }

        private void BtnNamDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Nam + "," + m_iChip, null);
        }

        private void BtnSauDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Sau + "," + m_iChip, null);
        }

        private void BtnBayDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Bay + "," + m_iChip, null);
        }

        private void BtnTamDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Tam + "," + m_iChip, null);
        }

        private void BtnChinDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Chin + "," + m_iChip, null);
        }

        private void BtnMuoiDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Muoi + "," + m_iChip, null);
        }

        private void BtnMuoiMotDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MuoiMot + "," + m_iChip, null);
        }

        private void BtnMuoiHaiDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MuoiHai + "," + m_iChip, null);
        }

        private void BtnMuoiBaDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MuoiBa + "," + m_iChip, null);
        }

        private void BtnMuoiBonDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MuoiBon + "," + m_iChip, null);
        }

        private void BtnMuoiNamDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MuoiNam + "," + m_iChip, null);
        }

        private void BtnMuoiSauDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MuoiSau + "," + m_iChip, null);
        }

        private void BtnMuoiBayDiem_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MuoiBay + "," + m_iChip, null);
        }

        /// <summary>
        /// The any-triple spot uses the same "spotId,chipValue" payload, with the BoBaBatKy id.
        /// </summary>
        private void BtnBoBaBatKy_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.BoBaBatKy + "," + m_iChip, null);
        }

        /// <summary>
        /// The six single-face handlers send MotMat1 to MotMat6 in order. DatCuocXong shows their
        /// amounts on btnMotMat1_2 to btnMotMat6_2.
        /// </summary>
        private void BtnMotMat1_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MotMat1 + "," + m_iChip, null);
        }

        private void BtnMotMat2_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MotMat2 + "," + m_iChip, null);
        }

        private void BtnMotMat3_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MotMat3 + "," + m_iChip, null);
        }

        private void BtnMotMat4_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MotMat4 + "," + m_iChip, null);
        }

        private void BtnMotMat5_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MotMat5 + "," + m_iChip, null);
        }

        private void BtnMotMat6_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.MotMat6 + "," + m_iChip, null);
        }

        /// <summary>
        /// These handlers follow the pair order described in DatCuocXong: BtnHaiMat1 sends
        /// HaiMat12, BtnHaiMat2 sends HaiMat13, up to BtnHaiMat6, which sends HaiMat56.
        /// </summary>
        private void BtnHaiMat1_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.HaiMat12 + "," + m_iChip, null);
        }

        private void BtnHaiMat2_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.HaiMat13 + "," + m_iChip, null);
        }

        private void BtnHaiMat3_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.HaiMat23 + "," + m_iChip, null);
        }

        private void BtnHaiMat4_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.HaiMat34 + "," + m_iChip, null);
        }

        private void BtnHaiMat5_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.HaiMat45 + "," + m_iChip, null);
        }

        private void BtnHaiMat6_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.HaiMat56 + "," + m_iChip, null);
        }

        /// <summary>
        /// The triple-face handlers send Ba1 to Ba6, which DatCuocXong shows on btnBaMat1_2 to
        /// btnBaMat6_2.
        /// </summary>
        private void BtnBaMat1_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Ba1 + "," + m_iChip, null);
        }

        private void BtnBaMat2_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Ba2 + "," + m_iChip, null);
        }

        private void BtnBaMat3_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Ba3 + "," + m_iChip, null);
        }

        private void BtnBaMat4_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Ba4 + "," + m_iChip, null);
        }

        private void BtnBaMat5_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Ba5 + "," + m_iChip, null);
        }

        private void BtnBaMat6_Clicked(object sender, EventArgs e)
        {
            DatCuocTaiXiuLiveHK?.Invoke((byte)ViTriDatCuoc.Ba6 + "," + m_iChip, null);
        }

        /// <summary>
        /// Selects the 10K chip. m_iChip is read by every spot handler and by DatCuocXong, so the
        /// new value applies to the next tap and to any confirmation still pending.
        /// </summary>
        private void BtnChip10k_Clicked(object sender, EventArgs e)
        {
            m_iChip = 10000;
            btnChip10k.Opacity = 1;
            // The chosen chip is fully opaque and the other five are dimmed to 0.6. Each chip
            // handler sets all six opacities, so only one chip ever looks selected.
            btnChip50k.Opacity = btnChip100k.Opacity = btnChip500k.Opacity = btnChip1000k.Opacity = btnChip5000k.Opacity = 0.6;
            // trangThaiChip stores the chip's position from 1 (10K) to 6 (5000K). It is set before
            // QuayChip runs, so QuayChip sees the new selection.
            trangThaiChip = 1;
            QuayChip();
        }

        /// <summary>
        /// Selects the 50K chip, position 2, with the same opacity and state steps as the 10K
        /// handler.
        /// </summary>
        private void BtnChip50k_Clicked(object sender, EventArgs e)
        {
            m_iChip = 50000;
            btnChip10k.Opacity =  0.6;
            btnChip50k.Opacity =  1;
            btnChip100k.Opacity = btnChip500k.Opacity = btnChip1000k.Opacity = btnChip5000k.Opacity = 0.6;
            trangThaiChip = 2;
            QuayChip();
        }

        /// <summary>
        /// Selects the 100K chip, position 3.
        /// </summary>
        private void BtnChip100k_Clicked(object sender, EventArgs e)
        {
            m_iChip = 100000;
            btnChip10k.Opacity = 0.6;
            btnChip50k.Opacity = 0.6;
            btnChip100k.Opacity = 1;
            btnChip500k.Opacity = btnChip1000k.Opacity = btnChip5000k.Opacity = 0.6;
            trangThaiChip = 3;
            QuayChip();
        }

        
        private void BtnMuoiBayDiem_Clicked_1(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Raised when the history button is tapped. Subscribers receive the button's own sender
        /// and event args unchanged.
        /// </summary>
        public event EventHandler LichSuTaiXiuLive_CLicked;
        private void BtnLichSu_Clicked(object sender, EventArgs e)
        {
            LichSuTaiXiuLive_CLicked?.Invoke(sender, e);
        }

        private void BtnSoiCau_Clicked(object sender, EventArgs e)
        {
            // Forwards the tap to SoiCauTaiXiuLiveHK with the original sender and args, and does
            // nothing if there are no subscribers.
            SoiCauTaiXiuLiveHK?.Invoke(sender, e);
        }

        private void BtnTopTaiXiuLive_Clicked(object sender, EventArgs e)
        {
            // Forwards the tap to TopThangTaiXiuLiveHK in the same way.
            TopThangTaiXiuLiveHK?.Invoke(sender, e);
        }

        /// <summary>
        /// Selects the 500K chip, position 4.
        /// </summary>
        private void BtnChip500k_Clicked(object sender, EventArgs e)
        {
            m_iChip = 500000;
            btnChip10k.Opacity = 0.6;
            btnChip50k.Opacity = 0.6;
            btnChip100k.Opacity = 0.6;
            btnChip500k.Opacity = 1;
            btnChip1000k.Opacity=btnChip5000k.Opacity = 0.6;
            trangThaiChip = 4;
            QuayChip();
        }

        /// <summary>
        /// Selects the 1,000,000 chip, position 5. ConvertIntToString displays a single chip of
        /// this value as "1M".
        /// </summary>
        private void BtnChip1000k_Clicked(object sender, EventArgs e)
        {
            m_iChip = 1000000;
            btnChip10k.Opacity = 0.6;
            btnChip50k.Opacity = 0.6;
            btnChip100k.Opacity = 0.6;
            btnChip500k.Opacity = 0.6;
            btnChip1000k.Opacity = 1;
            btnChip5000k.Opacity = 0.6;
            trangThaiChip = 5;
            QuayChip();
        }

        /// <summary>
        /// Selects the 5,000,000 chip, position 6, the largest value the view offers.
        /// </summary>
        private void BtnChip5000k_Clicked(object sender, EventArgs e)
        {
            m_iChip = 5000000;
            btnChip10k.Opacity = 0.6;
            btnChip50k.Opacity = 0.6;
            btnChip100k.Opacity = 0.6;
            btnChip500k.Opacity = 0.6;
            btnChip1000k.Opacity = 0.6;
            btnChip5000k.Opacity = 1;
            trangThaiChip = 6;
            QuayChip();
        }
    }
}
