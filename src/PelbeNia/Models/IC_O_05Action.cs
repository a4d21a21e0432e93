/*
 * Lists three action kinds: ADD, DEL and UPD.
 */
namespace PelbeNia.Models
{
    public enum IC_O_05Action
    {
        ADD,

        DEL,

        UPD
    }
}
