using PelbeNia;
using Xamarin.Forms;

namespace PRISALIN.Support
{
    /// <summary>
    /// The part of DataCentre that uses App.
    /// </summary>
    public partial class DataCentre
    {
        /// <summary>
        /// Writes the size resources (spaceSize*, fontSize*) again from the device's current width,
        /// as App does at start.
        /// </summary>
        public static void SetupSizeResources()
        {
            (Application.Current as App)?.SetupSize();
        }
    }
}
