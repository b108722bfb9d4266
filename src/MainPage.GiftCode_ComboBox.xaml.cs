/*
 * Manages overlay views that slide up over the page's AbsoluteLayout `abs`: a gift-code or
 * phone-change form, a reusable combo box, the shared chat, and a football history list. Each Load
 * method builds its view and attaches handlers on the first call only. It parks the view one
 * screen height (m_dHeight) below the visible area, then on every call refreshes the data, raises
 * the view and slides it up. The gift-code handler either credits a code's GOLD to m_clsUsers or
 * changes its phone number. Both paths first check the second password as an MD5 hex digest. The
 * combo box handler sends each choice into m_vBongDa_TaoBan_View according to that view's current
 * trangThai.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using GalmeVio.ClientLib;
using GalmeVio.Classes;
using GalmeVio.CustomViews;
using GalmeVio.StaticClasses;
using GalmeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio
{
	public partial class MainPage : ContentPage
	{
        #region Load_GiftCode
        /// <summary>
        /// Opens the gift-code view. tt only goes to HienThiTrangThaiDoiSDT_Giftcode. The click
        /// handler reads ttDoiSDT_Giftcode at click time, so that flag's value at that moment picks
        /// redeem or phone change.
        /// </summary>
        async void LoadDoiSDT_GiftCode(bool tt)
		{
			
			// The view and its handler are created once, so each click runs the handler a single
			// time however often this method is called.
			if (m_vGiftCodeView == null)
			{
				// Creates the view with ttDoiSDT_Giftcode false, which is the redeem path in the
				// handler below.
				m_vGiftCodeView = new CustomViews.GiftCodeView();
				m_vGiftCodeView.ttDoiSDT_Giftcode = false;
				AbsoluteLayout.SetLayoutFlags(m_vGiftCodeView, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.WidthProportional);
				// Proportional width and height of 1 make the view fill the page, and Y =
				// m_dHeight places it one full screen below. TranslateTo(0, -m_dHeight) brings it
				// on screen and TranslateTo(0, 0) sends it back down.
				AbsoluteLayout.SetLayoutBounds(m_vGiftCodeView, new Rectangle(0, m_dHeight, 1, 1));
				abs.Children.Add(m_vGiftCodeView);
				m_vGiftCodeView.DongY_GiftCode_Clicked += (o, ee) =>
				{
					// The body is queued to the main thread, so Loading(true) after it runs first.
					// Each exit path inside the body turns the spinner off again.
					Device.BeginInvokeOnMainThread(async () =>
					{
						// o carries the form fields: [0] is the gift code or new phone number, [1]
						// is the second password.
						string[] _strs_txtGiftCode = (string[])o;
						if (!m_vGiftCodeView.ttDoiSDT_Giftcode)
						{
							if (_strs_txtGiftCode[0].Equals("", StringComparison.OrdinalIgnoreCase))
							{
								ThongBao("Chưa nhập mã quà tặng");
								Loading(false);
								return;
							}
							// Both fields must pass CheckString.CheckSqlInjection before any
							// database call. A rejected value gets the same message as an unknown
							// code.
							if (!CheckString.CheckSqlInjection(_strs_txtGiftCode[0]) || !CheckString.CheckSqlInjection(_strs_txtGiftCode[1]))
							{
								ThongBao("Mã quà tặng không tồn tại");
								Loading(false);
								return;
							}

			

							if (_strs_txtGiftCode[1].Equals("", StringComparison.OrdinalIgnoreCase))
							{
								ThongBao("Chưa nhập mật khẩu cấp 2");
								Loading(false);
								return;
							}

							// Hashes the ASCII bytes of the password with MD5 and writes each of
							// the 16 bytes as two uppercase hex digits (0x0A → "0A"), giving 32
							// characters. The comparison ignores case, so a lowercase stored
							// digest also matches.
							MD5 _md5 = MD5.Create();
							byte[] bytePassword = Encoding.ASCII.GetBytes(_strs_txtGiftCode[1]);
							byte[] _EncodePassword = _md5.ComputeHash(bytePassword);
							_md5.Dispose();

							StringBuilder _sbMD5Password = new StringBuilder();
							for (int i = 0; i < _EncodePassword.Length; i++)
							{
								_sbMD5Password.Append(_EncodePassword[i].ToString("X2"));
							}

							if (!((string)m_clsUsers.sPassword2).Equals(_sbMD5Password.ToString(), StringComparison.OrdinalIgnoreCase))
							{
								ThongBao("Mật khẩu cấp 2 không đúng");
								Loading(false);
								return;
							}

							string _Magiftcode = _strs_txtGiftCode[0];
							using (clsGiftCodes _cls = new clsGiftCodes())
							{
								_cls.iId_user = m_clsUsers.siId_user;
								_cls.sMa_giftCode = _Magiftcode;
								// SelectOne_MaGiftCode returns the code's GOLD value, and 0 is
								// treated as no such code.
								Int64 _lGold = _cls.SelectOne_MaGiftCode();
								if (_lGold == 0)
								{
									ThongBao("Mã quà tặng không tồn tại");
									Loading(false);
									return;
								}
								// Reloads the user before crediting, so the lock flag and lGold
								// are current. A locked account is sent back to the login/register
								// frame.
								m_clsUsers.SelectOne();
								if (!m_clsUsers.bIsVisible)
								{
									ThongBao("Tài khoản của bạn hiện đang bị tạm khóa! Vui lòng liên hệ với kỹ thuật viên để được hỗ trợ");
									m_bIsDangNhap_DangKy = true;
									Load_KhungDangNhap_DangKyAsync();
									Loading(false);
									return;
								}
								// The code record is saved as invisible first. Then lGold grows by
								// the code's value and the user is saved, so a code worth 50000 on
								// a 10000 balance leaves 60000 in lbTongTien.
								_cls.bIsVisible = false;
								_cls.Update();
								m_clsUsers.lGold = m_clsUsers.lGold + _lGold;
								m_clsUsers.Update();
								ThongBao("+" + _lGold.ToString("N0"));
								// load lại tổng tiền
								lbTongTien.Text = ((Int64)m_clsUsers.lGold).ToString("N0");
							}
						}
						else
						{
                            // Phone-change path: empty input, a number equal to the current
                            // sMobile, and a wrong second password are each rejected before any
                            // lookup.
                            if (_strs_txtGiftCode[0].Equals("", StringComparison.OrdinalIgnoreCase))
                            {
                                ThongBao("Chưa nhập SDT");
                                Loading(false);
                                return;
                            }
     

          

                            if (_strs_txtGiftCode[0].Equals((string)m_clsUsers.sMobile, StringComparison.OrdinalIgnoreCase))
                            {
                                ThongBao("Số điện thoại bạn mới cũ giống nhau");
                                Loading(false);
                                return;
                            }


                            if (_strs_txtGiftCode[1].Equals("", StringComparison.OrdinalIgnoreCase))
                            {
                                ThongBao("Chưa nhập mật khẩu cấp 2");
                                Loading(false);
                                return;
                            }

                            MD5 _md5 = MD5.Create();
                            byte[] bytePassword = Encoding.ASCII.GetBytes(_strs_txtGiftCode[1]);
                            byte[] _EncodePassword = _md5.ComputeHash(bytePassword);
                            _md5.Dispose();

                            StringBuilder _sbMD5Password = new StringBuilder();
                            for (int i = 0; i < _EncodePassword.Length; i++)
                            {
                                _sbMD5Password.Append(_EncodePassword[i].ToString("X2"));
                            }

                            if (!((string)m_clsUsers.sPassword2).Equals(_sbMD5Password.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                ThongBao("Mật khẩu cấp 2 không đúng");
                                Loading(false);
                                return;
                            }


                            if (_strs_txtGiftCode[0].Equals((string)m_clsUsers.sMobile, StringComparison.OrdinalIgnoreCase))
                            {
                                ThongBao("Số điện thoại bạn mới cũ giống nhau");
                                Loading(false);
                                return;
                            }

                            string _sdtMoi = _strs_txtGiftCode[0];

							using (clsUsers _cls = new clsUsers())
							{
                                _cls.sMobile = _sdtMoi;
                                // True when some account already holds the new number, which
                                // blocks the change.
                                bool _bDaDangKy = _cls.SelectOne_With_Mobile();
                                if (_bDaDangKy)
                                {
                                    ThongBao("Số điện thoại đã được đăng ký");
                                    Loading(false);
                                    return;
                                }

                                // Saves the new number on the current user, slides the form down,
                                // then pushes the number into m_vUserInfoView.
                                m_clsUsers.sMobile = _sdtMoi;
                                m_clsUsers.Update();
                                ThongBao("Đổi SĐT thành công");
                                m_vGiftCodeView.HienAnNen(false);
                                await m_vGiftCodeView.TranslateTo(0, 0, 200);
                                m_vGiftCodeView.IsVisible = false;

                                m_vUserInfoView.LoadSDT(_sdtMoi);
                            }

						}
						Loading(false);
					});
					Loading(true);
				};
			}
			// Each open resets the mode flag and background, puts the view on top of other
			// children, and shows it. The background is turned on only after the 300 ms slide
			// finishes.
			m_vGiftCodeView.ttDoiSDT_Giftcode = false;
			m_vGiftCodeView.HienThiTrangThaiDoiSDT_Giftcode(tt);
			m_vGiftCodeView.HienAnNen(false);
			abs.RaiseChild(m_vGiftCodeView);
			m_vGiftCodeView.IsVisible = true;
			await m_vGiftCodeView.TranslateTo(0, -m_dHeight, 300);
			m_vGiftCodeView.HienAnNen(true);
		}
        #endregion
        /// <summary>
        /// Opens the shared combo box with the entries in _strMyComboBox. Its single handler
        /// decides from m_vBongDa_TaoBan_View.trangThai what the chosen item means.
        /// </summary>
        async void Load_MyComboBox(Structs.strMyComboBox _strMyComboBox)
		{
		
			if (m_vMyComboBoxView == null)
			{
				m_vMyComboBoxView = new MyComboBoxView();
				AbsoluteLayout.SetLayoutFlags(m_vMyComboBoxView, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.WidthProportional);
				AbsoluteLayout.SetLayoutBounds(m_vMyComboBoxView, new Rectangle(0, m_dHeight, 1, 1));
				abs.Children.Add(m_vMyComboBoxView);

				m_vMyComboBoxView.SelectedItem += async (o, e) =>
				{
					MyComboBoxViewModel itemSelect = (MyComboBoxViewModel)o;
					if (itemSelect != null)
					{
						// TaoBanBongDa means the item is a match, ChonLoaiBan means a table type,
						// and LuaMuaKhach means a side. Any other state ignores the choice and
						// leaves the box open.
						switch (m_vBongDa_TaoBan_View.trangThai)
						{
							case (byte)CommonPokerGames.BongDaTrangThai.TaoBanBongDa:
								// nếu là trạng thái phòng là tạo bàn>> combobox trận đấu
								m_vBongDa_TaoBan_View.Load_TranDau(itemSelect.id_noiDung, itemSelect.noiDung);
								m_vBongDa_TaoBan_View.id_tranDau = itemSelect.id_noiDung;
								// id_LoaiBan of 0 means no table type is chosen yet. Otherwise the
								// rate is reloaded from the newly chosen match's clsKeoBongDa
								// record.
								if (m_vBongDa_TaoBan_View.id_LoaiBan != 0)
								{
									using (clsKeoBongDa _clsK = new clsKeoBongDa())
									{
										_clsK.iId_keoBongDa = m_vBongDa_TaoBan_View.id_tranDau;
										_clsK.SelectOne();
										switch (m_vBongDa_TaoBan_View.id_LoaiBan)
										{
											case (byte)CommonPokerGames.BongDa_LoaiBan.ChapThangThua:
												m_vBongDa_TaoBan_View.Load_TyLe(_clsK.sTyLeChapThangThua.ToString());
												break;
											case (byte)CommonPokerGames.BongDa_LoaiBan.ChapTaiXiu:
												m_vBongDa_TaoBan_View.Load_TyLe(_clsK.sTyLeChapTaiXiu.ToString());
												break;
											case (byte)CommonPokerGames.BongDa_LoaiBan.KeoXien2:
												// The KeoXien2 and KeoXien4 types always show a
												// fixed "1 : 1" rate instead of one read from the
												// match.
												m_vBongDa_TaoBan_View.Load_TyLe("1 : 1");
												break;
											case (byte)CommonPokerGames.BongDa_LoaiBan.KeoXien4:
												m_vBongDa_TaoBan_View.Load_TyLe("1 : 1");
												break;


										}
									}

								}
								// Closing order: background off, slide down over 200 ms, then
								// hide.
								m_vMyComboBoxView.HienAnNen(false);
								await m_vMyComboBoxView.TranslateTo(0, 0, 200);
								m_vMyComboBoxView.IsVisible = false;
								break;

							case (byte)CommonPokerGames.BongDaTrangThai.ChonLoaiBan:
								// lưu loại bàn
								m_vBongDa_TaoBan_View.id_LoaiBan = (byte)itemSelect.id_noiDung;
								m_vBongDa_TaoBan_View.tenLoaiBan = itemSelect.noiDung;
								// nếu là trạng thái phòng là tạo bàn>> combobox loại bàn
								// kiểm tra loại bàn rồi show tỷ lệ
								using (clsKeoBongDa _clsK = new clsKeoBongDa())
								{
									_clsK.iId_keoBongDa = m_vBongDa_TaoBan_View.id_tranDau;
									_clsK.SelectOne();
									// The box closes only inside a matched case, so an unknown
									// type id leaves it open.
									switch (itemSelect.id_noiDung)
									{
										case (byte)CommonPokerGames.BongDa_LoaiBan.ChapThangThua:
											m_vBongDa_TaoBan_View.Load_TyLe(_clsK.sTyLeChapThangThua.ToString());
											m_vMyComboBoxView.HienAnNen(false);
											await m_vMyComboBoxView.TranslateTo(0, 0, 200);
											m_vMyComboBoxView.IsVisible = false;
											break;
										case (byte)CommonPokerGames.BongDa_LoaiBan.ChapTaiXiu:
											m_vBongDa_TaoBan_View.Load_TyLe(_clsK.sTyLeChapTaiXiu.ToString());
											m_vMyComboBoxView.HienAnNen(false);
											await m_vMyComboBoxView.TranslateTo(0, 0, 200);
											m_vMyComboBoxView.IsVisible = false;
											break;
										case (byte)CommonPokerGames.BongDa_LoaiBan.KeoXien2:
											m_vBongDa_TaoBan_View.Load_TyLe("1 : 1");
											m_vMyComboBoxView.HienAnNen(false);
											await m_vMyComboBoxView.TranslateTo(0, 0, 200);
											m_vMyComboBoxView.IsVisible = false;
											break;
										case (byte)CommonPokerGames.BongDa_LoaiBan.KeoXien4:
											m_vBongDa_TaoBan_View.Load_TyLe("1 : 1");
											m_vMyComboBoxView.HienAnNen(false);
											await m_vMyComboBoxView.TranslateTo(0, 0, 200);
											m_vMyComboBoxView.IsVisible = false;
											break;
									}

								}
								break;

							case (byte)CommonPokerGames.BongDaTrangThai.LuaMuaKhach:
								// nếu là trạng thái phòng là tạo bàn>> combobox mua chủ hay khách
								bool _bIsMua =false;
								// Only the ChuTranh side maps to true. Every other side id passes
								// false to Load_CuaDat.
								if(itemSelect.id_noiDung == (byte)CommonPokerGames.BongDa_CuaDat.ChuTranh)
                                {
									_bIsMua = true;
                                }
                                else
                                {
									_bIsMua = false;
                                }
								m_vBongDa_TaoBan_View.Load_CuaDat(_bIsMua, itemSelect.noiDung);
								
								m_vMyComboBoxView.HienAnNen(false);
								await m_vMyComboBoxView.TranslateTo(0, 0, 200);
								m_vMyComboBoxView.IsVisible = false;
								break;
						}

					}
				};


			}
			
			// Entries are reloaded on every open, so the one view serves every list the table form
			// needs.
			m_vMyComboBoxView.LoadDuLieu(_strMyComboBox.NoiDung, _strMyComboBox.id_NoiDung);
			m_vMyComboBoxView.HienAnNen(false);
			abs.RaiseChild(m_vMyComboBoxView);
			m_vMyComboBoxView.IsVisible = true;
			await m_vMyComboBoxView.TranslateTo(0, -m_dHeight, 200);
			m_vMyComboBoxView.HienAnNen(true);
		}

        /// <summary>
        /// No body, so this event has no effect.
        /// </summary>
        private void DragImageNen_TaiXiuMini_LocationChanging(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// No body, so drag end has no effect.
        /// </summary>
        private void BtnMiniGame_DragEnd(object sender, EventArgs e)
        {
        }

        #region Load_ChatChung
        /// <summary>
        /// Chat rows come from clsChatPoker while the TaiXiuLiveHK view is open, and from clsChat
        /// otherwise. Both give the rows returned by SelectAll_Top50. The chat button stays hidden
        /// while the chat view is shown.
        /// </summary>
        private void BtnChatChung_Clicked(object sender, EventArgs e)
		{
			if(m_vTaiXiuLiveHKView != null && m_vTaiXiuLiveHKView.IsVisible)
            {
				using (clsChatPoker clsPoker = new clsChatPoker())
				{
					System.Data.DataTable dtChat = clsPoker.SelectAll_Top50();
					m_vChatChungView.LoadData(dtChat);
					dtChat.Dispose();
				}
			}
            else
            {
				using (clsChat clsChat = new clsChat())
				{
					System.Data.DataTable dtChat = clsChat.SelectAll_Top50();
					m_vChatChungView.LoadData(dtChat);
					dtChat.Dispose();
				}
			}


			abs.RaiseChild(m_vChatChungView);
			m_vChatChungView.IsVisible = true;

			btnChatChung.IsVisible = false;
        }
        #endregion
        #region Commands
        /// <summary>
        /// Each background button forwards its tap as focus to the matching entry of the
        /// login/register frame.
        /// </summary>
        private void BtnTenDangNhap_KhungDangNhap_DangKy_Clicked(object sender, EventArgs e)
        {
			txtTenDangNhap_KhungDangNhap_DangKy.Focus();
        }

        private void BtnMatKhau_KhungDangNhap_DangKy_Clicked(object sender, EventArgs e)
        {
			txtMatKhau_KhungDangNhap_DangKy.Focus();
		}

        private void BtnNenTenNhanVat_KhungDangNhap_DangKy_Clicked(object sender, EventArgs e)
        {
			txtTenNhanVat_KhungDangNhap_DangKy.Focus();
		}

        private void BtnNenSDT_KhungDangNhap_DangKy_Clicked(object sender, EventArgs e)
        {
			txtSDT_KhungDangNhap_DangKy.Focus();
		}
        #endregion
        #region Load_LichSuBongDa
        /// <summary>
        /// Builds the history view on first use and fills it with the rows Select_With_Select_Top30
        /// returns for the current user. It then slides the view up and closes any spinner left
        /// running before the call.
        /// </summary>
        async void Load_LichSuBongDa()
		{
			if (m_vLichSuBongDaView == null)
			{
				m_vLichSuBongDaView = new LichSuBongDaView();
				AbsoluteLayout.SetLayoutFlags(m_vLichSuBongDaView, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.WidthProportional);
				AbsoluteLayout.SetLayoutBounds(m_vLichSuBongDaView, new Rectangle(0, m_dHeight, 1, 1));
				abs.Children.Add(m_vLichSuBongDaView);
			}

			using (clsBanBongDa _clsBan = new clsBanBongDa())
			{
				_clsBan.iId_user = m_clsUsers.siId_user;
				System.Data.DataTable _dtBan = _clsBan.Select_With_Select_Top30();
				m_vLichSuBongDaView.Load_DuLieuLichSu(_dtBan);
			}

			m_vLichSuBongDaView.HienAnNen(false);
			m_vLichSuBongDaView.IsVisible = true;
			await m_vLichSuBongDaView.TranslateTo(0, -m_dHeight, 200);
			m_vLichSuBongDaView.HienAnNen(true);
			Loading(false);
		}
        #endregion
    }
}
