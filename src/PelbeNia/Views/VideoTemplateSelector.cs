/*
 * Chooses a template per item in a Xamarin.Forms templated view: IC_O_VideoViewData items get the
 * single or double web view template by their singleMode flag, and everything else gets the single
 * one.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Prism.Services;
using System.Net.Http;
using PelbeNia.ViewModels;
using PelbeNia.Models;
using Utility;

namespace PelbeNia.Views
{
    public class VideoTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Both templates must be assigned from outside; left unset, the selector returns null.
        /// </summary>
        public DataTemplate SingleWebViewTemplate { get; set; }
        public DataTemplate DoubleWebViewTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                // The "as" cast yields null for a null item or any other type, which leads to the
                // fallback branch.
                var pickedItem = item as IC_O_VideoViewData;


                if (pickedItem != null)
                {
                    if (pickedItem.singleMode)
                    {
                        return SingleWebViewTemplate;
                    }
                    else
                    {
                        return DoubleWebViewTemplate;
                    }
                }
                else
                {
                    return SingleWebViewTemplate;
                }
            }
            catch (Exception)
            {
                return SingleWebViewTemplate;
            }
        }
    }
}
