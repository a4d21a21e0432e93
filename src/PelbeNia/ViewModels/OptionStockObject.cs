/*
 * Holds one watch-list row's display values (name, price, colour, quote, chart image, edit flag
 * and group), with sample values as defaults. Each setter stores the value through
 * BindableBase.SetProperty and then raises this class's own PropertyChanged event as well.
 */
using Prism.Mvvm;
using PRISALIN.Support.Extensions;
using System.ComponentModel;
using Xamarin.Forms;
using PRISALIN.Support;

namespace PelbeNia.ViewModels
{
    public class OptionStockObject : BindableBase
    {
        /// <summary>
        /// Declares a second PropertyChanged that hides the one inherited from BindableBase, so
        /// subscribers reached through this type hear only RaisedOnPropertyChanged, while
        /// SetProperty raises the inherited event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        string _stockName = "2330 台積電";
        string _price = "200";
        Color _priceColor = Color.Red;
        string _quote = "0.28%";
        string _kLine = "K_line_g";
        bool _editMode = false;
        string _group = "我的組合";

        /// <summary>
        /// RaisedOnPropertyChanged runs even when SetProperty found the value unchanged, so this
        /// event fires on every assignment.
        /// </summary>
        public string stockName { get { return _stockName; } set { SetProperty(ref _stockName, value); RaisedOnPropertyChanged("stockName"); } }
        public string price { get { return _price; } set { SetProperty(ref _price, value); RaisedOnPropertyChanged("price"); } }
        public Color priceColor { get { return _priceColor; } set { SetProperty(ref _priceColor, value); RaisedOnPropertyChanged("priceColor"); } }
        public string quote { get { return _quote; } set { SetProperty(ref _quote, value); RaisedOnPropertyChanged("quote"); } }
        public string kLine { get { return _kLine; } set { SetProperty(ref _kLine, value); RaisedOnPropertyChanged("kLine"); } }
        public bool editMode { get { return _editMode; } set { SetProperty(ref _editMode, value); RaisedOnPropertyChanged("editMode"); } }
        public string group { get { return _group; } set { SetProperty(ref _group, value); RaisedOnPropertyChanged("group"); } }

        /// <summary>
        /// 更新屬性事件
        /// </summary>
        /// <param name="_PropertyName">該.cs屬性名稱</param>
        public void RaisedOnPropertyChanged(string _PropertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(_PropertyName));
            }
        }
    }
}
