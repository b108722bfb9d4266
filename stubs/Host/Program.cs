// Stand-in for the phone: starts the app and takes commands from standard input, one a line,
// printing the screen after each.
using System;

namespace GalmeVio.Host
{
    static class Program
    {
        static int Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var phone = new DienThoai();
            Console.Write(phone.ManHinh());
            string line;
            while (!phone.DaThoat && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(phone.Lenh(line));
                Console.WriteLine();
            }
            return 0;
        }
    }
}
