/*
 * Shows the bets placed in one round as two lists, with three dice images, the round number, and a
 * per-side total plus the amount returned to the larger side. Load splits the DataTable rows into
 * the two lists by the boolean betLocation column. It takes one of three paths by trangThai: 0 or
 * 1 appends only the rows past soCotHienTai and keeps running totals in fields; 10 builds new
 * collections and starts the totals from the first row's summary columns; any other value clears
 * the lists and rebuilds them. The back and next buttons raise GuiYeuCauLenServer with the round
 * number one lower or higher as the sender, and close slides the view back and hides it.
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
    public partial class LichSuDatCuocTaiXiuMiniView : ContentView
    {
        /// <summary>
        /// Count of rows already added by the live (status 0 or 1) path. It persists across Load
        /// calls until a live update of a new round comes with no rows, which resets it.
        /// </summary>
        short soCotHienTai;
        /// <summary>
        /// Bound to lstTaiView; it holds the rows whose betLocation is true.
        /// </summary>
        ObservableCollection<LichSuDatCuocTaiXiuViewModel> LichSuDatCuocTai { set; get; }
        /// <summary>
        /// Bound to lstXiuView; it holds the rows whose betLocation is false.
        /// </summary>
        ObservableCollection<LichSuDatCuocTaiXiuViewModel> LichSuDatCuocXiu { set; get; }
        /// <summary>
        /// Running totals used only by the trangThai 0/1 path; the other paths sum into locals and
        /// leave these fields unchanged.
        /// </summary>
        long TongSoTienTai = 0;
        long TongSoTienXiu = 0;

        /// <summary>
        /// The collections are created here once, so the 0/1 path can keep appending to the same
        /// instances that the lists are bound to.
        /// </summary>
        public LichSuDatCuocTaiXiuMiniView()
        {
            InitializeComponent();
            soCotHienTai = 0;
            LichSuDatCuocXiu = new ObservableCollection<LichSuDatCuocTaiXiuViewModel>();
            LichSuDatCuocTai = new ObservableCollection<LichSuDatCuocTaiXiuViewModel>();

        }

        /// <summary>
        /// _dt rows must carry betLocation (bool), betMoney and lateMoney (long), betTime
        /// (DateTime) and fullName (string); row 0 also carries resultDine1-3 (byte) and, for the
        /// non-live paths, TongTienDatTai, TongTienDatXiu (long) and id_taiXiu (int). Each cast is
        /// an unboxing, so a value of any other type throws InvalidCastException. Every branch
        /// disposes _dt, except the early return.
        /// </summary>
        public void Load(DataTable _dt, byte trangThai, int id_taiXiuMini, bool trangThaiHienThiNutNext)
        {
            // This is set before the branch choice because the 0/1 path reads it back as its own
            // switch.
            btnNext.IsVisible = trangThaiHienThiNutNext;
            if (trangThai.Equals((byte)0) || trangThai.Equals((byte)1))
            {
                // While the next button is shown, a live update changes nothing: no labels, no
                // lists and no row counter, and _dt is left as it came.
                if (btnNext.IsVisible)
                {
                    return;
                }

                // The round number here comes from the argument, not from the table.
                if (_dt.Rows.Count > 0)
                {

                    lbPhienTaiXiu.Text = id_taiXiuMini.ToString();



                    // Only the first die is checked for 0; when it is 0, all three images are
                    // hidden and none of their sources change.
                    if (!((byte)_dt.Rows[0]["resultDine1"]).Equals((byte)0))
                    {
                        // A value outside 1-6 matches no case, so that image keeps whatever source
                        // it had before and is still made visible below.
                        switch ((byte)_dt.Rows[0]["resultDine1"])
                        {
                            case 1:
                                imgXucSac1.Source = "MatXucXac1.png";
                                break;
                            case 2:
                                imgXucSac1.Source = "MatXucXac2.png";
                                break;
                            case 3:
                                imgXucSac1.Source = "MatXucXac3.png";
                                break;
                            case 4:
                                imgXucSac1.Source = "MatXucXac4.png";
                                break;
                            case 5:
                                imgXucSac1.Source = "MatXucXac5.png";
                                break;
                            case 6:
                                imgXucSac1.Source = "MatXucXac6.png";
                                break;
                        }

                        switch ((byte)_dt.Rows[0]["resultDine2"])
                        {
                            case 1:
                                imgXucSac2.Source = "MatXucXac1.png";
                                break;
                            case 2:
                                imgXucSac2.Source = "MatXucXac2.png";
                                break;
                            case 3:
                                imgXucSac2.Source = "MatXucXac3.png";
                                break;
                            case 4:
                                imgXucSac2.Source = "MatXucXac4.png";
                                break;
                            case 5:
                                imgXucSac2.Source = "MatXucXac5.png";
                                break;
                            case 6:
                                imgXucSac2.Source = "MatXucXac6.png";
                                break;
                        }
                        switch ((byte)_dt.Rows[0]["resultDine3"])
                        {
                            case 1:
                                imgXucSac3.Source = "MatXucXac1.png";
                                break;
                            case 2:
                                imgXucSac3.Source = "MatXucXac2.png";
                                break;
                            case 3:
                                imgXucSac3.Source = "MatXucXac3.png";
                                break;
                            case 4:
                                imgXucSac3.Source = "MatXucXac4.png";
                                break;
                            case 5:
                                imgXucSac3.Source = "MatXucXac5.png";
                                break;
                            case 6:
                                imgXucSac3.Source = "MatXucXac6.png";
                                break;
                        }


                        // All three dice are shown together once the first die is non-zero.
                        imgXucSac1.IsVisible = true;
                        imgXucSac2.IsVisible = true;
                        imgXucSac3.IsVisible = true;
                    }
                    else
                    {
                        imgXucSac1.IsVisible = false;
                        imgXucSac2.IsVisible = false;
                        imgXucSac3.IsVisible = false;
                    }
                }
                else
                {
                    // With no rows, the round number is set and both lists, the row count and the
                    // running totals start again for the new round.
                    lbPhienTaiXiu.Text = id_taiXiuMini.ToString();

                    // The collections are cleared in place rather than replaced, so the lists
                    // bound to them empty at once.
                    LichSuDatCuocTai.Clear();
                    LichSuDatCuocXiu.Clear();
                    soCotHienTai = 0;
                    TongSoTienTai = 0;
                    TongSoTienXiu = 0;
                }

                //load số cột còn thiếu
                for (int i = soCotHienTai; i < _dt.Rows.Count; i++)
                {
                    // True goes to the Tai list, false to the Xiu list. A DBNull here would throw
                    // on the unboxing.
                    if ((bool)_dt.Rows[i]["betLocation"])
                    {
                        // The amount is read once, then used both for the shown value and for the
                        // running total.
                        long BetMoney = ((long)_dt.Rows[i]["betMoney"]);
                        LichSuDatCuocTai.Add(new LichSuDatCuocTaiXiuViewModel
                        {
                            TG = ((DateTime)_dt.Rows[i]["betTime"]).ToString("mm:ss"),
                            NguoiChoi = (string)_dt.Rows[i]["fullName"],
                            Dat = BetMoney.ToString("N0"),
                            TraVe = ((long)_dt.Rows[i]["lateMoney"]).ToString("N0")
                        });

                        // Running total of the round, reset when a new round comes with no rows.
                        TongSoTienTai += BetMoney;
                    }
                    else
                    {
                        // The same row shape as the Tai branch; only the target list and the total
                        // differ.
                        long BetMoney = ((long)_dt.Rows[i]["betMoney"]);
                        LichSuDatCuocXiu.Add(new LichSuDatCuocTaiXiuViewModel
                        {
                            TraVe = ((long)_dt.Rows[i]["lateMoney"]).ToString("N0"),
                            Dat = BetMoney.ToString("N0"),
                            NguoiChoi = (string)_dt.Rows[i]["fullName"],
                            TG = ((DateTime)_dt.Rows[i]["betTime"]).ToString("mm:ss")
                        });

                        // For example, Xiu rows of 100,000 and 50,000 over two calls give
                        // TongSoTienXiu = 150,000, until a new round comes with no rows.
                        TongSoTienXiu += BetMoney;
                    }

                    // The counter is increased once per row taken in, so the next call starts
                    // after the rows already shown.
                    soCotHienTai++;
                }


                // In this path the same instances are assigned again, so the binding does not
                // change; only the appended items show up.
                lstXiuView.ItemsSource = LichSuDatCuocXiu;
                lstTaiView.ItemsSource = LichSuDatCuocTai;


                // "N0" formats with group separators and no decimals, using the current culture.
                lbTongTienDatTai.Text = TongSoTienTai.ToString("N0");
                lbTongTienDatXiu.Text = TongSoTienXiu.ToString("N0");
                // The larger side shows the difference and the other shows 0. For example, Tai
                // 500,000 against Xiu 300,000 gives Tai 200,000 and Xiu 0; equal totals give 0 on
                // both.
                lbTongTienTraVeTai.Text = TongSoTienTai <= TongSoTienXiu ? "0" : (TongSoTienTai - TongSoTienXiu).ToString("N0");
                lbTongTienTraVeXiu.Text = TongSoTienTai >= TongSoTienXiu ? "0" : (TongSoTienXiu - TongSoTienTai).ToString("N0");

                // The table is not used after this, and the view keeps only the formatted strings.
                _dt.Dispose();
            }
            else if (trangThai.Equals((byte)10))
            {
                // New instances replace the fields, so the lists are rebound below, and a later
                // 0/1 call appends to these collections.
                LichSuDatCuocTai = new ObservableCollection<LichSuDatCuocTaiXiuViewModel>();
                LichSuDatCuocXiu = new ObservableCollection<LichSuDatCuocTaiXiuViewModel>();

                // The totals are kept in locals; the fields TongSoTienTai and TongSoTienXiu are
                // not touched here.
                long tongTienTaiT = 0;
                long tongTienXiuT = 0;
                if (_dt.Rows.Count > 0)
                {
                    // Unlike the other paths, the round number shown is taken from the table's
                    // id_taiXiu column.
                    lbPhienTaiXiu.Text = ((int)_dt.Rows[0]["id_taiXiu"]).ToString();
                    if (!((byte)_dt.Rows[0]["resultDine1"]).Equals((byte)0))
                    {
                        switch ((byte)_dt.Rows[0]["resultDine1"])
                        {
                            case 1:
                                imgXucSac1.Source = "MatXucXac1.png";
                                break;
                            case 2:
                                imgXucSac1.Source = "MatXucXac2.png";
                                break;
                            case 3:
                                imgXucSac1.Source = "MatXucXac3.png";
                                break;
                            case 4:
                                imgXucSac1.Source = "MatXucXac4.png";
                                break;
                            case 5:
                                imgXucSac1.Source = "MatXucXac5.png";
                                break;
                            case 6:
                                imgXucSac1.Source = "MatXucXac6.png";
                                break;
                        }

                        switch ((byte)_dt.Rows[0]["resultDine2"])
                        {
                            case 1:
                                imgXucSac2.Source = "MatXucXac1.png";
                                break;
                            case 2:
                                imgXucSac2.Source = "MatXucXac2.png";
                                break;
                            case 3:
                                imgXucSac2.Source = "MatXucXac3.png";
                                break;
                            case 4:
                                imgXucSac2.Source = "MatXucXac4.png";
                                break;
                            case 5:
                                imgXucSac2.Source = "MatXucXac5.png";
                                break;
                            case 6:
                                imgXucSac2.Source = "MatXucXac6.png";
                                break;
                        }
                        switch ((byte)_dt.Rows[0]["resultDine3"])
                        {
                            case 1:
                                imgXucSac3.Source = "MatXucXac1.png";
                                break;
                            case 2:
                                imgXucSac3.Source = "MatXucXac2.png";
                                break;
                            case 3:
                                imgXucSac3.Source = "MatXucXac3.png";
                                break;
                            case 4:
                                imgXucSac3.Source = "MatXucXac4.png";
                                break;
                            case 5:
                                imgXucSac3.Source = "MatXucXac5.png";
                                break;
                            case 6:
                                imgXucSac3.Source = "MatXucXac6.png";
                                break;
                        }

                        imgXucSac1.IsVisible = true;
                        imgXucSac2.IsVisible = true;
                        imgXucSac3.IsVisible = true;
                    }
                    else
                    {
                        imgXucSac1.IsVisible = false;
                        imgXucSac2.IsVisible = false;
                        imgXucSac3.IsVisible = false;
                    }

                    // The totals start from the summary columns of row 0; bet rows are added on
                    // top only while the dice are hidden.
                    tongTienTaiT = ((long)_dt.Rows[0]["TongTienDatTai"]);
                    tongTienXiuT = ((long)_dt.Rows[0]["TongTienDatXiu"]);
                }
                else
                {
                    // With no rows, the dice are hidden and both lists are detached; they are
                    // bound again below to the new empty collections.
                    lbPhienTaiXiu.Text = id_taiXiuMini.ToString();


                    imgXucSac1.IsVisible = false;
                    imgXucSac2.IsVisible = false;
                    imgXucSac3.IsVisible = false;
                    lstTaiView.ItemsSource = null;
                    lstXiuView.ItemsSource = null;
                }
                // This loop starts at 0, but it still increases the shared soCotHienTai that the
                // 0/1 path uses as its start index.
                for (int i = 0; i < _dt.Rows.Count; i++)
                {
                    if ((bool)_dt.Rows[i]["betLocation"])
                    {
                        long BetMoney = ((long)_dt.Rows[i]["betMoney"]);
                        LichSuDatCuocTai.Add(new LichSuDatCuocTaiXiuViewModel
                        {
                            TG = ((DateTime)_dt.Rows[i]["betTime"]).ToString("mm:ss"),
                            NguoiChoi = (string)_dt.Rows[i]["fullName"],
                            Dat = BetMoney.ToString("N0"),
                            TraVe = ((long)_dt.Rows[i]["lateMoney"]).ToString("N0")
                        });

                        // imgXucSac1.IsVisible was set above in this same call. For example,
                        // TongTienDatTai 1,000,000 with Tai rows of 200,000 and 300,000 gives
                        // 1,500,000 when the dice are hidden, and 1,000,000 when they are shown.
                        if (!imgXucSac1.IsVisible)
                        {
                            tongTienTaiT += BetMoney;
                        }
                    }
                    else
                    {
                        long BetMoney = ((long)_dt.Rows[i]["betMoney"]);
                        LichSuDatCuocXiu.Add(new LichSuDatCuocTaiXiuViewModel
                        {
                            TraVe = ((long)_dt.Rows[i]["lateMoney"]).ToString("N0"),
                            Dat = BetMoney.ToString("N0"),
                            NguoiChoi = (string)_dt.Rows[i]["fullName"],
                            TG = ((DateTime)_dt.Rows[i]["betTime"]).ToString("mm:ss")
                        });

                        if (!imgXucSac1.IsVisible)
                        {
                            tongTienXiuT += BetMoney;
                        }
                    }
                    // The counter is increased once per row, whichever side the row went to.
                    soCotHienTai++;
                }

                // The lists are rebound to the collections created at the start of this branch.
                lstXiuView.ItemsSource = LichSuDatCuocXiu;
                lstTaiView.ItemsSource = LichSuDatCuocTai;


                // Same display rule as the live path, applied to the local totals.
                lbTongTienDatTai.Text = tongTienTaiT.ToString("N0");
                lbTongTienDatXiu.Text = tongTienXiuT.ToString("N0");
                lbTongTienTraVeTai.Text = tongTienTaiT <= tongTienXiuT ? "0" : (tongTienTaiT - tongTienXiuT).ToString("N0");
                lbTongTienTraVeXiu.Text = tongTienTaiT >= tongTienXiuT ? "0" : (tongTienXiuT - tongTienTaiT).ToString("N0");

                _dt.Dispose();
            }
            else
            {
                // The labels are zeroed first, and are overwritten at the end of this branch with
                // the totals from row 0, or with 0 if there are no rows.
                lbTongTienDatTai.Text = "0";
                lbTongTienDatXiu.Text = "0";
                lbTongTienTraVeTai.Text = "0";
                lbTongTienTraVeXiu.Text = "0";

                // The collections are cleared in place, so any instances bound earlier, including
                // those made by the trangThai 10 path, empty as well.
                LichSuDatCuocXiu.Clear();
                LichSuDatCuocTai.Clear();


                long tongTienTaiT = 0;
                long tongTienXiuT = 0;


                // Every row is listed, but no bet amount is summed in this path.
                for (int i = 0; i < _dt.Rows.Count; i++)
                {
                    if ((bool)_dt.Rows[i]["betLocation"])
                    {
                        LichSuDatCuocTai.Add(new LichSuDatCuocTaiXiuViewModel
                        {
                            TG = ((DateTime)_dt.Rows[i]["betTime"]).ToString("mm:ss"),
                            NguoiChoi = (string)_dt.Rows[i]["fullName"],
                            Dat = ((long)_dt.Rows[i]["betMoney"]).ToString("N0"),
                            TraVe = ((long)_dt.Rows[i]["lateMoney"]).ToString("N0")
                        });
                    }
                    else
                    {
                        LichSuDatCuocXiu.Add(new LichSuDatCuocTaiXiuViewModel
                        {
                            TraVe = ((long)_dt.Rows[i]["lateMoney"]).ToString("N0"),
                            Dat = ((long)_dt.Rows[i]["betMoney"]).ToString("N0"),
                            NguoiChoi = (string)_dt.Rows[i]["fullName"],
                            TG = ((DateTime)_dt.Rows[i]["betTime"]).ToString("mm:ss")
                        });
                    }
                }


                // Dice and totals are read after the lists are filled. The round number comes from
                // the argument here, not from id_taiXiu.
                if (_dt.Rows.Count > 0)
                {

                    lbPhienTaiXiu.Text = id_taiXiuMini.ToString();

                    if (!((byte)_dt.Rows[0]["resultDine1"]).Equals((byte)0))
                    {
                        switch ((byte)_dt.Rows[0]["resultDine1"])
                        {
                            case 1:
                                imgXucSac1.Source = "MatXucXac1.png";
                                break;
                            case 2:
                                imgXucSac1.Source = "MatXucXac2.png";
                                break;
                            case 3:
                                imgXucSac1.Source = "MatXucXac3.png";
                                break;
                            case 4:
                                imgXucSac1.Source = "MatXucXac4.png";
                                break;
                            case 5:
                                imgXucSac1.Source = "MatXucXac5.png";
                                break;
                            case 6:
                                imgXucSac1.Source = "MatXucXac6.png";
                                break;
                        }

                        switch ((byte)_dt.Rows[0]["resultDine2"])
                        {
                            case 1:
                                imgXucSac2.Source = "MatXucXac1.png";
                                break;
                            case 2:
                                imgXucSac2.Source = "MatXucXac2.png";
                                break;
                            case 3:
                                imgXucSac2.Source = "MatXucXac3.png";
                                break;
                            case 4:
                                imgXucSac2.Source = "MatXucXac4.png";
                                break;
                            case 5:
                                imgXucSac2.Source = "MatXucXac5.png";
                                break;
                            case 6:
                                imgXucSac2.Source = "MatXucXac6.png";
                                break;
                        }
                        switch ((byte)_dt.Rows[0]["resultDine3"])
                        {
                            case 1:
                                imgXucSac3.Source = "MatXucXac1.png";
                                break;
                            case 2:
                                imgXucSac3.Source = "MatXucXac2.png";
                                break;
                            case 3:
                                imgXucSac3.Source = "MatXucXac3.png";
                                break;
                            case 4:
                                imgXucSac3.Source = "MatXucXac4.png";
                                break;
                            case 5:
                                imgXucSac3.Source = "MatXucXac5.png";
                                break;
                            case 6:
                                imgXucSac3.Source = "MatXucXac6.png";
                                break;
                        }

                        imgXucSac1.IsVisible = true;
                        imgXucSac2.IsVisible = true;
                        imgXucSac3.IsVisible = true;
                    }
                    else
                    {
                        imgXucSac1.IsVisible = false;
                        imgXucSac2.IsVisible = false;
                        imgXucSac3.IsVisible = false;
                    }

                    // These summary columns are the only source of the totals in this path.
                    tongTienTaiT = ((long)_dt.Rows[0]["TongTienDatTai"]);
                    tongTienXiuT = ((long)_dt.Rows[0]["TongTienDatXiu"]);
                }
                else
                {
                    // With no rows, the lists stay bound to the now empty collections.
                    lbPhienTaiXiu.Text = id_taiXiuMini.ToString();


                    imgXucSac1.IsVisible = false;
                    imgXucSac2.IsVisible = false;
                    imgXucSac3.IsVisible = false;
                }

                // The lists are rebound to the current field instances, which may be the ones
                // created by an earlier trangThai 10 call.
                lstXiuView.ItemsSource = LichSuDatCuocXiu;
                lstTaiView.ItemsSource = LichSuDatCuocTai;


                // For example, TongTienDatTai 0 and TongTienDatXiu 700,000 show Tai 0 and Xiu
                // 700,000, with returns Tai 0 and Xiu 700,000.
                lbTongTienDatTai.Text = tongTienTaiT.ToString("N0");
                lbTongTienDatXiu.Text = tongTienXiuT.ToString("N0");
                lbTongTienTraVeTai.Text = tongTienTaiT <= tongTienXiuT ? "0" : (tongTienTaiT - tongTienXiuT).ToString("N0");
                lbTongTienTraVeXiu.Text = tongTienTaiT >= tongTienXiuT ? "0" : (tongTienXiuT - tongTienTaiT).ToString("N0");

                _dt.Dispose();
            }
        }

        /// <summary>
        /// The background is hidden first; the view waits for a 200 ms move to offset (0, 0) before
        /// it hides itself.
        /// </summary>
        async void BtnClose_Clicked(object sender, EventArgs e)
        {
            lbNen.IsVisible = false;

            await this.TranslateTo(0, 0, 200, null);

            // The next button is hidden as well, but the next Load sets it again from its
            // argument.
            btnNext.IsVisible = false;
            this.IsVisible = false;
        }

        private void BtnNext_Clicked(object sender, EventArgs e)
        {
            // The label must hold a whole number or Convert.ToInt32 throws. The requested round is
            // boxed and passed as sender, so the handler has to unbox an int; for example, "125"
            // requests 126.
            GuiYeuCauLenServer?.Invoke(Convert.ToInt32(lbPhienTaiXiu.Text) + 1, e);
        }

        /// <summary>
        /// The sender is the requested round number (int), not this view, and the args are the
        /// button's click args.
        /// </summary>
        public event EventHandler GuiYeuCauLenServer;

        private void BtnBack_Clicked(object sender, EventArgs e)
        {
            // The same as next but one lower; for example, "125" requests 124. No lower bound is
            // checked.
            GuiYeuCauLenServer?.Invoke(Convert.ToInt32(lbPhienTaiXiu.Text) - 1, e);
        }

        /// <summary>
        /// The background is shown or hidden as given. Close always hides it.
        /// </summary>
        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }
    }
}
