namespace PelbeNia.Toolbox.Interface
{
    /// <summary>
    /// IOS/Android連結服務介面
    /// </summary> 
    public interface IAppLinker
    {
        /// <summary>
        /// 透過URL連結
        /// </summary>
        /// <param name="linkSchema">Url</param>
        void AppLinkByUrl(string linkSchema, string packageID, string linkMessage = "");

        /// <summary>
        /// 取得Store最新版本號
        /// </summary>
        void GetStoreNewVersion(string packageID);
    }
}
