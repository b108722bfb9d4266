/*
 * Builds a profile panel that scales with the height passed to its constructor, fills it from a
 * user record, and passes three of its button taps out to whoever hosts it. The constructor places
 * each child with a fixed AbsoluteLayout rectangle and sets font sizes as fractions of h.
 * LoadControl writes the name, gold, id and phone labels. It also picks a rank title, avatar and
 * level image from the level number, and sizes a gold progress bar over a black track from the
 * monthly total. LoadControl reads h, so it relies on the constructor having stored it, and
 * LoadSDT can later replace just the phone text.
 */
using System;
using System.Data.SqlTypes;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserInfoView : ContentView
    {
        /// <summary>
        /// Width and height given to the constructor; h is the base for every font size set both in
        /// the constructor and again in LoadControl.
        /// </summary>
        double w = 0.0;
        double h = 0.0;

        /// <summary>
        /// Each event is raised with the inner button's own sender and args, so a subscriber sees
        /// that button rather than this view as sender; with no subscriber the ?. call makes a tap
        /// do nothing.
        /// </summary>
        public event EventHandler BtnDoiMatKhau_Clicked_UserInfoView;
        public event EventHandler BtnDoiSDT_Clicked_UserInfoView;
        public event EventHandler LichSuGiaoDich_NganHang_Clicked;
        
        /// <summary>
        /// InitializeComponent has to run first because it creates the named children that every
        /// following line positions or resizes.
        /// </summary>
        public UserInfoView(double _w,double _h)
        {
            InitializeComponent();
            w = _w;
            h = _h;

            // Each rectangle is x, y, width, height in the 0 to 1 range, so the panel keeps its
            // proportions at any size; this left column stacks the avatar button, user name and
            // the two change buttons, which share x and size.
            AbsoluteLayout.SetLayoutBounds(btnUser, new Rectangle(0.12880 ,0.29225,0.10688,0.19002));
            AbsoluteLayout.SetLayoutBounds(lbUserName, new Rectangle(0.06010,0.46928,0.24638,0.05636));
            AbsoluteLayout.SetLayoutBounds(btnDoiMatKhau, new Rectangle(0.09555,0.62228,0.17527,0.11111));
            AbsoluteLayout.SetLayoutBounds(btnDoiSDT, new Rectangle(0.09555,0.76993,0.17527,0.11111));

            // Large backing frame for the details and rank area to the right of the left column.
            AbsoluteLayout.SetLayoutBounds(btnKhungToBao, new Rectangle(0.75084,0.70051,0.59466,0.68277));

            AbsoluteLayout.SetLayoutBounds(lbFullName,new Rectangle(0.47637,0.26365,0.27174,0.05636));
            // Coin icon and gold amount form one row at y 0.35239; the ID and phone rows below
            // reuse the same row height 0.05636 and step down by about 0.0768 each.
            AbsoluteLayout.SetLayoutBounds(imgCoin, new Rectangle(0.35828,0.35239,0.03170,0.05636));
            AbsoluteLayout.SetLayoutBounds(lbMoney, new Rectangle(0.45503,0.35239,0.15399,0.05636));
            
            AbsoluteLayout.SetLayoutBounds(lbID, new Rectangle(0.35828, 0.42918, 0.03170, 0.05636));
            AbsoluteLayout.SetLayoutBounds(lbIdUser, new Rectangle(0.45503, 0.42918, 0.15399, 0.05636));

            AbsoluteLayout.SetLayoutBounds(lbDienThoai, new Rectangle(0.40572, 0.50597, 0.14493, 0.05636));
            AbsoluteLayout.SetLayoutBounds(lbSDT, new Rectangle(0.59203, 0.50597, 0.15851, 0.05636));

            // Rank heading and rank title share x 0.85975 and width 0.27989, stacked one above the
            // other.
            AbsoluteLayout.SetLayoutBounds(lbChucVu, new Rectangle(0.85975,0.25347,0.27989,0.07246));
            AbsoluteLayout.SetLayoutBounds(lbTenChucVu, new Rectangle(0.85975,0.36312,0.27989,0.15298));
            
            // Rank status frame, then the score text, level image and black track of the progress
            // bar that sit inside it.
            AbsoluteLayout.SetLayoutBounds(btnKhungTrangThaiChucVu, new Rectangle(0.70082,0.76459,0.50498,0.17230) );
            AbsoluteLayout.SetLayoutBounds(lbSoDiemChucVu, new Rectangle(0.66667,0.67637,0.31929,0.04));
            AbsoluteLayout.SetLayoutBounds(imgPhongAn, new Rectangle(0.77608,0.52034,0.08379,0.14895));

            // The black bar is the full-length track; LoadControl lays btnThanhDiemVang over it
            // with the same y and height and the same left edge.
            AbsoluteLayout.SetLayoutBounds(btnThanhDiemMauDen, new Rectangle(0.66667, 0.72479,0.31929, 0.02576) );

            // Fonts scale linearly with h: with h = 600 the body labels get 0.033816 × 600 ≈ 20.3
            // and the rank title 0.091788 × 600 ≈ 55.1. The title and score sizes set here are
            // replaced once LoadControl runs.
            lbTenChucVu.FontSize = 0.091788 * h;
            lbUserName.FontSize  = 0.033816 * h;
            lbFullName.FontSize = 0.033816 * h;
            lbMoney.FontSize = 0.033816 * h;

            lbID.FontSize = 0.033816 * h;
            lbIdUser.FontSize = 0.033816 * h;

            lbDienThoai.FontSize = 0.033816 * h;
            lbSDT.FontSize = 0.033816 * h;

            lbChucVu.FontSize = 0.043476 * h;
            lbSoDiemChucVu.FontSize = 0.024 * h;
        }

        /// <summary>
        /// Relays the tap unchanged; what a password change does is left to the subscriber.
        /// </summary>
        void BtnDoiMatKhau_Clicked(System.Object sender, System.EventArgs e)
        {
            BtnDoiMatKhau_Clicked_UserInfoView?.Invoke(sender, e);
        }

        void BtnDoiSDT_Clicked(System.Object sender, System.EventArgs e)
        {
            BtnDoiSDT_Clicked_UserInfoView?.Invoke(sender, e);
        }

        void BtnUser_Clicked(System.Object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Overwrites only the phone label, the same one LoadControl fills from sMobile, so a later
        /// LoadControl call with an older record puts the old number back.
        /// </summary>
        public void LoadSDT(string str)
        {
            lbSDT.Text = str;
        }

        /// <summary>
        /// Relays to LichSuGiaoDich_NganHang_Clicked the same way as the two other relays.
        /// </summary>
        void BtnLichSuGiaoDich_NganHang_Clicked(System.Object sender, System.EventArgs e)
        {
            LichSuGiaoDich_NganHang_Clicked?.Invoke(sender, e);
        }

        /// <summary>
        /// Sets every text and image in one pass, then sizes the gold bar; nothing is cleared
        /// first, so items the record does not reach keep their earlier values.
        /// </summary>
        public void LoadControl(Classes.clsUsers _cls)
        {
            // Each field goes through ToString, so a null reference in sFullName, sUserName,
            // siId_user or sMobile throws here and stops the rest of the method, leaving the panel
            // partly filled.
            lbFullName.Text =_cls.sFullName.ToString();
            lbUserName.Text = _cls.sUserName.ToString();
            // Casting to long drops any fraction, and "N0" then formats with group separators and
            // no decimals in the current culture, for example 1234567 shown as 1,234,567 under an
            // English culture.
            lbMoney.Text =((long)_cls.lGold).ToString("N0");
            lbIdUser.Text =_cls.siId_user.ToString();
            lbSDT.Text = _cls.sMobile.ToString();

            // Fraction of the current level's monthly target reached, from 0 to 1 after the cap
            // below; it stays 0 when the level matches no case.
            double NangCap = 0.0;
            // Levels 1 to 50 each set the title, score text, progress, level image and avatar. Any
            // other value matches no case, so those items keep what they showed before and the
            // gold bar is drawn with zero width.
            switch ((int)_cls.iId_level)
            {
                // Every case follows one pattern: a target T in units of 100000, score text
                // "total/100000" then "/T", progress total / (T × 100000), image Level_N.png. For
                // level 1 with a monthly total of 1500000 the label reads 15/30 and NangCap is
                // 1500000 / 3000000 = 0.5.
                case 1:// 1-10
                    // Casting to long and dividing by a double literal gives a floating-point
                    // quotient, so a total below the target yields a fraction instead of 0.
                    NangCap = (long)_cls.lTongTienThang / 3000000.0;
                    imgPhongAn.Source = "Level_1.png";
                    lbTenChucVu.Text = ("Nông dân");
                    // The empty string only turns the quotient into text. If lTongTienThang is an
                    // integer type, this division truncates, so 1550000 shows as 15 while the bar
                    // uses 1550000 / 3000000 ≈ 0.517.
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/30";
                    btnUser.Source = "NongDanAvata.png";
                    break;

                case 2:
                    lbTenChucVu.Text = "" +("Nông dân");
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/60";
                    NangCap = (long)_cls.lTongTienThang / 6000000.0;
                    imgPhongAn.Source = "Level_2.png";
                     btnUser.Source = "NongDanAvata.png";
                    break;

                case 3:
                    lbTenChucVu.Text = "Nông dân";
                    lbSoDiemChucVu.Text = ""+(_cls.lTongTienThang / 100000 )+ "/120";
                    NangCap = (long)_cls.lTongTienThang / 12000000.0;
                    imgPhongAn.Source = "Level_3.png";
                     btnUser.Source = "NongDanAvata.png";
                    break;

                case 4:
                    lbTenChucVu.Text = "Nông dân";
                    lbSoDiemChucVu.Text = ""+(_cls.lTongTienThang / 100000 )+ "/200";
                    NangCap = (long)_cls.lTongTienThang / 20000000.0;
                    imgPhongAn.Source = "Level_4.png";
                     btnUser.Source = "NongDanAvata.png";
                    break;

                case 5:
                    lbTenChucVu.Text = "Nông dân";
                    lbSoDiemChucVu.Text = ""+(_cls.lTongTienThang / 100000 )+ "/300";
                    NangCap = (long)_cls.lTongTienThang / 30000000.0;
                    imgPhongAn.Source = "Level_5.png";
                     btnUser.Source = "NongDanAvata.png";
                    break;

                case 6:
                    lbTenChucVu.Text = "Nông dân";
                    lbSoDiemChucVu.Text = ""+(_cls.lTongTienThang / 100000 )+ "/420";
                    NangCap = (long)_cls.lTongTienThang / 42000000.0;
                    imgPhongAn.Source = "Level_6.png";
                     btnUser.Source = "NongDanAvata.png";
                    break;

                case 7:
                    lbTenChucVu.Text = "Nông dân";
                    lbSoDiemChucVu.Text = ""+(_cls.lTongTienThang / 100000 )+ "/560";
                    NangCap = (long)_cls.lTongTienThang / 56000000.0;
                    imgPhongAn.Source = "Level_7.png";
                     btnUser.Source = "NongDanAvata.png";
                    break;

                case 8:
                    lbTenChucVu.Text = "Nông dân";
                    lbSoDiemChucVu.Text = ""+(_cls.lTongTienThang / 100000 )+ "/720";
                    NangCap = (long)_cls.lTongTienThang / 72000000.0;
                    imgPhongAn.Source = "Level_8.png";
                     btnUser.Source = "NongDanAvata.png";
                    break;

                case 9:
                    lbTenChucVu.Text = "Nông dân";
                    lbSoDiemChucVu.Text = ""+(_cls.lTongTienThang / 100000 )+ "/900";
                    NangCap = (long)_cls.lTongTienThang / 90000000.0;
                    imgPhongAn.Source = "Level_9.png";
                     btnUser.Source = "NongDanAvata.png";
                    break;

                case 10:
                    lbTenChucVu.Text = "Nông dân";
                    lbSoDiemChucVu.Text = ""+(_cls.lTongTienThang / 100000) + "/1090";
                    NangCap = (long)_cls.lTongTienThang / 109000000.0;
                    imgPhongAn.Source = "Level_10.png";
                     btnUser.Source = "NongDanAvata.png";
                    break;

                // Levels 11 to 20 switch the title to "Lý trưởng" and the avatar to
                // LyTruongAvata.png; title and avatar change only at these ten-level steps, while
                // the level image changes at every level.
                case 11:// 11-20   Nông dân -> Lý trưởng
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/1310";
                    NangCap = (long)_cls.lTongTienThang / 131000000.0;
                    imgPhongAn.Source = "Level_11.png";
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                case 12:
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/1540";
                    NangCap = (long) _cls.lTongTienThang / 154000000.0;
                    imgPhongAn.Source = "Level_12.png";
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                case 13:
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/1790";
                    NangCap = (long)_cls.lTongTienThang / 179000000.0;
                    imgPhongAn.Source = "Level_13.png";
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                case 14:
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/2070";
                    NangCap = (long)_cls.lTongTienThang / 207000000.0;
                    imgPhongAn.Source = "Level_14.png";
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                case 15:
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/2360";
                    NangCap = (long)_cls.lTongTienThang / 236000000.0;
                    imgPhongAn.Source = "Level_15.png"; 
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                case 16:
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/2670";
                    NangCap = (long)_cls.lTongTienThang / 267000000.0;
                    imgPhongAn.Source = "Level_16.png";
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                case 17:
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/3000";
                    NangCap = (long) _cls.lTongTienThang / 300000000.0;
                    imgPhongAn.Source = "Level_17.png";
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                case 18:
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/3340";
                    NangCap = (long)_cls.lTongTienThang / 334000000.0;
                    imgPhongAn.Source = "Level_18.png";
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                case 19:
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/3710";
                    NangCap = (long)_cls.lTongTienThang / 371000000.0;
                    imgPhongAn.Source = "Level_19.png";
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                case 20:
                    lbTenChucVu.Text = "Lý trưởng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/4100";
                    NangCap = (long)_cls.lTongTienThang / 410000000.0;
                    imgPhongAn.Source = "Level_20.png";
                     btnUser.Source = "LyTruongAvata.png";
                    break;

                // Levels 21 to 30 use "Chánh tổng" with ChanhTongAvata.png, with targets rising
                // from 4500 to 9000, so level 30 divides by 900000000.
                case 21:// 21-30
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/4500";
                    NangCap = (long)_cls.lTongTienThang / 450000000.0;
                    imgPhongAn.Source = "Level_21.png";

                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                case 22:
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/4930";
                    NangCap = (long)_cls.lTongTienThang / 493000000.0;
                    imgPhongAn.Source = "Level_22.png";
                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                case 23:
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/5370";
                    NangCap = (long)_cls.lTongTienThang / 537000000.0;
                    imgPhongAn.Source = "Level_23.png";
                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                case 24:
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/5830";
                    NangCap = (long)_cls.lTongTienThang / 583000000.0;
                    imgPhongAn.Source = "Level_24.png";
                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                case 25:
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/6310";
                    NangCap = (long)_cls.lTongTienThang / 631000000.0;
                    imgPhongAn.Source = "Level_25.png";
                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                case 26:
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/6810";
                    NangCap = (long)_cls.lTongTienThang / 681000000.0;
                    imgPhongAn.Source = "Level_26.png";
                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                case 27:
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/7330";
                    NangCap = (long)_cls.lTongTienThang / 733000000.0;
                    imgPhongAn.Source = "Level_27.png";
                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                case 28:
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/7870";
                    NangCap = (long)_cls.lTongTienThang / 787000000.0;
                    imgPhongAn.Source = "Level_28.png";
                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                case 29:
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/8430";
                    NangCap = (long)_cls.lTongTienThang / 843000000.0;
                    imgPhongAn.Source = "Level_29.png";
                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                case 30:
                    lbTenChucVu.Text = "Chánh tổng";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/9000";
                    NangCap = (long)_cls.lTongTienThang / 900000000.0;
                    imgPhongAn.Source = "Level_30.png";
                     btnUser.Source = "ChanhTongAvata.png";
                    break;

                // Levels 31 to 40 use "Tri phủ" with TriPhuAvata.png, with targets from 9600 to
                // 15810, so level 40 divides by 1581000000.
                case 31:// 31-40
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/9600";
                    NangCap = (long)_cls.lTongTienThang / 960000000.0;
                    imgPhongAn.Source = "Level_31.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                case 32:
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/10210";
                    NangCap = (long)_cls.lTongTienThang / 1021000000.0;
                    imgPhongAn.Source = "Level_32.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                case 33:
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/10840";
                    NangCap = (long)_cls.lTongTienThang / 1084000000.0;
                    imgPhongAn.Source = "Level_33.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                case 34:
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/11500";
                    NangCap = (long)_cls.lTongTienThang / 1150000000.0;
                    imgPhongAn.Source = "Level_34.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                case 35:
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/12170";
                    NangCap = (long)_cls.lTongTienThang / 1217000000.0;
                    imgPhongAn.Source = "Level_35.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                case 36:
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/12860";
                    NangCap = (long)_cls.lTongTienThang / 1286000000.0;
                    imgPhongAn.Source = "Level_36.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                case 37:
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/13570";
                    NangCap = (long)_cls.lTongTienThang / 1357000000.0;
                    imgPhongAn.Source = "Level_37.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                case 38:
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/14290";
                    NangCap = (long)_cls.lTongTienThang / 1429000000.0;
                    imgPhongAn.Source = "Level_38.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                case 39:
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/15040";
                    NangCap = (long)_cls.lTongTienThang / 1504000000.0;
                    imgPhongAn.Source = "Level_39.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                case 40:
                    lbTenChucVu.Text = "Tri phủ";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/15810";
                    NangCap = (long)_cls.lTongTienThang / 1581000000.0;
                    imgPhongAn.Source = "Level_40.png";
                     btnUser.Source = "TriPhuAvata.png";
                    break;

                // Levels 41 to 50 use "Tổng đốc" with TongDocAvata.png, the last title in this
                // switch.
                case 41:// 41-50
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/16590";
                    NangCap = (long)_cls.lTongTienThang / 1659000000.0;
                    imgPhongAn.Source = "Level_41.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;

                case 42:
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/17400";
                    NangCap = (long)_cls.lTongTienThang / 1740000000.0;
                    imgPhongAn.Source = "Level_42.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;

                case 43:
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/18220";
                    NangCap = (long)_cls.lTongTienThang / 1822000000.0;
                    imgPhongAn.Source = "Level_43.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;

                case 44:
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/19060";
                    NangCap = (long)_cls.lTongTienThang / 1906000000.0;
                    imgPhongAn.Source = "Level_44.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;

                case 45:
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/19920";
                    NangCap = (long)_cls.lTongTienThang / 1992000000.0;
                    imgPhongAn.Source = "Level_45.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;

                case 46:
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/20800";
                    NangCap = (long)_cls.lTongTienThang / 2080000000.0;
                    imgPhongAn.Source = "Level_46.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;

                case 47:
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/21700";
                    NangCap = (long)_cls.lTongTienThang / 2170000000.0;
                    imgPhongAn.Source = "Level_47.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;

                case 48:
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/22620";
                    NangCap = (long)_cls.lTongTienThang / 2262000000.0;
                    imgPhongAn.Source = "Level_48.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;

                case 49:
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/23560";
                    NangCap = (long)_cls.lTongTienThang / 2356000000.0;
                    imgPhongAn.Source = "Level_49.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;

                // Level 50 shows asterisks in place of a target number, while the bar still treats
                // 2500000000 as full; a monthly total of 1250000000 gives a half bar.
                case 50:
                    lbTenChucVu.Text = "Tổng đốc";
                    lbSoDiemChucVu.Text = "" + (_cls.lTongTienThang / 100000) + "/******";
                    // A total above 2500000000 would give more than 1; it is capped here, before
                    // the common cap after the switch.
                    NangCap = (long)_cls.lTongTienThang / 2500000000.0;
                    if (NangCap > 1)
                        NangCap = 1.0;
                    imgPhongAn.Source = "Level_50.png";
                     btnUser.Source = "TongDocAvata.png";
                    break;
            }

            // Spending past the target fills the bar and no more.
            if (NangCap > 1)
                NangCap = 1.0;

            // These replace the constructor's sizes for the title (0.091788 × h) and score (0.024
            // × h); with h = 600 they become 48 and 18.
            lbTenChucVu.FontSize = 0.08 * h;
            lbSoDiemChucVu.FontSize = 0.03 * h;
            
            // The gold bar shares y and height with the black track, and its width is NangCap
            // times the track width 0.31929. With proportional positioning a child's left edge
            // lands at x × (1 − width), so x is divided by (1 − 0.31929 × NangCap) to keep that
            // edge where the track starts, at 0.66667 × 0.68071 ≈ 0.4538. For NangCap 0.5: width
            // 0.1596 and x ≈ 0.4538 / 0.8404 ≈ 0.540. At 0, x is 0.4538; at 1 it is 0.66667, the
            // track's own value. The cap at 1 keeps the divisor positive.
            AbsoluteLayout.SetLayoutBounds(btnThanhDiemVang, new Rectangle(0.66667 * (1 - 0.31929) / (1 - 0.31929 * NangCap), 0.72479, NangCap * 0.31929, 0.02576));
            
        }
    }
}
