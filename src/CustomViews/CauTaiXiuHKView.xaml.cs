/*
 * Shows a history of dice rounds as two scrolling lists: a road of columns of up to six coloured
 * balls, and a table with one row per round showing the three dice, their sum and a colour.
 * HienThiDuLieu rebuilds both lists from a DataTable, grouping consecutive rounds of the same kind
 * into columns, and fills the two total labels. ThemDuLieu then appends one live round, drops the
 * oldest round from both lists and adjusts the totals, so it needs HienThiDuLieu to have run first
 * with at least one row. The TaiXiuChanLe flag, switched by two buttons, chooses whether rounds
 * are split by high/low sum or by even/odd sum, and each switch raises an event for the owner. A
 * third button slides the view back and hides it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalmeVio.ViewModels;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CauTaiXiuHKView : ContentView
    {
        /// <summary>
        /// Columns of the road, oldest first; each item holds up to six ball image names, with a
        /// visibility flag for every slot after the first. It stays null until HienThiDuLieu
        /// receives a non-empty table. ThemDuLieu relies on the slots being visible from img2 up to
        /// some slot and hidden after it.
        /// </summary>
        ObservableCollection<CauTaiXiu_HinhAnhViewModel> CauDai { get; set; }
        /// <summary>
        /// One row per round, oldest first, holding the dice, the sum text and the colour.
        /// ThemDuLieu reads the colour of the first row to know which total to lower when that
        /// round leaves. It is also null until the first non-empty HienThiDuLieu.
        /// </summary>
        ObservableCollection<CauTaiXiuThongKeViewModel> CauThongKe { get; set; }
        /// <summary>
        /// True selects high/low grouping, where a sum above 10 is high; false selects even/odd
        /// grouping. It is read during each HienThiDuLieu and ThemDuLieu call, so changing it does
        /// not redraw what is already shown.
        /// </summary>
        bool TaiXiuChanLe = true;

        /// <summary>
        /// Raised by BtnChonTaiXiu_Clicked after the mode is set to high/low, passing on the
        /// button's own sender and arguments.
        /// </summary>
        public event EventHandler TaiXiu;
        /// <summary>
        /// Raised by BtnChanLe_Clicked after the mode is set to even/odd, passing on the button's
        /// sender and arguments.
        /// </summary>
        public event EventHandler ChanLe;

        /// <summary>
        /// Takes the available width and height and places the two lists relative to them.
        /// </summary>
        public CauTaiXiuHKView(double w, double h)
        {
            // Runs first because scrollCauDai and scrollThongKe are created by it and are used on
            // the next lines.
            InitializeComponent();
            // Rectangle takes x, y, width and height. The road sits at the left edge with its top
            // at h / 2 - 318, so h = 800 gives a top of 82.
            AbsoluteLayout.SetLayoutBounds(scrollCauDai, new Rectangle(0.5, h / 2 - 318, 122.5, 530));
            // The table is placed from the centre: w = 400 and h = 800 give x = 178.75 and y =
            // 253.75, with a fixed size of 117.5 by 455.
            AbsoluteLayout.SetLayoutBounds(scrollThongKe, new Rectangle(w / 2 - 21.25, h / 2 - 146.25, 117.5, 455));
        }

        /// <summary>
        /// Shows or hides btnNen, the button whose click slides the view back and hides it.
        /// </summary>
        public void HienAnNen(bool tt)
        {
            btnNen.IsVisible = tt;
        }

        /// <summary>
        /// Rebuilds both lists from the table, one round per row in the given order, reading the
        /// dice from columns xiNgau1 to xiNgau3 and the round number from id_taiXiuHK. Each die
        /// value must parse as a byte, or Convert.ToByte throws. The table is disposed at the end,
        /// so the caller should not use it afterwards. Example in high/low mode with sums 12, 14,
        /// 5, then a triple of 2s, then 9: the columns become [black, black], [white], [yellow],
        /// [white], with a high total of 2 and a low total of 2.
        /// </summary>
        public void HienThiDuLieu(DataTable dt)
        {
            // On an empty table the method returns before the lists are replaced, so the
            // previously bound items and totals stay on screen and ThemDuLieu goes on from them.
            if (dt.Rows.Count.Equals(0))
            {
                return;
            }
            // New collections are created on every call, so earlier columns and rows are replaced
            // rather than merged.
            CauDai = new ObservableCollection<CauTaiXiu_HinhAnhViewModel>();
            CauThongKe = new ObservableCollection<CauTaiXiuThongKeViewModel>();
            // dine1 to dine3 hold the current round's dice. prev1 to prev3 keep the previous
            // round's dice and are used only to tell whether that round was a triple.
            byte dine1, dine2, dine3, prev1, prev2, prev3;
            // soTai counts high or even rounds and soBaPhanh counts triples; as bytes, each holds
            // counts up to 255.
            byte soTai = 0, soBaPhanh = 0;

            String tong;
            // The column being filled: ball image names for consecutive rounds of one kind. It is
            // closed into CauDai when it already holds six balls or when the kind changes.
            List<String> listImagesFile = new List<string>();

            // Row 0 is handled before the loop because it has no previous round. It seeds
            // ketQuaTruoc and prev1 to prev3 and opens the first column.
            dine1 = Convert.ToByte(dt.Rows[0]["xiNgau1"].ToString());
            dine2 = Convert.ToByte(dt.Rows[0]["xiNgau2"].ToString());
            dine3 = Convert.ToByte(dt.Rows[0]["xiNgau3"].ToString());

            // Holds the previous round's comparison value: a sum in high/low mode or a parity in
            // even/odd mode. The loop reads it before overwriting it at the bottom of each pass.
            int ketQuaTruoc;

            // Colours the sum in the table: yellow for a triple, red for high or even, green for
            // low or odd. ThemDuLieu later relies on red and green to decide which total to lower.
            Color mau;
            // The mode is tested here for row 0 and again for every later row, and the two header
            // labels are set to match it.
            if (TaiXiuChanLe)
            {
                lbChuTai.Text = "TÀI";
                lbChuXiu.Text = "XỈU";
                // The sum of three dice is at most 18, so the cast to byte cannot wrap for normal
                // dice values. `ketQuaTruoc` starts as the first round's value so the loop can
                // compare round 1 against round 0.
                ketQuaTruoc = (byte)(dine1 + dine2 + dine3);
                prev1 = dine1;
                prev2 = dine2;
                prev3 = dine3;
                // The triple test comes first, so three equal dice are yellow and counted in
                // neither total, whatever their sum.
                if (dine1 == dine2 && dine2 == dine3)
                {
                    soBaPhanh++;
                    listImagesFile.Add("yellowBall.png");
                    mau = Color.Yellow;
                    // tong is text rather than a number, so a triple shows a word in the table
                    // instead of its sum.
                    tong = "Bộ ba";
                }
                else if (dine1 + dine2 + dine3 > 10)
                {
                    soTai++;
                    listImagesFile.Add("blackBall.png");
                    mau = Color.Red;
                    tong = (dine1 + dine2 + dine3).ToString();
                }
                else
                {
                    listImagesFile.Add("whiteBall.png");
                    mau = Color.Green;
                    tong = (dine1 + dine2 + dine3).ToString();
                }
            }
            else
            {
                // In this mode the two header labels name even and odd, while the total labels
                // below them keep the same roles.
                lbChuTai.Text = "CHẴN";
                lbChuXiu.Text = "LẺ";
                // In this mode `ketQuaTruoc` holds the parity of the sum: 0 when the sum is even,
                // 1 when it is odd.
                ketQuaTruoc = (byte)((dine1 + dine2 + dine3) % 2);
                prev1 = dine1;
                prev2 = dine2;
                prev3 = dine3;
                // As in high/low mode, a triple takes priority over parity: 2, 2, 2 sums to an
                // even 6 but is still yellow.
                if (dine1 == dine2 && dine2 == dine3)
                {
                    soBaPhanh++;
                    listImagesFile.Add("yellowBall.png");
                    mau = Color.Yellow;
                    tong = "Bộ ba";
                }
                else if ((dine1 + dine2 + dine3) % 2 == 0)
                {
                    soTai++;
                    listImagesFile.Add("blackBall.png");
                    mau = Color.Red;
                    tong = (dine1 + dine2 + dine3).ToString();
                }
                else
                {
                    listImagesFile.Add("whiteBall.png");
                    mau = Color.Green;
                    tong = (dine1 + dine2 + dine3).ToString();
                }
            }


            // The first round's table row; later rows are added at the bottom of the loop with the
            // same fields.
            CauThongKe.Add(new CauTaiXiuThongKeViewModel
            {
                stt = "#" + dt.Rows[0]["id_taiXiuHK"].ToString(),
                XucSac1 = dine1.ToString(),
                XucSac2 = dine2.ToString(),
                XucSac3 = dine3.ToString(),
                tong = tong,
                MauTongDiem = mau
            });

            // Each later row either joins the open column or closes it and opens a new one. A
            // column that already holds six balls is always closed first, so a seventh ball of the
            // same kind starts a new column: seven high rounds in a row give [6 black] and [1
            // black].
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                dine1 = Convert.ToByte(dt.Rows[i]["xiNgau1"].ToString());
                dine2 = Convert.ToByte(dt.Rows[i]["xiNgau2"].ToString());
                dine3 = Convert.ToByte(dt.Rows[i]["xiNgau3"].ToString());
                if (TaiXiuChanLe)
                {
                    // A triple joins the column only after another triple. After any other round,
                    // the column is closed and a new yellow column starts.
                    if (dine1 == dine2 && dine2 == dine3)
                    {
                        mau = Color.Yellow;
                        soBaPhanh++;
                        tong = "Bộ ba";
                        // The six-ball check comes before the kind check, so a full column is
                        // closed even when the new triple would otherwise have joined it.
                        if (listImagesFile.Count == 6)
                        {
                            // The snapshot copies up to six names. Slots past the list's count get
                            // null and are marked hidden, so a column of 2 shows only img1 and
                            // img2. The list is never empty here, because each column starts with
                            // one ball.
                            CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                            {
                                img1 = listImagesFile[0],
                                img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                img2Isvisible = 1 < listImagesFile.Count,
                                img3Isvisible = 2 < listImagesFile.Count,
                                img4Isvisible = 3 < listImagesFile.Count,
                                img5Isvisible = 4 < listImagesFile.Count,
                                img6Isvisible = 5 < listImagesFile.Count
                            });
                            listImagesFile = new List<string>();
                            listImagesFile.Add("yellowBall.png");
                        }
                        else
                        {
                            // prev1 to prev3 still hold the previous round here, because they are
                            // updated only after this whole branch.
                            if (prev1 == prev2 && prev2 == prev3)
                            {
                                listImagesFile.Add("yellowBall.png");
                            }
                            else
                            {
                                CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                                {
                                    img1 = listImagesFile[0],
                                    img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                    img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                    img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                    img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                    img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                    img2Isvisible = 1 < listImagesFile.Count,
                                    img3Isvisible = 2 < listImagesFile.Count,
                                    img4Isvisible = 3 < listImagesFile.Count,
                                    img5Isvisible = 4 < listImagesFile.Count,
                                    img6Isvisible = 5 < listImagesFile.Count
                                });
                                listImagesFile = new List<string>();
                                listImagesFile.Add("yellowBall.png");
                            }
                        }
                    }
                    else if (dine1 + dine2 + dine3 > 10)
                    {
                        tong = (dine1 + dine2 + dine3).ToString();
                        mau = Color.Red;
                        soTai++;
                        // The six-ball limit is checked before the run test here too.
                        if (listImagesFile.Count == 6)
                        {
                            CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                            {
                                img1 = listImagesFile[0],
                                img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                img2Isvisible = 1 < listImagesFile.Count,
                                img3Isvisible = 2 < listImagesFile.Count,
                                img4Isvisible = 3 < listImagesFile.Count,
                                img5Isvisible = 4 < listImagesFile.Count,
                                img6Isvisible = 5 < listImagesFile.Count
                            });
                            listImagesFile = new List<string>();
                            listImagesFile.Add("blackBall.png");
                        }
                        else
                        {
                            // A high ball joins the current column only when the previous round
                            // was also high and not a triple. `ketQuaTruoc` still holds the previous
                            // round's sum here, because it is updated only at the bottom of the
                            // loop. A triple always ends a high or low run, even when the sum
                            // matches.
                            if (ketQuaTruoc > 10 && !(prev1 == prev2 && prev2 == prev3))
                            {
                                listImagesFile.Add("blackBall.png");
                            }
                            else
                            {
                                CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                                {
                                    img1 = listImagesFile[0],
                                    img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                    img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                    img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                    img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                    img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                    img2Isvisible = 1 < listImagesFile.Count,
                                    img3Isvisible = 2 < listImagesFile.Count,
                                    img4Isvisible = 3 < listImagesFile.Count,
                                    img5Isvisible = 4 < listImagesFile.Count,
                                    img6Isvisible = 5 < listImagesFile.Count
                                });
                                listImagesFile = new List<string>();
                                listImagesFile.Add("blackBall.png");
                            }
                        }
                    }
                    else
                    {
                        // Low covers sums from 3 to 10 that are not triples. These rounds are
                        // counted later as rows left over after high rounds and triples.
                        tong = (dine1 + dine2 + dine3).ToString();
                        mau = Color.Green;
                        // Same order as above: a full column is closed first, then the low run
                        // test applies.
                        if (listImagesFile.Count == 6)
                        {
                            CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                            {
                                img1 = listImagesFile[0],
                                img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                img2Isvisible = 1 < listImagesFile.Count,
                                img3Isvisible = 2 < listImagesFile.Count,
                                img4Isvisible = 3 < listImagesFile.Count,
                                img5Isvisible = 4 < listImagesFile.Count,
                                img6Isvisible = 5 < listImagesFile.Count
                            });
                            listImagesFile = new List<string>();
                            listImagesFile.Add("whiteBall.png");
                        }
                        else
                        {
                            // Low joins the column only after a low round that was not a triple.
                            // Previous dice 1, 2, 3 (sum 6) let a new low extend the column, while
                            // previous 2, 2, 2 (also 6) force a new column.
                            if (ketQuaTruoc <= 10 && !(prev1 == prev2 && prev2 == prev3))
                            {
                                listImagesFile.Add("whiteBall.png");
                            }
                            else
                            {
                                CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                                {
                                    img1 = listImagesFile[0],
                                    img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                    img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                    img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                    img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                    img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                    img2Isvisible = 1 < listImagesFile.Count,
                                    img3Isvisible = 2 < listImagesFile.Count,
                                    img4Isvisible = 3 < listImagesFile.Count,
                                    img5Isvisible = 4 < listImagesFile.Count,
                                    img6Isvisible = 5 < listImagesFile.Count
                                });
                                listImagesFile = new List<string>();
                                listImagesFile.Add("whiteBall.png");
                            }
                        }
                    }
                    // These values are updated only after the branch above, so every test in it
                    // sees the previous round.
                    ketQuaTruoc = (byte)(dine1 + dine2 + dine3);
                    prev1 = dine1;
                    prev2 = dine2;
                    prev3 = dine3;
                }
                else
                {
                    // Even/odd mode keeps the same column rules, with parity in place of high and
                    // low.
                    if (dine1 == dine2 && dine2 == dine3)
                    {
                        mau = Color.Yellow;
                        soBaPhanh++;
                        tong = "Bộ ba";
                        if (listImagesFile.Count == 6)
                        {
                            CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                            {
                                img1 = listImagesFile[0],
                                img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                img2Isvisible = 1 < listImagesFile.Count,
                                img3Isvisible = 2 < listImagesFile.Count,
                                img4Isvisible = 3 < listImagesFile.Count,
                                img5Isvisible = 4 < listImagesFile.Count,
                                img6Isvisible = 5 < listImagesFile.Count
                            });
                            listImagesFile = new List<string>();
                            listImagesFile.Add("yellowBall.png");
                        }
                        else
                        {
                            if (prev1 == prev2 && prev2 == prev3)
                            {
                                listImagesFile.Add("yellowBall.png");
                            }
                            else
                            {
                                CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                                {
                                    img1 = listImagesFile[0],
                                    img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                    img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                    img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                    img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                    img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                    img2Isvisible = 1 < listImagesFile.Count,
                                    img3Isvisible = 2 < listImagesFile.Count,
                                    img4Isvisible = 3 < listImagesFile.Count,
                                    img5Isvisible = 4 < listImagesFile.Count,
                                    img6Isvisible = 5 < listImagesFile.Count
                                });
                                listImagesFile = new List<string>();
                                listImagesFile.Add("yellowBall.png");
                            }
                        }
                    }
                    else if ((dine1 + dine2 + dine3) % 2 == 0)
                    {
                        // Counted in soTai, so the total under the even header shows even rounds.
                        tong = (dine1 + dine2 + dine3).ToString();
                        mau = Color.Red;
                        soTai++;
                        // A full column is closed first, as in high/low mode.
                        if (listImagesFile.Count == 6)
                        {
                            CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                            {
                                img1 = listImagesFile[0],
                                img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                img2Isvisible = 1 < listImagesFile.Count,
                                img3Isvisible = 2 < listImagesFile.Count,
                                img4Isvisible = 3 < listImagesFile.Count,
                                img5Isvisible = 4 < listImagesFile.Count,
                                img6Isvisible = 5 < listImagesFile.Count
                            });
                            listImagesFile = new List<string>();
                            listImagesFile.Add("blackBall.png");
                        }
                        else
                        {
                            // In even/odd mode `ketQuaTruoc` holds the previous round's parity (0 for
                            // even, 1 for odd), so even extends the run only after an even,
                            // non-triple round.
                            if (ketQuaTruoc.Equals(0) && !(prev1 == prev2 && prev2 == prev3))
                            {
                                listImagesFile.Add("blackBall.png");
                            }
                            else
                            {
                                CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                                {
                                    img1 = listImagesFile[0],
                                    img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                    img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                    img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                    img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                    img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                    img2Isvisible = 1 < listImagesFile.Count,
                                    img3Isvisible = 2 < listImagesFile.Count,
                                    img4Isvisible = 3 < listImagesFile.Count,
                                    img5Isvisible = 4 < listImagesFile.Count,
                                    img6Isvisible = 5 < listImagesFile.Count
                                });
                                listImagesFile = new List<string>();
                                listImagesFile.Add("blackBall.png");
                            }
                        }
                    }
                    else
                    {
                        tong = (dine1 + dine2 + dine3).ToString();
                        mau = Color.Green;
                        if (listImagesFile.Count == 6)
                        {
                            CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                            {
                                img1 = listImagesFile[0],
                                img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                img2Isvisible = 1 < listImagesFile.Count,
                                img3Isvisible = 2 < listImagesFile.Count,
                                img4Isvisible = 3 < listImagesFile.Count,
                                img5Isvisible = 4 < listImagesFile.Count,
                                img6Isvisible = 5 < listImagesFile.Count
                            });
                            listImagesFile = new List<string>();
                            listImagesFile.Add("whiteBall.png");
                        }
                        else
                        {
                            // An odd round extends the column only when the previous parity was 1
                            // and that round was not a triple. For example, previous dice 1, 2, 4
                            // (sum 7) followed by 2, 3, 4 (sum 9) stay in one column.
                            if (!ketQuaTruoc.Equals(0) && !(prev1 == prev2 && prev2 == prev3))
                            {
                                listImagesFile.Add("whiteBall.png");
                            }
                            else
                            {
                                CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                                {
                                    img1 = listImagesFile[0],
                                    img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                                    img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                                    img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                                    img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                                    img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                                    img2Isvisible = 1 < listImagesFile.Count,
                                    img3Isvisible = 2 < listImagesFile.Count,
                                    img4Isvisible = 3 < listImagesFile.Count,
                                    img5Isvisible = 4 < listImagesFile.Count,
                                    img6Isvisible = 5 < listImagesFile.Count
                                });
                                listImagesFile = new List<string>();
                                listImagesFile.Add("whiteBall.png");
                            }
                        }
                    }
                    // Parity, not the sum, is kept for the next comparison in even/odd mode, so
                    // the `ketQuaTruoc` tests differ between the two modes.
                    ketQuaTruoc = (byte)((dine1 + dine2 + dine3) % 2);
                    // The dice are saved for the next pass's triple test, just as in high/low
                    // mode.
                    prev1 = dine1;
                    prev2 = dine2;
                    prev3 = dine3;
                }


                // Every row, triple or not, gets a table row, so CauThongKe ends with as many
                // items as the table has rows.
                CauThongKe.Add(new CauTaiXiuThongKeViewModel
                {
                    stt = "#" + dt.Rows[i]["id_taiXiuHK"].ToString(),
                    XucSac1 = dine1.ToString(),
                    XucSac2 = dine2.ToString(),
                    XucSac3 = dine3.ToString(),
                    tong = tong,
                    MauTongDiem = mau
                });
            }
            // The last run is never closed inside the loop, so it is pushed here. `listImagesFile` always
            // holds at least one ball at this point, because every round adds one.
            if (listImagesFile.Count > 0)
            {
                CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                {
                    img1 = listImagesFile[0],
                    img2 = 1 < listImagesFile.Count ? listImagesFile[1] : null,
                    img3 = 2 < listImagesFile.Count ? listImagesFile[2] : null,
                    img4 = 3 < listImagesFile.Count ? listImagesFile[3] : null,
                    img5 = 4 < listImagesFile.Count ? listImagesFile[4] : null,
                    img6 = 5 < listImagesFile.Count ? listImagesFile[5] : null,
                    img2Isvisible = 1 < listImagesFile.Count,
                    img3Isvisible = 2 < listImagesFile.Count,
                    img4Isvisible = 3 < listImagesFile.Count,
                    img5Isvisible = 4 < listImagesFile.Count,
                    img6Isvisible = 5 < listImagesFile.Count
                });
            }
            listImagesFile = null;
            // The collections are bound only after they are fully built, so each list receives the
            // finished result at once.
            scrollThongKe.ItemsSource = CauThongKe;
            scrollCauDai.ItemsSource = CauDai;
            // Both lists scroll to their last item, which is the newest round.
            scrollCauDai.ScrollTo(scrollCauDai.ItemsSource.Cast<object>().LastOrDefault(), ScrollToPosition.End, true);
            scrollThongKe.ScrollTo(scrollThongKe.ItemsSource.Cast<object>().LastOrDefault(), ScrollToPosition.End, true);
            // The high or even total is the number of red rows.
            lbTongTai.Text = soTai.ToString();
            // The low/odd count is the rows left after the high/even rounds and the triples. For
            // example, 60 rows with 40 high and 3 triples shows 17.
            lbTongXiu.Text = (dt.Rows.Count - soTai - soBaPhanh).ToString();
            dt.Dispose();
        }
        /// <summary>
        /// Adds one live round to both lists and removes the oldest round, adjusting both totals.
        /// It uses CauThongKe and CauDai, so HienThiDuLieu must first have run with a non-empty
        /// table, or they are still null. Here the ball and colour come from the sum or its parity
        /// alone, and no yellow ball is made.
        /// </summary>
        public void ThemDuLieu(byte dine1, byte dine2, byte dine3, int id_TaiXiu)
        {
            // Holds the new round's ball name. The append step below compares the stored ball
            // names with "blackBall.png" and "whiteBall.png" as strings.
            string imageFile = null;
            Color color;
            if (TaiXiuChanLe)
            {
                // A sum of 11 or more adds a black ball with red colour; anything from 3 to 10
                // adds a white ball with green.
                if (dine1 + dine2 + dine3 > 10)
                {
                    // The new round's side is raised by one; the side of the round that leaves
                    // the window is lowered below. `Convert.ToByte` throws if a label's text is
                    // not a number from 0 to 255.
                    lbTongTai.Text = (Convert.ToByte(lbTongTai.Text) + 1).ToString();
                    imageFile = "blackBall.png";
                    color = Color.Red;
                }
                else
                {
                    // Low rounds raise the low total label.
                    lbTongXiu.Text = (Convert.ToByte(lbTongXiu.Text) + 1).ToString();
                    imageFile = "whiteBall.png";
                    color = Color.Green;
                }
            }
            else if ((dine1 + dine2 + dine3) % 2 == 0)
            {
                // Even rounds raise the same label that high rounds use in the other mode.
                lbTongTai.Text = (Convert.ToByte(lbTongTai.Text) + 1).ToString();
                imageFile = "blackBall.png";
                color = Color.Red;
            }
            else
            {
                lbTongXiu.Text = (Convert.ToByte(lbTongXiu.Text) + 1).ToString();
                imageFile = "whiteBall.png";
                color = Color.Green;
            }

            // The new row is appended at the end, the same order HienThiDuLieu uses, so index 0 is
            // always the oldest round.
            CauThongKe.Add(new CauTaiXiuThongKeViewModel
            {
                stt = "#" + id_TaiXiu.ToString(),
                XucSac1 = dine1.ToString(),
                XucSac2 = dine2.ToString(),
                XucSac3 = dine3.ToString(),
                tong = (dine1 + dine2 + dine3).ToString(),
                MauTongDiem = color
            });
            // The oldest round is removed only after the new one is added, so the list is never
            // empty while it is bound. Its side's count goes with it; a triple counted on none.
            if (CauThongKe[0].MauTongDiem == Color.Red)
                lbTongTai.Text = (Convert.ToByte(lbTongTai.Text) - 1).ToString();
            else if (CauThongKe[0].MauTongDiem == Color.Green)
                lbTongXiu.Text = (Convert.ToByte(lbTongXiu.Text) - 1).ToString();
            // With one row added and one removed, the table keeps the length it had after
            // HienThiDuLieu.
            CauThongKe.RemoveAt(0);
            // The oldest column shrinks by one ball: its last visible slot is hidden, trying img6
            // down to img2. Hidden slots keep their image names. For example, a first column
            // showing three balls ends up showing two.
            if (CauDai[0].img6Isvisible)
            {
                CauDai[0].img6Isvisible = false;
            }
            else if (CauDai[0].img5Isvisible)
            {
                CauDai[0].img5Isvisible = false;
            }
            else if (CauDai[0].img4Isvisible)
            {
                CauDai[0].img4Isvisible = false;
            }
            else if (CauDai[0].img3Isvisible)
            {
                CauDai[0].img3Isvisible = false;
            }
            else if (CauDai[0].img2Isvisible)
            {
                CauDai[0].img2Isvisible = false;
            }
            else
            {
                // Reached only when img2 is hidden, meaning the column shows just img1, so
                // dropping the column removes exactly one ball.
                CauDai.RemoveAt(0);
            }

            // The new ball is compared with the last visible ball of the last column. A full
            // column, or an empty road once its only column was dropped, always gets a new column,
            // matching the six-ball limit in `HienThiDuLieu`.
            if (CauDai.Count == 0 || CauDai[CauDai.Count - 1].img6Isvisible)
            {
                // A new column always starts with the new ball in img1 and every other slot hidden
                // and null.
                CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                {
                    img1 = imageFile,
                    img2 = null,
                    img3 = null,
                    img4 = null,
                    img5 = null,
                    img6 = null,
                    img2Isvisible = false,
                    img3Isvisible = false,
                    img4Isvisible = false,
                    img5Isvisible = false,
                    img6Isvisible = false
                });
            }
            else if (CauDai[CauDai.Count - 1].img5Isvisible)
            {
                // The last column shows five balls, so the new ball is tested against img5. A
                // match shows slot 6; anything else opens a new column. The same pattern repeats
                // below for four, three, two and one visible balls.
                if (TaiXiuChanLe)
                {
                    // A yellow ball left by HienThiDuLieu matches neither test, so in every branch
                    // a round after a triple starts a new column.
                    if ((dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img5.Equals("blackBall.png")) ||
                        (dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img5.Equals("whiteBall.png")))
                    {
                        // The flag and the image are set together, so a visible slot always has a
                        // name for the next comparison.
                        CauDai[CauDai.Count - 1].img6Isvisible = true;
                        CauDai[CauDai.Count - 1].img6 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
                else
                {
                    // Parity is taken from the new sum, while the stored ball name stands for the
                    // earlier round's parity. For example, 5 + 3 + 2 = 10 is even, so it joins
                    // only after a black ball.
                    if (((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img5.Equals("blackBall.png")
                        || !((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img5.Equals("whiteBall.png"))
                    {
                        CauDai[CauDai.Count - 1].img6Isvisible = true;
                        CauDai[CauDai.Count - 1].img6 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
            }
            else if (CauDai[CauDai.Count - 1].img4Isvisible)
            {
                // Four balls are visible: the new ball is compared with img4 and fills slot 5 on a
                // match.
                if (TaiXiuChanLe)
                {
                    if ((dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img4.Equals("blackBall.png")) ||
                        (dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img4.Equals("whiteBall.png")))
                    {
                        CauDai[CauDai.Count - 1].img5Isvisible = true;
                        CauDai[CauDai.Count - 1].img5 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
                else
                {
                    if (((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img4.Equals("blackBall.png")
                        || !((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img4.Equals("whiteBall.png"))
                    {
                        CauDai[CauDai.Count - 1].img5Isvisible = true;
                        CauDai[CauDai.Count - 1].img5 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
            }
            else if (CauDai[CauDai.Count - 1].img3Isvisible)
            {
                // Three balls are visible: the new ball is compared with img3 and fills slot 4 on
                // a match.
                if (TaiXiuChanLe)
                {
                    if ((dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img3.Equals("blackBall.png")) ||
                        (dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img3.Equals("whiteBall.png")))
                    {
                        CauDai[CauDai.Count - 1].img4Isvisible = true;
                        CauDai[CauDai.Count - 1].img4 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
                else
                {
                    if (((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img3.Equals("blackBall.png")
                        || !((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img3.Equals("whiteBall.png"))
                    {
                        CauDai[CauDai.Count - 1].img4Isvisible = true;
                        CauDai[CauDai.Count - 1].img4 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
            }
            else if (CauDai[CauDai.Count - 1].img2Isvisible)
            {
                // Two balls are visible: the new ball is compared with img2 and fills slot 3 on a
                // match.
                if (TaiXiuChanLe)
                {
                    if ((dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img2.Equals("blackBall.png")) ||
                        (dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img2.Equals("whiteBall.png")))
                    {
                        CauDai[CauDai.Count - 1].img3Isvisible = true;
                        CauDai[CauDai.Count - 1].img3 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
                else
                {
                    if (((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img2.Equals("blackBall.png")
                        || !((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img2.Equals("whiteBall.png"))
                    {
                        CauDai[CauDai.Count - 1].img3Isvisible = true;
                        CauDai[CauDai.Count - 1].img3 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
            }
            else
            {
                // Only img1 is visible: the new ball either becomes img2 or opens a column of its
                // own.
                if (TaiXiuChanLe)
                {
                    if ((dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img1.Equals("blackBall.png")) ||
                       (dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img1.Equals("whiteBall.png")))
                    {
                        CauDai[CauDai.Count - 1].img2Isvisible = true;
                        CauDai[CauDai.Count - 1].img2 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
                else
                {
                    if (((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img1.Equals("blackBall.png")
                        || !((dine1 + dine2 + dine3) % 2).Equals(0) && CauDai[CauDai.Count - 1].img1.Equals("whiteBall.png"))
                    {
                        CauDai[CauDai.Count - 1].img2Isvisible = true;
                        CauDai[CauDai.Count - 1].img2 = imageFile;
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel
                        {
                            img1 = imageFile,
                            img2 = null,
                            img3 = null,
                            img4 = null,
                            img5 = null,
                            img6 = null,
                            img2Isvisible = false,
                            img3Isvisible = false,
                            img4Isvisible = false,
                            img5Isvisible = false,
                            img6Isvisible = false
                        });
                    }
                }
            }
            imageFile = null;
            // The same collection objects are bound again, and both lists scroll to their new last
            // item so the latest round stays in view.
            scrollCauDai.ItemsSource = CauDai;
            scrollCauDai.ScrollTo(scrollCauDai.ItemsSource.Cast<object>().LastOrDefault(), ScrollToPosition.End, true);
            scrollThongKe.ItemsSource = CauThongKe;
            scrollThongKe.ScrollTo(scrollThongKe.ItemsSource.Cast<object>().LastOrDefault(), ScrollToPosition.End, true);
        }


        /// <summary>
        /// Hides btnNen at once, animates the view's translation to 0, 0 over 200 milliseconds, and
        /// hides the whole view only after the animation completes.
        /// </summary>
        private async void BtnNen_Clicked(object sender, EventArgs e)
        {
            btnNen.IsVisible = false;
            await this.TranslateTo(0, 0, 200);
            IsVisible = false;
        }

        /// <summary>
        /// Switches to even/odd grouping, makes btnChanLe the disabled one without margin, and
        /// makes btnChonTaiXiu clickable with a margin. Nothing is redrawn here; the labels and
        /// columns change at the next HienThiDuLieu. ChanLe is raised last, after the flag is set,
        /// so a handler that reloads the data sees the new mode.
        /// </summary>
        private void BtnChanLe_Clicked(object sender, EventArgs e)
        {
            TaiXiuChanLe = false;
            // The margins and enabled states show which mode is active. Both handlers set all four
            // values, so the two buttons always end up in opposite states.
            btnChonTaiXiu.Margin = new Thickness(2, 2,2,5);
            btnChanLe.IsEnabled = false;
            btnChonTaiXiu.IsEnabled = true;
            btnChanLe.Margin = new Thickness(0, 0, 0, 0);
            ChanLe?.Invoke(sender, e);
        }

        /// <summary>
        /// Mirror of BtnChanLe_Clicked: returns to high/low grouping, swaps the two buttons'
        /// enabled states and margins, then raises TaiXiu after the flag is set.
        /// </summary>
        private void BtnChonTaiXiu_Clicked(object sender, EventArgs e)
        {
            TaiXiuChanLe = true;
            btnChonTaiXiu.Margin = new Thickness(0, 0, 0, 0);
            btnChanLe.IsEnabled = true;
            btnChonTaiXiu.IsEnabled = false;
            btnChanLe.Margin = new Thickness(2, 2, 2, 5);
            TaiXiu?.Invoke(sender, e);
        }
    }
}
