using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// Stores the order of the member's watch-list groups: groupList holds them in their new order.
    /// </summary>
    public class IC_O_06 : IC_O_00
    {
        public List<IC_O_06Group> groupList { get; set; } = new List<IC_O_06Group>();
    }

    public class IC_O_06R : IC_O_00R { }
}
