/*
 * A login-based request tied to a stock, whose constructor stamps the device identifier; the reply
 * only defaults result and message to empty.
 */
using PRISALIN.Support;

namespace PelbeNia.Models
{
    public class IC_O_49 : IC_O_00_LOGIN
    {
        /// <summary>
        /// Reads the identifier from the DataCentre singleton at construction, so callers need not
        /// set deviceUid, though a later assignment still replaces it.
        /// </summary>
        public IC_O_49()
        {
           deviceUid =  DataCentre.GetInstance().Device.Identifier;
        }

        public string stock { get; set; }  
    }

    public class IC_O_49R : IC_O_00R
    {
        public override string  result  { get; set; } = "";
        public override string message { get; set; } = "";
    }
}
