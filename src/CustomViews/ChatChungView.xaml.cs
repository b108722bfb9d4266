/*
 * Shows a chat panel sized from one height value, fills its list from a DataTable and raises
 * events for sending and closing. LoadData, XoaNoiDung and XoaTatCa are called by the host;
 * LoadData and XoaTatCa replace the bound collection rather than editing it. The send handler
 * checks the text with two CheckString tests before raising Chat, passing the message text as the
 * event sender. The close button hides the view and raises Close.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using GalmeVio.StaticClasses;
using GalmeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalmeVio.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatChungView : ContentView
    {
        public event EventHandler Chat;
        public event EventHandler Close;
        ObservableCollection<ChatModel> model { get; set; }
        public ChatChungView(double h)
        {
            InitializeComponent();
            // With h = 400, the list and its backing button are 185 wide by 245 tall starting at y
            // 15, and the input row sits at y 260.
            AbsoluteLayout.SetLayoutBounds(btnNenChat, new Rectangle(0, 15, (h * 0.5) - 15, (0.75 * h) - 55));
            AbsoluteLayout.SetLayoutBounds(lst, new Rectangle(0, 15, (h * 0.5) - 15, (0.75 * h) - 55));
            AbsoluteLayout.SetLayoutBounds(btnClose, new Rectangle((h * 0.5) - 30, 0, 30, 30));
            AbsoluteLayout.SetLayoutBounds(btnNenNoiDungChat, new Rectangle(0, (h * 0.75) - 40, (0.5 * h) - 15, 35));
            AbsoluteLayout.SetLayoutBounds(txtNoiDung_Chat, new Rectangle(0, (h * 0.75) - 40, (0.5 * h) - 15, 35));
            AbsoluteLayout.SetLayoutBounds(btnSend_Chat, new Rectangle((0.5 * h) - 55, (0.75 * h) - 40, 40, 40));
        }
        public void XoaNoiDung()
        {
            txtNoiDung_Chat.Text = "";
        }
        public void XoaTatCa()
        {
            model = new ObservableCollection<ChatModel>() { };
            lst.ItemsSource = model;
        }
        public void LoadData(DataTable dt)
        {
            model = new ObservableCollection<ChatModel>() { };
            // Rows are read from last to first, so row 0 ends up as the bottom item of the list.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                model.Add(new ChatModel()
                {
                    userName = (string)dt.Rows[i]["fullName"] + ": ",
                    noiDung = (string)dt.Rows[i]["noiDung"]
                });
            }
            lst.ItemsSource = model;
            // The table is disposed here, so the caller must not use it after this call.
            dt.Dispose();
            lst.ScrollTo(lst.ItemsSource.Cast<Object>().LastOrDefault(), ScrollToPosition.End, true);
        }

        private void BtnClose_Clicked(object sender, EventArgs e)
        {
            IsVisible = false;
            txtNoiDung_Chat.Text = "";
            Close?.Invoke(sender, e);
        }

        private void BtnSend_Chat_Clicked(object sender, EventArgs e)
        {
            if (txtNoiDung_Chat.Text.Equals("", StringComparison.OrdinalIgnoreCase))
                return;
            if(!CheckString.CheckSqlInjection(txtNoiDung_Chat.Text))
            {
                txtNoiDung_Chat.Text = "";
                return;
            }    
            // When this check fails, Chat still fires, but with an empty string as the sender.
            if(!CheckString.CheckChuBay(txtNoiDung_Chat.Text))
                Chat?.Invoke("", e);
            else
                Chat?.Invoke(txtNoiDung_Chat.Text, e);
            txtNoiDung_Chat.Text = "";
        }

        private void BtnNenNoiDungChat_Clicked(object sender, EventArgs e)
        {
            _ = txtNoiDung_Chat.Focus();
        }
    }
}
