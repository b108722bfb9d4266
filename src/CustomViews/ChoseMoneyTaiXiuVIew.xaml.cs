/*
 * A bet-amount picker that builds a total either from fixed-increment buttons or from typed
 * digits, and hands that amount to subscribers when the user confirms. The running total lives in
 * TongSoTienCuoc, and each increment button adds to it and rewrites the entry using "N0" grouping.
 * Confirming parses the entry text when it is non-empty, raises ChonSoTienDatCuoc, then resets
 * both the total and the entry. Focusing the entry strips grouping separators for editing, and
 * completing it regroups the digits.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalmeVio.Classes;

namespace GalmeVio.CustomViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChoseMoneyTaiXiuVIew : ContentView
	{
		/// <summary>
		/// Running total. Buttons add to it, confirm overwrites it from the entry text, and it
		/// returns to 0 after each raise.
		/// </summary>
		public long TongSoTienCuoc;
		/// <summary>
		/// Subscribers receive the amount as the sender argument (a boxed long), not in the event
		/// args.
		/// </summary>
		public event EventHandler ChonSoTienDatCuoc;
		public ChoseMoneyTaiXiuVIew(double _h)
		{
			InitializeComponent();

			TongSoTienCuoc = 0;
			AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0, 0, 1, 1));
			// Sizes scale with _h. For example, _h = 500 gives a 485×100 amount grid and a 150×100
			// action grid placed at x = 485.
			AbsoluteLayout.SetLayoutBounds(gridOSoTien, new Rectangle(0, 0, 0.97 * _h, 0.2 * _h));
			AbsoluteLayout.SetLayoutBounds(gridOThaoTac, new Rectangle(0.97 * _h, 0, 0.3 * _h, 0.2 * _h));
			txtNhapSoTien.FontSize = 0.03 * _h;
		}
		//Chọn tiền
		void BtnDongY_Clicked(System.Object sender, System.EventArgs e)
		{
			//Lấy ra số tiền - Lấy trong textbox
			if (this.txtNhapSoTien.Text != null && this.txtNhapSoTien.Text != "")
			{
				// Separator dots and commas are removed so the formatted text parses as a plain number.
				TongSoTienCuoc = Convert.ToInt64(this.txtNhapSoTien.Text.ToString().Replace(".", "").Replace(",", ""));
			}
			//Đưa ra bên ngoài cho Services thực hiện
			ChonSoTienDatCuoc?.Invoke(TongSoTienCuoc, e);

			//Clear lại ô nhập
			TongSoTienCuoc = 0;
			this.txtNhapSoTien.Text = "";
		}

		void Btn1k_Clicked(System.Object sender, System.EventArgs e)
		{
			TongSoTienCuoc += 1000;
			// For example, 1000 then 5000 gives 6000, shown as "6,000" or "6.000" depending on the
			// culture. This is why both separators are stripped before parsing.
			txtNhapSoTien.Text = TongSoTienCuoc.ToString("N0");
		}

		void Btn5k_Clicked(System.Object sender, System.EventArgs e)
		{
			TongSoTienCuoc += 5000;
			txtNhapSoTien.Text = TongSoTienCuoc.ToString("N0");
		}

		void Btn10k_Clicked(System.Object sender, System.EventArgs e)
		{
			TongSoTienCuoc += 10000;
			txtNhapSoTien.Text = TongSoTienCuoc.ToString("N0");
		}

		void Btn50k_Clicked(System.Object sender, System.EventArgs e)
		{
			TongSoTienCuoc += 50000;
			txtNhapSoTien.Text = TongSoTienCuoc.ToString("N0");
		}

		void Btn100k_Clicked(System.Object sender, System.EventArgs e)
		{
			TongSoTienCuoc += 100000;
			txtNhapSoTien.Text = TongSoTienCuoc.ToString("N0");
		}

		void Btn500k_Clicked(System.Object sender, System.EventArgs e)
		{
			TongSoTienCuoc += 500000;
			txtNhapSoTien.Text = TongSoTienCuoc.ToString("N0");
		}

		void Btn1m_Clicked(System.Object sender, System.EventArgs e)
		{
			TongSoTienCuoc += 1000000;
			txtNhapSoTien.Text = TongSoTienCuoc.ToString("N0");
		}

		void Btn5m_Clicked(System.Object sender, System.EventArgs e)
		{
			TongSoTienCuoc += 5000000;
			txtNhapSoTien.Text = TongSoTienCuoc.ToString("N0");
		}

		void TxtNhapSoTien_Completed(System.Object sender, System.EventArgs e)
		{
			if (txtNhapSoTien.Text != null)
				this.txtNhapSoTien.MaxLength = 11;

			if (!string.IsNullOrEmpty(txtNhapSoTien.Text))
				txtNhapSoTien.Text = Convert.ToInt64(this.txtNhapSoTien.Text.Replace(".", "").Replace(",", "")).ToString("N0");
		}

		void TxtNhapSoTien_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
		{
			if (txtNhapSoTien.Text != null)
			{
				this.txtNhapSoTien.Text = txtNhapSoTien.Text.Replace(".", "").Replace(",", "");
			}
			// Nine raw digits while editing. Completion raises the limit to 11, which leaves room
			// for the two separators that "N0" adds to a 9-digit number.
			this.txtNhapSoTien.MaxLength = 9;
		}
	}
}
