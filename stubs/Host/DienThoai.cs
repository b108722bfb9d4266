// Stand-in for the phone: it runs the app on Xamarin.Forms and shows the current page as
// text, each visible view with its name (x:Name, or the field that holds it), text,
// placeholder, toggle, image source and list rows. It takes the commands a person's fingers
// would give: screen, tap NAME [ROW], type NAME TEXT, toggle NAME, back, wait SECONDS, quit;
// ROW is a list row's number from 1, or a text that the row shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GalmeVio.Host
{
    public sealed class DienThoai
    {
        /// <summary>The screen's size: a phone held sideways.</summary>
        public const double Rong = 800, Cao = 360;

        /// <summary>How long each command lets the app work before the screen is shown.</summary>
        public static TimeSpan ThoiGianCho = TimeSpan.FromMilliseconds(400);

        /// <summary>
        /// The main thread's loop, one for every phone of this process, so that each goes on
        /// taking its messages while another is used.
        /// </summary>
        static readonly MainLoop m_loop = new MainLoop();
        readonly Application m_app;
        Page m_pageDaHien;

        /// <summary>True once the app has asked to end.</summary>
        public bool DaThoat { get; private set; }

        sealed class DongUngDung : ICloseApplication
        {
            public static DienThoai Current;
            public void closeApplication() => Current.DaThoat = true;
        }

        public DienThoai()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("vi-VN");
            m_loop.Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(m_loop);
            Device.PlatformServices = new HostPlatformServices(m_loop, () => DongUngDung.Current.DaThoat = true);
            Device.Info = new HostDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HostResources>();
            DependencyService.Register<ICloseApplication, DongUngDung>();
            DongUngDung.Current = this;
            m_app = new App();
            m_loop.RunFor(ThoiGianCho);
            HienTrang();
        }

        Page TrangHienTai
        {
            get
            {
                Page p = m_app.MainPage;
                while (p is NavigationPage n)
                    p = n.CurrentPage;
                return p;
            }
        }

        /// <summary>Lays out a page that has just come up and tells it that it appears.</summary>
        void HienTrang()
        {
            for (int i = 0; i < 10 && m_app.MainPage != m_pageDaHien; i++)
            {
                m_pageDaHien = m_app.MainPage;
                m_pageDaHien.Layout(new Rectangle(0, 0, Rong, Cao));
                TrangHienTai.Layout(new Rectangle(0, 0, Rong, Cao));
                m_pageDaHien.SendAppearing();
                m_loop.RunFor(ThoiGianCho);
            }
        }

        /// <summary>Carries out one command and returns the screen after it.</summary>
        public string Lenh(string dong)
        {
            SynchronizationContext.SetSynchronizationContext(m_loop);
            m_loop.Thread = Thread.CurrentThread;
            DongUngDung.Current = this;
            string[] p = dong.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0)
                return "";
            string loi = null;
            switch (p[0])
            {
                case "screen":
                    break;
                case "tap":
                    loi = p.Length < 2 ? "tap NAME [ROW]" : Cham(p[1], p.Length > 2 ? p[2] : null);
                    break;
                case "type":
                    loi = p.Length < 2 ? "type NAME TEXT" : Go(p[1], p.Length > 2 ? p[2] : "");
                    break;
                case "toggle":
                    if (p.Length < 2 || !(Tim(p[1]) is Switch sw))
                        loi = "no switch " + (p.Length > 1 ? p[1] : "");
                    else
                        sw.IsToggled = !sw.IsToggled;
                    break;
                case "back":
                    m_app.MainPage.SendBackButtonPressed();
                    break;
                case "wait":
                    m_loop.RunFor(TimeSpan.FromSeconds(double.Parse(p.Length > 1 ? p[1] : "1", CultureInfo.InvariantCulture)));
                    break;
                case "quit":
                    DaThoat = true;
                    return "";
                default:
                    loi = "commands: screen, tap NAME [ROW], type NAME TEXT, toggle NAME, back, wait SECONDS, quit";
                    break;
            }
            m_loop.RunFor(ThoiGianCho);
            HienTrang();
            if (DaThoat)
                return "(the program has ended)";
            return (loi == null ? "" : "! " + loi + "\n") + ManHinh();
        }

        string Cham(string ten, string dong)
        {
            Element e = Tim(ten);
            switch (e)
            {
                case null:
                    return "nothing visible is named " + ten;
                case IButtonController b:
                    b.SendPressed();
                    b.SendReleased();
                    b.SendClicked();
                    return null;
                case ListView lv:
                    var rows = CacHang(lv).ToList();
                    if (!int.TryParse(dong, out int i))
                        i = rows.FindIndex(r => dong != null && r.Contains(dong)) + 1;
                    if (i < 1 || i > rows.Count)
                        return "tap " + ten + " ROW: a row from 1 to " + rows.Count + ", or a text in it";
                    lv.NotifyRowTapped(i - 1, null);
                    return null;
                case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var tgr in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tgr.SendTapped(v);
                    return null;
                default:
                    return ten + " cannot be tapped";
            }
        }

        string Go(string ten, string chu)
        {
            if (!(Tim(ten) is InputView o))
                return "no field " + ten;
            if (!o.IsEnabled)
                return ten + " is disabled";
            ((IElementController)o).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            o.Text = chu;
            ((IElementController)o).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            return null;
        }

        /// <summary>
        /// The topmost visible element of that name; "A.B" is B inside A.
        /// </summary>
        Element Tim(string ten)
        {
            IEnumerable<Element> trong = CacPhanTuHien(TrangHienTai);
            Element kq = null;
            foreach (string phan in ten.Split('.'))
            {
                kq = trong.LastOrDefault(x => x.StyleId == phan);
                if (kq == null)
                    return null;
                trong = CacPhanTuHien(kq).Skip(1);
            }
            return kq;
        }

        /// <summary>The element and the visible elements under it, in drawing order.</summary>
        IEnumerable<Element> CacPhanTuHien(Element e)
        {
            DatTen(e);
            if (e is VisualElement ve && (!ve.IsVisible || ve.Scale == 0 || ve.Opacity == 0 || NgoaiManHinh(ve)))
                yield break;
            yield return e;
            foreach (Element con in ((IElementController)e).LogicalChildren.ToList())
                foreach (Element x in CacPhanTuHien(con))
                    yield return x;
        }

        /// <summary>
        /// True for a panel of the page's layout that has been moved wholly off the screen.
        /// </summary>
        static bool NgoaiManHinh(VisualElement v)
        {
            if (!(v.Parent is AbsoluteLayout) || !(v.Parent.Parent is Page))
                return false;
            Rectangle r = AbsoluteLayout.GetLayoutBounds(v);
            AbsoluteLayoutFlags f = AbsoluteLayout.GetLayoutFlags(v);
            double w = f.HasFlag(AbsoluteLayoutFlags.WidthProportional) ? r.Width * Rong : r.Width;
            double h = f.HasFlag(AbsoluteLayoutFlags.HeightProportional) ? r.Height * Cao : r.Height;
            if (w < 0) w = 0;
            if (h < 0) h = 0;
            double x = f.HasFlag(AbsoluteLayoutFlags.XProportional) ? r.X * (Rong - w) : r.X;
            double y = f.HasFlag(AbsoluteLayoutFlags.YProportional) ? r.Y * (Cao - h) : r.Y;
            x += v.TranslationX;
            y += v.TranslationY;
            return x >= Rong || y >= Cao || x + Math.Max(w, 1) <= 0 || y + Math.Max(h, 1) <= 0;
        }

        /// <summary>
        /// Gives each element held in a field of a page or view of the app that field's name, as
        /// a phone's test tools know it.
        /// </summary>
        static void DatTen(Element e)
        {
            if (!e.GetType().Namespace.StartsWith("GalmeVio"))
                return;
            foreach (FieldInfo f in e.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (typeof(Element).IsAssignableFrom(f.FieldType) && f.GetValue(e) is Element x && x.StyleId == null)
                    x.StyleId = f.Name;
        }

        /// <summary>The screen as text: one line a visible view that shows something.</summary>
        public string ManHinh()
        {
            var sb = new StringBuilder();
            sb.AppendLine("== " + TrangHienTai.GetType().Name);
            foreach (Element e in CacPhanTuHien(TrangHienTai))
            {
                string mo = MoTa(e);
                if (mo != null)
                    sb.AppendLine((e.StyleId ?? "-") + ": " + mo + (e is VisualElement ve && !ve.IsEnabled ? " (disabled)" : ""));
                if (e is ListView lv)
                    foreach (string hang in CacHang(lv))
                        sb.AppendLine("    | " + hang);
            }
            return sb.ToString();
        }

        static string MoTa(Element e)
        {
            string loai = e.GetType().Name;
            switch (e)
            {
                case Label l when !string.IsNullOrEmpty(l.Text):
                    return loai + " \"" + l.Text + "\"";
                case Button b when !string.IsNullOrEmpty(b.Text):
                    return loai + " \"" + b.Text + "\"";
                case InputView o:
                    string ph = o is Entry en ? en.Placeholder : null;
                    bool an = o is Entry en2 && en2.IsPassword;
                    return loai + " \"" + (an ? new string('*', (o.Text ?? "").Length) : o.Text) + "\"" + (ph != null ? " placeholder \"" + ph + "\"" : "");
                case Switch s:
                    return loai + (s.IsToggled ? " on" : " off");
                case ImageButton ib when e.StyleId != null:
                    return loai + " " + TenAnh(ib.Source);
                case Image im when e.StyleId != null:
                    return loai + " " + TenAnh(im.Source);
                case ListView _ when e.StyleId != null:
                    return loai;
                case Layout _ when e.StyleId != null && e.StyleId.StartsWith("m_v"):
                case ContentView _ when e.StyleId != null && e.StyleId.StartsWith("m_v"):
                    return loai;
            }
            return null;
        }

        static string TenAnh(ImageSource s) => s is FileImageSource f ? f.File : s?.ToString() ?? "";

        /// <summary>Each row of a list: the texts of its cell.</summary>
        static IEnumerable<string> CacHang(ListView lv)
        {
            if (lv.ItemsSource == null)
                yield break;
            foreach (object item in lv.ItemsSource)
            {
                Cell cell = (Cell)lv.ItemTemplate.CreateContent();
                cell.BindingContext = item;
                var texts = new List<string>();
                if (cell is ViewCell vc)
                    Thu(vc.View, texts);
                else if (cell is TextCell tc)
                    texts.Add(tc.Text);
                yield return string.Join(" | ", texts);
            }
        }

        static void Thu(Element e, List<string> texts)
        {
            if (e is VisualElement v && !v.IsVisible)
                return;
            if (e is Label l && !string.IsNullOrEmpty(l.Text))
                texts.Add(l.Text);
            else if (e is Label f && f.FormattedText != null)
                texts.Add(f.FormattedText.ToString());
            if (e is Button b && !string.IsNullOrEmpty(b.Text))
                texts.Add(b.Text);
            if (e is Image im && im.Source != null)
                texts.Add(TenAnh(im.Source));
            foreach (Element c in ((IElementController)e).LogicalChildren)
                Thu(c, texts);
        }
    }
}
