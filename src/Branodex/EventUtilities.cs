/*
 * Stores and retrieves event records in App_Data/events.xml, each an event element with guid,
 * active and runningtype attributes and name, html, startdate, enddate, shortdescription and time
 * child elements. File access resolves the path through HttpContext.Current, so it must run inside
 * a web request. Writers load the whole file, change it and save it back while holding FileLock;
 * readers load it without the lock and map elements to Events objects, parsing dates through
 * GetDate. On write, text passes through PageUtilities.SanitizeXmlString and html is wrapped with
 * AddCDATAElements, which readers undo with RemoveCDATAElements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;

namespace Branodex
{
    public class EventUtilities
    {
        // Held by each write to events.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Returns the raw document, unlocked and unmapped; a missing or malformed file throws from
        /// XDocument.Load to the caller.
        /// </summary>
        public static XDocument GetEventsXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
        }

        /// <summary>
        /// Appends the event as the last child of the root events element and reports true once
        /// saved; any exception, such as a missing file or a root not named events, is swallowed
        /// and reported as false.
        /// </summary>
        public static bool AddEventItem(Events eventitem)
        {
            bool success = false;
            try
            {
                // Load and save share one lock so two concurrent adds cannot both read the old
                // file and have the later save drop the other's event.
                lock (FileLock)
                {
                    XDocument xEvent = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
                    // Nothing checks that the guid is unused; guid lookups elsewhere take the
                    // first match in document order.
                    xEvent.Element("events").Add(new XElement("event",
                                    new XAttribute("guid", eventitem.EventGuid),
                                    new XAttribute("active", eventitem.EventActive),
                                    new XAttribute("runningtype", eventitem.EventRunningTypeGuid),
                                    new XElement("name", PageUtilities.SanitizeXmlString(eventitem.EventName)),
                                    new XElement("html", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(eventitem.EventHtml))),
                                    new XElement("startdate", eventitem.EventStartDateTime),
                                    new XElement("enddate", eventitem.EventEndDateTime),
                                    new XElement("shortdescription", PageUtilities.SanitizeXmlString(eventitem.EventShortDescription)),
                                    new XElement("time", PageUtilities.SanitizeXmlString(eventitem.EventTime))
                                    ));

                    xEvent.Save(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
                }
                success = true;
            }
            catch (Exception ex)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Reports true whenever the file loads and saves, even when no event has the guid; false
        /// only means an exception was caught, for example an event with no guid attribute, whose
        /// Guid cast throws.
        /// </summary>
        public static bool DeleteEventItem(Guid EventGuid)
        {
            bool IsDeleted = false;
            try
            {
                lock (FileLock)
                {
                    XDocument xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
                    XElement itemR = xmlDoc.Descendants("event").Where(e => (Guid)e.Attribute("guid") == EventGuid).FirstOrDefault();

                    if (itemR != null)
                    {
                        itemR.Remove();
                    }
                    xmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
                }
                IsDeleted = true;
            }
            catch (Exception ex)
            {
                IsDeleted = false;
            }
            return IsDeleted;
        }

        /// <summary>
        /// On a miss this returns a newly constructed Events rather than null, so a null test
        /// cannot detect it.
        /// </summary>
        public static Events LoadSingleEventItem(Guid EventGuid)
        {
            XDocument xmlEvents = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));

            XElement itemR = xmlEvents.Descendants("event").Where(e => (Guid)e.Attribute("guid") == EventGuid).FirstOrDefault();

            if (itemR != null)
            {
                return FillEventItem(itemR);
            }
            else
                return new Events();
        }

        /// <summary>
        /// Compares names case-insensitively and goes through LoadAllEvents, so among same-named
        /// events the latest start date wins. A null EventName, or a nameless event reached before
        /// a match, throws NullReferenceException.
        /// </summary>
        public static Events LoadSingleEventItem(string EventName)
        {
            Events itemR = LoadAllEvents().Where(ev => ev.EventName.ToLower() == EventName.ToLower()).FirstOrDefault();

            if (itemR != null)
            {
                return itemR;
            }
            else
                return new Events();
        }

        /// <summary>
        /// Compares only the calendar day via ToShortDateString and returns the first match in
        /// document order: EventDate 10 Mar 00:00 matches a startdate of 10 Mar 14:00. An
        /// unparseable start date is compared as GetDate's fallback day.
        /// </summary>
        public static Events LoadSingleEventItem(DateTime EventDate)
        {
            XDocument xmlEvents = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));

            XElement itemR = xmlEvents.Descendants("event").Where(e => GetDate(e.Element("startdate").Value).ToShortDateString() == EventDate.ToShortDateString()).FirstOrDefault();

            if (itemR != null)
            {
                return FillEventItem(itemR);
            }
            else
                return new Events();
        }

        /// <summary>
        /// A missing name, shortdescription or time element gives a null string through the string
        /// cast; a missing startdate or enddate element, or a missing guid, active or runningtype
        /// attribute, throws.
        /// </summary>
        private static Events FillEventItem(XElement EventItem)
        {
            return new Events()
            {
                EventGuid = (Guid)EventItem.Attribute("guid"),
                EventActive = (bool)EventItem.Attribute("active"),
                EventRunningTypeGuid = (Guid)EventItem.Attribute("runningtype"),
                EventName = (string)EventItem.Element("name"),
                EventHtml = PageUtilities.RemoveCDATAElements((string)EventItem.Element("html")),
                EventStartDateTime = GetDate(EventItem.Element("startdate").Value),
                EventEndDateTime = GetDate(EventItem.Element("enddate").Value),
                EventShortDescription = (string)EventItem.Element("shortdescription"),
                EventTime = (string)EventItem.Element("time")
            };
        }

        /// <summary>
        /// Orders all events, active or not, newest start first. The file is read at call time, but
        /// sorting and mapping are deferred, so bad elements throw only on enumeration and each
        /// enumeration builds new Events objects.
        /// </summary>
        public static IEnumerable<Events> LoadAllEvents()
        {
            XDocument xmlEvents = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
            IEnumerable<Events> allEvents = xmlEvents.Descendants("event").OrderByDescending(ev => GetDate(ev.Element("startdate").Value)).Select(ev => new Events
            {
                EventGuid = (Guid)ev.Attribute("guid"),
                EventActive = (bool)ev.Attribute("active"),
                EventRunningTypeGuid = (Guid)ev.Attribute("runningtype"),
                EventEndDateTime = GetDate(ev.Element("enddate").Value),
                EventStartDateTime = GetDate(ev.Element("startdate").Value),
                EventHtml = PageUtilities.RemoveCDATAElements((string)ev.Element("html")),
                EventName = (string)ev.Element("name"),
                EventShortDescription = (string)ev.Element("shortdescription"),
                EventTime = (string)ev.Element("time")
            });

            return allEvents;
        }

        /// <summary>
        /// Like LoadAllEvents but keeps only events whose active attribute exists and is true; an
        /// element lacking the attribute is skipped instead of throwing.
        /// </summary>
        public static IEnumerable<Events> LoadAllActiveEvents()
        {
            XDocument xmlEvents = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
            IEnumerable<Events> allEvents = xmlEvents.Descendants("event").Where(ev => (ev.Attribute("active") != null) && (bool)ev.Attribute("active")).OrderByDescending(ev => GetDate(ev.Element("startdate").Value)).Select(ev => new Events
            {
                EventGuid = (Guid)ev.Attribute("guid"),
                EventActive = (bool)ev.Attribute("active"),
                EventRunningTypeGuid = (Guid)ev.Attribute("runningtype"),
                EventEndDateTime = GetDate(ev.Element("enddate").Value),
                EventStartDateTime = GetDate(ev.Element("startdate").Value),
                EventHtml = PageUtilities.RemoveCDATAElements((string)ev.Element("html")),
                EventName = (string)ev.Element("name"),
                EventShortDescription = (string)ev.Element("shortdescription"),
                EventTime = (string)ev.Element("time")
            });

            return allEvents;
        }

        /// <summary>
        /// The exact-start branch compares full times: an event from 10 Mar 00:00 to 20 Mar 00:00
        /// matches EventDate 10 Mar 00:00 only through that branch, and fails for 10 Mar 09:00,
        /// neither ending within a day of it nor starting exactly then.
        /// </summary>
        public static IEnumerable<Events> LoadAllActiveEvents(DateTime EventDate, Guid EventTypeGuid)
        {
            XDocument xmlEvents = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
            // An event of the running type EventTypeGuid matches if it starts no earlier than one
            // day before EventDate and ends no later than one day after it, or if it starts exactly
            // at EventDate. Example:
            // EventDate 10 Mar 00:00 matches an event from 9 Mar 00:00 to 11 Mar 00:00.
            IEnumerable<Events> allEvents = xmlEvents.Descendants("event").Where(ev => (ev.Attribute("active") != null) && (bool)ev.Attribute("active") && (Guid)ev.Attribute("runningtype") == EventTypeGuid && ((GetDate(ev.Element("startdate").Value) >= EventDate.AddDays(-1) && GetDate(ev.Element("enddate").Value) <= EventDate.AddDays(1)) || GetDate(ev.Element("startdate").Value) == EventDate)).OrderByDescending(ev => GetDate(ev.Element("startdate").Value)).Select(ev => new Events
            {
                EventGuid = (Guid)ev.Attribute("guid"),
                EventActive = (bool)ev.Attribute("active"),
                EventRunningTypeGuid = (Guid)ev.Attribute("runningtype"),
                EventEndDateTime = GetDate(ev.Element("enddate").Value),
                EventStartDateTime = GetDate(ev.Element("startdate").Value),
                EventHtml = PageUtilities.RemoveCDATAElements((string)ev.Element("html")),
                EventName = (string)ev.Element("name"),
                EventShortDescription = (string)ev.Element("shortdescription"),
                EventTime = (string)ev.Element("time")
            });

            return allEvents;
        }

        /// <summary>
        /// Widens each active event to whole days, start to 00:00:00 and end to 23:59:59, and keeps
        /// it when EventDate falls inside: an event from 9 Mar 15:00 to 11 Mar 10:00 becomes 9 Mar
        /// 00:00:00 to 11 Mar 23:59:59, so 11 Mar 20:00 matches and 12 Mar 00:00 does not.
        /// </summary>
        public static IEnumerable<Events> LoadAllActiveEvents(DateTime EventDate)
        {
            XDocument xmlEvents = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
            IEnumerable<Events> allEvents = xmlEvents.Descendants("event").Where(ev => (ev.Attribute("active") != null) && (bool)ev.Attribute("active") && (GetAMDate(GetDate(ev.Element("startdate").Value)) <= EventDate && GetPMDate(GetDate(ev.Element("enddate").Value)) >= EventDate)).OrderByDescending(ev => GetDate(ev.Element("startdate").Value)).Select(ev => new Events
            {
                EventGuid = (Guid)ev.Attribute("guid"),
                EventActive = (bool)ev.Attribute("active"),
                EventRunningTypeGuid = (Guid)ev.Attribute("runningtype"),
                EventEndDateTime = GetDate(ev.Element("enddate").Value),
                EventStartDateTime = GetDate(ev.Element("startdate").Value),
                EventHtml = PageUtilities.RemoveCDATAElements((string)ev.Element("html")),
                EventName = (string)ev.Element("name"),
                EventShortDescription = (string)ev.Element("shortdescription"),
                EventTime = (string)ev.Element("time")
            });

            return allEvents;
        }

        /// <summary>
        /// Flips the active attribute and saves; with no matching event the file is not written.
        /// Exceptions are not caught here, so a missing file or an event without an active
        /// attribute throws to the caller.
        /// </summary>
        public static void SwitchEventStatus(Guid EventGuid)
        {
            lock (FileLock)
            {
                XDocument xmlEvents = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
                XElement itemR = xmlEvents.Descendants("event").Where(e => (Guid)e.Attribute("guid") == EventGuid).FirstOrDefault();

                if (itemR != null)
                {
                    bool EventStatus = (bool)itemR.Attribute("active");
                    if (EventStatus)
                    {
                        itemR.SetAttributeValue("active", false.ToString());
                    }
                    else
                    {
                        itemR.SetAttributeValue("active", true.ToString());
                    }
                    xmlEvents.Save(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
                }
            }

        }

        /// <summary>
        /// When the text cannot be parsed, the date comes back as 15 Jul 1977.
        /// </summary>
        public static DateTime GetDate(string Date)
        {
            DateTime dtEvent = new DateTime(1977, 07, 15);
            DateTime parsedDate;
            // TryParse follows the current culture, so the same stored text can parse differently,
            // or fall back, under other culture settings; null text also falls back.
            if (DateTime.TryParse(Date, out parsedDate))
            {
                dtEvent = parsedDate;
            }
            return dtEvent;
        }

        /// <summary>
        /// Rewrites every field except the guid with the same sanitising and CDATA wrapping as
        /// AddEventItem, and SetElementValue adds any missing child. With no matching event nothing
        /// is saved and no error is raised; exceptions reach the caller.
        /// </summary>
        public static void UpdateEvent(Events EventItem)
        {
            lock (FileLock)
            {
                XDocument xEvent = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
                XElement itemR = xEvent.Descendants("event").Where(e => (Guid)e.Attribute("guid") == EventItem.EventGuid).FirstOrDefault();

                if (itemR != null)
                {
                    itemR.SetAttributeValue("active", EventItem.EventActive);
                    itemR.SetAttributeValue("runningtype", EventItem.EventRunningTypeGuid);
                    itemR.SetElementValue("name", PageUtilities.SanitizeXmlString(EventItem.EventName));
                    itemR.SetElementValue("shortdescription", PageUtilities.SanitizeXmlString(EventItem.EventShortDescription));
                    itemR.SetElementValue("time", PageUtilities.SanitizeXmlString(EventItem.EventTime));
                    itemR.SetElementValue("startdate", EventItem.EventStartDateTime);
                    itemR.SetElementValue("enddate", EventItem.EventEndDateTime);
                    itemR.SetElementValue("html", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(EventItem.EventHtml)));
                    xEvent.Save(HttpContext.Current.Server.MapPath("~/App_Data/events.xml"));
                }
            }
        }

        /// <summary>
        /// Keeps the time of day: 17 Mar 08:30 has Day 17, so 16 days are subtracted, giving 1 Mar
        /// 08:30.
        /// </summary>
        private DateTime GetFirstDayOfMonth(DateTime dtDate)
        {
            // set return value to the first day of the month
            // for any date passed to the method
            DateTime dtFrom = dtDate;
            // subtract one day less than the current day of the month
            dtFrom = dtFrom.AddDays(-(dtFrom.Day - 1));
            // return the value back to the calling method
            return dtFrom;
        }

        /// <summary>
        /// The constructed date is already day 1, so the AddDays step subtracts zero; an iMonth
        /// outside 1 to 12 makes the constructor throw ArgumentOutOfRangeException.
        /// </summary>
        private DateTime GetFirstDayOfMonth(int iMonth)
        {
            // set return value to the first day of the given month
            // in the current year
            DateTime dtFrom = new DateTime(System.DateTime.Now.Year, iMonth, 1);
            dtFrom = dtFrom.AddDays(-(dtFrom.Day - 1));
            // return the value back to the calling method
            return dtFrom;
        }

        /// <summary>
        /// AddMonths clamps to the month's last day, so 31 Jan becomes 28 Feb in a non-leap year
        /// and subtracting its Day of 28 gives 31 Jan; 15 Jan becomes 15 Feb minus 15 days, also 31
        /// Jan. Time of day is kept.
        /// </summary>
        private DateTime GetLastDayOfMonth(DateTime dtDate)
        {
            // set return value to the last day of the month
            // for any date passed to the method
            DateTime dtTo = dtDate;
            // add one month to the parameter passed in
            dtTo = dtTo.AddMonths(1);

            // subtract the day of the month from the shifted date.
            // This will return the last day of the previous month
            dtTo = dtTo.AddDays(-dtTo.Day);
            // return the value back to the calling method
            return dtTo;
        }



        /// <summary>
        /// Result is at midnight: for iMonth 2, 1 Mar minus one day gives 28 or 29 Feb, depending
        /// on whether the current year is a leap year.
        /// </summary>
        private DateTime GetLastDayOfMonth(int iMonth)
        {
            // set return value to the last day of the given month
            // in the current year

            // create a datetime variable set to the first day of the passed in month
            DateTime dtTo = new DateTime(DateTime.Now.Year, iMonth, 1);

            // add one month to the date
            dtTo = dtTo.AddMonths(1);

            // subtract the number of days returned from the Day property of the date, 
            // from the date itself. This will return the last day of the previous month
            dtTo = dtTo.AddDays(-dtTo.Day);
            // return the value back to the calling method
            return dtTo;
        }

        /// <summary>
        /// Unparseable text returns 1 Jan 2001.
        /// </summary>
        public static DateTime GetDateFromString(string DateToConvert)
        {
            // Same culture-dependent parsing as GetDate but a different fallback, so callers
            // detecting failure must test for this method's own default.
            DateTime returnDate = new DateTime(2001, 01, 01);
            DateTime parsedDate;
            if (DateTime.TryParse(DateToConvert, out parsedDate))
            {
                returnDate = parsedDate;
            }
            return returnDate;
        }

        public static decimal GetDecimalFromString(string DecimalToConvert)
        {
            decimal returnDecimal = new decimal(0);
            // TryParse sets the out value to zero on failure, overwriting the initialisation
            // either way; null, non-numeric or out-of-range text returns 0, and separators follow
            // the current culture, so "12.5" gives 12.5 only where '.' is the decimal point.
            decimal.TryParse(DecimalToConvert, out returnDecimal);
            return returnDecimal;
        }

        /// <summary>
        /// Midnight of the same day, dropping milliseconds, with DateTimeKind.Unspecified whatever
        /// the input's Kind.
        /// </summary>
        public static DateTime GetAMDate(DateTime datetime)
        {
            return new DateTime(datetime.Year, datetime.Month, datetime.Day, 00, 00, 00);
        }

        /// <summary>
        /// 23:59:59 with zero milliseconds, Kind Unspecified; LoadAllActiveEvents(DateTime) uses it
        /// as the inclusive end of an event's last day.
        /// </summary>
        public static DateTime GetPMDate(DateTime datetime)
        {
            return new DateTime(datetime.Year, datetime.Month, datetime.Day, 23, 59, 59);
        }
    }
}
