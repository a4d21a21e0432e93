/*
 * Builds the disclaimer page's text and records the user's agreement. The constructor fills
 * Content with a fixed sequence of white text spans sized by the fontSizeMicro resource, separated
 * by newline spans, and the page shows it through the Content binding. AgreeCommand clears
 * Settings.ShowDisclaimerState, which the login page checks to decide whether to route here, and
 * then resets navigation to the main page. AppearingCommand hides the loading indicator left
 * running by the login flow and reports the disclaimer view through IDataFridgeCentre.
 */
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using PRISALIN.Support;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// NavigationService, PageDialogService, DependencyService, Title and AppearingCommand come
    /// from Page_Base_ViewModel and are all set in the constructor.
    /// </summary>
    public class Page_0_1_5_ViewModel : Page_Base_ViewModel
    {
        private FormattedString _content;
        public FormattedString Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value); }
        }
        public ICommand AgreeCommand { get; set;}

        /// <summary> [ 建構子 ] </summary>
        public Page_0_1_5_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            // The empty string converts implicitly to a FormattedString, so Spans exists to append
            // to; the field is assigned directly, bypassing SetProperty.
            _content = "";
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            // The heading text is also added as the first span below, so it appears both as the
            // title and in the body.
            Title = "免責聲明";
            // Each text span reads fontSizeMicro from the application resources, which must exist
            // and hold a double; otherwise the lookup or cast throws and the view model cannot be
            // built.
            Content.Spans.Add(
                new Span 
                { 
                    ForegroundColor = Color.White,
                    FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                    Text = "免責聲明"
                }
                );
            // Each paragraph is followed by a plain newline span and then a newline span with
            // FontSize 10, so the second, smaller blank line sets the gap between paragraphs.
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=10 });
            Content.Spans.Add(
                new Span 
                { 
                    ForegroundColor = Color.White,
                    FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                    Text = "歡迎您使用範例公司(以下稱「本公司」)所提供的各項金融資訊服務，為維護使用者的權益，使用本公司APP(以下稱「本系統」)前，請詳細閱讀以下聲明，任何使用本系統之行為，將視為使用者已同意並了解本系統應注意事項及本公司各項聲明："
                }
                );
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=10 });
            Content.Spans.Add(
                new Span 
                { 
                    ForegroundColor = Color.White,
                    FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                    Text = "一、本系統各類型資料更新時段以證券交易所公告及合作資訊廠商之更新時間為準，可能因各式人為操作疏失、軟硬體設備故障或不可抗力之因素導致傳輸無法使用、遲延、或造成任何資料內容(包括文字、數字、圖片、聲音、影像)遺失中斷、暫停、缺漏、更新延誤或儲存上之錯誤，本公司均不負任何損害賠償及法律上之任何責任。"
                }
                );                          
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=10 });
            Content.Spans.Add(
                new Span 
                {
                    ForegroundColor = Color.White,
                    FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                    Text = "二、本系統提供之新聞、行情資訊、選股條件、依選股條件產出之各類資訊、或其他相關資料內容，均為資訊合作廠商提供，部分功能或頁面，亦可能提供外部鏈結到其他外部網站。本公司雖盡力使用可靠且廣泛的資訊，但不保證各項資訊之完整性及正確性。"
                }
                );                         
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=10 });
            Content.Spans.Add(new Span() 
            { 
                ForegroundColor = Color.White, 
                FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                Text = "三、本系統所提供之資料僅提供使用者輔助參考，不得作為任何交易行為之唯一依據，使用者若依本系統資料進行任何投資行為，應審慎評估所產生之風險並自行負擔投資盈虧。" 
            });
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=10 });
            Content.Spans.Add(new Span() 
            {
                ForegroundColor = Color.White,
                FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                Text = "四、本系統不得視為買賣有價證券或其他金融商品的要約或要約之引誘。本公司對於使用者因採用本系統所做之任何投資行為所導致之直接或間接損失，均不負任何損害賠償及法律上之責任。" });               
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=10 });
            Content.Spans.Add(
                new Span 
                { 
                    ForegroundColor = Color.White,
                    FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                    Text = "五、隱私權聲明"
                }
                );
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            // Inside the privacy section the spacer newline uses FontSize 5, leaving tighter gaps
            // between its sub-items than between the numbered sections.
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=5 });
            Content.Spans.Add(new Span() 
            { 
                ForegroundColor = Color.White,
                FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                Text = "本公司對於您所提供之資料，會嚴格保護。除事先經您本人同意或依照相關法律規定，本公司不會將您提供之資料提供給任何第三人，或移作其他目的使用。相關資料保護政策說明如下："
            });
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=5 });
            Content.Spans.Add(new Span() 
            { 
                ForegroundColor = Color.White,
                FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                Text = " 1. (一)本公司個人資料之蒐集"
            });
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=5 });
            Content.Spans.Add(
                new Span 
                {
                    ForegroundColor = Color.White,
                    FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                    Text = " 2. 當您參與本公司線上活動、加入會員或其他相關服務時，因服務性質的不同，本公司可能會請您提供姓名、身分證字號、住址、電話、電子信箱或其他相關資料。本公司也可能會保留您在本網站瀏覽或查詢時，伺服器自行產生的相關記錄，但不包含您的IP位址、使用時間、紀錄等。"
                }
                );             
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=5 });
            Content.Spans.Add(new Span() 
            {
                ForegroundColor = Color.White,
                FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                Text = " 1. (二)個人資料儲存之安全性"});            
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=5 });
            Content.Spans.Add(
                new Span 
                {
                    ForegroundColor = Color.White,
                    FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                    Text = " 2. 本公司致力透過各種安全技術及管理措施保護您個人資料的安全，避免未經授權的存取、使用或揭露。您的個人資料儲存在本公司授權之少數人員可存取且管制嚴密之電腦伺服器中，並透過防火牆等技術保障您的隱私及網路交易安全，且在您個人識別資料傳輸過程中，亦會透過加密方式加以保護。"
                }
                );  
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=5 });
            Content.Spans.Add(new Span() 
            { 
                ForegroundColor = Color.White, 
                FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                Text = "1. (三)自我保護措施"
            });                  
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=5 });
            Content.Spans.Add(new Span() 
            {
                ForegroundColor = Color.White,
                FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                Text = "2. 請妥善保管您的帳號、憑證、網路交易密碼及其他個人資料，切勿任意提供與第三人。在您使用完畢本網站所提供之各項服務功能後，請務必記得登出帳戶，若您是與他人共享電腦或使用公用電腦，請切記使用完畢後要關閉瀏覽器視窗，以防止他人讀取您的個人資料。"
            });
            Content.Spans.Add(new Span() { Text = Environment.NewLine });
            // The spacer returns to FontSize 10 before the closing section, matching the gaps
            // between the earlier numbered sections.
            Content.Spans.Add(new Span() { Text = Environment.NewLine, FontSize=10 });
            Content.Spans.Add(new Span() 
            {
                ForegroundColor = Color.White,
                FontSize = (double)Application.Current.Resources["fontSizeMicro"],
                Text = "六、本聲明如有未盡說明之事項，悉依主管機關之相關法令辦理。使用者同意本公司保留修改本聲明之權利，且不另行個別通知使用者。"
            });           

            // Clearing ShowDisclaimerState makes every later successful login in Page_0_1_2 skip
            // this page and go straight to Page_1_1_1.
            AgreeCommand = new DelegateCommand(async() => {
                Settings.ShowDisclaimerState = false;       
                // The absolute path replaces the navigation stack, so back from the main page does
                // not return here or to the login page.
                await NavigationService.NavigateAsync($"/NavigationPage/Page_1_1_1");
            });
            // This runs on every appearance, so the disclaimer event is reported each time the
            // page is shown.
            AppearingCommand = new DelegateCommand(async () =>
            {
                // Request02 on the login page shows a loading indicator and does not hide it on
                // success, so it is hidden here once this page appears.
                await HideLoading();

                //DataFridge
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.disclaimer, "");
            });
        }
    }
}
