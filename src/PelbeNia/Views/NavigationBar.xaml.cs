/*
 * A reusable navigation bar that shows a title and a back button. Title and ShowMenu are bindable,
 * and OnPropertyChanged pushes their new values into the named XAML controls. A back tap first
 * runs BackCommand when it allows execution, then raises Backed, so subscribers hear every tap
 * even if no command is set or it declines.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBar : ContentView
    {
        #region Event
        /// <summary>
        /// Raised after BackCommand on every back tap, whether or not the command ran.
        /// </summary>
        public event EventHandler Backed;
        protected void OnBacked(EventArgs e)
               => Backed?.Invoke(this, e);
        #endregion
        #region Property
        public bool CustomBack { get; set; }
        public bool BackVisible { get; set; } = true;
        /// <summary>
        /// Defaults to an empty string, so the label starts blank until a title is set or bound.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationBar), string.Empty, BindingMode.TwoWay);
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public static readonly BindableProperty BackCommandProperty = BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(NavigationBar), null, BindingMode.TwoWay);
        public ICommand BackCommand
        {
            get { return (ICommand)GetValue(BackCommandProperty); }
            set { SetValue(BackCommandProperty, value); }
        }
        public static readonly BindableProperty ShowMenuProperty = BindableProperty.Create(nameof(ShowMenu), typeof(bool), typeof(NavigationBar), true, BindingMode.TwoWay);
        public bool ShowMenu
        {
            get { return (bool)GetValue(ShowMenuProperty); }
            set { SetValue(ShowMenuProperty, value); }
        }
        #endregion
        public NavigationBar()
        {
            InitializeComponent();
            // By default the back button runs the page's own BackCommand; a page binding BackCommand replaces this.
            SetBinding(BackCommandProperty, new Binding(nameof(BackCommand)));
            LayoutChanged += (sender, e) =>
            {
            };

            backButton.Clicked += (sender, e) =>
            {
                // The command is queried and run with a null parameter; a null or refusing command
                // is skipped without error.
                if (BackCommand != null && BackCommand.CanExecute(null))
                {
                    BackCommand.Execute(null);
                }
                // Passes the click's own EventArgs through to Backed subscribers.
                OnBacked(e);
            };
        }
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Any route that sets Title, whether its setter or a binding, ends here, which keeps
            // titleLabel in step.
            if (propertyName == TitleProperty.PropertyName)
            {
                titleLabel.Text = Title;
            }
            else if (propertyName == ShowMenuProperty.PropertyName)
            {
                // Only opacity and touch change, so the button keeps its place in the layout and
                // its IsVisible binding is untouched; hidden, it takes no taps.
                backButton.Opacity = ShowMenu ? 1 : 0;
                backButton.InputTransparent = !ShowMenu;
            }
        }
    }
}
