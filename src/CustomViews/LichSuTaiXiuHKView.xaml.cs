/*
 * Builds a bet history list for a three-dice game from a DataTable. LoadDuLieu reads each row's
 * three dice and works out which bet positions won, as a 37-entry flag table. It then checks the
 * row's bet position against that table, computes the payout and appends a formatted
 * LichSuTaiXiuHKViewModel. The finished collection becomes the ItemsSource of lst in one
 * assignment. HienAnNen toggles lbNen, and a tap hides lbNen, runs a 200 ms move to the origin and
 * then hides the whole view.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using GalmeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LichSuTaiXiuHKView : ContentView
    {
        /// <summary>
        /// Rebuilt from scratch on every LoadDuLieu call, so earlier rows are dropped rather than
        /// merged.
        /// </summary>
        ObservableCollection<LichSuTaiXiuHKViewModel> LichSuTaiXiu { get; set; }
        public LichSuTaiXiuHKView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Expects the columns xiNgau1, xiNgau2 and xiNgau3 as byte, ten_viTriDatCuoc as string,
        /// betMoney as long, id_viTriDatCuoc and tyLe as byte, and time as DateTime. The casts
        /// unbox, so a column of another type throws InvalidCastException. On the non-empty path
        /// the table is disposed at the end, so the caller must not reuse it.
        /// </summary>
        public void LoadDuLieu(DataTable dt)
        {
            LichSuTaiXiu = new ObservableCollection<LichSuTaiXiuHKViewModel>();
            // An empty table returns before the table is disposed, with the list emptied.
            if (dt.Rows.Count == 0)
            {
                lst.ItemsSource = LichSuTaiXiu;
                return;
            }
            // The loop counter starts at 1 because it doubles as the displayed row number, so each
            // row is read at index i - 1.
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                byte xiNgau1 = (byte)dt.Rows[i - 1]["xiNgau1"];
                byte xiNgau2 = (byte)dt.Rows[i - 1]["xiNgau2"];
                byte xiNgau3 = (byte)dt.Rows[i - 1]["xiNgau3"];
                // The flags are indexed by bet position id minus 1, so position id n wins when
                // entry n - 1 is true.
                bool[] mangViTriCuocThang = new bool[37];
                // A triple sets only flag 4 here, so a triple never wins the low/high flags (0 and
                // 1) or the even/odd flags (2 and 3).
                if (xiNgau1.Equals(xiNgau2) && xiNgau1.Equals(xiNgau3))
                {
                    mangViTriCuocThang[4] = true;
                }
                else
                {
                    // Without a triple the total runs from 4 to 17, so flag 0 covers totals 11 to
                    // 17. For example, 2+3+6 = 11 sets flag 0 and, being odd, flag 3.
                    if ((xiNgau1 + xiNgau2 + xiNgau3) >= 4 && (xiNgau1 + xiNgau2 + xiNgau3) <= 10)
                    { mangViTriCuocThang[1] = true; }
                    else
                    { mangViTriCuocThang[0] = true; }
                    if ((xiNgau1 + xiNgau2 + xiNgau3) % 2 == 0)
                    { mangViTriCuocThang[2] = true; }
                    else
                    { mangViTriCuocThang[3] = true; }
                }
                // Exact-total flag at total + 1 for the totals 4 to 17 that have a position; for
                // example, a total of 11 sets index 12, matched by position id 13. A total of 18
                // would land on index 19, the pair-of-ones flag.
                if ((xiNgau1 + xiNgau2 + xiNgau3) <= 17)
                    mangViTriCuocThang[xiNgau1 + xiNgau2 + xiNgau3 + 1] = true;

                // Flags 19 to 24 mean at least two dice show 1 to 6 respectively, so a triple of
                // ones also sets flag 19.
                if ((xiNgau1.Equals((byte)1) && xiNgau2.Equals((byte)1)) || (xiNgau1.Equals((byte)1) && xiNgau3.Equals((byte)1)) || (xiNgau2.Equals((byte)1) && xiNgau3.Equals((byte)1)))
                    mangViTriCuocThang[19] = true;
                if ((xiNgau1.Equals((byte)2) && xiNgau2.Equals((byte)2)) || (xiNgau1.Equals((byte)2) && xiNgau3.Equals((byte)2)) || (xiNgau2.Equals((byte)2) && xiNgau3.Equals((byte)2)))
                    mangViTriCuocThang[20] = true;
                if ((xiNgau1.Equals((byte)3) && xiNgau2.Equals((byte)3)) || (xiNgau1.Equals((byte)3) && xiNgau3.Equals((byte)3)) || (xiNgau2.Equals((byte)3) && xiNgau3.Equals((byte)3)))
                    mangViTriCuocThang[21] = true;
                if ((xiNgau1.Equals((byte)4) && xiNgau2.Equals((byte)4)) || (xiNgau1.Equals((byte)4) && xiNgau3.Equals((byte)4)) || (xiNgau2.Equals((byte)4) && xiNgau3.Equals((byte)4)))
                    mangViTriCuocThang[22] = true;
                if ((xiNgau1.Equals((byte)5) && xiNgau2.Equals((byte)5)) || (xiNgau1.Equals((byte)5) && xiNgau3.Equals((byte)5)) || (xiNgau2.Equals((byte)5) && xiNgau3.Equals((byte)5)))
                    mangViTriCuocThang[23] = true;
                if ((xiNgau1.Equals((byte)6) && xiNgau2.Equals((byte)6)) || (xiNgau1.Equals((byte)6) && xiNgau3.Equals((byte)6)) || (xiNgau2.Equals((byte)6) && xiNgau3.Equals((byte)6)))
                    mangViTriCuocThang[24] = true;
                // Flags 25 to 30 mean the number 1 to 6 shows on at least one die. The
                // single-number cases below read these flags.
                if ((xiNgau1.Equals((byte)1) || xiNgau2.Equals((byte)1) || xiNgau3.Equals((byte)1)))
                    mangViTriCuocThang[25] = true;
                if ((xiNgau1.Equals((byte)2) || xiNgau2.Equals((byte)2) || xiNgau3.Equals((byte)2)))
                    mangViTriCuocThang[26] = true;
                if ((xiNgau1.Equals((byte)3) || xiNgau2.Equals((byte)3) || xiNgau3.Equals((byte)3)))
                    mangViTriCuocThang[27] = true;
                if ((xiNgau1.Equals((byte)4) || xiNgau2.Equals((byte)4) || xiNgau3.Equals((byte)4)))
                    mangViTriCuocThang[28] = true;
                if ((xiNgau1.Equals((byte)5) || xiNgau2.Equals((byte)5) || xiNgau3.Equals((byte)5)))
                    mangViTriCuocThang[29] = true;
                if ((xiNgau1.Equals((byte)6) || xiNgau2.Equals((byte)6) || xiNgau3.Equals((byte)6)))
                    mangViTriCuocThang[30] = true;
                // Flags 31 to 36 mark the specific triples of 1 to 6, on top of the any-triple
                // flag 4.
                if (xiNgau1.Equals((byte)1) && xiNgau2.Equals((byte)1) && xiNgau3.Equals((byte)1))
                    mangViTriCuocThang[31] = true;
                if (xiNgau1.Equals((byte)2) && xiNgau2.Equals((byte)2) && xiNgau3.Equals((byte)2))
                    mangViTriCuocThang[32] = true;
                if (xiNgau1.Equals((byte)3) && xiNgau2.Equals((byte)3) && xiNgau3.Equals((byte)3))
                    mangViTriCuocThang[33] = true;
                if (xiNgau1.Equals((byte)4) && xiNgau2.Equals((byte)4) && xiNgau3.Equals((byte)4))
                    mangViTriCuocThang[34] = true;
                if (xiNgau1.Equals((byte)5) && xiNgau2.Equals((byte)5) && xiNgau3.Equals((byte)5))
                    mangViTriCuocThang[35] = true;
                if (xiNgau1.Equals((byte)6) && xiNgau2.Equals((byte)6) && xiNgau3.Equals((byte)6))
                    mangViTriCuocThang[36] = true;
                // The row starts as a loss, with red colour and zero payout. Only a switch branch
                // that produces a positive payout changes these.
                string cuaDat = (string)dt.Rows[i - 1]["ten_viTriDatCuoc"];
                Color thangThua = Color.Red;
                string txtThangThua = "Thua";
                long tienNhan = 0;
                long tienDat = (long)dt.Rows[i - 1]["betMoney"];
                byte id_viTriDatCuoc = (byte)dt.Rows[i - 1]["id_viTriDatCuoc"];
                // The odds value is a local copy, so the multipliers below affect only this row.
                byte tyle = (byte)dt.Rows[i - 1]["tyLe"];
                // Cases 25 to 30 are position ids 26 to 31, the single-number bets on the number
                // id_viTriDatCuoc - 25 (1 to 6). Every other id pays flat odds through default.
                switch (id_viTriDatCuoc - 1)
                {
                    case 25:
                        // A single-number bet's odds are tripled when all three dice show its
                        // number and doubled when exactly two do. The
                        // mangViTriCuocThang[id_viTriDatCuoc - 1] check reads the "shows at least
                        // once" flag, so a boosted odds value only pays on a winning bet.
                        if (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25)))
                        {
                            tyle *= 3;
                        }
                        else if ((xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))))
                        {
                            tyle *= 2;
                        }
                        if (mangViTriCuocThang[id_viTriDatCuoc - 1])
                        {
                            // The payout returns the stake plus the winnings scaled by 0.98,
                            // truncated by the long cast. For example, a stake of 1000 at odds 1
                            // gives 1000 + 980 = 1980. With a number shown twice, the odds become
                            // 2 and the payout is 1000 + 1960 = 2960.
                            tienNhan = tienDat + (long)(tienDat * tyle * 0.98);
                        }
                        // The win state rests on the payout and not on the flag, so a winning flag
                        // with a zero stake still shows as a loss.
                        if (tienNhan > 0)
                        {
                            txtThangThua = "Thắng";
                            thangThua = Color.Green;
                        }
                        break;
                    // This case is the same as case 25 for position id 27, where the number is 27
                    // - 25 = 2. Cases 27 to 30 follow the same pattern for the numbers 3 to 6.
                    case 26:
                        if (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25)))
                        {
                            tyle *= 3;
                        }
                        else if ((xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))))
                        {
                            tyle *= 2;
                        }
                        if (mangViTriCuocThang[id_viTriDatCuoc - 1])
                        {
                            tienNhan = tienDat + (long)(tienDat * tyle * 0.98);
                        }
                        if (tienNhan > 0)
                        {
                            txtThangThua = "Thắng";
                            thangThua = Color.Green;
                        }
                        break;
                    case 27:
                        if (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25)))
                        {
                            tyle *= 3;
                        }
                        else if ((xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))))
                        {
                            tyle *= 2;
                        }
                        if (mangViTriCuocThang[id_viTriDatCuoc - 1])
                        {
                            tienNhan = tienDat + (long)(tienDat * tyle * 0.98);
                        }
                        if (tienNhan > 0)
                        {
                            txtThangThua = "Thắng";
                            thangThua = Color.Green;
                        }
                        break;
                    case 28:
                        if (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25)))
                        {
                            tyle *= 3;
                        }
                        else if ((xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))))
                        {
                            tyle *= 2;
                        }
                        if (mangViTriCuocThang[id_viTriDatCuoc - 1])
                        {
                            tienNhan = tienDat + (long)(tienDat * tyle * 0.98);
                        }
                        if (tienNhan > 0)
                        {
                            txtThangThua = "Thắng";
                            thangThua = Color.Green;
                        }
                        break;
                    case 29:
                        if (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25)))
                        {
                            tyle *= 3;
                        }
                        else if ((xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))))
                        {
                            tyle *= 2;
                        }
                        if (mangViTriCuocThang[id_viTriDatCuoc - 1])
                        {
                            tienNhan = tienDat + (long)(tienDat * tyle * 0.98);
                        }
                        if (tienNhan > 0)
                        {
                            txtThangThua = "Thắng";
                            thangThua = Color.Green;
                        }
                        break;
                    case 30:
                        if (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25)))
                        {
                            tyle *= 3;
                        }
                        else if ((xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau2.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau1.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))) || (xiNgau2.Equals((byte)(id_viTriDatCuoc - 25)) && xiNgau3.Equals((byte)(id_viTriDatCuoc - 25))))
                        {
                            tyle *= 2;
                        }
                        if (mangViTriCuocThang[id_viTriDatCuoc - 1])
                        {
                            tienNhan = tienDat + (long)(tienDat * tyle * 0.98);
                        }
                        if (tienNhan > 0)
                        {
                            txtThangThua = "Thắng";
                            thangThua = Color.Green;
                        }
                        break;
                    default:
                        // Reads the flag for the position directly at the unchanged odds. For
                        // example, position id 2 checks flag 1, which is the total 4 to 10 without
                        // a triple.
                        if (mangViTriCuocThang[id_viTriDatCuoc - 1])
                        {
                            tienNhan = tienDat + (long)(tienDat * tyle * 0.98);
                        }
                        if (tienNhan > 0)
                        {
                            txtThangThua = "Thắng";
                            thangThua = Color.Green;
                        }
                        break;
                }

                // The dice text is built from the raw column values, such as "2-3-6". The stake is
                // formatted with thousands separators, and the time as hours:minutes:seconds then
                // day/month.
                LichSuTaiXiu.Add(new LichSuTaiXiuHKViewModel
                {
                    stt = i.ToString(),
                    ThoiGian = ((DateTime)dt.Rows[i - 1]["time"]).ToString("HH:mm:ss dd/MM"),
                    CuaDat = cuaDat,
                    MauThangThua = thangThua,
                    KetQua = dt.Rows[i - 1]["xiNgau1"] + "-" + dt.Rows[i - 1]["xiNgau2"] + "-" + dt.Rows[i - 1]["xiNgau3"],
                    Dat = Convert.ToInt64(dt.Rows[i - 1]["betMoney"].ToString()).ToString("N0"),
                    ThangThua = txtThangThua,
                    Nhan = tienNhan.ToString("N0"),
                });
                cuaDat = null;
                txtThangThua = null;

            }
            // Assigned after the loop, so the list receives the complete collection in one
            // assignment.
            lst.ItemsSource = LichSuTaiXiu;
            // Disposes the caller's table here, only on the non-empty path.
            dt.Dispose();
        }
        /// <summary>
        /// Shows or hides only the lbNen element and leaves the rest of the view unchanged.
        /// </summary>
        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }
        /// <summary>
        /// The handler is async void, so it runs from the tap event. lbNen is hidden first, and the
        /// view is hidden only after the 200 ms move to offset 0,0 has finished.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
        }
    }
}
