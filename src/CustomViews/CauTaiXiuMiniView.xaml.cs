/*
 * Draws a dice big/small history as two lists: a road of ball images grouped into runs of the same
 * side, and a table of each round's three dice with their total. HienThiDuLieu builds both from a
 * DataTable of rounds, oldest first, and sets the big and small counts in two labels. ThemDuLieu
 * then slides that window by one round. It appends the new round and drops the oldest, updating
 * the same collections and reading the counts back from the labels. A total above 10 is big, shown
 * as a black ball and a red total; anything else is small, a white ball and a green total.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using GalmeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CauTaiXiuMiniView : ContentView
    {
        /// <summary>
        /// One item per road cell: up to six balls of one side, in slots img1 to img6, with img2 to
        /// img6 shown only where their visible flag is set. It stays null until HienThiDuLieu loads
        /// a non-empty table, and ThemDuLieu indexes it without a null check.
        /// </summary>
        ObservableCollection<CauTaiXiu_HinhAnhViewModel> CauDai { get; set; }
        /// <summary>
        /// One entry per round, oldest first, holding "#" plus the round id, the three dice, their
        /// total and red or green. ThemDuLieu reads that colour from the first entry to know which
        /// count to lower.
        /// </summary>
        ObservableCollection<CauTaiXiuThongKeViewModel> CauThongKe { get; set; }

        public CauTaiXiuMiniView(double w, double h)
        {
            InitializeComponent();

            // Bounds are x, y, width, height, with y tied to the given height. For example, with h
            // = 800 the road list's y is 800 / 2 - 318 = 82, and the table list gets x = 400 / 2 -
            // 21.25 = 178.75 when w = 400.
            AbsoluteLayout.SetLayoutBounds(scrollCauDai, new Rectangle(0.5, h / 2 - 318, 122.5, 530));
            AbsoluteLayout.SetLayoutBounds(scrollThongKe, new Rectangle(w / 2 - 21.25, h / 2 - 146.25, 117.5, 455));
        }

        /// <summary>
        /// Only shows or hides btnNen; both click handlers hide it again before closing the view.
        /// </summary>
        public void HienAnNen(bool tt)
        {
            btnNen.IsVisible = tt;
        }

        public void HienThiDuLieu(DataTable dt)
        {
            // An empty table keeps the rounds, lists and labels already shown, so ThemDuLieu
            // goes on from them; it needs a non-empty load first.
            if (dt.Rows.Count.Equals(0))
            {
                return;
            }

            // New collections on each non-empty load, so a reload replaces what was shown instead
            // of adding to it. ThemDuLieu then works on the collections from the latest load.
            CauDai = new ObservableCollection<CauTaiXiu_HinhAnhViewModel>();
            CauThongKe = new ObservableCollection<CauTaiXiuThongKeViewModel>();

            byte dine1, dine2, dine3;
            byte tongTai = 0;

            List<string> listImagesFile = new List<string>();
            // Convert.ToByte throws on text that is not a number or is above 255. Row 0 is handled
            // before the loop, so the run list already holds one ball when the loop starts.
            dine1 = Convert.ToByte(dt.Rows[0]["resultDine1"].ToString());
            dine2 = Convert.ToByte(dt.Rows[0]["resultDine2"].ToString());
            dine3 = Convert.ToByte(dt.Rows[0]["resultDine3"].ToString());

            // tong holds the previous row's total while the loop examines the next row, so the
            // loop can tell whether the side changed.
            int tong = (dine1 + dine2 + dine3);

            //Check Tai/Xiu
            Color _c;
            if (dine1 + dine2 + dine3 > 10)
            {
                tongTai++;
                listImagesFile.Add("blackBall.png");
                _c = Color.Red;
            }
            else
            {
                listImagesFile.Add("whiteBall.png");
                _c = Color.Green;
            }

            CauThongKe.Add(new CauTaiXiuThongKeViewModel()
            {
                stt = "#" + dt.Rows[0]["id_taiXiu"].ToString(),
                XucSac1 = dine1.ToString(),
                XucSac2 = dine2.ToString(),
                XucSac3 = dine3.ToString(),
                tong = (dine1 + dine2 + dine3).ToString(),
                MauTongDiem = _c,
            });

            // Worked example: totals 12, 14, 7, 9, 15 give the balls big, big, small, small, big.
            // That yields the cells [black, black], [white, white] and [black], with 3 big and 2
            // small.
            for (int i = 1; i < dt.Rows.Count; i++)
            {
                dine1 = Convert.ToByte(dt.Rows[i]["resultDine1"].ToString());
                dine2 = Convert.ToByte(dt.Rows[i]["resultDine2"].ToString());
                dine3 = Convert.ToByte(dt.Rows[i]["resultDine3"].ToString());

                //Check Tai/Xiu
                if (dine1 + dine2 + dine3 > 10)
                {
                    _c = Color.Red;
                    tongTai++;
                    // The six-ball limit is checked before the colour, so a full cell is flushed
                    // even mid-run. A run of eight big rounds gives a cell of six black balls and
                    // then a cell of two.
                    if (listImagesFile.Count == 6)
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
                        {
                            img1 = listImagesFile[0],
                            img2 = listImagesFile.Count > 1 ? listImagesFile[1] : null,
                            img3 = listImagesFile.Count > 2 ? listImagesFile[2] : null,
                            img4 = listImagesFile.Count > 3 ? listImagesFile[3] : null,
                            img5 = listImagesFile.Count > 4 ? listImagesFile[4] : null,
                            img6 = listImagesFile.Count > 5 ? listImagesFile[5] : null,

                            img2Isvisible = listImagesFile.Count > 1,
                            img3Isvisible = listImagesFile.Count > 2,
                            img4Isvisible = listImagesFile.Count > 3,
                            img5Isvisible = listImagesFile.Count > 4,
                            img6Isvisible = listImagesFile.Count > 5,
                        });
                        listImagesFile = new List<string>();
                        listImagesFile.Add("blackBall.png");
                    }
                    else if (tong > 10)
                    {
                        listImagesFile.Add("blackBall.png");
                    }
                    else
                    {
                        // The side changed from small to big: the current cell is closed and a new
                        // one starts with this ball.
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
                        {
                            img1 = listImagesFile[0],
                            img2 = listImagesFile.Count > 1 ? listImagesFile[1] : null,
                            img3 = listImagesFile.Count > 2 ? listImagesFile[2] : null,
                            img4 = listImagesFile.Count > 3 ? listImagesFile[3] : null,
                            img5 = listImagesFile.Count > 4 ? listImagesFile[4] : null,
                            img6 = listImagesFile.Count > 5 ? listImagesFile[5] : null,

                            img2Isvisible = listImagesFile.Count > 1,
                            img3Isvisible = listImagesFile.Count > 2,
                            img4Isvisible = listImagesFile.Count > 3,
                            img5Isvisible = listImagesFile.Count > 4,
                            img6Isvisible = listImagesFile.Count > 5,
                        });
                        listImagesFile = new List<string>();
                        listImagesFile.Add("blackBall.png");
                    }
                }
                else
                {
                    _c = Color.Green;
                    // The same rules for a small round: flush at six, extend after a small round,
                    // otherwise start a new cell.
                    if (listImagesFile.Count == 6)
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
                        {
                            img1 = listImagesFile[0],
                            img2 = listImagesFile.Count > 1 ? listImagesFile[1] : null,
                            img3 = listImagesFile.Count > 2 ? listImagesFile[2] : null,
                            img4 = listImagesFile.Count > 3 ? listImagesFile[3] : null,
                            img5 = listImagesFile.Count > 4 ? listImagesFile[4] : null,
                            img6 = listImagesFile.Count > 5 ? listImagesFile[5] : null,

                            img2Isvisible = listImagesFile.Count > 1,
                            img3Isvisible = listImagesFile.Count > 2,
                            img4Isvisible = listImagesFile.Count > 3,
                            img5Isvisible = listImagesFile.Count > 4,
                            img6Isvisible = listImagesFile.Count > 5,
                        });
                        listImagesFile = new List<string>();
                        listImagesFile.Add("whiteBall.png");
                    }
                    else if (tong <= 10)
                    {
                        listImagesFile.Add("whiteBall.png");
                    }
                    else
                    {
                        CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
                        {
                            img1 = listImagesFile[0],
                            img2 = listImagesFile.Count > 1 ? listImagesFile[1] : null,
                            img3 = listImagesFile.Count > 2 ? listImagesFile[2] : null,
                            img4 = listImagesFile.Count > 3 ? listImagesFile[3] : null,
                            img5 = listImagesFile.Count > 4 ? listImagesFile[4] : null,
                            img6 = listImagesFile.Count > 5 ? listImagesFile[5] : null,

                            img2Isvisible = listImagesFile.Count > 1,
                            img3Isvisible = listImagesFile.Count > 2,
                            img4Isvisible = listImagesFile.Count > 3,
                            img5Isvisible = listImagesFile.Count > 4,
                            img6Isvisible = listImagesFile.Count > 5,
                        });
                        listImagesFile = new List<string>();
                        listImagesFile.Add("whiteBall.png");
                    }
                }

                CauThongKe.Add(new CauTaiXiuThongKeViewModel()
                {
                    stt = "#" + dt.Rows[i]["id_taiXiu"].ToString(),
                    XucSac1 = dine1.ToString(),
                    XucSac2 = dine2.ToString(),
                    XucSac3 = dine3.ToString(),
                    tong = (dine1 + dine2 + dine3).ToString(),
                    MauTongDiem = _c,

                });

                // Updated only after the branches above, so during the next iteration tong still
                // means the previous round's total.
                tong = (dine1 + dine2 + dine3);
            }

            // Every path leaves at least one ball in the list, so the last, partly filled cell is
            // always added here.
            if (listImagesFile.Count > 0)
            {
                CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
                {
                    img1 = listImagesFile[0],
                    img2 = listImagesFile.Count > 1 ? listImagesFile[1] : null,
                    img3 = listImagesFile.Count > 2 ? listImagesFile[2] : null,
                    img4 = listImagesFile.Count > 3 ? listImagesFile[3] : null,
                    img5 = listImagesFile.Count > 4 ? listImagesFile[4] : null,
                    img6 = listImagesFile.Count > 5 ? listImagesFile[5] : null,

                    img2Isvisible = listImagesFile.Count > 1,
                    img3Isvisible = listImagesFile.Count > 2,
                    img4Isvisible = listImagesFile.Count > 3,
                    img5Isvisible = listImagesFile.Count > 4,
                    img6Isvisible = listImagesFile.Count > 5,
                });
            }

            listImagesFile = null;

            scrollThongKe.ItemsSource = CauThongKe;
            scrollCauDai.ItemsSource = CauDai;

            // Scrolls both lists to their last item, the newest round. There is at least one row
            // here, so LastOrDefault finds an item.
            scrollCauDai.ScrollTo(scrollCauDai.ItemsSource.Cast<object>().LastOrDefault(), ScrollToPosition.End, true);
            scrollThongKe.ScrollTo(scrollThongKe.ItemsSource.Cast<object>().LastOrDefault(), ScrollToPosition.End, true);

            lbTongTai.Text = tongTai.ToString();
            // Every row that is not big is small: with 40 rows of which 15 are big, this shows 15
            // and 25.
            lbTongXiu.Text = (dt.Rows.Count - tongTai).ToString();

            // The table is disposed here, so the caller should not use it after this call.
            dt.Dispose();
        }

        /// <summary>
        /// Keeps the number of rounds shown constant: one round is added at the end and the oldest
        /// is removed, both from the table and from the road. The collections from HienThiDuLieu
        /// must already exist.
        /// </summary>
        public void ThemDuLieu(byte dine1, byte dine2, byte dine3, int id_TaiXiu)
        {
            string imageFile = null;
            Color _c;
            //Check Tai/Xiu
            if (dine1 + dine2 + dine3 > 10)
            {
                // The counts are parsed back from the labels' text, so HienThiDuLieu must have
                // filled them first. Convert.ToByte throws if a label is empty.
                lbTongTai.Text = (Convert.ToByte(lbTongTai.Text) + 1).ToString();

                imageFile = "blackBall.png";
                _c = Color.Red;
            }
            else
            {
                lbTongXiu.Text = (Convert.ToByte(lbTongXiu.Text) + 1).ToString();
                imageFile = "whiteBall.png";
                _c = Color.Green;
            }
            // The new entry goes at the end, in the same format as the loaded rows.
            CauThongKe.Add(new CauTaiXiuThongKeViewModel()
            {
                stt = "#" + id_TaiXiu.ToString(),
                XucSac1 = dine1.ToString(),
                XucSac2 = dine2.ToString(),
                XucSac3 = dine3.ToString(),
                tong = (dine1 + dine2 + dine3).ToString(),
                MauTongDiem = _c,
            });
            // The oldest round leaves the window, and the count of its side with it.
            if (CauThongKe[0].MauTongDiem == Color.Red)
                lbTongTai.Text = (Convert.ToByte(lbTongTai.Text) - 1).ToString();
            else
                lbTongXiu.Text = (Convert.ToByte(lbTongXiu.Text) - 1).ToString();
            // Removed only after its colour was read for the counts above.
            CauThongKe.RemoveAt(0);

            // Takes one ball from the oldest cell. Every cell holds balls of one colour, so hiding
            // its highest visible slot removes a ball of the oldest round's side. A cell down to
            // img1 alone is removed whole. Hidden slots keep their image names; only visibility
            // changes.
            if (CauDai[0].img6Isvisible == true)
                CauDai[0].img6Isvisible = false;
            else if (CauDai[0].img5Isvisible == true)
                CauDai[0].img5Isvisible = false;
            else if (CauDai[0].img4Isvisible == true)
                CauDai[0].img4Isvisible = false;
            else if (CauDai[0].img3Isvisible == true)
                CauDai[0].img3Isvisible = false;
            else if (CauDai[0].img2Isvisible == true)
                CauDai[0].img2Isvisible = false;
            else
                CauDai.RemoveAt(0);

            // Appends the new ball to the last run. It extends that run if its last visible ball
            // has the same colour and there is room; otherwise it starts a new cell. A full cell
            // (img6 visible), or an empty road once its only cell was dropped, always starts a new
            // cell, so a run longer than six spills into the next cell.
            if (CauDai.Count == 0 || CauDai[CauDai.Count - 1].img6Isvisible == true)
            {
                CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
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
                    img6Isvisible = false,
                });
            }
            else if (CauDai[CauDai.Count - 1].img5Isvisible == true)
            {
                // && binds before ||, so this reads as (big and last ball black) or (small and
                // last ball white). A match fills the next slot; a mismatch starts a new cell.
                if (dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img5.Equals("blackBall.png") || dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img5.Equals("whiteBall.png"))
                {
                    CauDai[CauDai.Count - 1].img6Isvisible = true;
                    CauDai[CauDai.Count - 1].img6 = imageFile;
                }
                else
                {
                    CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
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
                        img6Isvisible = false,
                    });
                }
            }
            else if (CauDai[CauDai.Count - 1].img4Isvisible == true)
            {
                // Four balls shown: the same test against img4, filling img5 on a match.
                if (dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img4.Equals("blackBall.png") || dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img4.Equals("whiteBall.png"))
                {
                    CauDai[CauDai.Count - 1].img5Isvisible = true;
                    CauDai[CauDai.Count - 1].img5 = imageFile;
                }
                else
                {
                    CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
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
                        img6Isvisible = false,
                    });
                }
            }
            else if (CauDai[CauDai.Count - 1].img3Isvisible == true)
            {
                // Three balls shown: compared with img3, filling img4 on a match.
                if (dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img3.Equals("blackBall.png") || dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img3.Equals("whiteBall.png"))
                {
                    CauDai[CauDai.Count - 1].img4Isvisible = true;
                    CauDai[CauDai.Count - 1].img4 = imageFile;
                }
                else
                {
                    CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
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
                        img6Isvisible = false,
                    });
                }
            }
            else if (CauDai[CauDai.Count - 1].img2Isvisible == true)
            {
                // Two balls shown: compared with img2, filling img3 on a match.
                if (dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img2.Equals("blackBall.png") || dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img2.Equals("whiteBall.png"))
                {
                    CauDai[CauDai.Count - 1].img3Isvisible = true;
                    CauDai[CauDai.Count - 1].img3 = imageFile;
                }
                else
                {
                    CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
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
                        img6Isvisible = false,
                    });
                }
            }
            else
            {
                // Only img1 is visible, so the new ball is compared with it and may become img2.
                if (dine1 + dine2 + dine3 > 10 && CauDai[CauDai.Count - 1].img1.Equals("blackBall.png") || dine1 + dine2 + dine3 <= 10 && CauDai[CauDai.Count - 1].img1.Equals("whiteBall.png"))
                {
                    CauDai[CauDai.Count - 1].img2Isvisible = true;
                    CauDai[CauDai.Count - 1].img2 = imageFile;
                }
                else
                {
                    CauDai.Add(new CauTaiXiu_HinhAnhViewModel()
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
                        img6Isvisible = false,
                    });
                }
            }
            imageFile = null;

            // Both lists are given their same collections again, then scrolled so the newest round
            // is in view.
            scrollCauDai.ItemsSource = CauDai;
            scrollCauDai.ScrollTo(scrollCauDai.ItemsSource.Cast<object>().LastOrDefault(), ScrollToPosition.End, true);
            scrollThongKe.ItemsSource = CauThongKe;
            scrollThongKe.ScrollTo(scrollThongKe.ItemsSource.Cast<object>().LastOrDefault(), ScrollToPosition.End, true);
        }
        /// <summary>
        /// Hides btnNen and animates the view's translation to 0,0 over 200 ms. Only after the
        /// animation ends does it hide the whole view, because the hide waits on the await.
        /// </summary>
        private async void BtnNen_Clicked(object sender, EventArgs e)
        {
            btnNen.IsVisible = false;
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
        }

        /// <summary>
        /// The same steps as BtnNen_Clicked, so either button closes the view in the same way.
        /// </summary>
        private async void BtnClose_Clicked(object sender, EventArgs e)
        {
            btnNen.IsVisible = false;
            await this.TranslateTo(0, 0, 200);
            this.IsVisible = false;
        }
    }
}
