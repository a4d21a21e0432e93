using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// The saved conditions of one of the member's strategies, with the values chosen for them.
    /// </summary>
    public class IC_O_20 : IC_O_00
    {
        public string memberStrategyId { get; set; } = "";
    }

    public class IC_O_20R : IC_O_00R
    {
        public List<IC_O_21R_Strategy> strategyList { get; set; } = new List<IC_O_21R_Strategy>();
    }
}
