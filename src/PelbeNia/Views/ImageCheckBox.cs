/*
 * Shows a tappable checkbox by stacking two images in the same grid cell and making only one of
 * them visible. A tap flips Checked, and property-change handling swaps the visible image or
 * updates an image source when one of the icon properties changes.
 */
using System;
using System.Runtime.CompilerServices;

using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PelbeNia.Views
{
    public class ImageCheckBox : Grid
    {
        public static BindableProperty EnableIconProperty = BindableProperty.Create("EnableIcon", typeof(string), typeof(ImageCheckBox), "btn_small_radio_on", BindingMode.TwoWay);
        public string EnableIcon
        {
            get { return (string)GetValue(EnableIconProperty); }
            set { SetValue(EnableIconProperty, value); }
        }

        public static BindableProperty DisableIconProperty = BindableProperty.Create("DisableIcon", typeof(string), typeof(ImageCheckBox), "btn_small_radio_off", BindingMode.TwoWay);
        public string DisableIcon
        {
            get { return (string)GetValue(DisableIconProperty); }
            set { SetValue(DisableIconProperty, value); }
        }

        /// <summary>
        /// Checked defaults to true, but the visibility swap only runs when Checked changes, so
        /// until then both images stay visible, with imgEnable drawn over imgDisable.
        /// </summary>
        public static BindableProperty CheckedProperty = BindableProperty.Create("Checked", typeof(bool), typeof(ImageCheckBox), true, BindingMode.TwoWay);
        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        /// <summary>
        /// The starting sources match the EnableIcon and DisableIcon defaults, because the handler
        /// only copies an icon over when that property changes.
        /// </summary>
        CachedImage imgDisable = new CachedImage()
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            Aspect = Aspect.AspectFit,
            Source = "btn_small_radio_off"
        };

        CachedImage imgEnable = new CachedImage()
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Fill,
            Aspect = Aspect.AspectFit,
            Source = "btn_small_radio_on"
        };

        public ImageCheckBox()
        {
            Children.Add(imgDisable);
            Children.Add(imgEnable);

            GestureRecognizers.Add(new TapGestureRecognizer((arg) =>
           {
               // Flipping Checked goes through SetValue, so the change reaches TwoWay bindings and
               // the visibility swap in OnPropertyChanged.
               Checked = !Checked;
           }));
        }
        /// <summary>
        /// Each branch compares against a property's PropertyName, so the two icons and the checked
        /// state update separately; any exception is swallowed.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);

                if (propertyName == DisableIconProperty.PropertyName)
                {
                    imgDisable.Source = DisableIcon;
                }
                else if (propertyName == EnableIconProperty.PropertyName)
                {
                    imgEnable.Source = EnableIcon;
                }
                else if (propertyName == CheckedProperty.PropertyName)
                {
                    imgEnable.IsVisible = Checked;
                    imgDisable.IsVisible = !Checked;
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
