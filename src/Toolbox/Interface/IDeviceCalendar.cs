/*
 * Declares adding one CalendarEventModel to the device calendar, with the outcome reported as an
 * awaited bool.
 */
using System.Threading.Tasks;

using PelbeNia.Models;

namespace Toolbox.Interface
{
    public interface IDeviceCalendar
    {
        Task<bool> AddAppointment(CalendarEventModel appointment);
    }
}
