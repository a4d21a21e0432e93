using System.Collections.Generic;

namespace PelbeNia.Models
{
    /// <summary>
    /// Saves a strategy: a new one when memberStrategyId is empty, else the member's strategy of
    /// that id. conditions holds each chosen condition's filterId with the values chosen for it.
    /// </summary>
    public class IC_O_23 : IC_O_00
    {
        public string memberStrategyId { get; set; } = "";
        public string name { get; set; } = "";
        public Dictionary<string, List<string>> conditions { get; set; } = new Dictionary<string, List<string>>();
    }

    public class IC_O_23R : IC_O_00R { }
}
