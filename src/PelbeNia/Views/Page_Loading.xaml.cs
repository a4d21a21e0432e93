/*
 * Holds check-box state for option rows and drives a loading page. OptionCheckBoxInfo treats a
 * check-mark label's visibility as the checked flag and mirrors it into the linked
 * CheckBoxOptionObject as "1" or "0". Page_Loading polls the shared DataCentre every half second
 * to animate its icon and show a timeout panel, whose button ends the loading state.
 */
using PRISALIN.Support;
using System;
using System.Collections.Generic;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    public class OptionCheckBoxInfo
    {
        public Label Check { get; set; }
        public Label CurrentLabel { get; set; }
        public CheckBoxOptionObject OptionObject = null;
        public bool IsLastCheckOn = false;
        public List<Label> LabelList = new List<Label>();

        public int RowIndex { get; set; } = -1;
        public int LastestTappedBoxNo { get; set; } = -1;

        /// <summary>
        /// Checked means the check label is visible. With no label, the getter returns false and
        /// the setter does nothing, so OptionObject is not updated either.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                if (Check == null)
                {
                    return false;
                }
                else
                {
                    return Check.IsVisible;
                }
            }
            set
            {
                if (Check == null)
                {
                    return;
                }

                if (OptionObject != null)
                {
                    OptionObject.IsChooes = value ? "1" : "0";
                }
                Check.IsVisible = value;
            }
        }
    }

    public class CheckBoxOptionObject
    {
        public string conditionName = "";
        public string conditionId = "";
        public string IsChooes = "0";
        public string classId = "";
        public List<string> defaultValues = new List<string>();
        public List<string> selectionValues = new List<string>();
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_Loading : ContentPage
    {
        /// <summary>
        /// Each icon's Code is the numeric value of the next icon, so the icons cycle A, B, C, then
        /// A again.
        /// </summary>
        enum LoadingIcon
        {
            [Code("1"), Description("loading_run1")]
            A,
            [Code("2"), Description("loading_run2")]
            B,
            [Code("0"), Description("loading_run3")]
            C
        }

        private LoadingIcon CurrentIcon;

        public Page_Loading()
        {
            InitializeComponent();

            // Returning true keeps the timer repeating; ticks while not loading change nothing.
            Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
            {
                if (DataCentre.GetInstance().IsLoading == true)
                {
                    // The timeout panel appears once loading has lasted over six seconds, so at
                    // 6.5 seconds it is shown.
                    stkTimeout.IsVisible = (DateTime.Now - DataCentre.GetInstance().LoadingAppearingTime).TotalSeconds > 6;

                    // For example, from B, Code "2" gives 2, which casts to C.
                    CurrentIcon = (LoadingIcon)CurrentIcon.GetCode().GetInt(0);
                    imgLoadingIcon.Source = CurrentIcon.GetDescription();
                }

                return true;
            });
        }

        private void EnhancedButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The panel is hidden here as well, because timer ticks only update it while
                // loading.
                DataCentre.GetInstance().HideLoading();
                this.stkTimeout.IsVisible = false;
            }
            catch (Exception)
            {
            }
        }
    }
}
