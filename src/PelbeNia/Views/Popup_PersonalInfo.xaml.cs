/*
 * A popup that collects a mobile number, birthday, email and gender. On confirm it checks the
 * formats, and on success it closes and raises Confirmed; cancel closes it and raises Canceled.
 * Callers read the entered values through the public properties once one of these events fires.
 */
using System;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Toolbox.Interface;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    /// <summary>
    /// 首頁的個人資料提示：手機、生日、Email 與性別，留白的欄位不會覆蓋原資料。
    /// 確認或取消時先關閉自己，再通知（接著顯示的導覽彈窗才不會被關掉）。
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Popup_PersonalInfo : PopupPage
    {
        public event EventHandler Confirmed;

        public event EventHandler Canceled;

        public string Mobile => txtMobile.Text;

        /// <summary>
        /// 生日 yyyy/MM/dd
        /// </summary>
        public string Birthdat => txtBirthday.Text;

        /// <summary>
        /// Email is trimmed both for validation and for callers, but Mobile is returned exactly as
        /// typed.
        /// </summary>
        public string Email => txtEmail.Text?.Trim();

        /// <summary>
        /// "M" 男性、"F" 女性，未選為空字串
        /// </summary>
        public string Gender { get; private set; } = "";

        public Popup_PersonalInfo()
        {
            InitializeComponent();
        }

        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Birthdat reads this text field, so picking a date is what fills it in the yyyy/MM/dd
            // form.
            txtBirthday.Text = e.NewDate.ToString("yyyy/MM/dd");
        }

        void Gender_Clicked(object sender, EventArgs e)
        {
            // Any sender other than btnMale counts as female. Both buttons are relabelled so that
            // only the chosen one carries the check mark.
            Gender = sender == btnMale ? "M" : "F";
            btnMale.Text = (Gender == "M" ? "✓ " : "") + "男性";
            btnFemale.Text = (Gender == "F" ? "✓ " : "") + "女性";
        }

        /// <summary>
        /// 同我的設定：手機須為 09 開頭的十碼、Email 須符合格式，不符時提示且不關閉。
        /// </summary>
        async void Confirm_Click(object sender, EventArgs e)
        {
            // Empty fields skip their check. Mobile is tested first, so only one message shows at
            // a time. For example, 0912345678 matches: a 0, one 9 for 9+, then eight digits.
            var error = !string.IsNullOrEmpty(Mobile) && !Regex.IsMatch(Mobile, @"^09+[0-9]{8}$") ? "手機號碼不符合格式"
                : !string.IsNullOrEmpty(Email) && !Email.CheckEmail() ? "Email不符合格式" : null;
            if (error != null)
            {
                DependencyService.Get<IDevice>().ToastMessage(error);
                return;
            }
            await Navigation.PopPopupAsync();
            Confirmed?.Invoke(this, e);
        }

        async void Cancel_Click(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
            Canceled?.Invoke(this, e);
        }
    }
}
