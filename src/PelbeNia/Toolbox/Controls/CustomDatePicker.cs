/*
 * A three-column date picker built on the Syncfusion SfPicker: the Date collection is the picker's
 * items source and holds the month, day and year columns in that order, so index 0 is month, 1 is
 * day and 2 is year throughout. The constructor only sets up headers and the selection handler,
 * and Init must run to fill the columns. When the user changes month or year, the handler rebuilds
 * the day column for that month and keeps or clamps the selected day.
 */
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace PelbeNia.Toolbox.Controls
{
    public class CustomDatePicker : SfPicker
    {
        /// <summary>
        /// Bound two-way with a default of 0. Init writes both years before building the year
        /// column, and later changes to either do not rebuild it.
        /// </summary>
        public static readonly BindableProperty StartYearProperty =
            BindableProperty.Create("StartYear", typeof(int), typeof(CustomDatePicker), default(int), BindingMode.TwoWay);

        public static readonly BindableProperty EndYearProperty =
            BindableProperty.Create("EndYear", typeof(int), typeof(CustomDatePicker), default(int), BindingMode.TwoWay);

        internal Dictionary<string, string> Months { get; set; }

        public int StartYear
        {
            get => (int)GetValue(StartYearProperty);
            set => SetValue(StartYearProperty, value);
        }

        public int EndYear
        {
            get => (int)GetValue(EndYearProperty);
            set => SetValue(EndYearProperty, value);
        }

        /// <summary>
        /// Outer list of the three column collections; UpdateDays replaces its element 1 to swap in
        /// a new day column.
        /// </summary>
        public ObservableCollection<object> Date { get; set; }

        internal ObservableCollection<object> Day { get; set; }

        internal ObservableCollection<object> Month { get; set; }

        internal ObservableCollection<object> Year { get; set; }

        public ObservableCollection<string> Headers { get; set; }

        public CustomDatePicker()
        {
            Months = new Dictionary<string, string>();
            Date = new ObservableCollection<object>();
            Day = new ObservableCollection<object>();
            Month = new ObservableCollection<object>();
            Year = new ObservableCollection<object>();
            Headers = new ObservableCollection<string>();

            Headers.Add("月");
            Headers.Add("日");
            Headers.Add("年");
            this.HeaderText = "請選擇日期";
            this.ItemsSource = Date;
            this.ColumnHeaderText = Headers;
            this.SelectionChanged += CustomDatePicker_SelectionChanged;
            this.ShowFooter = true;
            this.ShowHeader = true;
            this.ShowColumnHeader = true;
        }

        /// <summary>
        /// Must be called after construction: until then Date is empty and UpdateDays ignores every
        /// selection change.
        /// </summary>
        public void Init(int startYear, int endYear)
        {
            this.StartYear = startYear;
            this.EndYear = endYear;
            PopulateDateCollection();
        }

        void CustomDatePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDays(Date, e);
        }

        public void UpdateDays(ObservableCollection<object> Date, SelectionChangedEventArgs e)
        {
            // The rebuild is posted to the main thread, so it runs after the event handler returns
            // and changes the picker's items from the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Date.Count == 3)
                {
                    var change = false;
                    // A rebuild is only needed when both the previous and the new selection exist,
                    // have the same length, and differ in month (index 0) or year (index 2); a
                    // change of day alone leaves change false. If setting SelectedItem below
                    // raises this event again, month and year are unchanged, so it does not
                    // rebuild again.
                    if (e.OldValue != null && e.NewValue != null &&
                        (e.OldValue as ObservableCollection<object>).Count ==
                        (e.NewValue as ObservableCollection<object>).Count)
                    {
                        if (!Equals((e.OldValue as System.Collections.IList)[0], (e.NewValue as System.Collections.IList)[0]))
                        {
                            change = true;
                        }
                        if (!Equals((e.OldValue as System.Collections.IList)[2], (e.NewValue as System.Collections.IList)[2]))
                        {
                            change = true;
                        }
                    }
                    if (change)
                    {
                        var days = new ObservableCollection<object>();
                        // Month and year are stored as strings such as "02" and "2024", which
                        // parse back to 2 and 2024.
                        int month = int.Parse((((e.NewValue as System.Collections.IList)[0]).ToString()));
                        int year = int.Parse((((e.NewValue as System.Collections.IList)[2]).ToString()));

                        // Builds zero-padded day labels for the chosen month; for example,
                        // February 2024 gives "01" to "29".
                        for (int i = 1; i <= DateTime.DaysInMonth(year, month); i++)
                        {
                            if (i < 10)
                            {
                                days.Add("0" + i.ToString());
                            }
                            else
                            {
                                days.Add(i.ToString());
                            }
                        }

                        // Copies the new selection so its day entry can be replaced without
                        // touching the event's own collection.
                        var backValue = new ObservableCollection<object>();
                        foreach (var item in e.NewValue as System.Collections.IList)
                        {
                            backValue.Add(item);
                        }

                        if (days.Count > 0)
                        {
                            Date.RemoveAt(1);
                            Date.Insert(1, days);
                        }

                        // Keeps the chosen day if the new month has it; otherwise it clamps to the
                        // last day, so with "31" selected, switching to April selects "30".
                        if ((Date[1] as System.Collections.IList).Contains(backValue[1]))
                        {
                            this.SelectedItem = backValue;
                        }
                        else
                        {
                            backValue[1] = (Date[1] as System.Collections.IList)[(Date[1] as System.Collections.IList).Count - 1];
                            this.SelectedItem = backValue;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Month labels are zero-padded from "01" to "12".
        /// </summary>
        void PopulateDateCollection()
        {
            for (int i = 1; i < 13; i++)
            {
                string month = "";
                if (i < 10)
                {
                    month = "0" + i.ToString();
                }
                else
                {
                    month = i.ToString();
                }
                Month.Add(month);
            }

            // Years run from StartYear to EndYear inclusive, so Init(2000, 2002) gives three years
            // and an end year below the start year gives none.
            for (int i = StartYear; i <= EndYear; i++)
            {
                Year.Add(i.ToString());
            }

            // The first day column follows the device's current month until a month or year change
            // triggers UpdateDays.
            for (int i = 1; i <= DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month); i++)
            {
                if (i < 10)
                {
                    Day.Add("0" + i.ToString());
                }
                else
                {
                    Day.Add(i.ToString());
                }
            }
            Date.Add(Month);
            Date.Add(Day);
            Date.Add(Year);
        }
    }
}
