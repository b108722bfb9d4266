/*
 * Plain data classes for list rows and pickers, each made only of auto-implemented properties with
 * no logic and no change notification, so a bound view shows the values present when it binds.
 * Numbers such as stt, Gold or GOLD are kept as strings, so whoever fills them does the
 * formatting, and the Color properties carry ready-made colours for binding.
 */
using Xamarin.Forms;


namespace GalmeVio.ViewModels
{
    /// <summary>
    /// Holds one row: an int key, text fields, two colours and eight double col values, one for
    /// each text field plus colLock; nothing here computes or checks the doubles.
    /// </summary>
    internal class BanBongDaViewModel
    {
        public int id_banBongDa { get; set; }
        public string TranDau { get; set; }
        public string locksr { get; set; }
        public string ChuBan { get; set; }
        public string CuaChon { get; set; }
        public string TyLeChap { get; set; }
        public string TyLeAn { get; set; }
        public string ThoiGian { get; set; }
        /// <summary>
        /// Kept as text, so sorting these rows by Gold would compare characters and put "10" before
        /// "9".
        /// </summary>
        public string Gold { get; set; }

        public Color mauChuKhach { get; set; }
        public Color mauGOLD { get; set; }

        public double colLock { get; set; }
        public double colTranDau { get; set; }
        public double colChuBan { get; set; }
        public double colCuaChon { get; set; }
        public double colTyLeChap { get; set; }
        public double colThoiGian { get; set; }
        public double colTyLeAn { get; set; }
        public double colGold { get; set; }
    }

    /// <summary>
    /// stt and imgSTT each come with their own visibility flag; the flags are independent, so
    /// nothing here keeps exactly one of them true.
    /// </summary>
    internal class BangXepHangViewModel
    {
        public string stt { get; set; }
        public string IMG { get; set; }
        public string NhanVat { get; set; }
        public string NoiDung { get; set; }
        public string imgSTT { get; set; }
        public bool isVisibleSTT { get; set; }
        public bool isVisibleImgSTT { get; set; }
        public Color MauChu { get; set; }
    }

    /// <summary>
    /// tong is set separately from XucSac1 to XucSac3; the class never adds them, so the caller
    /// keeps them consistent.
    /// </summary>
    internal class CauTaiXiuThongKeViewModel
    {
        public string stt { get; set; }
        public string XucSac1 { get; set; }
        public string XucSac2 { get; set; }
        public string XucSac3 { get; set; }
        public string tong { get; set; }
        public Color MauTongDiem { get; set; }
    }
    /// <summary>
    /// Derives from ContentPage, so every instance is a full page object carrying layout and
    /// navigation members besides these image fields.
    /// </summary>
    internal class CauTaiXiu_HinhAnhViewModel : ContentPage
    {
        public string img1 { get; set; }
        public string img2 { get; set; }
        public string img3 { get; set; }
        public string img4 { get; set; }
        public string img5 { get; set; }
        public string img6 { get; set; }
        /// <summary>
        /// Visibility flags exist only for img2 to img6; img1 has none.
        /// </summary>
        public bool img2Isvisible { get; set; }
        public bool img3Isvisible { get; set; }
        public bool img4Isvisible { get; set; }
        public bool img5Isvisible { get; set; }
        public bool img6Isvisible { get; set; }
    }

    internal class ChatModel
    {
        public string userName { get; set; }
        public string noiDung { get; set; }
    }

    internal class DanhSachDatCuocModel
    {
        public string name { get; set; }
        public string tienDat { get; set; }
    }

    /// <summary>
    /// All values are strings except the two Color fields mauCuaDat and mauKetQua.
    /// </summary>
    internal class LichSuBongDaModel
    {
        public string stt { get; set; }
        public string ThoiGian { get; set; }
        public string tranDau { get; set; }
        public string theLoai { get; set; }
        public string chap { get; set; }
        public string an { get; set; }
        public string cuaDat { get; set; }
        public string ketQua { get; set; }
        public string GOLDdat { get; set; }
        public string traVe { get; set; }
        public string GOLDnhan { get; set; }
        public Color mauCuaDat { get; set; }
        public Color mauKetQua { get; set; }

    }

    internal class LichSuDatCuocTaiXiuViewModel
    {
        public string TG { get; set; }
        public string NguoiChoi { get; set; }
        public string Dat { get; set; }
        public string TraVe { get; set; }
    }

    internal class LichSuGiaoDichViewModel
    {
        public string stt { get; set; }
        public string ThoiGian { get; set; }
        public string LoaiGD { get; set; }
        public string TaiKhoanGD { get; set; }
        public string LyDo { get; set; }
        public string GOLD { get; set; }
        public Color MauCuaDat { get; set; }
        public Color MauGOLD { get; set; }
    }

    /// <summary>
    /// MauCuaDat is the only non-text field; every other value is a string.
    /// </summary>
    internal class LichSuTaiXiuMiniViewModel
    {
        public string stt { get; set; }
        public string ThoiGian { get; set; }
        public string CuaDat { get; set; }
        public Color MauCuaDat { get; set; }
        public string KetQua { get; set; }
        public string Dat { get; set; }
        public string TraVe { get; set; }
        public string Nhan { get; set; }
    }

    internal class LichSuTaiXiuHKViewModel
    {
        public string stt { get; set; }
        public string ThoiGian { get; set; }
        public string CuaDat { get; set; }
        public string KetQua { get; set; }
        public string Dat { get; set; }
        public string ThangThua { get; set; }
        public Color MauThangThua { get; set; }
        public string Nhan { get; set; }
    }

    /// <summary>
    /// Pairs an int id_noiDung with the text noiDung.
    /// </summary>
    internal class MyComboBoxViewModel
    {
        public int id_noiDung { get; set; }
        public string noiDung { get; set; }
    }

    internal class TopTaiXiuViewModel
    {
        public string stt { get; set; }
        public string IMG { get; set; }
        public string NhanVat { get; set; }
        public string GOLDThang { get; set; }
    }

    /// <summary>
    /// id_user is an int while stt is a string, so the two are set independently.
    /// </summary>
    internal class DanhSachDaiLyViewModel
    {
        public int id_user { get; set; }
        public string stt { get; set; }
        public string TenDaiLy { get; set; }
        public string SDT { get; set; }
    }
}
