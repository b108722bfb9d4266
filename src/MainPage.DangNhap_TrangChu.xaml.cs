/*
 * Handles MainPage's sign-in panel and home-screen buttons. Login and registration validate the
 * entry fields, hash the password with MD5 into 32 uppercase hex characters and collect the device
 * name and MAC address. They then send a strJson envelope through Send and leave Loading on until
 * a reply is handled. m_bIsDangNhap_DangKy switches one panel between login and registration
 * modes; pressing the other mode's button first only switches mode. Overlay views for the menu,
 * chat and agent list are built once, added to abs, and slid in or out by translating against the
 * page height kept in m_dHeight. m_iStatus is set to 3 or 4 before some requests.
 */
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using GalmeVio.Classes;
using GalmeVio.CustomViews;
using GalmeVio.StaticClasses;
using GalmeVio.Structs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio
{
    public partial class MainPage : ContentPage
    {
        private void BtnDangNhap_KhungDangNhap_DangKy_Clicked(object sender, EventArgs e)
        {
            // Page size is captured on each press because the overlays and the chat layout read
            // m_dHeight and m_dWidth rather than Height and Width.
            m_dHeight = Height;
            m_dWidth = Width;
            // In login mode this press signs in; otherwise it only switches the panel to login
            // mode without sending anything.
            if (m_bIsDangNhap_DangKy)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Connect is called every time here, whereas registration connects only when
                    // there is no connected socket.
                    Connect();

                    if (string.IsNullOrEmpty(txtTenDangNhap_KhungDangNhap_DangKy.Text))
                    {
                        // Every early return calls Loading(false) to clear the loading state that
                        // this handler turns on with Loading(true).
                        ThongBao("Chưa nhập tài khoản");
                        Loading(false);
                        return;
                    }

                    if (string.IsNullOrEmpty(txtMatKhau_KhungDangNhap_DangKy.Text))
                    {
                        ThongBao("Chưa nhập mật khẩu");
                        Loading(false);
                        return;
                    }
                    // Either field failing CheckSqlInjection is rejected with the same message as
                    // bad credentials, so nothing is sent.
                    if (!CheckString.CheckSqlInjection(txtMatKhau_KhungDangNhap_DangKy.Text) || !CheckString.CheckSqlInjection(txtTenDangNhap_KhungDangNhap_DangKy.Text))
                    {
                        ThongBao("Tài khoản hoặc mật khẩu không đúng");
                        Loading(false);
                        return;
                    }

                    string user = txtTenDangNhap_KhungDangNhap_DangKy.Text;
                    string password = txtMatKhau_KhungDangNhap_DangKy.Text;
                    //Mã hóa md5 pass
                    MD5 md5 = System.Security.Cryptography.MD5.Create();
                    // Encoding.ASCII turns each non-ASCII character into '?', so passwords
                    // differing only in accented letters hash alike. Registration encodes the same
                    // way, so login hashes match the stored ones.
                    byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(password);
                    byte[] hash = md5.ComputeHash(inputBytes);
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < hash.Length; i++)
                    {
                        // "X2" writes each byte as two uppercase hex digits, so 0x0A becomes "0A"
                        // and the 16-byte MD5 hash becomes 32 characters.
                        sb.Append(hash[i].ToString("X2"));
                    }
                    string passwordMd5 = sb.ToString();
                    //Lấy thông tin thiết bị đăng nhập

                    string deviceName = string.Concat(DeviceInfo.Name + ","+ DeviceInfo.Manufacturer, DeviceInfo.Model);
                    string ipAddress = "";
                    string macAddress = "";
                    if (Device.RuntimePlatform == "iOS")
                    {
                        // Orders interfaces by their NetworkInterfaceType value, then takes the
                        // first one that is up and either Wi-Fi or Ethernet. If none qualifies,
                        // the null-conditional leaves mac null and macAddress stays "".
                        var mac = NetworkInterface.GetAllNetworkInterfaces()
                    .OrderBy(intf => intf.NetworkInterfaceType)
                    .FirstOrDefault(intf => intf.OperationalStatus == OperationalStatus.Up
                        && (intf.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                         intf.NetworkInterfaceType == NetworkInterfaceType.Ethernet))
                    ?.GetPhysicalAddress();
                        // The address is joined as uppercase hex pairs with colons, like
                        // "AA:BB:CC:DD:EE:FF".
                        if (mac != null) macAddress = string.Join(":", mac.GetAddressBytes().Select(ma => ma.ToString("X2")).ToArray());
                    }
                    else if (Device.RuntimePlatform == "Android")
                    {
                        var networkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                        // Every interface whose name contains "wlan" overwrites macAddress, so the
                        // last match wins.
                        foreach (var networkInterface in networkInterfaces)
                        {
                            if (networkInterface.Name.ToLower().Contains("wlan"))
                            {
                                var address = networkInterface.GetPhysicalAddress();
                                var macBytes = address.GetAddressBytes();
                                if (macBytes != null)
                                {
                                    // BitConverter gives "AA-BB-CC-DD-EE-FF"; replacing dashes
                                    // with colons gives the same shape as the iOS branch.
                                    var macStr = BitConverter.ToString(macBytes);
                                    if (!string.IsNullOrWhiteSpace(macStr))
                                    {
                                        macAddress = macStr.Trim().ToUpper().Replace("-", ":");
                                    }
                                }
                            }
                        }
                    }

                    // With the switch on, the plain user name and password are kept in Settings.
                    // With it off, both settings and both fields are cleared. The request still
                    // carries the values because they were copied into user and password above.
                    if (swNhoMatKhau_KhungDangNhap_DangKy.IsToggled)
                    {
                        Settings.LastUserName = user;
                        Settings.LastPassword = password;
                    }
                    else
                    {
                        Settings.LastUserName = "";
                        Settings.LastPassword = "";
                        txtTenDangNhap_KhungDangNhap_DangKy.Text = "";
                        txtMatKhau_KhungDangNhap_DangKy.Text = "";
                    }
                    strLogin _strLogin = new strLogin
                    {
                        userName = user,
                        password = passwordMd5,
                        ipAddress = ipAddress,
                        macAddress = macAddress,
                        deviceName = deviceName
                    };
                    // The login is serialized to a JSON string that becomes the envelope's
                    // payload. The whole envelope is then serialized again, so the payload travels
                    // as an escaped string inside the outer JSON.
                    strJson _strJson = new strJson(3, m_iphienBan.ToString(), Newtonsoft.Json.JsonConvert.SerializeObject(_strLogin));
                    // Disposing after serialization is harmless to the request; the JSON text
                    // already holds every value.
                    _strLogin.Dispose();
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(_strJson);
                    _strJson.Dispose();
                    Send(json);
                });
                Loading(true);

            }
            else
            {
                // Switching mode redraws the panel through Load_KhungDangNhap_DangKyAsync.
                m_bIsDangNhap_DangKy = true;
                Load_KhungDangNhap_DangKyAsync();


            }
        }
        private void BtnDangKy_KhungDangNhap_DangKy_Clicked(object sender, EventArgs e)
        {
            m_dHeight = Height;
            m_dWidth = Width;
            // From login mode the first press only switches to registration and clears the two
            // shared fields. A second press, now in registration mode, validates and sends.
            if (m_bIsDangNhap_DangKy)
            {
                m_bIsDangNhap_DangKy = false;
                Load_KhungDangNhap_DangKyAsync();
                txtTenDangNhap_KhungDangNhap_DangKy.Text = "";
                txtMatKhau_KhungDangNhap_DangKy.Text = "";
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (string.IsNullOrEmpty(txtMatKhau_KhungDangNhap_DangKy.Text))
                    {
                        ThongBao("Chưa nhập mật khẩu");
                        Loading(false);
                        return;
                    }

                    MD5 md5 = System.Security.Cryptography.MD5.Create();
                    byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(txtMatKhau_KhungDangNhap_DangKy.Text);
                    byte[] hash = md5.ComputeHash(inputBytes);
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < hash.Length; i++)
                    {
                        sb.Append(hash[i].ToString("X2"));
                    }
                    string passwordMd5 = sb.ToString();

                    if (string.IsNullOrEmpty(txtTenDangNhap_KhungDangNhap_DangKy.Text))
                    {
                        ThongBao("Chưa nhập tài khoản");
                        Loading(false);
                        return;
                    }
                    if (string.IsNullOrEmpty(txtTenNhanVat_KhungDangNhap_DangKy.Text))
                    {
                        ThongBao("Chưa nhập tên nhân vật");
                        Loading(false);
                        return;
                    }
                    if (string.IsNullOrEmpty(txtSDT_KhungDangNhap_DangKy.Text))
                    {
                        ThongBao("Chưa nhập số điện thoại");
                        Loading(false);
                        return;
                    }
                    // Length 4 or less is rejected, so "abcd" fails and "abcde" passes; the
                    // password check below uses the same limit.
                    if(txtTenDangNhap_KhungDangNhap_DangKy.Text.Length <= 4)
                    {
                        ThongBao("Tên đăng nhập phải lớn hơn 4 ký tự");
                        Loading(false);
                        return;
                    }
                    if (txtMatKhau_KhungDangNhap_DangKy.Text.Length <= 4)
                    {
                        ThongBao("Mật khẩu phải lớn hơn 4 ký tự");
                        Loading(false);
                        return;
                    }
                    // Commas and dots are removed only for counting, so "090.123.4567" counts 10
                    // and passes. Any other character still counts toward the 10, and the
                    // unmodified text is what gets sent.
                    if (txtSDT_KhungDangNhap_DangKy.Text.Replace(",", "").Replace(".","").Length != 10)
                    {
                        ThongBao("Số điện thoại không hợp lệ");
                        Loading(false);
                        return;
                    }
                    // CheckUserNameString returns "OK", compared ignoring case, on success. Any
                    // other text is the message to show, so it is called a second time to display
                    // it; CheckPassString below works the same way.
                    if (!CheckString.CheckUserNameString(txtTenDangNhap_KhungDangNhap_DangKy.Text).Equals("OK", StringComparison.OrdinalIgnoreCase))
                    {
                        ThongBao(CheckString.CheckUserNameString(txtTenDangNhap_KhungDangNhap_DangKy.Text));
                        Loading(false);
                        return;
                    }
                    if (!CheckString.CheckPassString(txtMatKhau_KhungDangNhap_DangKy.Text).Equals("OK", StringComparison.OrdinalIgnoreCase))
                    {
                        ThongBao(CheckString.CheckPassString(txtMatKhau_KhungDangNhap_DangKy.Text));
                        Loading(false);
                        return;
                    }
                    if (!CheckString.CheckSqlInjection(txtTenDangNhap_KhungDangNhap_DangKy.Text) || !CheckString.CheckSqlInjection(txtMatKhau_KhungDangNhap_DangKy.Text) || !CheckString.CheckSqlInjection(txtSDT_KhungDangNhap_DangKy.Text) || !CheckString.CheckSqlInjection(txtTenNhanVat_KhungDangNhap_DangKy.Text))
                    {
                        ThongBao("Tài khoản đã tồn tại");
                        Loading(false);
                        return;
                    }
                    // Connects only when there is no socket or it has dropped; the login path
                    // reconnects unconditionally.
                    if (_clientSocket == null || !_clientSocket.Connected) Connect();

                    //Lấy thông tin thiết bị đăng nhập
                    string deviceName = string.Concat(DeviceInfo.Name + "," + DeviceInfo.Manufacturer, DeviceInfo.Model);
                    string ipAddress = "";
                    string macAddress = "";

                    if (Device.RuntimePlatform == "iOS")
                    {
                        var mac = NetworkInterface.GetAllNetworkInterfaces()
                    .OrderBy(intf => intf.NetworkInterfaceType)
                    .FirstOrDefault(intf => intf.OperationalStatus == OperationalStatus.Up
                        && (intf.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                         intf.NetworkInterfaceType == NetworkInterfaceType.Ethernet))
                    ?.GetPhysicalAddress();
                        if (mac != null) macAddress = string.Join(":", mac.GetAddressBytes().Select(ma => ma.ToString("X2")).ToArray());

                    }
                    else if (Device.RuntimePlatform == "Android")
                    {
                        var networkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                        foreach (var networkInterface in networkInterfaces)
                        {
                            if (networkInterface.Name.ToLower().Contains("wlan"))
                            {
                                var address = networkInterface.GetPhysicalAddress();
                                var macBytes = address.GetAddressBytes();
                                if (macBytes != null)
                                {
                                    var macStr = BitConverter.ToString(macBytes);
                                    if (!string.IsNullOrWhiteSpace(macStr))
                                    {
                                        macAddress = macStr.Trim().ToUpper().Replace("-", ":");
                                    }
                                }
                            }
                        }
                    }
                    strDangKy strDangKy = new strDangKy
                    {
                        userName = txtTenDangNhap_KhungDangNhap_DangKy.Text,
                        password = passwordMd5,
                        fullName = txtTenNhanVat_KhungDangNhap_DangKy.Text,
                        Mobile = txtSDT_KhungDangNhap_DangKy.Text,
                        deviceName = deviceName,
                        ipAddress = ipAddress,
                        macAddress = macAddress
                    };
                    // The same settings, with the SQL converters added, serialize both the payload
                    // and the envelope; the login path uses default settings.
                    var settings = SqlPrimitiveConverters.AddSqlConverters(new JsonSerializerSettings());
                    strJson _strJson = new strJson(2, m_iphienBan.ToString(), Newtonsoft.Json.JsonConvert.SerializeObject(strDangKy, settings));
                    strDangKy.Dispose();
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(_strJson, settings);
                    _strJson.Dispose();
                    Send(json);
                    // The mode flips back to login as soon as the request is sent, before any
                    // reply, and the panel is not redrawn here.
                    m_bIsDangNhap_DangKy = !m_bIsDangNhap_DangKy;
                });

                Loading(true);
            }
        }
        private void BtnQuenMatKhau_KhungDangNhap_DangKy_Clicked(object sender, EventArgs e)
        {

        }

        private void BtnQuenMatKhau_KhungDangNhap_DangKy_Released(object sender, EventArgs e)
        {
            btnQuenMatKhau_KhungDangNhap_DangKy.TextColor = Color.White;
            ThongBao("Vui lòng liên hệ với CSKH để được cấp lại mật khẩu");

        }

        /// <summary>
        /// Pressed greys the link and Released restores white and shows the message, so the message
        /// appears only on release; Clicked does nothing.
        /// </summary>
        private void BtnQuenMatKhau_KhungDangNhap_DangKy_Pressed(object sender, EventArgs e)
        {
            btnQuenMatKhau_KhungDangNhap_DangKy.TextColor = Color.Gray;

        }

        private void SwNhoMatKhau_KhungDangNhap_DangKy_Toggled(object sender, ToggledEventArgs e)
        {

        }
        private void SwNhoMatKhau_KhungDangNhap_DangKy_Toggled_1(object sender, ToggledEventArgs e)
        {

        }

        private void BtnDangNhap_KhungDangNhap_DangKy_Clicked_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Load menu cài đặt
        /// </summary>
        /// <param name="tt"></param>
        private async void Load_CaiDat(Boolean tt)
        {
            // The menu is built once and placed with its top at y = m_dHeight, just below the
            // screen, at full proportional size. It later moves up by -m_dHeight, so a 400-high
            // page puts it at 400 and then slides it to 0.
            if (m_vMainMenuView == null)
            {
                m_vMainMenuView = new MainMenuView();
                AbsoluteLayout.SetLayoutFlags(m_vMainMenuView, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout.SetLayoutBounds(m_vMainMenuView, new Rectangle(0, m_dHeight, 1, 1));
                abs.Children.Add(m_vMainMenuView);
                // This handler is attached only once, inside the null check. It closes the
                // connection, drops m_clsUsers and hides the menu. TranslateTo is not awaited, so
                // IsVisible becomes false at once while the slide-back still runs. It then shows
                // the sign-in panel again.
                m_vMainMenuView.DangXuat_Clicked += (object e, EventArgs h) =>
                {
                    Close();
                    m_clsUsers = null;
                    m_vMainMenuView.HienAnNen(false);
                    m_vMainMenuView.TranslateTo(0, 0, 200);
                    m_vMainMenuView.IsVisible = false;
                    Load_KhungDangNhap_DangKyAsync();
                    
                };
            }
            // tt decides whether the logout button is shown, so the same menu serves signed-in and
            // signed-out states.
            m_vMainMenuView.AnHienNutDangXuat(tt);
            abs.RaiseChild(m_vMainMenuView);
            
            // The background stays hidden during the slide-in and is shown only after the 200 ms
            // animation finishes.
            m_vMainMenuView.HienAnNen(false);
            m_vMainMenuView.IsVisible = true;
            await m_vMainMenuView.TranslateTo(0, -m_dHeight, 200);
            m_vMainMenuView.HienAnNen(true);
        }
        /// <summary>
        /// Hàm load trang chủ
        /// </summary>
        async void Load_Home()
        {
            // Shows the moving-image overlay for about 50 ms and hides it again.
            FormLoadingMoveImage(true);
            await Task.Delay(50);
            FormLoadingMoveImage(false);
        }
        /// <summary>
        /// Hàm Load Chat
        /// </summary>
        private void Load_Chat()
        {
            if (m_vChatChungView == null)
            {
                // Bounds are absolute and scale with height. On a 400-high page the chat sits at x
                // 10, y 40, and is 200 wide and 300 tall.
                m_vChatChungView = new ChatChungView(m_dHeight);
                AbsoluteLayout.SetLayoutFlags(m_vChatChungView, AbsoluteLayoutFlags.None);
                AbsoluteLayout.SetLayoutBounds(m_vChatChungView, new Rectangle(10, m_dHeight*0.1, m_dHeight*0.5, m_dHeight*0.75));
                // On Apple devices at least twice as wide as high, such as 844 by 390 (about
                // 2.16), the chat moves to x 40.
                if(DeviceInfo.Manufacturer == "Apple" && (m_dWidth/m_dHeight >=2))
                {
                    AbsoluteLayout.SetLayoutBounds(m_vChatChungView, new Rectangle(40, m_dHeight * 0.1, m_dHeight * 0.5, m_dHeight * 0.75));
                }
                

                // The view passes the message text as the sender. The handler is attached once
                // because it is inside the null check.
                m_vChatChungView.Chat += (object o, EventArgs e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        
                        // An empty string from the view only shows a warning; nothing is stored or
                        // sent.
                        if((string)o =="")
                        {
                            ThongBao("Vui lòng nói chuyện lịch sự");
                        }
                        else
                        {
                            // While the live view is open, the message goes to the clsChatPoker
                            // store and a LoadChat_TaiXiuHK envelope is sent. Otherwise it goes to
                            // clsChat and LoadChat is sent.
                            if (m_vTaiXiuLiveHKView != null && m_vTaiXiuLiveHKView.IsVisible)
                            {
                                using (clsChatPoker _cls = new clsChatPoker())
                                {
                                    // This needs a signed-in user; after logout m_clsUsers is null
                                    // and this line throws.
                                    _cls.iId_user = m_clsUsers.siId_user;
                                    _cls.sNoiDung = (string)o;
                                    _cls.Insert();
                                    _cls.SelectAll_Top50();
                                    DataTable dt = _cls.SelectAll();
                                    m_vChatChungView.LoadData(dt);
                                }
                                // This envelope carries only the code, with empty version and
                                // payload strings.
                                var jsonChat = JsonConvert.SerializeObject(new strJson(Enums.etCode.LoadChat_TaiXiuHK, "", ""));
                                Send(jsonChat);
                            }
                            else
                            {
                                using (clsChat _cls = new clsChat())
                                {
                                    _cls.iId_user = m_clsUsers.siId_user;
                                    _cls.sNoiDung = (string)o;
                                    _cls.Insert();
                                    _cls.SelectAll_Top50();
                                    DataTable dt = _cls.SelectAll();
                                    m_vChatChungView.LoadData(dt);
                                }
                                var jsonChat = JsonConvert.SerializeObject(new strJson(Enums.etCode.LoadChat, "", ""));
                                Send(jsonChat);
                            }

                        }
                    });

                };
                // Closing chat brings back the chat button and raises it above the other children
                // of abs.
                m_vChatChungView.Close += (object e, EventArgs h) =>
                {
                    btnChatChung.IsVisible = true;
                    abs.RaiseChild(btnChatChung);
                };
                abs.Children.Add(m_vChatChungView);
            }

            
                // Every call reloads the latest 50 general-chat messages, including the first call
                // that created the view.
                using (clsChat _cls = new clsChat())
                {
                    DataTable dt = _cls.SelectAll_Top50();
                    m_vChatChungView.LoadData(dt);
                }
           

            m_vChatChungView.IsVisible = true;
        }
        /// <summary>
        /// Trái MiniGame Clicked
        /// </summary>
        private void BtnMiniGame_Clicked(object sender, EventArgs e)
        {
            // A tap is ignored while the mini view is already showing, so the view is not loaded
            // twice.
            if (m_vTaiXiuMiniView != null && m_vTaiXiuMiniView.IsVisible)
            {
                return;
            }

            Load_TaiXiuMini();
        }

        /// <summary>
        /// Trái MiniGame Location Changing
        /// </summary>
        private void BtnMiniGame_LocationChanging(object sender, EventArgs e)
        {
            
            // Moving the mini-game button hides the four game buttons. The button is raised above
            // the rest only when the menu was open, and the flag is then cleared.
            btnTaiXiuMini.IsVisible = false;
            btnMiniPoker.IsVisible = false;
            btnBauCuaCa.IsVisible = false;
            btnTrenDuoiMiniGame.IsVisible = false;
            if (m_bTrangThaiAnHienMiniGame)
            {
                abs.RaiseChild(btnMiniGame);
                m_bTrangThaiAnHienMiniGame = false;
            }
        }
        private void BtnTaiXiuMini_Clicked(object sender, EventArgs e)
        {

        }

        private void BtnBauCuaCa_Clicked(object sender, EventArgs e)
        {
            // This handler and the two below collapse the mini-game menu the same way; none of
            // them opens a game here.
            btnTaiXiuMini.IsVisible = false;
            btnMiniPoker.IsVisible = false;
            btnBauCuaCa.IsVisible = false;
            btnTrenDuoiMiniGame.IsVisible = false;
            abs.RaiseChild(btnMiniGame);
            m_bTrangThaiAnHienMiniGame = false;
        }

        private void BtnMiniPoker_Clicked(object sender, EventArgs e)
        {
            btnTaiXiuMini.IsVisible = false;
            btnMiniPoker.IsVisible = false;
            btnBauCuaCa.IsVisible = false;
            btnTrenDuoiMiniGame.IsVisible = false;
            abs.RaiseChild(btnMiniGame);
            m_bTrangThaiAnHienMiniGame = false;
        }

        private void BtnTrenDuoiMiniGame_Clicked(object sender, EventArgs e)
        {
            btnTaiXiuMini.IsVisible = false;
            btnMiniPoker.IsVisible = false;
            btnBauCuaCa.IsVisible = false;
            btnTrenDuoiMiniGame.IsVisible = false;
            abs.RaiseChild(btnMiniGame);
            m_bTrangThaiAnHienMiniGame = false;
        }
        /// <summary>
        /// Sự kiện Đóng ý gửi rút gold từ Menu
        /// </summary>
        /// <param name="o">Số tiền chuyển hoặc rút</param>
        void DongY_Menu_GuiRutGold(object o)
        {
            // Chooses the request by the argument's runtime type. strNoiDungMuaThe builds a
            // clsUserTrans and sends code 5. DichVu gets the user name added and is sent with code
            // 21. Anything else is cast to clsUserTrans and sent with code 5, and any other type
            // throws InvalidCastException.
            Device.BeginInvokeOnMainThread(() =>
            {
                m_iStatus = 3;

                if (o.GetType() == typeof(CustomViews.RutGold.strNoiDungMuaThe))
                {
                    Loading(true);
                    CustomViews.RutGold.strNoiDungMuaThe info = (CustomViews.RutGold.strNoiDungMuaThe)o;
                    clsUserTrans clsUserTrans = new clsUserTrans();

                    clsUserTrans.iType = info.iType;
                    clsUserTrans.siId_user = m_clsUsers.siId_user;
                    clsUserTrans.sGhiChu = info.sNoiDung;
                    clsUserTrans.siMoney = info.iSoLuong;
                    clsUserTrans.iSerical = info.iLoaiThe;
                    // On this path the carrier field is always 7, and the version is copied from
                    // m_iphienBan.
                    clsUserTrans.iType_NhaMang = 7;
                    clsUserTrans.iphienban = m_iphienBan;
                    // As with login, the transaction is serialized into the payload string and the
                    // envelope around it. This uses default settings, not the SQL converters that
                    // registration passes.
                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(new strJson(5, m_iphienBan.ToString(), Newtonsoft.Json.JsonConvert.SerializeObject(clsUserTrans)));
                    Send(json);

                    // The exact JSON just sent is kept in Settings.LastDoiThe, replacing the
                    // previous one.
                    Settings.LastDoiThe = json;
                }
                else
                {
                    if (o is DichVu)
                    {
                        Loading(true);

                        DichVu info = (DichVu)o;
                        // The user name is taken from the signed-in user through sTenTruyCap,
                        // which returns the same value as sUserName.
                        info.userName = m_clsUsers.sTenTruyCap.ToString();
                        string json1 = Newtonsoft.Json.JsonConvert.SerializeObject(new strJson(21, m_iphienBan.ToString(), Newtonsoft.Json.JsonConvert.SerializeObject(info)));
                        Send(json1);
                        Settings.LastDoiThe = json1;
                        
                    }
                    else
                    {
                        Loading(true);
                        clsUserTrans clsUserTrans = (clsUserTrans)o;

                        string json = Newtonsoft.Json.JsonConvert.SerializeObject(new strJson(5, m_iphienBan.ToString(), Newtonsoft.Json.JsonConvert.SerializeObject(clsUserTrans)));
                        Send(json);
                        Settings.LastDoiThe = json;
                      
                    }
                }

            });
            // This handler and each branch both call Loading(true); the reply handling, not this
            // method, turns it off.
            Loading(true);
        }

        /// <summary>
        /// Sự kiện click button nạp tiền
        /// </summary>
        void BtnNapTien_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The agent list and its tap handler are created once. The handler hides the list,
                // sets m_iStatus to 3 and m_bChuyenTien_KetSat, then opens the transfer view for
                // the tapped agent.
                if (m_vDanhSachDaiLy == null)
                {
                    m_vDanhSachDaiLy = new DanhSachDaiLy();
                    AbsoluteLayout.SetLayoutFlags(m_vDanhSachDaiLy, AbsoluteLayoutFlags.SizeProportional);
                    AbsoluteLayout.SetLayoutBounds(m_vDanhSachDaiLy, new Rectangle(0, m_dHeight, 1, 1));
                    abs.Children.Add(m_vDanhSachDaiLy);

                    m_vDanhSachDaiLy.ChuyenGold_DaiLy += (object o, EventArgs ee) =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            m_vDanhSachDaiLy.HienAnNen(false);
                            await m_vDanhSachDaiLy.TranslateTo(0, 0, 200);
                            m_vDanhSachDaiLy.IsVisible = false;
                            m_iStatus = 3;
                            m_bChuyenTien_KetSat = true;
                            // The sender is the agent id that DanhSachDaiLy boxes as int.
                            Load_ChuyenTien_KetAnToan((int)o);

                        });
                    };

                }

                // Each press re-queries the agents. Load disposes the table, and using disposes
                // the clsUsers once loading is done. Loading(false) runs only after the slide
                // finishes.
                using (clsUsers _cls = new clsUsers())
                {
                    DataTable dt = _cls.SelectAll_Top10_DaiLy();
                    abs.RaiseChild(m_vDanhSachDaiLy);
                    m_vDanhSachDaiLy.Load(dt);
                    m_vDanhSachDaiLy.HienAnNen(false);
                    m_vDanhSachDaiLy.IsVisible = true;
                    await m_vDanhSachDaiLy.TranslateTo(0, -m_dHeight, 200);
                    m_vDanhSachDaiLy.HienAnNen(true);
                    Loading(false);
                }

            });

            Loading(true);
        }

        private void BtnUser_Clicked(object sender, EventArgs e)
        {
            // A press is ignored while the live view is open.
            if (m_vTaiXiuLiveHKView != null && m_vTaiXiuLiveHKView.IsVisible)
                return;
            Device.BeginInvokeOnMainThread(() =>
            {
                m_iStatus = 4;
                // The explicit conversion throws SqlNullValueException if siId_user is Null, so a
                // user must be signed in.
                LayThongTinNhanVatTuSerVer((int)m_clsUsers.siId_user);
            });
            Loading(true);
        }
    }
}
