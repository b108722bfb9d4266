/*
 * Turns rows of a DataTable into a bound list of bet-history entries and manages a background
 * overlay and a closing slide animation. Load_DuLieuLichSu walks the rows, reads two money
 * columns, picks a side label and colour from the boolean column chuBanChon_ChuKhach and the byte
 * column id_loaiBanBongDa, and picks a result label and colour from kqThangThua. It then adds one
 * LichSuBongDaModel per row to a fresh collection and binds that collection to lst. HienAnNen and
 * the close handler only toggle lbNen and the view's own visibility, so loading and showing are
 * independent calls.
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
    public partial class LichSuBongDaView : ContentView
    {
        /// <summary>
        /// Holds the collection from the most recent load; each load replaces it, so lst is rebound
        /// rather than updated item by item.
        /// </summary>
        private ObservableCollection<LichSuBongDaModel> model { get; set; }

        public LichSuBongDaView()
        {
            // Creates the XAML-declared lbNen and lst, so no other member may run before the
            // constructor has finished.
            InitializeComponent();
        }

        /// <summary>
        /// Shows or hides the overlay directly from the caller's flag, without touching the view's
        /// own visibility.
        /// </summary>
        public void HienAnNen(bool tt)
        {
            lbNen.IsVisible = tt;
        }

        private async void BtnClose_Clicked(object sender, EventArgs e)
        {
            // The overlay is hidden first, so it is gone before the slide starts.
            lbNen.IsVisible = false;
            // Moves the view back to its untranslated position over 200 ms; the await keeps the
            // next line from running until the movement ends.
            await this.TranslateTo(0, 0, 200);
            // The view is hidden only after the animation, otherwise the slide would never be
            // seen.
            this.IsVisible = false;
        }

        public void Load_DuLieuLichSu(DataTable dt)
        {
            // A new collection on each call discards every row from a previous load.
            model = new ObservableCollection<LichSuBongDaModel>();
            // The loop index also yields the 1-based row number, so row 0 is shown as "1".
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // These are unboxing casts, so the columns must hold Int64 values; any other
                // numeric type or DBNull throws InvalidCastException.
                long goldDat = (Int64)dt.Rows[i]["betMoney"];
                long traVe = (Int64)dt.Rows[i]["betMoney_ConLai"];
                // Stays "0" unless a known bet type meets a kqThangThua value of 2.
                string goldNhan = "0";
                // Both colours start red; in the false branch they stay red unless the result
                // check changes mauKetQua.
                Color mauCuaDat = Color.Red;
                Color mauKetQua = Color.Red;
                string cuaDat = "";
                string ketQua = "";
                // The true branch uses a green side colour and the first label of each pair; the
                // false branch uses red and the second label.
                if ((bool)dt.Rows[i]["chuBanChon_ChuKhach"] == true)
                {
                    mauCuaDat = Color.Green;
                    // The column must hold a byte; values 1 to 4 are handled and any other value
                    // reaches default.
                    switch ((byte)dt.Rows[i]["id_loaiBanBongDa"])
                    {
                        // Types 1 and 3 produce the same side labels; types 2 and 4 each have
                        // their own pair of labels.
                        case 1:
                            cuaDat = "Chủ";
                            // A kqThangThua of 2 gives a green result and a payout, 1 gives a red
                            // result, and any other value gives a blue result with no payout.
                            if ((byte)dt.Rows[i]["kqThangThua"] == 2)
                            {
                                ketQua = "Thắng";
                                mauKetQua = Color.Green;
                                // Payout is the stake minus the remaining amount, formatted with
                                // group separators from the current culture; for example, betMoney
                                // 1000000 and betMoney_ConLai 250000 give "750,000" in an English
                                // culture.
                                goldNhan = (goldDat - traVe).ToString("N0");
                            }
                            else if ((byte)dt.Rows[i]["kqThangThua"] == 1)
                            {
                                ketQua = "Thua";
                                mauKetQua = Color.Red;
                            }
                            else
                            {
                                ketQua = "Chưa có";
                                mauKetQua = Color.Blue;
                            }
                            break;
                        case 2:
                            cuaDat = "Tài";
                            if ((byte)dt.Rows[i]["kqThangThua"] == 2)
                            {
                                ketQua = "Thắng";
                                mauKetQua = Color.Green;
                                goldNhan = (goldDat - traVe).ToString("N0");
                            }
                            else if ((byte)dt.Rows[i]["kqThangThua"] == 1)
                            {
                                ketQua = "Thua";
                                mauKetQua = Color.Red;
                            }
                            else
                            {
                                ketQua = "Chưa có";
                                mauKetQua = Color.Blue;
                            }
                            break;
                        case 3:
                            cuaDat = "Chủ";
                            if ((byte)dt.Rows[i]["kqThangThua"] == 2)
                            {
                                ketQua = "Thắng";
                                mauKetQua = Color.Green;
                                goldNhan = (goldDat - traVe).ToString("N0");
                            }
                            else if ((byte)dt.Rows[i]["kqThangThua"] == 1)
                            {
                                ketQua = "Thua";
                                mauKetQua = Color.Red;
                            }
                            else
                            {
                                ketQua = "Chưa có";
                                mauKetQua = Color.Blue;
                            }
                            break;
                        case 4:
                            cuaDat = "Chẵn";
                            if ((byte)dt.Rows[i]["kqThangThua"] == 2)
                            {
                                ketQua = "Thắng";
                                mauKetQua = Color.Green;
                                goldNhan = (goldDat - traVe).ToString("N0");
                            }
                            else if ((byte)dt.Rows[i]["kqThangThua"] == 1)
                            {
                                ketQua = "Thua";
                                mauKetQua = Color.Red;
                            }
                            else
                            {
                                ketQua = "Chưa có";
                                mauKetQua = Color.Blue;
                            }
                            break;
                        // An unknown type leaves cuaDat and ketQua empty and goldNhan "0", but the
                        // side colour is still green.
                        default:
                            break;
                    }
                }
                else
                {
                    // Sets red explicitly, although it already holds the red value it was given at
                    // the start.
                    mauCuaDat = Color.Red;
                    switch ((byte)dt.Rows[i]["id_loaiBanBongDa"])
                    {
                        case 1:
                            cuaDat = "Khách";
                            if ((byte)dt.Rows[i]["kqThangThua"] == 2)
                            {
                                ketQua = "Thắng";
                                mauKetQua = Color.Green;
                                goldNhan = (goldDat - traVe).ToString("N0");
                            }
                            else if ((byte)dt.Rows[i]["kqThangThua"] == 1)
                            {
                                ketQua = "Thua";
                                mauKetQua = Color.Red;
                            }
                            else
                            {
                                ketQua = "Chưa có";
                                mauKetQua = Color.Blue;
                            }
                            break;
                        case 2:
                            cuaDat = "Xỉu";
                            if ((byte)dt.Rows[i]["kqThangThua"] == 2)
                            {
                                ketQua = "Thắng";
                                mauKetQua = Color.Green;
                                goldNhan = (goldDat - traVe).ToString("N0");
                            }
                            else if ((byte)dt.Rows[i]["kqThangThua"] == 1)
                            {
                                ketQua = "Thua";
                                mauKetQua = Color.Red;
                            }
                            else
                            {
                                ketQua = "Chưa có";
                                mauKetQua = Color.Blue;
                            }
                            break;
                        case 3:
                            cuaDat = "Khách";
                            if ((byte)dt.Rows[i]["kqThangThua"] == 2)
                            {
                                ketQua = "Thắng";
                                mauKetQua = Color.Green;
                                goldNhan = (goldDat - traVe).ToString("N0");
                            }
                            else if ((byte)dt.Rows[i]["kqThangThua"] == 1)
                            {
                                ketQua = "Thua";
                                mauKetQua = Color.Red;
                            }
                            else
                            {
                                ketQua = "Chưa có";
                                mauKetQua = Color.Blue;
                            }
                            break;
                        case 4:
                            cuaDat = "Lẻ";
                            if ((byte)dt.Rows[i]["kqThangThua"] == 2)
                            {
                                ketQua = "Thắng";
                                mauKetQua = Color.Green;
                                goldNhan = (goldDat - traVe).ToString("N0");
                            }
                            else if ((byte)dt.Rows[i]["kqThangThua"] == 1)
                            {
                                ketQua = "Thua";
                                mauKetQua = Color.Red;
                            }
                            else
                            {
                                ketQua = "Chưa có";
                                mauKetQua = Color.Blue;
                            }
                            break;
                        // As in the true branch, an unknown type leaves both labels empty, with
                        // both colours red.
                        default:
                            break;
                    }
                }
                // The odds text joins two byte columns with a colon, so 3 and 2 give "3:2"; the
                // time shows as hour:minute day/month, so 14:05 on 9 March gives "14:05 09/03".
                // The string columns are cast directly, so a DBNull value in any of them throws.
                model.Add(new LichSuBongDaModel()
                {
                    stt = (i + 1).ToString(),
                    tranDau = (string)dt.Rows[i]["tenKeo"],
                    theLoai = (string)dt.Rows[i]["tenLoai"],
                    chap = (string)dt.Rows[i]["tyLeChapTaiXiu"],
                    an = (byte)dt.Rows[i]["tyLeAn"] + ":" + (byte)dt.Rows[i]["tyLeBo"],
                    cuaDat = cuaDat,
                    ketQua = ketQua,
                    GOLDdat = goldDat.ToString("N0"),
                    traVe = traVe.ToString("N0"),
                    GOLDnhan = goldNhan,
                    mauCuaDat = mauCuaDat,
                    mauKetQua = mauKetQua,
                    ThoiGian = ((DateTime)dt.Rows[i]["time"]).ToString("HH:mm dd/MM")
                });
            }
            // Assigning the new collection rebinds the list; an empty table leaves an empty list.
            this.lst.ItemsSource = model;
        }
    }
}
