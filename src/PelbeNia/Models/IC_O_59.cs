namespace PelbeNia.Models
{
    /// <summary>
    /// A message's full text.
    /// </summary>
    public class IC_O_59 : IC_O_00
    {
        public string itemId { get; set; } = "";
        public string id { get; set; } = "";
    }

    /// <summary>
    /// detailContent may hold one link block, *{"url":"…","title":"…"}*, after some text.
    /// </summary>
    public class IC_O_59R : IC_O_00R
    {
        public string detailContent { get; set; } = "";
    }
}
