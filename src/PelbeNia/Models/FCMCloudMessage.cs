namespace PelbeNia.Models
{
    /// <summary>
    /// 推播訊息: the payload IDevice.Notification carries. The first letter of type picks the
    /// message centre page.
    /// </summary>
    public class FCMCloudMessage
    {
        public string title { get; set; }
        public string body { get; set; }
        public string type { get; set; }
    }
}
