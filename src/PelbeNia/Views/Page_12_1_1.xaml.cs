/*
 * Code-behind for a page with a horizontally scrolling tab strip, a list view of message items and
 * collapsible stock sections. When the page appears, and whenever the view model's Position
 * changes, it scrolls the tab at that index to the centre of scrTabs. IsScrollingAutomatically is
 * set to true for the length of that scroll. Tap and click handlers pass the tapped view's binding
 * context to the view model's commands, checking CanExecute first. The expand handler rotates a
 * row's arrow image and fades the children of the sibling stack layout in or out.
 */
using PelbeNia.Models;
using PelbeNia.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Toolbox.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_12_1_1 : BasePage
    {
        #region [建構子]

        public Page_12_1_1()
        {
            try
            {
                InitializeComponent();

                Appearing += async (s, e) =>
                {
                    try
                    {
                        // The one-second wait runs before the tab strip is read, so the initial
                        // scroll starts a second after the page appears.
                        await Task.Delay(1000);

                        if (BindingContext is Page_12_1_1_ViewModel viewModel)
                        {
                            if (scrTabs.Content is StackLayout stkTabs)
                            {
                                // Position must be below the tab count: with 4 tabs, Position 3
                                // scrolls to the last tab and Position 4 skips the scroll.
                                if (stkTabs.Children.Count > viewModel.Position)
                                {
                                    viewModel.IsScrollingAutomatically = true;
                                    // A throw here, including from a negative Position in the
                                    // indexer, lands in the empty catch below and is discarded.
                                    await scrTabs.ScrollToAsync(stkTabs.Children[viewModel.Position], ScrollToPosition.Center, animated: true);
                                    viewModel.IsScrollingAutomatically = false;
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                };

                // A Position handler is added every time a Page_12_1_1_ViewModel is assigned as
                // the binding context.
                BindingContextChanged += (bs, be) =>
                {
                    if (BindingContext is Page_12_1_1_ViewModel viewModel)
                    {
                        viewModel.PropertyChanged += async (s, e) =>
                        {
                            // Only Position changes trigger a scroll, so changing
                            // IsScrollingAutomatically inside this handler does not re-enter the
                            // scroll.
                            if (e.PropertyName == nameof(viewModel.Position))
                            {
                                try
                                {
                                    if (scrTabs.Content is StackLayout stkTabs)
                                    {
                                        if (stkTabs.Children.Count > viewModel.Position)
                                        {
                                            viewModel.IsScrollingAutomatically = true;
                                            await scrTabs.ScrollToAsync(stkTabs.Children[viewModel.Position], ScrollToPosition.Center, animated: true);
                                            viewModel.IsScrollingAutomatically = false;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // Clears the flag so that a failed scroll does not leave it
                                    // set to true.
                                    viewModel.IsScrollingAutomatically = false;
                                }
                            }
                        };
                    }
                };
            }
            catch (Exception) { }
        }

        #endregion

        #region [方法]

        /// <summary>
        /// Handles the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //Resize the items when the items source is assigned.
            if (e.PropertyName == nameof(listView.ItemsSource))
            {
                listView.ForceUpdateItemSize(-1);
            }
        }

        /// <summary>
        /// Items the tapped.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Item_Tapped(object sender, EventArgs e)
        {
            // Taps are handled only when the tapped view's binding context is an IC_O_52R_Msg. Any
            // other tap is ignored without notice.
            if (sender is View view)
            {
                if (view.BindingContext is IC_O_52R_Msg item)
                {
                    if (BindingContext is Page_12_1_1_ViewModel viewModel)
                    {
                        if (viewModel.ItemTappedCommand.CanExecute(item))
                        {
                            viewModel.ItemTappedCommand.Execute(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tab the clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Tab_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (sender is View v)
                {
                    if (BindingContext is Page_12_1_1_ViewModel viewModel)
                    {
                        // The tab's binding context is passed on as the command parameter whatever
                        // its type, so TapCommand must check it.
                        if (viewModel.TapCommand.CanExecute(v.BindingContext))
                        {
                            viewModel.TapCommand.Execute(v.BindingContext);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Expands or collapses the stock list clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ExpandStock_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Handled only for an EnhancedButton that sits directly inside a Grid row. The
                // section's content is found in that row's parent grid.
                if (sender is EnhancedButton v)
                {
                    if (v.Parent is Grid gridRow)
                    {
                        EnhancedStackLayout stkChildren = null;
                        bool isCollapse = false;

                        // Uses the first Image in the row as the expand arrow.
                        var item = gridRow.Children.FirstOrDefault(f => f is Image);

                        if (item is Image img)
                        {
                            // A rotation of 270 means the section is collapsed and is now being
                            // expanded. Example: at 270 the arrow turns to 90, the children become
                            // tappable and they fade to 1. At any other angle the arrow turns to
                            // 270, the children stop taking taps and they fade to 0. If the row
                            // has no Image, isCollapse stays false and the section always
                            // collapses.
                            isCollapse = img.Rotation == 270;

                            // The rotation is started and not awaited, so the handler returns at
                            // once while it runs for 500 ms.
                            _ = Task.Run(async () =>
                              {
                                  if (isCollapse)
                                  {
                                      await img.RotateTo(90, 500);
                                  }
                                  else
                                  {
                                      await img.RotateTo(270, 500);
                                  }
                              });
                        }

                        if (gridRow.Parent is Grid grid)
                        {
                            // Uses the first EnhancedStackLayout in the outer grid as the
                            // collapsible content.
                            item = grid.Children.FirstOrDefault(f => f is EnhancedStackLayout);
                            stkChildren = item as EnhancedStackLayout;

                            if (stkChildren is object)
                            {
                                // Input is switched at once, before the fades finish, so a section
                                // that is fading out stops taking taps straight away.
                                stkChildren.InputTransparent = !isCollapse;

                                _ = Task.Run(async () =>
                                  {
                                      // The children fade one after another at 150 ms each. For
                                      // example, 4 children take about 600 ms in all.
                                      foreach (var childItem in stkChildren.Children)
                                      {
                                          if (!isCollapse)
                                          {
                                              await childItem.FadeTo(0, 150);
                                          }
                                          else
                                          {
                                              await childItem.FadeTo(1, 150);
                                          }
                                      }
                                  });
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion
    }
}
