/*
 * The request overrides memberToken and deviceUid with empty defaults and adds a strategy id and a
 * sort value. The reply only overrides result and message so they default to empty.
 */
namespace PelbeNia.Models
{
    public class IC_O_48 : IC_O_00
    {
        public override string memberToken { get; set; }  = "";
        public string memberStrategyId { get; set; }  = "";
        //0-正排序 1-反排序
        public string sort { get; set; }  = "";
        public override string deviceUid { get; set; }  = "";
    }
    public class IC_O_48R : IC_O_00R
    {
        public override string result  { get; set; }  = "";
        public override string message  { get; set; }  = "";
    }
}
