/*
 * Carries one calendar event's title, description, expiry date and place-and-time text as plain
 * properties with no checks of their own.
 */
using System;

namespace PelbeNia.Models
{
    /// <summary>
    /// 行事曆事件, added through IDeviceCalendar.AddAppointment.
    /// </summary>
    public class CalendarEventModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime ExpireDate { get; set; }
        public string WhereWhen { get; set; }
    }
}
