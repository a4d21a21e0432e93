namespace PelbeNia.Models
{
    /// <summary>
    /// Adds a strategy to the favourites (action "0") or removes it (action "1").
    /// </summary>
    public class IC_O_18 : IC_O_00
    {
        public string action { get; set; } = "";
        public string filterId { get; set; } = "";
    }

    public class IC_O_18R : IC_O_00R { }
}
