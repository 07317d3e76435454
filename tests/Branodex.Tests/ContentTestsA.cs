/*
 * Checks the XML-backed content utilities, each of which keeps its records in a single file under
 * a fresh Site's App_Data. Most facts follow one cycle. They add two records, read the generated
 * guids back from the utility's XML document in document order, then update the first and toggle
 * and reorder the second. Next they load and delete the first, and after site.Run returns they
 * parse the file to see what was persisted. The failure facts pass null fields, unknown guids, a
 * file with the wrong root, or a missing file. They then expect false, a fixed status string, or
 * file contents identical to the ones captured before the call. StoredA reads and overwrites those
 * files directly, outside the utilities.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Branodex.Tests
{
    /// <summary>
    /// Direct access to a Site's App_Data files, used after or between Run calls to inspect or
    /// replace what the utilities stored.
    /// </summary>
    internal static class StoredA
    {
        /// <summary>
        /// Parses the whole file and returns its root element, so the file must hold well-formed
        /// XML.
        /// </summary>
        public static XElement Root(Site site, string file)
        {
            return XDocument.Parse(site.AppData(file)).Root;
        }

        public static void Write(Site site, string file, string xml)
        {
            // Overwrites the file in place, so the next utility call reads this content instead of
            // what it wrote itself.
            File.WriteAllText(Path.Combine(site.Root, "App_Data", file), xml);
        }
    }

    public class AdTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteAds()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(AdUtilities.AddAd("First", "One", 7, "Desc", true, "a.png"));
                    Assert.True(AdUtilities.AddAd("Second", "Big <sale>", 8, "D2", true, "b.png"));
                    // Guids are generated when a record is added, so the test reads them back in
                    // document order: guids[0] is the first ad added.
                    var guids = AdUtilities.GetAdXmlDocument().Descendants("ad").Select(a => (string)a.Attribute("guid")).ToList();
                    // The update replaces name, title, business id, description, active flag and
                    // image at once, as the loaded element below shows.
                    Assert.True(AdUtilities.UpdateAd(guids[0], "Changed", "New title", 9, "New desc", false, "c.png"));
                    Assert.True(AdUtilities.UpdateAdActive(guids[1], false));
                    Assert.True(AdUtilities.UpdateAdOrder(guids[1], 3));
                    XElement first = AdUtilities.LoadSingleAd(guids[0]);
                    Assert.Equal("false", (string)first.Attribute("active"));
                    Assert.Equal("9", (string)first.Element("businessid"));
                    Assert.Equal("New title", (string)first.Element("title"));
                    Assert.Equal("c.png", (string)first.Element("image"));
                    Assert.Equal("/*Changed*/" + Environment.NewLine + "New desc" + Environment.NewLine
                        + "/*Second*/" + Environment.NewLine + "D2" + Environment.NewLine, AdUtilities.LoadAllAds());
                    Assert.True(AdUtilities.DeleteAd(guids[0]));
                    Assert.Null(AdUtilities.LoadSingleAd(guids[0]));
                });
                // Only the second ad is left. Its order and active flag are stored as attributes,
                // and its title value reads back as Big &lt;sale&gt;, so AddAd stores the title
                // already HTML-encoded.
                XElement ad = StoredA.Root(site, "ads.xml").Elements().Single();
                Assert.Equal("3", (string)ad.Attribute("order"));
                Assert.Equal("false", (string)ad.Attribute("active"));
                Assert.Equal("Big &lt;sale&gt;", (string)ad.Element("title"));
            }
        }

        [Fact]
        public void AdsReportFailuresAsFalseOrStatusTextAndIgnoreUnknownGuids()
        {
            using (var site = new Site())
            {
                // Run hands back the lambda's result here, which is how bool and string results
                // are asserted outside it.
                Assert.True(site.Run(() => AdUtilities.AddAd("A", "T", 1, "D", true, "i")));
                string before = site.AppData("ads.xml");
                // An unknown guid still returns true, and ads.xml stays exactly as it was captured
                // before the call.
                Assert.True(site.Run(() => AdUtilities.UpdateAd("no-such-guid", "X", "X", 2, "X", false, "x")));
                Assert.Equal(before, site.AppData("ads.xml"));
                StoredA.Write(site, "ads.xml", "<coupons />");
                // With the file's root replaced by a different element, AddAd returns false
                // instead of throwing.
                Assert.False(site.Run(() => AdUtilities.AddAd("A", "T", 1, "D", true, "i")));
                File.Delete(Path.Combine(site.Root, "App_Data", "ads.xml"));
                // With the file gone, LoadAllAds returns the text "ad load error" instead of
                // throwing.
                Assert.Equal("ad load error", site.Run(() => AdUtilities.LoadAllAds()));
            }
        }
    }

    public class ArticleTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteArticles()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    var day = new DateTime(2020, 5, 17);
                    Assert.True(ArticleUtilities.AddArticleItem("true", day, "First", "Short", "<p>One</p>"));
                    Assert.True(ArticleUtilities.AddArticleItem("true", day, "Second", "Short 2", "<p>Two</p>"));
                    var guids = ArticleUtilities.GetArticleItemXmlDocument().Descendants("articleitem").Select(a => (string)a.Attribute("guid")).ToList();
                    // "TRUE" reads back below as "true", so the update lower-cases the active
                    // value. The publish date moves one day later.
                    Assert.True(ArticleUtilities.UpdateArticleItem(guids[0], "TRUE", day.AddDays(1), "Changed", "New short", "<p>New</p>"));
                    // "False" is stored lower-cased as well, as the file check after Run shows.
                    Assert.True(ArticleUtilities.UpdateArticleItemActive(guids[1], "False"));
                    Assert.True(ArticleUtilities.UpdateArticleItemOrder(guids[1], 4));
                    XElement first = ArticleUtilities.LoadSingleArticleItem(guids[0]);
                    Assert.Equal("true", (string)first.Attribute("active"));
                    Assert.Equal("New short", (string)first.Element("shortdescription"));
                    // The html value reads back with the CDATA markers as part of its text, so the
                    // markers are stored inside the element's content, not as an XML CDATA
                    // section.
                    Assert.Equal("<![CDATA[<p>New</p>]]>", (string)first.Element("html"));
                    // Title lookup ignores case and surrounding spaces: "  CHANGED " finds the
                    // article titled Changed.
                    Assert.Equal(guids[0], (string)ArticleUtilities.LoadSingleArticleItemByTitle("  CHANGED ").Attribute("guid"));
                    string all = ArticleUtilities.LoadAllArticles();
                    Assert.Equal("/*Changed*/" + Environment.NewLine + "<p>New</p>" + Environment.NewLine
                        + "/*Second*/" + Environment.NewLine + "<p>Two</p>" + Environment.NewLine, all);
                    Assert.True(ArticleUtilities.DeleteArticleItem(guids[0]));
                    Assert.Null(ArticleUtilities.LoadSingleArticleItem(guids[0]));
                });
                XElement item = StoredA.Root(site, "articles.xml").Elements().Single();
                Assert.Equal("Second", (string)item.Element("title"));
                Assert.Equal("false", (string)item.Attribute("active"));
                Assert.Equal("4", (string)item.Attribute("order"));
            }
        }

        [Fact]
        public void ArticleAddStoresActiveLowerCasedForTheToggleAndNullTitleFails()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // "True" is stored as "true", the form the toggle below works from.
                    Assert.True(ArticleUtilities.AddArticleItem("True", DateTime.Today, "A", "S", "H"));
                    // A null title makes the add return false.
                    Assert.False(ArticleUtilities.AddArticleItem("true", DateTime.Today, null, "S", "H"));
                    string guid = (string)ArticleUtilities.GetArticleItemXmlDocument().Descendants("articleitem").Single().Attribute("guid");
                    Assert.Equal("true", (string)ArticleUtilities.LoadSingleArticleItem(guid).Attribute("active"));
                    // UpdateSetActiveState takes no target value and flips the stored flag between
                    // "true" and "false" on each call.
                    Assert.True(ArticleUtilities.UpdateSetActiveState(guid));
                    Assert.Equal("false", (string)ArticleUtilities.LoadSingleArticleItem(guid).Attribute("active"));
                    Assert.True(ArticleUtilities.UpdateSetActiveState(guid));
                    Assert.Equal("true", (string)ArticleUtilities.LoadSingleArticleItem(guid).Attribute("active"));
                });
            }
        }
    }

    public class ContactTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteContactRequests()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // The two empty strings fill the response date and response slots, which the
                    // update below sets.
                    Assert.True(ContactUtilities.AddContactRequest("Ann", "ann@x.org", "123", "email", "1/2/2020", "Hello", "", ""));
                    Assert.True(ContactUtilities.AddContactRequest("Bob", "bob@x.org", "456", "phone", "1/3/2020", "Call me", "", ""));
                    var guids = ContactUtilities.GetContactRequestXmlDocument().Descendants("contactrequest").Select(c => (string)c.Attribute("guid")).ToList();
                    // The update also sets the read flag, the message date (an attribute on
                    // message), the response text and the response date (an attribute on
                    // response).
                    Assert.True(ContactUtilities.UpdateContactRequest(guids[0], "Ann B", "ann@y.org", "789", "phone", "2/2/2020", "true", "Hello again", "2/3/2020", "Answered"));
                    // "True" is stored with its case unchanged, as the file check after Run shows,
                    // unlike the article active flag.
                    Assert.True(ContactUtilities.UpdateContactRead(guids[1], "True"));
                    XElement first = ContactUtilities.LoadSingleContactRequest(guids[0]);
                    Assert.Equal("Ann B", (string)first.Element("name"));
                    Assert.Equal("true", (string)first.Element("read"));
                    Assert.Equal("2/2/2020", (string)first.Element("message").Attribute("date"));
                    Assert.Equal("Answered", (string)first.Element("response"));
                    Assert.Equal("2/3/2020", (string)first.Element("response").Attribute("date"));
                    string all = ContactUtilities.LoadAllContactRequests();
                    Assert.Equal("/*Ann B*/" + Environment.NewLine + "Hello again" + Environment.NewLine
                        + "/*Bob*/" + Environment.NewLine + "Call me" + Environment.NewLine, all);
                    Assert.True(ContactUtilities.DeleteContactRequest(guids[0]));
                    Assert.Null(ContactUtilities.LoadSingleContactRequest(guids[0]));
                });
                // Only the second request is left, and its message date is still the one given at
                // add time.
                XElement request = StoredA.Root(site, "contactrequests.xml").Elements().Single();
                Assert.Equal("Bob", (string)request.Element("name"));
                Assert.Equal("True", (string)request.Element("read"));
                Assert.Equal("1/3/2020", (string)request.Element("message").Attribute("date"));
            }
        }

        [Fact]
        public void ContactUpdateWithNullResponseFailsAndSavesNothing()
        {
            using (var site = new Site())
            {
                site.Run(() => Assert.True(ContactUtilities.AddContactRequest("Ann", "a@x.org", "1", "email", "d1", "Hi", "", "")));
                string before = site.AppData("contactrequests.xml");
                // A null response makes the update return false, and the file stays byte for byte
                // the same, so no part of the update is saved.
                Assert.False(site.Run(() =>
                {
                    string guid = (string)ContactUtilities.GetContactRequestXmlDocument().Descendants("contactrequest").Single().Attribute("guid");
                    return ContactUtilities.UpdateContactRequest(guid, "Changed", "a@x.org", "1", "email", "d2", "true", "Hi", "d3", null);
                }));
                Assert.Equal(before, site.AppData("contactrequests.xml"));
            }
        }
    }

    public class CouponTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteCoupons()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // Coupons take the same arguments as ads, in the same order: name, title,
                    // business id, description, active flag and image.
                    Assert.True(CouponUtilities.AddCoupon("First", "Ten off", 1, "Desc", true, "a.png"));
                    Assert.True(CouponUtilities.AddCoupon("Second", "Two <for> one", 2, "D2", true, "b.png"));
                    var guids = CouponUtilities.GetCouponXmlDocument().Descendants("coupon").Select(c => (string)c.Attribute("guid")).ToList();
                    Assert.True(CouponUtilities.UpdateCoupon(guids[0], "Changed", "Half off", 5, "New desc", false, "c.png"));
                    Assert.True(CouponUtilities.UpdateCouponActive(guids[1], false));
                    Assert.True(CouponUtilities.UpdateCouponOrder(guids[1], 2));
                    XElement first = CouponUtilities.LoadSingleCoupon(guids[0]);
                    Assert.Equal("false", (string)first.Attribute("active"));
                    Assert.Equal("Half off", (string)first.Element("title"));
                    Assert.Equal("5", (string)first.Element("businessid"));
                    Assert.Equal("/*Changed*/" + Environment.NewLine + "New desc" + Environment.NewLine
                        + "/*Second*/" + Environment.NewLine + "D2" + Environment.NewLine, CouponUtilities.LoadAllCoupons());
                    Assert.True(CouponUtilities.DeleteCoupon(guids[0]));
                    Assert.Null(CouponUtilities.LoadSingleCoupon(guids[0]));
                });
                XElement coupon = StoredA.Root(site, "coupons.xml").Elements().Single();
                Assert.Equal("2", (string)coupon.Attribute("order"));
                Assert.Equal("false", (string)coupon.Attribute("active"));
                // As with ads, the title is stored HTML-encoded, so its value reads back with &lt;
                // and &gt;.
                Assert.Equal("Two &lt;for&gt; one", (string)coupon.Element("title"));
            }
        }

        [Fact]
        public void CouponsReportFailuresAsFalseOrStatusTextAndIgnoreUnknownGuids()
        {
            using (var site = new Site())
            {
                Assert.True(site.Run(() => CouponUtilities.AddCoupon("A", "T", 1, "D", true, "i")));
                string before = site.AppData("coupons.xml");
                // Deleting an unknown guid returns true and leaves coupons.xml unchanged.
                Assert.True(site.Run(() => CouponUtilities.DeleteCoupon("no-such-guid")));
                Assert.Equal(before, site.AppData("coupons.xml"));
                // Replacing the root with another element makes the next add return false.
                StoredA.Write(site, "coupons.xml", "<ads />");
                Assert.False(site.Run(() => CouponUtilities.AddCoupon("A", "T", 1, "D", true, "i")));
                File.Delete(Path.Combine(site.Root, "App_Data", "coupons.xml"));
                // With the file gone, LoadAllCoupons returns the fixed text "coupon load error".
                Assert.Equal("coupon load error", site.Run(() => CouponUtilities.LoadAllCoupons()));
            }
        }
    }

    public class ImageGalleryTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteGalleriesAndImages()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // Galleries take a name, an active flag as text, a title and a description.
                    Assert.True(ImageGalleryUtilities.AddGallery("Summer", "true", "Summer title", "Sun"));
                    Assert.True(ImageGalleryUtilities.AddGallery("Winter", "true", "Winter title", "Snow"));
                    var guids = ImageGalleryUtilities.GetGalleryXmlDocument().Descendants("gallery").Select(g => (string)g.Attribute("guid")).ToList();
                    Assert.True(ImageGalleryUtilities.UpdateGallery(guids[0], "Summer Trip", "true", "Trip title", "Beach"));
                    // UpdateGalleryActive takes no value and flips Winter from true to false, as
                    // the loaded element below shows.
                    Assert.True(ImageGalleryUtilities.UpdateGalleryActive(guids[1]));
                    Assert.True(ImageGalleryUtilities.UpdateGalleryOrder(guids[1], 2));
                    Assert.True(ImageGalleryUtilities.UpdatePrimaryGallery(guids[1]));
                    // Images go under their gallery's guid. Each one takes a name, an active flag,
                    // alt text, a location and a description.
                    Assert.True(ImageGalleryUtilities.AddImage(guids[0], "one", "true", "Alt 1", "/img/1.jpg", "First"));
                    Assert.True(ImageGalleryUtilities.AddImage(guids[0], "two", "true", "Alt 2", "/img/2.jpg", "Second"));
                    var images = ImageGalleryUtilities.LoadSingleGallery(guids[0]).Elements("image").Select(i => (string)i.Attribute("guid")).ToList();
                    Assert.True(ImageGalleryUtilities.UpdateImage(guids[0], images[1], "deux", "true", "Alt 2b", "/img/2b.jpg", "Changed"));
                    // The second image's order is set to 1, and after the first image is deleted
                    // the file shows that value.
                    Assert.True(ImageGalleryUtilities.UpdateImageOrder(guids[0], images[1], 1));
                    Assert.True(ImageGalleryUtilities.UpdatePrimaryImage(guids[0], images[1]));
                    // LoadPrimaryImage returns the image element itself, not its gallery.
                    XElement primary = ImageGalleryUtilities.LoadPrimaryImage(guids[0]);
                    Assert.Equal("image", primary.Name.LocalName);
                    Assert.Equal(images[1], (string)primary.Attribute("guid"));
                    Assert.Equal("/img/2b.jpg", (string)ImageGalleryUtilities.LoadSingleImage(guids[0], images[1]).Element("location"));
                    XElement winter = ImageGalleryUtilities.LoadPrimaryGallery();
                    Assert.Equal(guids[1], (string)winter.Attribute("guid"));
                    Assert.Equal("false", (string)winter.Attribute("active"));
                    Assert.Equal("2", (string)winter.Attribute("order"));
                    Assert.Equal("/*Summer Trip*/" + Environment.NewLine + "Trip title" + Environment.NewLine
                        + "/*Winter*/" + Environment.NewLine + "Winter title" + Environment.NewLine, ImageGalleryUtilities.LoadAllGalleries());
                    // Deleting an image needs both the gallery guid and the image guid.
                    Assert.True(ImageGalleryUtilities.DeleteImage(guids[0], images[0]));
                    Assert.Null(ImageGalleryUtilities.LoadSingleImage(guids[0], images[0]));
                    Assert.True(ImageGalleryUtilities.DeleteGallery(guids[1]));
                    Assert.Null(ImageGalleryUtilities.LoadSingleGallery(guids[1]));
                });
                // After Run the file holds only the Summer Trip gallery, whose one remaining image
                // is the renamed, primary one.
                XElement gallery = StoredA.Root(site, "gallery.xml").Elements("gallery").Single();
                Assert.Equal("Beach", (string)gallery.Element("description"));
                XElement image = gallery.Elements("image").Single();
                Assert.Equal("deux", (string)image.Attribute("name"));
                Assert.Equal("1", (string)image.Attribute("order"));
                Assert.Equal("true", (string)image.Attribute("primary"));
            }
        }

        [Fact]
        public void GalleryNameLookupAndPrimaryImageRules()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(ImageGalleryUtilities.AddGallery("Summer trip-2", "true", "T", "D"));
                    // Adding an image to an unknown gallery guid returns false.
                    Assert.False(ImageGalleryUtilities.AddImage("no-such-gallery", "x", "true", "a", "l", "d"));
                    // "SUMMER-TRIP_2" finds the gallery named "Summer trip-2", so the name lookup
                    // ignores case and the difference between space, hyphen and underscore in
                    // these names.
                    string guid = (string)ImageGalleryUtilities.LoadSingleGalleryByName("SUMMER-TRIP_2").Attribute("guid");
                    // A gallery with no images has no primary image, and the loader returns null.
                    Assert.Null(ImageGalleryUtilities.LoadPrimaryImage(guid));
                    Assert.True(ImageGalleryUtilities.AddImage(guid, "x", "true", "a", "l", "d"));
                    string image = (string)ImageGalleryUtilities.LoadSingleGallery(guid).Element("image").Attribute("guid");
                    Assert.True(ImageGalleryUtilities.UpdatePrimaryImage(guid, image));
                    // An unknown image guid returns false, and the primary set just before stays
                    // in place.
                    Assert.False(ImageGalleryUtilities.UpdatePrimaryImage(guid, "no-such-image"));
                    Assert.Equal(image, (string)ImageGalleryUtilities.LoadPrimaryImage(guid).Attribute("guid"));
                });
            }
        }
    }

    public class LinksTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteLinks()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // Links take a title, url, tooltip, html, an active flag, a rel value and a
                    // target.
                    Assert.True(LinksUtilities.AddLink("Home", "http://a.org/", "Tip", "<a>A</a>", "true", "nofollow", "_blank"));
                    Assert.True(LinksUtilities.AddLink("News", "http://b.org/", "Tip 2", "<a>B</a>", "true", "", "_self"));
                    var guids = LinksUtilities.GetLinkXmlDocument().Descendants("link").Select(l => (string)l.Attribute("guid")).ToList();
                    Assert.True(LinksUtilities.UpdateLink(guids[0], "Start", "http://c.org/", "Tip 3", "<a>C</a>", "true", "", "_top"));
                    Assert.True(LinksUtilities.UpdateLinkActive(guids[1], "false"));
                    Assert.True(LinksUtilities.UpdateLinkOrder(guids[1], 6));
                    XElement first = LinksUtilities.LoadSingleLink(guids[0]);
                    Assert.Equal("http://c.org/", (string)first.Element("url"));
                    Assert.Equal("_top", (string)first.Element("target"));
                    Assert.Equal("/*Start*/" + Environment.NewLine + "<a>C</a>" + Environment.NewLine
                        + "/*News*/" + Environment.NewLine + "<a>B</a>" + Environment.NewLine, LinksUtilities.LoadAllLinks());
                    Assert.True(LinksUtilities.DeleteLink(guids[0]));
                    Assert.Null(LinksUtilities.LoadSingleLink(guids[0]));
                });
                // Unlike ads and coupons, links store active and order as child elements, not
                // attributes.
                XElement link = StoredA.Root(site, "links.xml").Elements().Single();
                Assert.Equal("News", (string)link.Element("title"));
                Assert.Equal("false", (string)link.Element("active"));
                Assert.Equal("6", (string)link.Element("order"));
            }
        }

        [Fact]
        public void AddLinkWithNullFieldFailsAndSavesNothing()
        {
            using (var site = new Site())
            {
                string before = site.AppData("links.xml");
                // A null rel makes the add return false, and links.xml matches what was read
                // before the call.
                Assert.False(site.Run(() => LinksUtilities.AddLink("T", "u", "t", "h", "true", null, "_self")));
                Assert.Equal(before, site.AppData("links.xml"));
            }
        }
    }

    public class MailingTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteMailingRequests()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(MailingUtilities.AddMailingRequest("Ann", "ann@x.org", "1", "email", "1/2/2020", "Add me", "", ""));
                    Assert.True(MailingUtilities.AddMailingRequest("Bob", "bob@x.org", "2", "email", "1/3/2020", "Me too", "", ""));
                    var guids = MailingUtilities.GetMailingRequestXmlDocument().Descendants("mailingrequest").Select(m => (string)m.Attribute("guid")).ToList();
                    // The mailing update takes the same fields as the contact update: read flag,
                    // message, response date and response.
                    Assert.True(MailingUtilities.UpdateMailingRequest(guids[0], "Ann B", "ann@y.org", "3", "phone", "2/2/2020", "true", "Added?", "2/3/2020", "Done"));
                    Assert.True(MailingUtilities.UpdateMailingRead(guids[1], "true"));
                    XElement first = MailingUtilities.LoadSingleMailingRequest(guids[0]);
                    Assert.Equal("ann@y.org", (string)first.Element("email"));
                    Assert.Equal("2/2/2020", (string)first.Element("message").Attribute("date"));
                    Assert.Equal("Done", (string)first.Element("response"));
                    Assert.Equal("/*Ann B*/" + Environment.NewLine + "Added?" + Environment.NewLine
                        + "/*Bob*/" + Environment.NewLine + "Me too" + Environment.NewLine, MailingUtilities.LoadAllMailingRequests());
                    Assert.True(MailingUtilities.DeleteMailingRequest(guids[0]));
                    Assert.Null(MailingUtilities.LoadSingleMailingRequest(guids[0]));
                });
                XElement request = StoredA.Root(site, "mailingrequests.xml").Elements().Single();
                Assert.Equal("Bob", (string)request.Element("name"));
                Assert.Equal("true", (string)request.Element("read"));
            }
        }

        [Fact]
        public void MailingUpdateWithNullMessageFailsAndSavesNothing()
        {
            using (var site = new Site())
            {
                site.Run(() => Assert.True(MailingUtilities.AddMailingRequest("Ann", "a@x.org", "1", "email", "d1", "Hi", "", "")));
                string before = site.AppData("mailingrequests.xml");
                Assert.False(site.Run(() =>
                {
                    string guid = (string)MailingUtilities.GetMailingRequestXmlDocument().Descendants("mailingrequest").Single().Attribute("guid");
                    // A null message makes the update return false, and the file stays as it was.
                    return MailingUtilities.UpdateMailingRequest(guid, "Changed", "a@x.org", "1", "email", "d2", "true", null, "d3", "R");
                }));
                Assert.Equal(before, site.AppData("mailingrequests.xml"));
            }
        }
    }

    public class MultiGalleryTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteGalleriesSubgalleriesAndImages()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(MultiGalleryUtilities.AddGallery("Trips", "true", "Trips title", "All trips"));
                    Assert.True(MultiGalleryUtilities.AddGallery("Pets", "true", "Pets title", "Cats"));
                    var guids = MultiGalleryUtilities.GetGalleryXmlDocument().Descendants("gallery").Select(g => (string)g.Attribute("guid")).ToList();
                    Assert.True(MultiGalleryUtilities.UpdateGallery(guids[0], "Travel", "true", "Travel title", "Away"));
                    // Marking a gallery primary is stored as a primary attribute on the gallery
                    // element, which the file check below reads.
                    Assert.True(MultiGalleryUtilities.UpdatePrimaryGallery(guids[0]));
                    // Subgalleries are added under their parent gallery's guid.
                    Assert.True(MultiGalleryUtilities.AddSubGallery(guids[0], "Old town", "true", "Old", "Walls"));
                    Assert.True(MultiGalleryUtilities.AddSubGallery(guids[0], "Beach", "true", "Sea", "Sand"));
                    var subs = MultiGalleryUtilities.LoadSingleGallery(guids[0]).Elements("subgallery").Select(s => (string)s.Attribute("guid")).ToList();
                    // Updating a subgallery needs only its own guid, not the gallery's.
                    Assert.True(MultiGalleryUtilities.UpdateSubGallery(subs[1], "Beach 2", "true", "Sea 2", "Dunes"));
                    Assert.True(MultiGalleryUtilities.UpdateSubGalleryOrder(subs[1], 1));
                    Assert.True(MultiGalleryUtilities.UpdatePrimarySubGallery(guids[0], subs[1]));
                    Assert.Equal(subs[1], (string)MultiGalleryUtilities.LoadPrimarySubGallery(guids[0]).Attribute("guid"));
                    // "beach-2" finds the subgallery named "Beach 2", the same relaxed matching as
                    // gallery names.
                    Assert.Equal("Dunes", (string)MultiGalleryUtilities.LoadSingleSubGalleryByName("beach-2").Element("description"));
                    // Images need both the gallery guid and the subgallery guid.
                    Assert.True(MultiGalleryUtilities.AddImage(guids[0], subs[1], "one", "true", "Alt", "/1.jpg", "First"));
                    Assert.True(MultiGalleryUtilities.AddImage(guids[0], subs[1], "two", "true", "Alt", "/2.jpg", "Second"));
                    var images = MultiGalleryUtilities.LoadSingleSubGallery(subs[1]).Elements("image").Select(i => (string)i.Attribute("guid")).ToList();
                    Assert.True(MultiGalleryUtilities.UpdateImage(guids[0], subs[1], images[1], "deux", "true", "Alt 2", "/2b.jpg", "Changed"));
                    Assert.True(MultiGalleryUtilities.UpdatePrimarySubGalleryImage(subs[1], images[1]));
                    Assert.Equal(images[1], (string)MultiGalleryUtilities.LoadPrimarySubGalleryImage(subs[1]).Attribute("guid"));
                    // LoadSingleImage finds an image inside a subgallery from the gallery guid and
                    // image guid alone.
                    Assert.Equal("/2b.jpg", (string)MultiGalleryUtilities.LoadSingleImage(guids[0], images[1]).Element("location"));
                    Assert.Equal("/*Travel*/" + Environment.NewLine + "Travel title" + Environment.NewLine
                        + "/*Pets*/" + Environment.NewLine + "Pets title" + Environment.NewLine, MultiGalleryUtilities.LoadAllGalleries());
                    Assert.True(MultiGalleryUtilities.DeleteImage(guids[0], images[0]));
                    // Deleting the first subgallery also removes it from its gallery, so loading
                    // it by guid gives null.
                    Assert.True(MultiGalleryUtilities.DeleteSubGallery(subs[0]));
                    Assert.Null(MultiGalleryUtilities.LoadSingleSubGallery(subs[0]));
                    Assert.True(MultiGalleryUtilities.DeleteGallery(guids[1]));
                    Assert.Null(MultiGalleryUtilities.LoadSingleGallery(guids[1]));
                });
                // The one gallery left keeps its primary flag, one subgallery with order 1, and
                // the renamed image, marked primary.
                XElement gallery = StoredA.Root(site, "multigallery.xml").Elements().Single();
                Assert.Equal("true", (string)gallery.Attribute("primary"));
                XElement sub = gallery.Elements("subgallery").Single();
                Assert.Equal("Beach 2", (string)sub.Attribute("name"));
                Assert.Equal("1", (string)sub.Attribute("order"));
                XElement image = sub.Elements("image").Single();
                Assert.Equal("deux", (string)image.Attribute("name"));
                Assert.Equal("true", (string)image.Attribute("primary"));
            }
        }

        [Fact]
        public void ImagesBelongToTheirSubgalleryAndOnePrimaryImagePerGallery()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(MultiGalleryUtilities.AddGallery("A", "true", "A", "a"));
                    Assert.True(MultiGalleryUtilities.AddGallery("B", "true", "B", "b"));
                    var guids = MultiGalleryUtilities.GetGalleryXmlDocument().Descendants("gallery").Select(g => (string)g.Attribute("guid")).ToList();
                    Assert.True(MultiGalleryUtilities.AddSubGallery(guids[0], "A1", "true", "A1", "a1"));
                    Assert.True(MultiGalleryUtilities.AddSubGallery(guids[0], "A2", "true", "A2", "a2"));
                    // Adding a subgallery to an unknown gallery guid returns false.
                    Assert.False(MultiGalleryUtilities.AddSubGallery("no-such-gallery", "X", "true", "X", "x"));
                    var subs = MultiGalleryUtilities.LoadSingleGallery(guids[0]).Elements("subgallery").Select(s => (string)s.Attribute("guid")).ToList();
                    // A subgallery of gallery A paired with gallery B's guid is rejected, so
                    // images can only go under their subgallery's own gallery.
                    Assert.False(MultiGalleryUtilities.AddImage(guids[1], subs[0], "x", "true", "a", "l", "d"));
                    Assert.True(MultiGalleryUtilities.AddImage(guids[0], subs[0], "i1", "true", "a", "l", "d"));
                    Assert.True(MultiGalleryUtilities.AddImage(guids[0], subs[1], "i2", "true", "a", "l", "d"));
                    string i1 = (string)MultiGalleryUtilities.LoadSingleSubGallery(subs[0]).Element("image").Attribute("guid");
                    string i2 = (string)MultiGalleryUtilities.LoadSingleSubGallery(subs[1]).Element("image").Attribute("guid");
                    Assert.True(MultiGalleryUtilities.UpdatePrimaryImage(guids[0], i1));
                    // Making i2 primary clears i1 even though the two sit in different
                    // subgalleries: a gallery has one primary image across all its subgalleries.
                    Assert.True(MultiGalleryUtilities.UpdatePrimaryImage(guids[0], i2));
                    Assert.False(MultiGalleryUtilities.UpdatePrimaryImage(guids[0], "no-such-image"));
                    Assert.Equal(i2, (string)MultiGalleryUtilities.LoadPrimaryImage(guids[0]).Attribute("guid"));
                    Assert.Equal("false", (string)MultiGalleryUtilities.LoadSingleImage(guids[0], i1).Attribute("primary"));
                    // Deleting a gallery also removes its subgalleries, so loading one of them
                    // afterwards gives null.
                    Assert.True(MultiGalleryUtilities.DeleteGallery(guids[0]));
                    Assert.Null(MultiGalleryUtilities.LoadSingleSubGallery(subs[1]));
                });
            }
        }
    }
}
