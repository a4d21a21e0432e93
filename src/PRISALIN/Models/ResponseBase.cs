namespace PRISALIN.Models
{
    /// <summary>
    /// What every API reply carries. result "0" is success; any other code is shown through
    /// Page_Base_ViewModel.VerifyResponse, and message holds the server's own text.
    /// </summary>
    public class ResponseBase
    {
        public virtual string result { get; set; }
        public virtual string message { get; set; }
    }
}
