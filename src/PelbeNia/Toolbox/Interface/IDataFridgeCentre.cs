/*
 * Declares recording a usage entry either from a DataFridgeEnum member or from raw ea, ec and el
 * strings, with ev defaulting to empty.
 */
using PelbeNia.Support;

namespace PelbeNia.Toolbox.Interface
{
    public interface IDataFridgeCentre
    {
        void HttpDataFridge(DataFridgeEnum dataFridgeType, string ev = "");
        void HttpDataFridge(string ea, string ec, string el, string ev = "");
    }
}
