/*
 * Turns a ranking DataTable into rows for the view's list, giving the first three rows medal
 * images and colours and every row an avatar chosen by level. It also shows or hides a background
 * label, and closes itself with a short animation.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using GalmeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BangXepHangView : ContentView
	{
		/// <summary>
		/// Replaced with a new collection on each LoadDuLieu call.
		/// </summary>
		ObservableCollection<BangXepHangViewModel> BangXepHangModel { get; set; }

		public BangXepHangView ()
		{
			InitializeComponent ();
		}

		public void LoadDuLieu(DataTable _dt)
		{
			BangXepHangModel = new ObservableCollection<BangXepHangViewModel> ();

			// Rows are ranked in table order, so row 0 gets the first medal.
			for (int i = 0; i < _dt.Rows.Count; i++) {
				bool isVisibleImgSTT = false;
				bool isVisibleSTT = false;
				string imgSTT = null;
				Color MauChu = Color.FromHex ("#eeeeee");

				if (i.Equals (0)) {
					imgSTT = "top1.png";
					isVisibleImgSTT = true;
					isVisibleSTT = false;
					MauChu = Color.FromHex ("#ca170f");
				} else if (i.Equals (1)) {
					imgSTT = "top2.png";
					isVisibleImgSTT = true;
					isVisibleSTT = false;
					MauChu = Color.FromHex ("#b94f74");
				} else if (i.Equals (2)) {
					imgSTT = "top3.png";
					isVisibleImgSTT = true;
					isVisibleSTT = false;
					MauChu = Color.FromHex ("#ff968a");
				} else {
					imgSTT = null;
					isVisibleImgSTT = false;
					isVisibleSTT = true;
					MauChu = Color.FromHex ("#eeeeee");
				}
				string IMG = "NongDanAvata.png";
				// The cast needs id_level to be stored as int, otherwise it throws
				// InvalidCastException.
				int IdLevel = (int)_dt.Rows [i] ["id_level"];

				// Checked from the top down, so level 25 gets ChanhTongAvata and level 10 or lower
				// keeps NongDanAvata.
				if (IdLevel > 40) {
					IMG = "TongDocAvata.png";
				} else if (IdLevel > 30) {
					IMG = "TriPhuAvata.png";
				} else if (IdLevel > 20) {
					IMG = "ChanhTongAvata.png";
				} else if (IdLevel > 10) {
					IMG = "LyTruongAvata.png";
				}

				BangXepHangModel.Add (new BangXepHangViewModel {
					stt = (i + 1).ToString (),
					IMG = IMG,
					NhanVat = (string)_dt.Rows [i] ["fullName"],
					NoiDung = Convert.ToInt64(_dt.Rows [i] ["gold"].ToString()).ToString("N0"),

					imgSTT = imgSTT,
					isVisibleImgSTT = isVisibleImgSTT,
					isVisibleSTT = isVisibleSTT,
					MauChu = MauChu,
				});
			}
			lst.ItemsSource = BangXepHangModel;

			// The table is disposed once it has been read, so callers should not use it
			// afterwards.
			_dt.Dispose ();

		}

		public void HienAnNen(bool tt)
		{
			lbNen.IsVisible = tt;
		}

		async void BtnClose_Clicked(object sender, EventArgs e)
		{
			lbNen.IsVisible = false;
			// Moves the view back to its origin over 200 ms, then hides it.
			await this.TranslateTo (0, 0, 200);
			this.IsVisible = false;
		}
	}
}
