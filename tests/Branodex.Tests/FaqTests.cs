/*
 * Drives the FAQ store through add, update, active toggle, reorder, load and delete inside one
 * Site.Run. It then parses faqs.xml to confirm the single survivor and its stored order.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Branodex.Tests
{
    public class FaqTests
    {
        [Fact]
        public void AddUpdateToggleOrderLoadAndDeleteFaqs()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(FaqUtilities.AddFaq("true", "What is <it>?", "An answer"));
                    Assert.True(FaqUtilities.AddFaq("true", "Second?", "Yes"));
                    // Guids are read from the stored document in order. guids[0] is the FAQ later
                    // renamed and deleted; guids[1] is the one switched off and reordered.
                    var guids = FaqUtilities.GetFaqXmlDocument().Descendants("faq").Select(f => (string)f.Attribute("guid")).ToList();
                    // The active flag is passed as a string, and "TRUE" reads back as "true". The
                    // answer element's text reads back with literal CDATA markers around it.
                    Assert.True(FaqUtilities.UpdateFaq(guids[0], "TRUE", "Changed?", "New answer"));
                    Assert.True(FaqUtilities.UpdateSetActiveState(guids[1]));
                    Assert.True(FaqUtilities.UpdateFaqOrder(guids[1], 5));
                    XElement first = FaqUtilities.LoadSingleFaq(guids[0]);
                    Assert.Equal("true", (string)first.Attribute("active"));
                    Assert.Equal("Changed?", (string)first.Element("question"));
                    Assert.Equal("<![CDATA[New answer]]>", (string)first.Element("answer"));
                    Assert.Equal("false", (string)FaqUtilities.LoadSingleFaq(guids[1]).Attribute("active"));
                    Assert.Equal("/*Changed?*/" + Environment.NewLine + "New answer" + Environment.NewLine
                        + "/*Second?*/" + Environment.NewLine + "Yes" + Environment.NewLine, FaqUtilities.LoadAllFaqs());
                    Assert.True(FaqUtilities.DeleteFaq(guids[0]));
                    Assert.Null(FaqUtilities.LoadSingleFaq(guids[0]));
                });
                XElement stored = XDocument.Parse(site.AppData("faqs.xml")).Root.Element("faq");
                Assert.Equal("5", (string)stored.Attribute("order"));
                Assert.Equal("Second?", (string)stored.Element("question"));
                Assert.Single(XDocument.Parse(site.AppData("faqs.xml")).Root.Elements());
            }
        }
    }
}
