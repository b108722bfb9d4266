// Stand-in for GalmeVio's game server: listens until stopped.
using System;
using System.Threading;

namespace GalmeVio.GameServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            using var server = new MayChu(MayChu.DiaChi);
            server.Start();
            server.ChayVan(ThoiGianVan.Doc(args));
            Console.WriteLine("game server stand-in on " + MayChu.DiaChi);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
