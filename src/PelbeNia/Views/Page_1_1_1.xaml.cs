/*
 * Runs a text marquee: a loop started once in the constructor shows each fetched item's name in
 * lblNote, holds it if it fits inside lblBlock, or else slides it left, then moves to the next
 * item. Each time the page appears, the list is replaced with the result of Request39, and the
 * loop picks up the new list on its next pass. A tap on the marquee opens the link of the item
 * whose name matches the shown text.
 */
using CarouselView.FormsPlugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRISALIN.Support;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeNia.ViewModels;
using static PelbeNia.Models.IC_O_39R;

namespace PelbeNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_1_1_1 : BasePage
    {
        /// <summary>
        /// Starts empty, so the loop only waits until the first request returns. Because it is
        /// replaced rather than changed, a running foreach finishes the old list.
        /// </summary>
        List<IC_O_39RData> marqueeList { get; set; } = new List<IC_O_39RData>();
        /// <summary>
        /// This is always true inside the constructor, so ScrollNote is started exactly once per
        /// page instance.
        /// </summary>
        bool FirstAppearing = true;
        public Page_1_1_1()
        {
            try
            {
                InitializeComponent();

                // 執行 ScrollNote
                if(FirstAppearing)
                {
                    ScrollNote();
                    FirstAppearing = false;
                }
                
                // Runs on every appearance. A failed request leaves the previous list in place.
                Appearing += async (s, e) =>
                {
                    try
                    {
                        var t = await ApiCentre.GetInstance().Request39();
                        marqueeList = t.dataList;
                    }
                    catch (Exception){}
                };
            }
            catch (Exception){}
        }

        /// <summary>
        /// Never awaited. It loops forever, and since the catch is outside the while, any exception
        /// stops the marquee for good. Example of a wide label: 300 wide in a 200 block gives a
        /// distance of 100 + 200/3 ≈ 166.7, which is animated over about 1667 ms.
        /// </summary>
        public async void ScrollNote()
        {
            try
            {
                //當畫面啟動，讓它無窮迴圈！
                while (true)
                {
                    //確認是否有(這個有可能都沒連線，資料就會是空的，顯示時就會自動出錯。)
                    if (marqueeList.Any())
                    {
                        //跑 foreach 資料裡存的所有內容

                        foreach (var item in marqueeList)
                        {
                            //a. 傳訊息: Label 內容改變
                            this.lblNote.Text = "  " + item.name;

                            //b. 起始點:讓它回到起始位置!
                            await lblNote.TranslateTo(0, lblNote.Y, 1);

                            //c. 確認 lblNote 長度是否「小於等於」lblBlock 長度
                            if (lblBlock.Width >= lblNote.Width)
                            {//未超過範圍，「等待」3秒，再跑下個迴圈裡的項目
                                await Task.Delay(3000);
                                continue;
                            }

                            //d. lblNote 長度「大於」lblBlock 長度
                            //先等待2秒，以保留在起始位置
                            await Task.Delay(2000);
                            //計算移動距離
                            var distance = (Math.Abs(lblBlock.Width - lblNote.Width) + lblBlock.Width / 3); //最後停止離左方的距離
                            //走到底，所需時間為距離的10倍毫秒
                            await lblNote.TranslateTo(-distance, lblNote.Y, Convert.ToUInt32(distance*10));
                            //等1秒再跑下一個
                            await Task.Delay(1000);
                        }
                    }
                    //至少等著兩秒再跑下個 while迴圈。
                    await Task.Delay(2000);
                }
            }
            catch (Exception){}
        }

        //個人
        public void OnUserTapped(object sender, EventArgs e)
        {
            var vm = BindingContext as Page_1_1_1_ViewModel;
            // Does nothing when there is no matching view model or command, or when the command
            // refuses to execute.
            if (vm != null && vm.UserCommand != null && vm.UserCommand.CanExecute(null))
            {
                vm.UserCommand.Execute(null);
            }
        }

        private void MarqueeLabel_Tapped(object sender, EventArgs e)
        {
            try
            {

                // Both sides are trimmed because the label text carries two leading spaces. With
                // duplicate names the first item wins, and an item with a null name throws, which
                // is caught.
                var obj = marqueeList.FirstOrDefault(f => f.name.Trim() == lblNote.Text.Trim());
                if (obj != null && !string.IsNullOrEmpty(obj.link))//如果網址存在
                {
                    var vm = BindingContext as Page_1_1_1_ViewModel;
                    if (vm != null && vm.UrlCommand.CanExecute(obj.link))//開啟網址
                    {
                        vm.UrlCommand.Execute(obj.link);
                    }
                }
            }
            catch (Exception){}
        }
    }
}
