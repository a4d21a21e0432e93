using System.Collections.Generic;
using Prism.Mvvm;

namespace PelbeNia.Models
{
    /// <summary>
    /// The member's saved strategies.
    /// </summary>
    public class IC_O_22 : IC_O_00 { }

    public class IC_O_22R : IC_O_00R
    {
        public List<IC_O_22R_Data> dataList { get; set; } = new List<IC_O_22R_Data>();
    }

    /// <summary>
    /// A saved strategy. sort is its 1-based place in the list, empty until first saved. The
    /// icons start as outside edit mode: drag handle shown, edit and trash hidden.
    /// </summary>
    public class IC_O_22R_Data : BindableBase
    {
        private bool _trashVisible;
        private bool _editVisible;
        private bool _dragVisible = true;

        public string memberStrategyId { get; set; } = "";
        public string name { get; set; } = "";
        public string sort { get; set; } = "";

        public bool TrashVisible
        {
            get => _trashVisible;
            set => SetProperty(ref _trashVisible, value);
        }

        public bool EditVisible
        {
            get => _editVisible;
            set => SetProperty(ref _editVisible, value);
        }

        public bool DragVisible
        {
            get => _dragVisible;
            set => SetProperty(ref _dragVisible, value);
        }
    }
}
