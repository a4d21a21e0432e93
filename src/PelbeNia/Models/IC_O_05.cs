namespace PelbeNia.Models
{
    /// <summary>
    /// Changes one record of the member's watch list; action is an IC_O_05Action name: ADD puts
    /// stock in group, DEL takes it out of group, UPD renames group to newGroup.
    /// </summary>
    public class IC_O_05 : IC_O_00
    {
        public string action { get; set; } = "";
        public string group { get; set; } = "";
        public string stock { get; set; } = "";
        public string newGroup { get; set; } = "";
    }

    public class IC_O_05R : IC_O_00R { }
}
