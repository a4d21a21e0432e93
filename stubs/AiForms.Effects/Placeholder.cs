// Stand-in for AiForms.Effects (not served here): Views/Page_2_1_1.xaml.cs imports the namespace but
// uses no effect from it.
namespace AiForms.Effects
{
    /// <summary>Gives the namespace a type, so that the import resolves.</summary>
    public static class Placeholder
    {
    }
}
