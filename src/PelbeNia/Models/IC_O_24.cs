namespace PelbeNia.Models
{
    /// <summary>
    /// Deletes a saved strategy.
    /// </summary>
    public class IC_O_24 : IC_O_00
    {
        public string memberStrategyId { get; set; } = "";
    }

    public class IC_O_24R : IC_O_00R { }
}
