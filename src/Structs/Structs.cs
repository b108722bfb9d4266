using System;

namespace GalmeVio.Structs
{
    /// <summary>
    /// The codes of the messages between the client and the game server. The raw ints that the
    /// client sends (2 register, 3 login, 5, 21, 40 enter the live room, 95) are not members.
    /// </summary>
    public static class Enums
    {
        public enum etCode
        {
            _Close = 1,
            BiKhoaTaiKhoan = 4,
            DangNhapNoiKhac = 6,
            Login_fail = 7,
            Login_sucess = 8,
            InfoUser_sucess = 9,
            LoadThongTinUser = 10,
            LoadThanhToan = 11,
            ThanhToanThanhCong = 12,
            SaoChepGoldThanhCong = 13,
            RutGoldThanhCong = 14,
            GoldSent = 15,
            GoldRecive = 16,
            DangKySuKien = 17,
            DoiMatKhau = 18,
            Doi2MatKhau = 19,
            CapNhatSDT = 20,
            VaoBan_Rut = 22,
            LoadChoiTaiXiuThanhCong_Tools = 23,
            XuLy_TaiXiu = 24,
            ChayDemNguoc = 25,
            DatCuocThanhCong_TaiXiu = 26,
            DatCuocThanhCong_TaiXiuHuKhong = 27,
            MayChayDenGio = 28,
            VaoSanh_TaiXiuLive = 38,
            DangCuoc_TaiXiuLive = 41,
            NhanKetQuaTaiXiuLive = 42,
            ThoiGian_TaiXiuLive = 50,
            DangQuay_TaiXiuLive = 51,
            TinhTien_TaiXiuLive = 52,
            LoadChat = 80,
            LoadChat_TaiXiuHK = 81,
            ThemBanThanhCong = 100
        }
    }

    /// <summary>
    /// One message on the socket: a code, and two texts whose meaning the code gives.
    /// </summary>
    public struct strJson : IDisposable
    {
        public Enums.etCode id;
        public string name;
        public string data;

        public strJson(int id, string name, string data)
        {
            this.id = (Enums.etCode)id;
            this.name = name;
            this.data = data;
        }

        public strJson(Enums.etCode id, string name, string data)
        {
            this.id = id;
            this.name = name;
            this.data = data;
        }

        public void Dispose() { }
    }

    /// <summary>
    /// The sign-in request (code 3); password is the MD5 of the typed one.
    /// </summary>
    public struct strLogin : IDisposable
    {
        public string userName;
        public string password;
        public string ipAddress;
        public string macAddress;
        public string deviceName;

        public void Dispose() { }
    }

    /// <summary>
    /// The register request (code 2); password is the MD5 of the typed one.
    /// </summary>
    public struct strDangKy : IDisposable
    {
        public string userName;
        public string password;
        public string fullName;
        public string Mobile;
        public string deviceName;
        public string ipAddress;
        public string macAddress;

        public void Dispose() { }
    }

    /// <summary>
    /// The mini round that the server's tick is about, with what is bet on each side.
    /// </summary>
    public struct strTaiXiu
    {
        public int id_taiXiu;
        public long TongTienDatTai;
        public long TongTienDatXiu;
    }

    /// <summary>
    /// A gold transfer as the bank pane gives it.
    /// </summary>
    public struct strChuyenGOLD
    {
        public int id_TaiKhoanNhan;
        public int id_TaiKhoanChuyen;
        public long GOLD;
        public string password2;
        public string lyDo;
    }

    /// <summary>
    /// A new football table as the create form gives it.
    /// </summary>
    public struct strTaoBanBDMoi
    {
        public bool CuaDat;
        public long GOLD;
        public long GOLDConLai;
        public int id_KeoBD;
        public int id_user;
        public byte LoaiBanBD;
        public byte tyLeAn;
        public byte tyLeBo;
    }

    /// <summary>
    /// The n rows of a picker: the id and the text of each.
    /// </summary>
    public struct strMyComboBox
    {
        public int[] id_NoiDung;
        public string[] NoiDung;

        public strMyComboBox(int n)
        {
            id_NoiDung = new int[n];
            NoiDung = new string[n];
        }
    }
}
