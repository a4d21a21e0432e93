/*
 * Code-behind for a page with a Syncfusion list view and a scrollable strip of tabs, passing user
 * taps on to commands of the page's view model. The strip is kept scrolled so that the child at
 * the view model's Position sits in the centre. This happens once, a second after the page
 * appears, and again each time the view model reports a change to Position.
 * IsScrollingAutomatically is true while each animated scroll runs and is set back to false
 * afterwards. Tab taps go to TapCommand, while list item taps and button clicks go to
 * ItemTappedCommand.
 */
using System;
using Xamarin.Forms;

#pragma warning disable CS0108 // 方法會有衝突
#pragma warning disable CS0114 // 方法會影藏預設行為
namespace PelbeNia.Views {
[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class Page_12_1_2 : BasePage {

    public Page_12_1_2()
    {
        try{
        InitializeComponent ();
        // The generator is assigned after InitializeComponent, because listView only exists once
        // the XAML has loaded.
        listView.ItemGenerator = new ItemGeneratorExt(listView);
        Appearing += async (s, e) =>  {
            try {
                // The scroll waits one second after Appearing and then reads Position at that
                // moment.
                await System.Threading.Tasks.Task.Delay(1000);
                var vm = BindingContext as ViewModels.Page_12_1_2_ViewModel;
                if (vm != null) {
                    var f = ( scrTabs.Content as Xamarin.Forms.StackLayout);
                    // Position indexes the StackLayout's children, so with 5 tabs a Position of 5
                    // or more skips the scroll instead of indexing past the end.
                    if (f.Children.Count > vm.Position) {
                        vm.IsScrollingAutomatically = true;
                        await scrTabs.ScrollToAsync(f.Children[vm.Position], ScrollToPosition.Center, true);
                        vm.IsScrollingAutomatically = false;
                    }
                }
            } catch (Exception ex) {
            }
        };

        BindingContextChanged  += (bs, be) =>  {
            var vm = BindingContext as ViewModels.Page_12_1_2_ViewModel;
            if (vm != null) {
                // A new PropertyChanged handler is attached each time the binding context changes
                // to a view model of this type.
                vm.PropertyChanged += async (s,e) =>  {
                    if (e.PropertyName == "Position") {
                        try {
                            var f = (scrTabs.Content as Xamarin.Forms.StackLayout);
                            if (f.Children.Count > vm.Position) {
                                vm.IsScrollingAutomatically = true;
                                await scrTabs.ScrollToAsync(f.Children[vm.Position], ScrollToPosition.Center, true);
                                vm.IsScrollingAutomatically = false;
                            }
                        } catch (Exception ex) {
                            // Resetting the flag here keeps it false when the scroll throws.
                            vm.IsScrollingAutomatically = false;
                        }
                    }
                };
            }
        };
        }catch(Exception ex){}
    }


    public void Item_Tapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e) {
        var vm = BindingContext as ViewModels.Page_12_1_2_ViewModel;
        // Only items of type Models.IC_O_52R_Msg reach the command, and other item types are
        // ignored.
        if (vm != null && (e.ItemData is Models.IC_O_52R_Msg)) {
            if (vm.ItemTappedCommand.CanExecute(e.ItemData)) {
                vm.ItemTappedCommand.Execute(e.ItemData);
            }
        }
    }

    private void Tab_Clicked(object sender, EventArgs e) {
        try {
            var tab = sender as Xamarin.Forms.View;
            if (tab != null) {
                var vm = BindingContext as ViewModels.Page_12_1_2_ViewModel;
                if (vm != null) {
                    // The tapped tab's own BindingContext, not the page's, is passed as the
                    // command parameter.
                    if (vm.TapCommand.CanExecute(tab.BindingContext)) {
                        vm.TapCommand.Execute(tab.BindingContext);
                    }
                }
            }
        } catch (Exception ex) {
        }
    }

    void Button_Clicked(object sender, EventArgs e) {
        try {
            var btn = sender as Xamarin.Forms.View;
            if (btn != null) {
                var vm = BindingContext as ViewModels.Page_12_1_2_ViewModel;
                if (vm != null) {
                    // A button inside an item passes that item's binding context to the same
                    // command that list taps use, but without the type check that Item_Tapped
                    // applies.
                    if (vm.ItemTappedCommand.CanExecute(btn.BindingContext)) {
                        vm.ItemTappedCommand.Execute(btn.BindingContext);
                    }
                }
            }
        } catch (Exception ex) {
        }
    }
}
}
