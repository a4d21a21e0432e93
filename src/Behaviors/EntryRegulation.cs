using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Behaviors
{
    /// <summary>
    /// Keeps an Entry's text to what RegexPattern allows: a change that breaks the pattern puts the
    /// previous text back. Text that already broke it before the change is left alone, so the
    /// revert cannot bounce between two refused texts.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class EntryRegulation : Behavior<Entry>
    {
        public string RegexPattern { get; set; } = "";

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!Regex.IsMatch(e.NewTextValue ?? "", RegexPattern) && Regex.IsMatch(e.OldTextValue ?? "", RegexPattern))
            {
                ((Entry)sender).Text = e.OldTextValue;
            }
        }
    }
}
