/*
 * Contract for a tab with a settable title and an active/inactive toggle.
 */
namespace PelbeNia.Models
{
    public interface ITabBase<T>
    {
        string Title { set; get; }

        void Activate();

        void Deactivate();
    }
}
