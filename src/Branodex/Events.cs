/*
 * Holds one event's values as plain get/set pairs over private backing fields, with no checks. A
 * new instance has Guid.Empty guids, EventActive false, null strings and DateTime.MinValue dates
 * until each one is set.
 */
using System;

namespace Branodex
{
    /// <summary>
    /// Plain data holder for one event in events.xml; none of its values are validated here.
    /// </summary>
    public class Events
    {
		private Guid _EventGuid;

		public Guid EventGuid
		{
			get { return _EventGuid; }
			set { _EventGuid = value; }
		}
		private bool _EventActive;

		public bool EventActive
		{
			get { return _EventActive; }
			set { _EventActive = value; }
		}
		private Guid _EventRunningTypeGuid;

		public Guid EventRunningTypeGuid
		{
			get { return _EventRunningTypeGuid; }
			set { _EventRunningTypeGuid = value; }
		}
		private string _EventName;

		public string EventName
		{
			get { return _EventName; }
			set { _EventName = value; }
		}
		private string _EventHtml;

		public string EventHtml
		{
			get { return _EventHtml; }
			set { _EventHtml = value; }
		}
		private string _EventShortDescription;

		public string EventShortDescription
		{
			get { return _EventShortDescription; }
			set { _EventShortDescription = value; }
		}
		/// <summary>
		/// EventTime is free text kept apart from the two DateTime values, so nothing ties it to
		/// EventStartDateTime or EventEndDateTime.
		/// </summary>
		private string _EventTime;

		public string EventTime
		{
			get { return _EventTime; }
			set { _EventTime = value; }
		}
		private DateTime _EventStartDateTime;

		public DateTime EventStartDateTime
		{
			get { return _EventStartDateTime; }
			set { _EventStartDateTime = value; }
		}
		/// <summary>
		/// Nothing requires the end to fall after the start.
		/// </summary>
		private DateTime _EventEndDateTime;

		public DateTime EventEndDateTime
		{
			get { return _EventEndDateTime; }
			set { _EventEndDateTime = value; }
		}
	}
}
