/*
 * Turns each Message into the fixed text shown to the user, through one shared instance; ApiCentre
 * reads it to fill the message of the replies it builds when a request fails.
 */
using System.Collections.Generic;

namespace PRISALIN.Models
{
    /// <summary>
    /// The app's fixed dialog texts, one per Message.
    /// </summary>
    public class MessageCentre
    {
        private static readonly MessageCentre _instance = new MessageCentre();

        public static MessageCentre GetInstance()
        {
            return _instance;
        }

        private readonly Dictionary<Message, string> _texts = new Dictionary<Message, string>
        {
            { Message.Verify_Hint, "提示" },
            { Message.Verify_Confirm, "確認" },
            { Message.TabBar_Confirmed, "確定" },
            { Message.TabBar_Cancelled, "取消" },
            //帳號密碼錯誤
            { Message.Error_LacakPermissions, "帳號或密碼錯誤，請重新輸入" },
            { Message.Error_ParameterError, "參數錯誤" },
            { Message.Error_VerificationFail, "驗證碼錯誤" },
            { Message.Error_SendVerificationFail, "驗證碼送出失敗" },
            { Message.Error_Network, "網路連線異常，請稍後再試" },
            { Message.Error_ServerBusy, "伺服器發生錯誤，請稍後重試" },
            { Message.Error_ServerMaintenance, "伺服器維護中，請稍後重試" },
            { Message.Error_CheckInputContent, "請檢查輸入的內容是否有誤或重新登入" },
            { Message.Error_VisitorProhibited, "訪客無法使用此功能" },
        };

        /// <summary>
        /// Being private, the constructor leaves _instance as the only MessageCentre.
        /// </summary>
        private MessageCentre() { }

        public string Get(Message message)
        {
            // The indexer throws KeyNotFoundException for a Message with no entry above, so every
            // value passed here needs its own line in _texts.
            return _texts[message];
        }
    }
}
