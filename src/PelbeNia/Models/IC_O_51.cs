/*
 * Sends an id and a flag; the reply only defaults result and message to empty.
 */
namespace PelbeNia.Models
{
    public class IC_O_51 : IC_O_00
    {
        public string id {get;set;}
        public string flag {get;set;}
    }

    public class IC_O_51R : IC_O_00R
    {
        public override string result { get; set; }  = "";
        public override string message { get; set; }  = "";
    }
}
