/*
 * Models a three-level menu reply: tabList holds tabs, each tab holds categories, and each
 * category holds items, with every list starting empty. Categories and items derive from
 * BindableBase, but only their count goes through SetProperty. A bound view therefore sees count
 * changes made after loading, while the other properties raise no notification.
 */
using System.Collections.Generic;
using Prism.Mvvm;

namespace PelbeNia.Models
{
    public class IC_O_50 : IC_O_00 { }

    public class IC_O_50R : IC_O_00R
    {
        public override string result { get; set; }  = "";
        public override string message { get; set; }  = "";
        public List<IC_O_50R_Tab> tabList { get; set; } = new List<IC_O_50R_Tab>();

    }

    #region STEP1
    public class IC_O_50R_Tab
    {
        public string name { get; set; }
        public string count { get; set; }
        public List<IC_O_50R_Category> categoryList { get; set; } = new List<IC_O_50R_Category>();
    }

    public class IC_O_50R_Category : BindableBase
    {
        public string id { get; set; }
        public string name { get; set; }
        private string _count;

        /// <summary>
        /// SetProperty stores the value and raises PropertyChanged only when the value differs from
        /// the current one.
        /// </summary>
        public string count
        {
            get => _count;
            set => SetProperty(ref _count, value);
        }

        public string image { get; set; }
        public List<IC_O_50R_Item> itemList { get; set; } = new List<IC_O_50R_Item>();
    }
    public class IC_O_50R_Item : BindableBase
    {

        public string id { get; set; }
        public string name { get; set; }
        private string _count;

        public string count
        {
          get => _count;
          set => SetProperty(ref _count, value);
        }
        public string image { get; set; }
        public string color { get; set; }
        /// <summary>
        /// Defaults to an empty string, unlike the other item fields, which stay null when absent.
        /// </summary>
        public string flag { get; set; } = string.Empty;
    }
    #endregion
}
