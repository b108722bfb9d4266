namespace GalmeVio.Models
{
    /// <summary>
    /// The spots of the live table, numbered as its buttons send them: Tài, Xỉu, Chẵn, Lẻ, any
    /// triple, the sums 4 to 17, the pairs, the single faces and the triples of one face.
    /// </summary>
    public enum ViTriDatCuoc : byte
    {
        Tai = 1, Xiu = 2, Chan = 3, Le = 4, BoBaBatKy = 5,
        Bon = 6, Nam = 7, Sau = 8, Bay = 9, Tam = 10, Chin = 11, Muoi = 12,
        MuoiMot = 13, MuoiHai = 14, MuoiBa = 15, MuoiBon = 16, MuoiNam = 17, MuoiSau = 18, MuoiBay = 19,
        HaiMat12 = 20, HaiMat13 = 21, HaiMat23 = 22, HaiMat34 = 23, HaiMat45 = 24, HaiMat56 = 25,
        MotMat1 = 26, MotMat2 = 27, MotMat3 = 28, MotMat4 = 29, MotMat5 = 30, MotMat6 = 31,
        Ba1 = 32, Ba2 = 33, Ba3 = 34, Ba4 = 35, Ba5 = 36, Ba6 = 37
    }
}
