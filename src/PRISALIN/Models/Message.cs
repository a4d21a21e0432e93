namespace PRISALIN.Models
{
    /// <summary>
    /// Keys of the fixed texts MessageCentre gives out.
    /// </summary>
    public enum Message
    {
        Verify_Hint,
        Verify_Confirm,
        TabBar_Confirmed,
        TabBar_Cancelled,
        Error_LacakPermissions,
        Error_ParameterError,
        Error_VerificationFail,
        Error_SendVerificationFail,
        Error_Network,
        Error_ServerBusy,
        Error_ServerMaintenance,
        Error_CheckInputContent,
        Error_VisitorProhibited
    }
}
