/*
 * A list view of football betting tables: the constructor splits the given width into twelve
 * column units, and LoadBanBongDa turns each DataTable row into a BanBongDaViewModel row for the
 * list named lst. The shared field loaiBanBD holds the table type (1 to 4), and it decides which
 * odds column, side labels and highlighted button LoadBanBongDa uses. The four type buttons set
 * loaiBanBD and raise ChuyenLoaiBanBongDa with the new type as the sender, so LoadBanBongDa must
 * run again for the rows to match. The other buttons and a row tap only forward their events to
 * the host.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using GalmeVio.Classes;
using GalmeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BongDaView : ContentView
    {
        public event EventHandler BackBongDa;
        public event EventHandler SelectedItem;
        public event EventHandler TaoBanMoi;
        public event EventHandler LichSuBongDa;
        public event EventHandler ChuyenLoaiBanBongDa;
        /// <summary>
        /// Replaced by a new collection on every LoadBanBongDa call rather than cleared, so rows
        /// from an earlier load never stay in the list.
        /// </summary>
        ObservableCollection<BanBongDaViewModel> banBongDa_Model { get; set; }

        /// <summary>
        /// Total width from the constructor. LoadBanBongDa reuses it so that row cells line up with
        /// the header columns.
        /// </summary>
        double w;
        /// <summary>
        /// Table type: 1, 2, 3 or 4, as set by the four type buttons. It starts at 1. Any other
        /// value matches no case in LoadBanBongDa and leaves blank side and odds text.
        /// </summary>
        public byte loaiBanBD;

        public BongDaView(double _w)
        {
            InitializeComponent();
            loaiBanBD = 1;
            w = _w;

            // 8 units of width are held back, and the rest is split into 12 units. The factors
            // below sum to 12 (2.3+1.7+1+1+1+1.5+2.5+1), and two widths lose 1 each. For example,
            // w = 368 gives cW = 30, colTranDau = 68, colChuBan = 51 and colGold = 74.
            var cW = (w - 8) / 12; //Cell width

            colTranDau.Width = (2.3 * cW) - 1;
            colChuBan.Width = (1.7 * cW);
            colCuaChon.Width = (cW);
            colTyLeAn.Width = (cW);
            colTyLeChap.Width = (cW);
            colThoiGian.Width = (1.5 * cW);
            colGold.Width = (2.5 * cW) - 1;
            colKhoaBan.Width = cW;
        }

        /// <summary>
        /// Each row must hold non-null values of the exact types cast below (bool, long, int,
        /// string, DateTime), or the cast throws. The table is disposed at the end, so the caller
        /// must not use it afterwards.
        /// </summary>
        public void LoadBanBongDa(DataTable _dt)
        {
            banBongDa_Model = new ObservableCollection<BanBongDaViewModel>();
            string cuaChon;
            Color mauChuKhach;
            // Same unit as in the constructor, so each row cell has the width of its header
            // column.
            var cW = (w - 8) / 12;

            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                cuaChon = "";
                Color mauGold = Color.Yellow;
                string ty_le_chap = "";
                string lockImg = "unlock.png";
                // The one flag picks both the text colour (blue or red) and the side label in the
                // switch below.
                bool isChuBanChon = (bool)_dt.Rows[i]["chuBanChon_ChuKhach"];
                if (isChuBanChon)
                {
                    mauChuKhach = Color.Blue;
                }
                else
                {
                    mauChuKhach = Color.Red;
                }
                // Rows flagged not visible show the locked icon.
                if (!(bool)_dt.Rows[i]["isVisible"])
                {
                    lockImg = "locked.png";
                }
                // A table with no money left (remaining 0) shows its gold in red instead of
                // yellow.
                if ((long)_dt.Rows[i]["betMoney_ConLai"] == 0)
                {
                    mauGold = Color.Red;
                }
                // The button colours are set again on each row, so they match loaiBanBD even if it
                // was set from outside without a button click. With an empty table, the loop never
                // runs and the colours stay unchanged.
                switch (loaiBanBD)
                {
                    case 1:
                        btnThangThua.BackgroundColor = Color.Blue;
                        btnTaiXiu.BackgroundColor = Color.DarkGray;
                        btnGiaoBong.BackgroundColor = Color.DarkGray;
                        btnChanLe.BackgroundColor = Color.DarkGray;
                        ty_le_chap = (string)_dt.Rows[i]["tyLeChapThangThua"];
                        if (isChuBanChon)
                        {
                            cuaChon = "Chủ";
                        }
                        else
                        {
                            cuaChon = "Khách";
                        }
                        break;
                    case 2:
                        btnThangThua.BackgroundColor = Color.DarkGray;
                        btnTaiXiu.BackgroundColor = Color.Blue;
                        btnGiaoBong.BackgroundColor = Color.DarkGray;
                        btnChanLe.BackgroundColor = Color.DarkGray;
                        ty_le_chap = (string)_dt.Rows[i]["tyLeChapTaiXiu"];
                        if (isChuBanChon)
                        {
                            cuaChon = "Tài";
                        }
                        else
                        {
                            cuaChon = "Xỉu";
                        }
                        break;
                    case 3:
                        btnThangThua.BackgroundColor = Color.DarkGray;
                        btnTaiXiu.BackgroundColor = Color.DarkGray;
                        btnGiaoBong.BackgroundColor = Color.Blue;
                        btnChanLe.BackgroundColor = Color.DarkGray;
                        // Types 3 and 4 have a fixed 1 : 1 ratio instead of a ratio read from a
                        // column.
                        ty_le_chap = "1 : 1";
                        if (isChuBanChon)
                        {
                            cuaChon = "Chủ";
                        }
                        else
                        {
                            cuaChon = "Khách";
                        }
                        break;
                    case 4:
                        btnThangThua.BackgroundColor = Color.DarkGray;
                        btnTaiXiu.BackgroundColor = Color.DarkGray;
                        btnGiaoBong.BackgroundColor = Color.DarkGray;
                        btnChanLe.BackgroundColor = Color.Blue;
                        ty_le_chap = "1 : 1";
                        if (isChuBanChon)
                        {
                            cuaChon = "Chẵn";
                        }
                        else
                        {
                            cuaChon = "Lẻ";
                        }
                        break;
                }
                // TyLeAn joins tyLeBo and tyLeAn, so 1 and 2 give "1:2". Gold shows
                // remaining/total with N0 grouping in the current culture, so 1500 and 2000 give
                // "1,500/2,000" in an English culture.
                banBongDa_Model.Add(new BanBongDaViewModel
                {
                    id_banBongDa = (int)_dt.Rows[i]["id_BanBongDa"],
                    TranDau = (string)_dt.Rows[i]["name"],
                    ChuBan = (string)_dt.Rows[i]["fullName"],
                    CuaChon = cuaChon,
                    TyLeChap = ty_le_chap,
                    TyLeAn = _dt.Rows[i]["tyLeBo"].ToString() + ":" + _dt.Rows[i]["tyLeAn"].ToString(),
                    ThoiGian = ((DateTime)_dt.Rows[i]["time"]).ToString("HH:mm dd/MM"),
                    Gold = ((long)_dt.Rows[i]["betMoney_ConLai"]).ToString("N0") + "/" + ((long)_dt.Rows[i]["betMoney"]).ToString("N0"),

                    colTranDau = 2.3 * cW - 1,
                    colChuBan = 1.7 * cW,
                    colCuaChon = cW,
                    colTyLeAn = cW,
                    colTyLeChap = cW,
                    colThoiGian = 1.5 * cW,
                    colGold = (2.5 * cW) - 1,
                    colLock = cW,
                    locksr = lockImg,

                    mauChuKhach = mauChuKhach,
                    mauGOLD = mauGold

                });
            }
            // Replacing ItemsSource shows the new rows all at once.
            lst.ItemsSource = banBongDa_Model;
            _dt.Dispose();
        }
        /// <summary>
        /// The four type handlers differ only in the number and the highlighted button. None of
        /// them reloads the rows.
        /// </summary>
        void BtnThangThua_Clicked(object sender, EventArgs e)
        {
            loaiBanBD = 1;
            btnThangThua.BackgroundColor = Color.Blue;
            btnTaiXiu.BackgroundColor = Color.DarkGray;
            btnGiaoBong.BackgroundColor = Color.DarkGray;
            btnChanLe.BackgroundColor = Color.DarkGray;
            if (ChuyenLoaiBanBongDa != null)
            {
                // The new type is passed as a boxed byte in the sender slot, so handlers must
                // unbox it as byte, not as int.
                ChuyenLoaiBanBongDa((byte)1, e);
            }
        }
        void BtnTaiXiu_Clicked(object sender, EventArgs e)
        {
            loaiBanBD = 2;
            btnThangThua.BackgroundColor = Color.DarkGray;
            btnTaiXiu.BackgroundColor = Color.Blue;
            btnGiaoBong.BackgroundColor = Color.DarkGray;
            btnChanLe.BackgroundColor = Color.DarkGray;
            if (ChuyenLoaiBanBongDa != null)
            {
                ChuyenLoaiBanBongDa((byte)2, e);
            }
        }
        void BtnGiaoBong_Clicked(object sender, EventArgs e)
        {
            loaiBanBD = 3;
            btnThangThua.BackgroundColor = Color.DarkGray;
            btnTaiXiu.BackgroundColor = Color.DarkGray;
            btnGiaoBong.BackgroundColor = Color.Blue;
            btnChanLe.BackgroundColor = Color.DarkGray;
            if (ChuyenLoaiBanBongDa != null)
            {
                ChuyenLoaiBanBongDa((byte)3, e);
            }
        }
        void BtnChanLe_Clicked(object sender, EventArgs e)
        {
            loaiBanBD = 4;
            btnThangThua.BackgroundColor = Color.DarkGray;
            btnTaiXiu.BackgroundColor = Color.DarkGray;
            btnGiaoBong.BackgroundColor = Color.DarkGray;
            btnChanLe.BackgroundColor = Color.Blue;
            if (ChuyenLoaiBanBongDa != null)
            {
                ChuyenLoaiBanBongDa((byte)4, e);
            }
        }

        /// <summary>
        /// The back, new-table and history buttons only pass their sender and arguments on to any
        /// subscriber.
        /// </summary>
        void BtnBack_Clicked(object sender, EventArgs e)
        {
            if (BackBongDa != null)
            {
                BackBongDa(sender, e);
            }
        }

        void BtnTaoBan_Clicked(object sender, EventArgs e)
        {
            if (TaoBanMoi != null)
            {
                TaoBanMoi(sender, e);
            }
        }
        /// <summary>
        /// Rows are tapped only as BanBongDaViewModel, the type LoadBanBongDa creates, so the cast
        /// holds for any item it added.
        /// </summary>
        void Lst_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                var _model = (BanBongDaViewModel)e.Item;
                if (SelectedItem != null)
                {
                    // The table id goes out as a boxed int in the sender slot, not the view or the
                    // model.
                    SelectedItem(_model.id_banBongDa, e);
                }
            }
        }

        void BtnLichSu_Clicked(object sender, EventArgs e)
        {
            if (LichSuBongDa != null)
            {
                LichSuBongDa(sender, e);
            }
        }
    }
}
