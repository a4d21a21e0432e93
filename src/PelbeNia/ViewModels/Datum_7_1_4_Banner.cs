namespace PelbeNia.ViewModels
{
    /// <summary>
    /// A banner on the new-strategy page; image names the picture.
    /// </summary>
    public class Datum_7_1_4_Banner
    {
        public string image { get; set; } = "";
    }
}
