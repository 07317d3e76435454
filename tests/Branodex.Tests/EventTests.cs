/*
 * Exercises the event store end to end. A first Site.Run adds four events, edits one and switches
 * another off. A second Run reads them back through each load overload and filter, then deletes
 * one. Finally events.xml is parsed from the site's app data to check what was written.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Branodex.Tests
{
    public class EventTests
    {
        // Constants are inlined, so the lambdas below capture nothing.
        private const string Fair = "11111111-1111-1111-1111-111111111111";
        private const string Talk = "22222222-2222-2222-2222-222222222222";
        private const string Show = "33333333-3333-3333-3333-333333333333";
        private const string Camp = "44444444-4444-4444-4444-444444444444";
        private const string Weekly = "aaaaaaaa-aaaa-aaaa-aaaa-aaaaaaaaaaaa";
        private const string Once = "bbbbbbbb-bbbb-bbbb-bbbb-bbbbbbbbbbbb";

        /// <summary>
        /// Builds an active event whose html and short description come from the name: "Talk" gives
        /// "&lt;p&gt;Talk&lt;/p&gt;" and "Talk in short". Both guid arguments go through new Guid,
        /// so they must be well-formed.
        /// </summary>
        private static Events NewEvent(string EventGuid, string RunningType, string Name, DateTime Start, DateTime End)
        {
            return new Events
            {
                EventGuid = new Guid(EventGuid),
                EventActive = true,
                EventRunningTypeGuid = new Guid(RunningType),
                EventName = Name,
                EventHtml = "<p>" + Name + "</p>",
                EventShortDescription = Name + " in short",
                EventTime = "10am",
                EventStartDateTime = Start,
                EventEndDateTime = End
            };
        }

        [Fact]
        public void AddUpdateSwitchAndLoadEvents()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(EventUtilities.AddEventItem(NewEvent(Fair, Weekly, "Fair", new DateTime(2030, 3, 10, 10, 0, 0), new DateTime(2030, 3, 10, 12, 0, 0))));
                    Assert.True(EventUtilities.AddEventItem(NewEvent(Talk, Once, "Talk", new DateTime(2030, 3, 10, 14, 0, 0), new DateTime(2030, 3, 10, 16, 0, 0))));
                    Assert.True(EventUtilities.AddEventItem(NewEvent(Show, Weekly, "Show", new DateTime(2030, 3, 20, 9, 0, 0), new DateTime(2030, 3, 20, 11, 0, 0))));
                    Assert.True(EventUtilities.AddEventItem(NewEvent(Camp, Once, "Camp", new DateTime(2030, 4, 1, 8, 0, 0), new DateTime(2030, 4, 3, 18, 0, 0))));

                    // Only name, html and running type change here. The next block checks that
                    // short description and start time survive UpdateEvent.
                    Events show = EventUtilities.LoadSingleEventItem(new Guid(Show));
                    show.EventName = "Spring Show";
                    show.EventHtml = "<b>New</b>";
                    show.EventRunningTypeGuid = new Guid(Once);
                    EventUtilities.UpdateEvent(show);
                    // NewEvent made Camp active, so this flip leaves it inactive.
                    EventUtilities.SwitchEventStatus(new Guid(Camp));
                });
                site.Run(() =>
                {
                    Events show = EventUtilities.LoadSingleEventItem(new Guid(Show));
                    Assert.Equal("Spring Show", show.EventName);
                    Assert.Equal("<b>New</b>", show.EventHtml);
                    Assert.Equal("Show in short", show.EventShortDescription);
                    Assert.Equal(new Guid(Once), show.EventRunningTypeGuid);
                    Assert.Equal(new DateTime(2030, 3, 20, 9, 0, 0), show.EventStartDateTime);
                    // An unknown guid yields an Events whose EventGuid is Guid.Empty rather than
                    // null.
                    Assert.Equal(Guid.Empty, EventUtilities.LoadSingleEventItem(Guid.NewGuid()).EventGuid);

                    // Name look-up ignores case. Midnight on 20 March finds Show, which starts at
                    // 09:00 that day.
                    Assert.Equal(new Guid(Show), EventUtilities.LoadSingleEventItem("spring SHOW").EventGuid);
                    Assert.Equal(new Guid(Show), EventUtilities.LoadSingleEventItem(new DateTime(2030, 3, 20)).EventGuid);
                    Assert.False(EventUtilities.LoadSingleEventItem(new Guid(Camp)).EventActive);

                    // Newest first; the switched-off event is left out of the active lists.
                    Assert.Equal(new[] { "Camp", "Spring Show", "Talk", "Fair" }, EventUtilities.LoadAllEvents().Select(e => e.EventName));
                    // By start time the order is Camp (1 April), Spring Show (20 March), Talk (10
                    // March 14:00) and Fair (10 March 10:00).
                    Assert.Equal(new[] { "Spring Show", "Talk", "Fair" }, EventUtilities.LoadAllActiveEvents().Select(e => e.EventName));

                    // A date inside an event's days, widened to whole days.
                    Assert.Equal(new[] { "Talk", "Fair" }, EventUtilities.LoadAllActiveEvents(new DateTime(2030, 3, 10, 20, 0, 0)).Select(e => e.EventName));
                    // 20:00 on 10 March, after both events there ended, still matched them. 2
                    // April lies inside Camp's 1 to 3 April span, yet nothing returns because Camp
                    // is inactive.
                    Assert.Empty(EventUtilities.LoadAllActiveEvents(new DateTime(2030, 4, 2)));

                    // By date and running type.
                    Assert.Equal(new[] { "Fair" }, EventUtilities.LoadAllActiveEvents(new DateTime(2030, 3, 10), new Guid(Weekly)).Select(e => e.EventName));
                    // Show now carries the Once type but falls on 20 March. So only Talk matches
                    // 10 March with Once, and only Fair matches it with Weekly.
                    Assert.Equal(new[] { "Talk" }, EventUtilities.LoadAllActiveEvents(new DateTime(2030, 3, 10), new Guid(Once)).Select(e => e.EventName));

                    Assert.True(EventUtilities.DeleteEventItem(new Guid(Talk)));
                });
                // The file keeps entries in add order (Fair, Show, Camp), not start order, and
                // Talk is gone. Camp's active attribute is written with a capital F.
                var stored = XDocument.Parse(site.AppData("events.xml")).Root.Elements("event").ToList();
                Assert.Equal(new[] { Fair, Show, Camp }, stored.Select(e => (string)e.Attribute("guid")));
                Assert.Equal("False", (string)stored[2].Attribute("active"));
            }
        }
    }
}
