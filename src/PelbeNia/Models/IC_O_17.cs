namespace PelbeNia.Models
{
    /// <summary>
    /// Adds a module to the favourites (action "0") or removes it (action "1").
    /// </summary>
    public class IC_O_17 : IC_O_00
    {
        public string action { get; set; } = "";
        public string moduleId { get; set; } = "";
    }

    public class IC_O_17R : IC_O_00R { }
}
