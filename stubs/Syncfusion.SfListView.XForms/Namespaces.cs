// Stand-in for namespaces of the Syncfusion list view package (Syncfusion.SfListView.XForms is not
// served here) that the app imports but takes no type from: each needs one type to exist.
namespace Syncfusion.Data.Extensions
{
    /// <summary>Makes the namespace exist; nothing uses it.</summary>
    public static class NamespaceAnchor { }
}
