/*
 * Settles a finished round of a three-dice betting game and resets the board for the next betting
 * phase. TinhToanKetQua reads the three dice from cls_TaiXiuHK and marks each winning bet position
 * in a 37-slot array. It switches every winning button to its "_thang" image, then totals the
 * payout for one user's rows in the bet table, shows the dice faces and zeroes the per-position
 * bet labels. BatDauDatCuoc and HienThiDuLieuDangDatCuoc share the DaTroVeAnhChuaThangChua flag:
 * TinhToanKetQua clears it, and the first of the two to run afterwards restores the plain button
 * images, while later calls skip that work until the next settlement. HienThiDuLieuDangDatCuoc
 * also parses a comma-separated status string for round counters and dice, and formats the
 * countdown through HienThiThoiGian.
 */
using System;
using System.Data;
using Plugin.Settings;
using GalmeVio.Classes;
using GalmeVio.DependencyServices;
using GalmeVio.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{

    public partial class TaiXiuLiveHKView : ContentView
    {
        #region Methods
        /// <summary>
        /// Returns the total credited to _id_user for this round: for each of that user's winning
        /// rows, the stake plus stake times rate less the fee. A row wins when
        /// mangViTriCuocThang[id_viTriDatCuoc - 1] is true, so the array layout below must match
        /// the bet position ids stored in the table. It also updates images and labels, so it must
        /// run on the UI thread.
        /// </summary>
        public long TinhToanKetQua(clsTaiXiuHK cls_TaiXiuHK, DataTable _dt, int _id_user)
        {
            // Clearing the flag makes the next BatDauDatCuoc or HienThiDuLieuDangDatCuoc put the
            // normal images back over the winning images set below.
            DaTroVeAnhChuaThangChua = false;
            lbKhungKetQua.IsVisible = false;

            DenGioQuay = true;
            long tongTien = 0;
            byte byXiNgau1 = (byte)cls_TaiXiuHK.byXiNgau1, byXiNgau2 = (byte)cls_TaiXiuHK.byXiNgau2, byXiNgau3 = (byte)cls_TaiXiuHK.byXiNgau3;
            // Index is the bet position id minus one: 0 big, 1 small, 2 even, 3 odd, 4 any triple,
            // 5 to 18 exact sums 4 to 17, 19 to 24 pair of face 1 to 6, 25 to 30 single face 1 to
            // 6, 31 to 36 triple of face 1 to 6.
            bool[] mangViTriCuocThang = new bool[37];
            // On any triple only index 4 is set in this branch, so big, small, even and odd all
            // lose; for example 2,2,2 marks index 4 here and none of indexes 0 to 3.
            if (byXiNgau1.Equals(byXiNgau2) && byXiNgau1.Equals(byXiNgau3))
            {
                btnBoBaBatKy.Source = "BoBaBatKy_thang.png";
                mangViTriCuocThang[4] = true;              
            }
            else
            {
                // Sums 4 to 10 count as small and 11 to 17 as big; sums 3 and 18 can only come
                // from triples, which the branch above already caught.
                if (byXiNgau1 + byXiNgau2 + byXiNgau3 >= 4 && byXiNgau1 + byXiNgau2 + byXiNgau3 <= 10)
                {
                    btnXiu.Source = "Xiu_thang.png";
                    mangViTriCuocThang[1] = true;
                }
                else
                {
                    btnTai.Source = "Tai_thang.png";
                    mangViTriCuocThang[0] = true;
                }
                // Parity of the total decides even or odd, e.g. 1,2,4 sums to 7 and marks index 3.
                if ((byXiNgau1 + byXiNgau2 + byXiNgau3) % 2 == 0)
                {
                    btnChan.Source = "Chan_thang.png";
                    mangViTriCuocThang[2] = true;
                }
                else
                {
                    btnLe.Source = "Le_thang.png";
                    mangViTriCuocThang[3] = true;
                }                 
            }
            // Exact-sum slot is the total plus one: sum 4 marks index 5 and sum 17 marks index 18.
            // Triples also land here when their total is in range, e.g. 3,3,3 marks index 10,
            // while 1,1,1 and 6,6,6 mark no sum slot.
            if (byXiNgau1 + byXiNgau2 + byXiNgau3 >= 4 && byXiNgau1 + byXiNgau2 + byXiNgau3 <= 17)
            {
                mangViTriCuocThang[byXiNgau1 + byXiNgau2 + byXiNgau3 + 1] = true;
            }
            // Pair bets win when at least two dice show the face, so a triple of that face wins
            // its pair too; the slot is 18 plus the face, so face 1 is index 19.
            if (byXiNgau1.Equals(1) && byXiNgau2.Equals(1) ||
                byXiNgau1.Equals(1) && byXiNgau3.Equals(1) ||
                byXiNgau2.Equals(1) && byXiNgau3.Equals(1))
            {
                btnHaiMat1.Source = "HaiVien1_thang.png";
                mangViTriCuocThang[19] = true;
            }
            if (byXiNgau1.Equals(2) && byXiNgau2.Equals(2) ||
                byXiNgau1.Equals(2) && byXiNgau3.Equals(2) ||
                byXiNgau2.Equals(2) && byXiNgau3.Equals(2))
            {
                btnHaiMat2.Source = "HaiVien2_thang.png";
                mangViTriCuocThang[20] = true;
            }
            if (byXiNgau1.Equals(3) && byXiNgau2.Equals(3) ||
                byXiNgau1.Equals(3) && byXiNgau3.Equals(3) ||
                byXiNgau2.Equals(3) && byXiNgau3.Equals(3))
            {
                btnHaiMat3.Source = "HaiVien3_thang.png";
                mangViTriCuocThang[21] = true;
            }
            if (byXiNgau1.Equals(4) && byXiNgau2.Equals(4) ||
                byXiNgau1.Equals(4) && byXiNgau3.Equals(4) ||
                byXiNgau2.Equals(4) && byXiNgau3.Equals(4))
            {
                btnHaiMat4.Source = "HaiVien4_thang.png";
                mangViTriCuocThang[22] = true;
            }
            if (byXiNgau1.Equals(5) && byXiNgau2.Equals(5) ||
                byXiNgau1.Equals(5) && byXiNgau3.Equals(5) ||
                byXiNgau2.Equals(5) && byXiNgau3.Equals(5))
            {
                btnHaiMat5.Source = "HaiVien5_thang.png";
                mangViTriCuocThang[23] = true;
            }
            if (byXiNgau1.Equals(6) && byXiNgau2.Equals(6) ||
                byXiNgau1.Equals(6) && byXiNgau3.Equals(6) ||
                byXiNgau2.Equals(6) && byXiNgau3.Equals(6))
            {
                btnHaiMat6.Source = "HaiVien6_thang.png";
                mangViTriCuocThang[24] = true;
            }
            // Single-face bets win when any die shows the face, at slot 24 plus the face; how many
            // dice match only changes the rate, which is raised in the payout loop.
            if (byXiNgau1.Equals(1) || byXiNgau2.Equals(1) || byXiNgau3.Equals(1))
            {
                btnMotMat1.Source = "MotVien1_thang.png";
                mangViTriCuocThang[25] = true;
            }
            if (byXiNgau1.Equals(2) || byXiNgau2.Equals(2) || byXiNgau3.Equals(2))
            {
                btnMotMat2.Source = "MotVien2_thang.png";
                mangViTriCuocThang[26] = true;
            }
            if (byXiNgau1.Equals(3) || byXiNgau2.Equals(3) || byXiNgau3.Equals(3))
            {
                btnMotMat3.Source = "MotVien3_thang.png";
                mangViTriCuocThang[27] = true;
            }
            if (byXiNgau1.Equals(4) || byXiNgau2.Equals(4) || byXiNgau3.Equals(4))
            {
                btnMotMat4.Source = "MotVien4_thang.png";
                mangViTriCuocThang[28] = true;
            }
            if (byXiNgau1.Equals(5) || byXiNgau2.Equals(5) || byXiNgau3.Equals(5))
            {
                btnMotMat5.Source = "MotVien5_thang.png";
                mangViTriCuocThang[29] = true;
            }
            if (byXiNgau1.Equals(6) || byXiNgau2.Equals(6) || byXiNgau3.Equals(6))
            {
                btnMotMat6.Source = "MotVien6_thang.png";
                mangViTriCuocThang[30] = true;
            }
            // Specific-triple bets need all three dice equal to the face, at slot 30 plus the
            // face, so 1,1,1 marks index 31.
            if (byXiNgau1.Equals(1) && byXiNgau2.Equals(1) && byXiNgau3.Equals(1))
            {
                btnBaMat1.Source = "BaVien1_thang.png";
                mangViTriCuocThang[31] = true;
            }
            if (byXiNgau1.Equals(2) && byXiNgau2.Equals(2) && byXiNgau3.Equals(2))
            {
                btnBaMat2.Source = "BaVien2_thang.png";
                mangViTriCuocThang[32] = true;
            }
            if (byXiNgau1.Equals(3) && byXiNgau2.Equals(3) && byXiNgau3.Equals(3))
            {
                btnBaMat3.Source = "BaVien3_thang.png";
                mangViTriCuocThang[33] = true;
            }
            if (byXiNgau1.Equals(4) && byXiNgau2.Equals(4) && byXiNgau3.Equals(4))
            {
                btnBaMat4.Source = "BaVien4_thang.png";
                mangViTriCuocThang[34] = true;
            }
            if (byXiNgau1.Equals(5) && byXiNgau2.Equals(5) && byXiNgau3.Equals(5))
            {
                btnBaMat5.Source = "BaVien5_thang.png";
                mangViTriCuocThang[35] = true;
            }
            if (byXiNgau1.Equals(6) && byXiNgau2.Equals(6) && byXiNgau3.Equals(6))
            {
                btnBaMat6.Source = "BaVien6_thang.png";
                mangViTriCuocThang[36] = true;
            }
            // These checks only swap the exact-sum button images; the matching array slots were
            // already set above, and at most one of these conditions can hold.
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(4))
            {
                btnBonDiem.Source = "Bon_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(5))
            {
                btnNamDiem.Source = "Nam_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(6))
            {
                btnSauDiem.Source = "Sau_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(7))
            {
                btnBayDiem.Source = "Bay_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(8))
            {
                btnTamDiem.Source = "Tam_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(9))
            {
                btnChinDiem.Source = "Chin_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(10))
            {
                btnMuoiDiem.Source = "Muoi_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(11))
            {
                btnMuoiMotDiem.Source = "MuoiMot_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(12))
            {
                btnMuoiHaiDiem.Source = "MuoiHai_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(13))
            {
                btnMuoiBaDiem.Source = "MuoiBa_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(14))
            {
                btnMuoiBonDiem.Source = "MuoiBon_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(15))
            {
                btnMuoiNamDiem.Source = "MuoiNam_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(16))
            {
                btnMuoiSauDiem.Source = "MuoiSau_thang.png";
            }
            if ((byXiNgau1 + byXiNgau2 + byXiNgau3).Equals(17))
            {
                btnMuoiBayDiem.Source = "MuoiBay_thang.png";
            }
            // Every row is checked but only those whose id_users equals _id_user count. The
            // unboxing casts expect the columns to hold int, long, byte and string exactly; any
            // other stored type throws InvalidCastException.
            foreach (DataRow dr in _dt.Rows)
            {
                if ((int)dr["id_users"] == _id_user)
                {
                    long betMoney = (long)dr["betMoney"];
                    byte byID_ViTriDatCuoc = (byte)dr["id_viTriDatCuoc"], byTyLe = (byte)dr["tyLe"];
                    string strTenViTriDatCuoc = (string)dr["ten_viTriDatCuoc"];
                    //Cập nhật lại tỉ lệ trả thưởng đối với viên xí ngầu
                    if ((byID_ViTriDatCuoc - 1) >= 25 && (byID_ViTriDatCuoc - 1) <= 30)
                    {
                        // Ids 26 to 31 are the single-face bets, and the face is the id minus 25,
                        // e.g. id 28 is face 3 at index 27. With dice 3,3,5 and a stored rate of 1
                        // the rate becomes 2; with 3,3,3 it becomes 3; with one 3 it stays 1.
                        if (byXiNgau1 == byID_ViTriDatCuoc - 25 && byXiNgau2 == byID_ViTriDatCuoc - 25 && byXiNgau3 == byID_ViTriDatCuoc - 25)
                        {
                            byTyLe *= 3;
                        }
                        else
                        {
                            if (byXiNgau1 == byID_ViTriDatCuoc - 25 && byXiNgau2 == byID_ViTriDatCuoc - 25 ||
                                byXiNgau1 == byID_ViTriDatCuoc - 25 && byXiNgau3 == byID_ViTriDatCuoc - 25 ||
                                byXiNgau2 == byID_ViTriDatCuoc - 25 && byXiNgau3 == byID_ViTriDatCuoc - 25)
                            {
                                byTyLe *= 2;
                            }
                        }
                    }
                    // Ids must be 1 to 37, since 0 indexes -1 and anything above 37 runs past the
                    // array, both throwing IndexOutOfRangeException. With betMoney 1000, rate 2
                    // and pheTaiXiuLive 0.05, the row adds 1000 + (long)(1000 * 2 * 0.95) = 2900;
                    // the cast drops any fraction.
                    if (mangViTriCuocThang[byID_ViTriDatCuoc - 1])
                    {
                        tongTien += betMoney + (long)(betMoney * byTyLe * (1 - pheTaiXiuLive));
                    }
                }
			}
            // Only faces 1 to 6 have a case, so any other value leaves the image that was already
            // there.
            switch((byte)cls_TaiXiuHK.byXiNgau1)
			{
                case 1: imgXiNgau1.Source = "MatXucXac1.png"; break;
                case 2: imgXiNgau1.Source = "MatXucXac2.png"; break;
                case 3: imgXiNgau1.Source = "MatXucXac3.png"; break;
                case 4: imgXiNgau1.Source = "MatXucXac4.png"; break;
                case 5: imgXiNgau1.Source = "MatXucXac5.png"; break;
                case 6: imgXiNgau1.Source = "MatXucXac6.png"; break;

			}
            switch ((byte)cls_TaiXiuHK.byXiNgau2)
            {
                case 1: imgXiNgau2.Source = "MatXucXac1.png"; break;
                case 2: imgXiNgau2.Source = "MatXucXac2.png"; break;
                case 3: imgXiNgau2.Source = "MatXucXac3.png"; break;
                case 4: imgXiNgau2.Source = "MatXucXac4.png"; break;
                case 5: imgXiNgau2.Source = "MatXucXac5.png"; break;
                case 6: imgXiNgau2.Source = "MatXucXac6.png"; break;

            }
            switch ((byte)cls_TaiXiuHK.byXiNgau3)
            {
                case 1: imgXiNgau3.Source = "MatXucXac1.png"; break;
                case 2: imgXiNgau3.Source = "MatXucXac2.png"; break;
                case 3: imgXiNgau3.Source = "MatXucXac3.png"; break;
                case 4: imgXiNgau3.Source = "MatXucXac4.png"; break;
                case 5: imgXiNgau3.Source = "MatXucXac5.png"; break;
                case 6: imgXiNgau3.Source = "MatXucXac6.png"; break;

            }
            // Making the dice visible also makes HienThiDuLieuDangDatCuoc skip redrawing them from
            // the status string, so these faces stay until something hides the images.
            imgXiNgau1.IsVisible = true;
            imgXiNgau2.IsVisible = true;
            imgXiNgau3.IsVisible = true;
            lbKhungKetQua.IsVisible = false;
            //reset giá trị bảng kết quả    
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
            // The second-set labels and lbTongCuoc go back to "0" so amounts from the settled
            // round do not carry into the next one.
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
            lbTongCuoc.Text = "0";

            // Is 0 when the user has no rows in _dt or none of their positions won.
            return tongTien;
        }
        /// <summary>
        /// Switches the view into the betting phase: calls QuayChip, restores normal button images
        /// once per settlement, and clears DenGioQuay.
        /// </summary>
        public void BatDauDatCuoc()
        {
            QuayChip();
            // The flag makes the image reset run only once after each settlement, however often
            // this method is called.
            if (!DaTroVeAnhChuaThangChua)
            {
                btnBoBaBatKy.Source = "boBaBatKy.png";
                btnXiu.Source = "xiu.png";
                btnTai.Source = "tai.png";
                btnChan.Source = "chan.png";
                btnLe.Source = "le.png";
                btnHaiMat1.Source = "HaiVien1.png";
                btnHaiMat2.Source = "HaiVien2.png";
                btnHaiMat3.Source = "HaiVien3.png";
                btnHaiMat4.Source = "HaiVien4.png";
                btnHaiMat5.Source = "HaiVien5.png";
                btnHaiMat6.Source = "HaiVien6.png";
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
                // Setting the flag here makes later calls skip the image reset until
                // TinhToanKetQua clears it again.
                DaTroVeAnhChuaThangChua = true;
            }
            // DenGioQuay is true only between a settlement and the next call here or to
            // HienThiDuLieuDangDatCuoc.
            DenGioQuay = false;
        }
        /// <summary>
        /// Expects str to hold at least six comma-separated fields: [0] goes to lbIDVan, [1] to [3]
        /// are the dice, [4] goes to lbDangChoi and [5] to lbLuotChoi. For "120,3,5,6,14,7" it
        /// shows "#7", "#120", "14" and faces 3, 5, 6. With fewer than six fields, indexing
        /// strArray[5] throws IndexOutOfRangeException.
        /// </summary>
        public void HienThiDuLieuDangDatCuoc(long thoiGianDemNguoc, string str)
        {
            QuayChip();
            // Same one-time image reset as in BatDauDatCuoc, sharing the same flag, so whichever
            // method runs first after a settlement does the reset.
            if (!DaTroVeAnhChuaThangChua)
            {
                btnBoBaBatKy.Source = "boBaBatKy.png";
                btnXiu.Source = "xiu.png";
                btnTai.Source = "tai.png";
                btnChan.Source = "chan.png";
                btnLe.Source = "le.png";
                btnHaiMat1.Source = "HaiVien1.png";
                btnHaiMat2.Source = "HaiVien2.png";
                btnHaiMat3.Source = "HaiVien3.png";
                btnHaiMat4.Source = "HaiVien4.png";
                btnHaiMat5.Source = "HaiVien5.png";
                btnHaiMat6.Source = "HaiVien6.png";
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
            // Fields are not trimmed, so " 3" would match no case in the dice switches below and
            // leave that die's image as it was.
            string[] strArray = str.Split(',');
            lbKhungKetQua.IsVisible = false;
            DenGioQuay = false;
            // The countdown is shown in yellow for the betting phase.
            lbThoiGianDemNguoc.TextColor = Color.Yellow;
            // Formats the remaining seconds as mm:ss; values of 360 or more leave the label text
            // unchanged.
            HienThiThoiGian(thoiGianDemNguoc);
            lbLuotChoi.Text = "#" + strArray[5];
            lbIDVan.Text = "#" + strArray[0];
            lbDangChoi.Text = strArray[4];
            // Dice are drawn from the string only while the first die image is hidden; once
            // TinhToanKetQua or this branch has made them visible, later status updates leave the
            // faces alone.
            if (!imgXiNgau1.IsVisible)
            {
                lbKhungKetQua.IsVisible = false;
                switch (strArray[1])
                {
                    case "1": imgXiNgau1.Source = "MatXucXac1.png"; break;
                    case "2": imgXiNgau1.Source = "MatXucXac2.png"; break;
                    case "3": imgXiNgau1.Source = "MatXucXac3.png"; break;
                    case "4": imgXiNgau1.Source = "MatXucXac4.png"; break;
                    case "5": imgXiNgau1.Source = "MatXucXac5.png"; break;
                    case "6": imgXiNgau1.Source = "MatXucXac6.png"; break;

                }
                switch (strArray[2])
                {
                    case "1": imgXiNgau2.Source = "MatXucXac1.png"; break;
                    case "2": imgXiNgau2.Source = "MatXucXac2.png"; break;
                    case "3": imgXiNgau2.Source = "MatXucXac3.png"; break;
                    case "4": imgXiNgau2.Source = "MatXucXac4.png"; break;
                    case "5": imgXiNgau2.Source = "MatXucXac5.png"; break;
                    case "6": imgXiNgau2.Source = "MatXucXac6.png"; break;
                }
                switch (strArray[3])
                {
                    case "1": imgXiNgau3.Source = "MatXucXac1.png"; break;
                    case "2": imgXiNgau3.Source = "MatXucXac2.png"; break;
                    case "3": imgXiNgau3.Source = "MatXucXac3.png"; break;
                    case "4": imgXiNgau3.Source = "MatXucXac4.png"; break;
                    case "5": imgXiNgau3.Source = "MatXucXac5.png"; break;
                    case "6": imgXiNgau3.Source = "MatXucXac6.png"; break;
                }
                // After this the check above is false, so the dice from later status strings are
                // ignored until the images are hidden again.
                imgXiNgau1.IsVisible = true;
                imgXiNgau2.IsVisible = true;
                imgXiNgau3.IsVisible = true;
            }
        }
        /// <summary>
        /// Turns a count of seconds into mm:ss for 0 to 359, e.g. 125 falls in the third band and
        /// shows "02:05". At 360 and above no branch matches and the label keeps its previous text.
        /// A negative value takes the first branch, and "D2" keeps the sign, so -5 shows as
        /// "00:-05".
        /// </summary>
        void HienThiThoiGian(long thoiGian)
        {
            // Under one minute the minutes part is fixed at "00" and the seconds are padded to two
            // digits, so 7 shows as "00:07".
            if (thoiGian < 60)
            {
                lbThoiGianDemNguoc.Text = "00:" + thoiGian.ToString("D2");
                return;
            }
            if (thoiGian >= 60 && thoiGian < 120)
            {
                lbThoiGianDemNguoc.Text = "01:" + (thoiGian - 60).ToString("D2");
                return;
            }
            if (thoiGian >= 120 && thoiGian < 180)
            {
                lbThoiGianDemNguoc.Text = "02:" + (thoiGian - 120).ToString("D2");
                return;
            }
            if (thoiGian >= 180 && thoiGian < 240)
            {
                lbThoiGianDemNguoc.Text = "03:" + (thoiGian - 180).ToString("D2");
                return;
            }
            if (thoiGian >= 240 && thoiGian < 300)
            {
                lbThoiGianDemNguoc.Text = "04:" + (thoiGian - 240).ToString("D2");
                return;
            }
            // Last band handled; it covers 300 to 359 seconds, so 330 shows as "05:30".
            if (thoiGian >= 300 && thoiGian < 360)
            {
                lbThoiGianDemNguoc.Text = "05:" + (thoiGian - 300).ToString("D2");
                return;
            }
        }
        #endregion
    }
}
