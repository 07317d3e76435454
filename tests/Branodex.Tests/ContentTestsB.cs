/*
 * Exercises the navigation, press release, redirect, country/region/city, testimonial, vendor
 * link, video and web page helpers through xUnit facts. Each fact creates a Site in a using block
 * and makes its helper calls inside site.Run. It then parses the text that site.AppData returns
 * for the matching XML file to check what was persisted. Guids of added items are read back from
 * each helper's document in insertion order, so later updates and deletes rely on that order.
 * Assertions inside Run check return values and loaded elements; those after it check the stored
 * file.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Branodex.Tests
{
    /// <summary>
    /// Covers categories, parents and children in navigation.xml, including name lookups that
    /// ignore case and deletion by guid.
    /// </summary>
    public class NavigationTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteNavigation()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(NavigationUtilities.AddNavCategory("true", "Top"));
                    Assert.True(NavigationUtilities.AddNavCategory("true", "Footer"));
                    // The lowercase "top" is expected to find the category stored as "Top", so
                    // category lookup by name ignores case.
                    string top = (string)NavigationUtilities.LoadSingleNavCategory("top").Attribute("guid");
                    Assert.True(NavigationUtilities.AddNavParent(top, "true", "Home", "nav", "Home page", "_self", "Home", "/", "home.png", "icon"));
                    // "HOME" finds the parent stored as "Home", the same case-insensitive rule for
                    // parents.
                    string parent = (string)NavigationUtilities.LoadSingleNavParent("HOME").Attribute("guid");
                    Assert.True(NavigationUtilities.AddNavChild(top, parent, "true", "News", "sub", "News", "_self", "News", "/news", "news.png", "icon"));
                    // The active flag is passed as "FALSE" and read back from the file as "false",
                    // so it is expected to be stored lowercased; the parent is also renamed to
                    // Start.
                    Assert.True(NavigationUtilities.UpdateNavParent(parent, "FALSE", "Start", "nav2", "Start page", "_blank", "Start", "/start", "start.png", "big"));
                    // HasChildren is queried by the new name in lowercase, so it sees both the
                    // rename and the News child added above.
                    Assert.True(NavigationUtilities.HasChildren("start"));
                    Assert.Equal("/news", (string)NavigationUtilities.LoadSingleNavChild("news").Element("url"));
                    // The guid comes from the last navcategory in document order, which is Footer
                    // given the add order above.
                    string footer = (string)NavigationUtilities.GetNavigationXmlDocument().Root.Elements("navcategory").Last().Attribute("guid");
                    Assert.True(NavigationUtilities.DeleteNavCategory(footer));
                    Assert.Null(NavigationUtilities.LoadSingleNavCategory(footer));
                });
                // Parsing the file after Run checks what was written, not what the helpers return
                // from memory.
                XElement root = XDocument.Parse(site.AppData("navigation.xml")).Root;
                // Single() throws if Footer survived the delete or if Top was stored twice.
                Assert.Equal("Top", (string)root.Elements("navcategory").Single().Attribute("name"));
                XElement stored = root.Element("navcategory").Element("navparent");
                Assert.Equal("false", (string)stored.Attribute("active"));
                Assert.Equal("Start", (string)stored.Attribute("name"));
                Assert.Equal("start.png", (string)stored.Element("image"));
                // The image file name is the element's text, and the class argument ("big") is
                // stored as its class attribute.
                Assert.Equal("big", (string)stored.Element("image").Attribute("class"));
                Assert.Equal("News", (string)stored.Element("navchild").Attribute("name"));
            }
        }

        [Fact]
        public void SetupCategoriesMatchNamesIgnoringCaseAndParentsNeedACategory()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(NavigationUtilities.AddNavCategory("true", "top"));
                    // CreateNavCategories is called twice with "top" already present; the count
                    // below expects the second call to add nothing.
                    NavigationUtilities.CreateNavCategories();
                    NavigationUtilities.CreateNavCategories();
                    Assert.False(NavigationUtilities.AddNavParent(Guid.NewGuid().ToString(), "true", "Lost", "", "", "", "", "", "", ""));
                });
                XElement root = XDocument.Parse(site.AppData("navigation.xml")).Root;
                // Eight is the total after both setup calls, including the category added by hand.
                Assert.Equal(8, root.Elements("navcategory").Count());
                Assert.Empty(root.Descendants("navparent"));
            }
        }
    }

    public class PressReleaseTests
    {
        [Fact]
        public void AddUpdateLoadAndDeletePressReleases()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // The arguments are active flag, date, title, short text, html body and file
                    // location; the second release has no file.
                    Assert.True(PressReleaseUtilities.AddPressRelease("true", "2024-01-05", "Launch", "Short one", "<p>Body</p>", "/files/a.pdf"));
                    Assert.True(PressReleaseUtilities.AddPressRelease("true", "2024-02-05", "Second", "Short two", "<p>Two</p>", ""));
                    // guids[0] is Launch and guids[1] is Second, in the order they were added.
                    var guids = PressReleaseUtilities.GetPressReleaseXmlDocument().Descendants("pressrelease").Select(p => (string)p.Attribute("guid")).ToList();
                    Assert.True(PressReleaseUtilities.UpdatePressRelease(guids[1], "False", "2024-02-06", "Second news", "Short new", "<p>New</p>", "/files/b.pdf"));
                    Assert.True(PressReleaseUtilities.UpdatePressReleaseOrder(guids[1], 5));
                    XElement second = PressReleaseUtilities.LoadSinglePressRelease(guids[1]);
                    Assert.Equal("false", (string)second.Attribute("active"));
                    Assert.Equal("Second news", (string)second.Element("title"));
                    Assert.True(PressReleaseUtilities.DeletePressRelease(guids[0]));
                    Assert.Null(PressReleaseUtilities.LoadSinglePressRelease(guids[0]));
                    Assert.Equal("/*Second news*/" + Environment.NewLine + "<p>New</p>" + Environment.NewLine,
                        PressReleaseUtilities.LoadAllPressReleases());
                });
                // Single() confirms that the deletion reached the file.
                XElement stored = XDocument.Parse(site.AppData("pressreleases.xml")).Root.Elements("pressrelease").Single();
                Assert.Equal("5", (string)stored.Attribute("order"));
                Assert.Equal("/files/b.pdf", (string)stored.Element("filelocation"));
            }
        }

        [Fact]
        public void UpdateReplacesTheDescriptionThatAddWrote()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // The fourth argument ("Old text") is the short text and the html body is
                    // empty.
                    Assert.True(PressReleaseUtilities.AddPressRelease("true", "2024-01-05", "Launch", "Old text", "", ""));
                    string guid = (string)PressReleaseUtilities.GetPressReleaseXmlDocument().Root.Element("pressrelease").Attribute("guid");
                    Assert.True(PressReleaseUtilities.UpdatePressRelease(guid, "true", "2024-01-05", "Launch", "New text", "", ""));
                });
                XElement stored = XDocument.Parse(site.AppData("pressreleases.xml")).Root.Element("pressrelease");
                // The short text is stored in an element named description. Single() fails if
                // Update appended a second description instead of replacing the one Add wrote.
                Assert.Equal("New text", (string)stored.Elements("description").Single());
                // No shortdescription element exists even though the argument is the short text.
                Assert.Null(stored.Element("shortdescription"));
            }
        }
    }

    public class RedirectTests
    {
        [Fact]
        public void AddUpdateCheckLoadAndDeleteRedirects()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(RedirectUtilities.AddRedirect("true", "/old.aspx", "/new.aspx", "301", "Moved"));
                    Assert.True(RedirectUtilities.AddRedirect("true", "/gone.aspx", "/here.aspx", "302", "Temporary"));
                    // guids[0] is the /old.aspx redirect and guids[1] the /gone.aspx one.
                    var guids = RedirectUtilities.GetRedirectXmlDocument().Descendants("redirect").Select(r => (string)r.Attribute("guid")).ToList();
                    Assert.True(RedirectUtilities.UpdateRedirect(guids[1], "TRUE", "/gone.aspx", "/there.aspx", "Moved for good", "301"));
                    // Lookup is by the old path, which stays /gone.aspx after the update.
                    Assert.True(RedirectUtilities.CheckRedirect("/gone.aspx"));
                    // LoadRedirect returns typed fields: the guid attribute parsed to a Guid, the
                    // active flag as a bool and the code as an int.
                    RedirectUtilities.Redirect found = RedirectUtilities.LoadRedirect("/gone.aspx");
                    Assert.Equal(new Guid(guids[1]), found.RedirectGuid);
                    Assert.True(found.RedirectActive);
                    Assert.Equal("/there.aspx", found.RedirectNew);
                    Assert.Equal("Moved for good", found.RedirectDescription);
                    Assert.Equal(301, found.RedirectCode);
                    Assert.True(RedirectUtilities.DeleteRedirect(guids[0]));
                    // After deletion, the old path of the removed redirect no longer matches.
                    Assert.False(RedirectUtilities.CheckRedirect("/old.aspx"));
                    Assert.Null(RedirectUtilities.LoadSingleRedirect(guids[0]));
                });
                // Only the updated /gone.aspx redirect remains, with its active flag written as
                // lowercase "true".
                XElement stored = XDocument.Parse(site.AppData("redirects.xml")).Root.Elements("redirect").Single();
                Assert.Equal("true", (string)stored.Attribute("active"));
                Assert.Equal("/there.aspx", (string)stored.Element("newlocation"));
            }
        }

        [Fact]
        public void OnlyActiveRedirectsWithTheExactPathMatch()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // The first redirect is stored inactive and the second stored with a
                    // mixed-case path.
                    Assert.True(RedirectUtilities.AddRedirect("false", "/off.aspx", "/a.aspx", "301", ""));
                    Assert.True(RedirectUtilities.AddRedirect("true", "/On.aspx", "/b.aspx", "301", ""));
                    // An inactive redirect does not match even with its exact path.
                    Assert.False(RedirectUtilities.CheckRedirect("/off.aspx"));
                    // "/on.aspx" does not match the stored "/On.aspx", so path comparison is
                    // case-sensitive.
                    Assert.False(RedirectUtilities.CheckRedirect("/on.aspx"));
                    // A miss is expected to return a Redirect with Guid.Empty and RedirectActive
                    // false, not null.
                    RedirectUtilities.Redirect none = RedirectUtilities.LoadRedirect("/off.aspx");
                    Assert.Equal(Guid.Empty, none.RedirectGuid);
                    Assert.False(none.RedirectActive);
                    // The last redirect in the document is /On.aspx, the active one.
                    string on = (string)RedirectUtilities.GetRedirectXmlDocument().Root.Elements("redirect").Last().Attribute("guid");
                    Assert.True(RedirectUtilities.UpdateSetActiveState(on));
                    Assert.False(RedirectUtilities.CheckRedirect("/On.aspx"));
                });
            }
        }
    }

    public class StateCountryZipTests
    {
        [Fact]
        public void LoadCountriesRegionsCitiesAndReorder()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // No data is added here, so the three countries come from whatever document
                    // the helper loads for this site.
                    Assert.Equal(3, StateCountryZipUtilities.GetCountriesXmlDocument().Descendants("country").Count());
                    // LoadCountries is expected to return names in this alphabetical sequence.
                    Assert.Equal(new[] { "Canada", "Germany", "United States" }, StateCountryZipUtilities.LoadCountries().ToArray());
                    Assert.Equal(new[] { "Ontario" }, StateCountryZipUtilities.LoadRegions("Canada").ToArray());
                    // Country names are matched with case, so "canada" finds no regions.
                    Assert.Empty(StateCountryZipUtilities.LoadRegions("canada"));
                    Assert.Equal(new[] { "Toronto" }, StateCountryZipUtilities.LoadCities("Canada", "Ontario").ToArray());
                    // A region name that is not under the given country yields an empty result,
                    // not an error.
                    Assert.Empty(StateCountryZipUtilities.LoadCities("Canada", "Oregon"));
                    // ReorderCountries writes orderedcountries.xml, which is checked after Run.
                    StateCountryZipUtilities.ReorderCountries();
                });
                XElement root = XDocument.Parse(site.AppData("orderedcountries.xml")).Root;
                Assert.Equal(new[] { "Canada", "Germany", "United States" }, root.Elements("country").Select(c => (string)c.Attribute("name")).ToArray());
                Assert.Equal("Munich", (string)root.Descendants("city").ElementAt(1).Attribute("name"));
            }
        }
    }

    public class TestimonialTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteTestimonials()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // The arguments are date, location, writer, email, title, text, approved flag
                    // and image; Ann starts unapproved.
                    Assert.True(TestimonialUtilities.AddTestimonial("2024-01-01", "Paris", "Ann", "ann@example.org", "Great", "Loved it", "false", "ann.png"));
                    Assert.True(TestimonialUtilities.AddTestimonial("2024-01-02", "Rome", "Bob", "bob@example.org", "Fine", "Good", "true", "bob.png"));
                    var guids = TestimonialUtilities.GetTestimonialXmlDocument().Descendants("testimonial").Select(t => (string)t.Attribute("guid")).ToList();
                    // The update replaces every field, but approval stays "false" until the
                    // separate call on the next line.
                    Assert.True(TestimonialUtilities.UpdateTestimonial(guids[0], "2024-01-03", "Lyon", "Anne", "anne@example.org", "Great stuff", "Really loved it", "false", "anne.png"));
                    Assert.True(TestimonialUtilities.UpdateTestimonialApproved(guids[0], "true"));
                    Assert.True(TestimonialUtilities.UpdateTestimonialOrder(guids[0], 3));
                    XElement first = TestimonialUtilities.LoadSingleTestimonial(guids[0]);
                    Assert.Equal("Anne", (string)first.Element("writer"));
                    Assert.Equal("true", (string)first.Element("approved"));
                    Assert.Equal("/*Really loved it*/" + Environment.NewLine + "Anne" + Environment.NewLine + "/*Good*/" + Environment.NewLine + "Bob" + Environment.NewLine,
                        TestimonialUtilities.LoadAllTestimonials());
                    Assert.True(TestimonialUtilities.DeleteTestimonial(guids[1]));
                    Assert.Null(TestimonialUtilities.LoadSingleTestimonial(guids[1]));
                });
                // The date is stored as an attribute while location and order are elements.
                XElement stored = XDocument.Parse(site.AppData("testimonials.xml")).Root.Elements("testimonial").Single();
                Assert.Equal("2024-01-03", (string)stored.Attribute("date"));
                Assert.Equal("Lyon", (string)stored.Element("location"));
                Assert.Equal("3", (string)stored.Element("order"));
            }
        }
    }

    public class VendorLinkTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteVendorLinks()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // The arguments are title, url, tooltip, html, active flag, rel and target.
                    Assert.True(VendorLinkUtilities.AddVendorLink("Acme", "http://acme.example", "Acme tip", "<a>Acme</a>", "true", "nofollow", "_blank"));
                    Assert.True(VendorLinkUtilities.AddVendorLink("Bolt", "http://bolt.example", "Bolt tip", "<a>Bolt</a>", "true", "", "_self"));
                    var guids = VendorLinkUtilities.GetVendorLinkXmlDocument().Descendants("vendorlink").Select(v => (string)v.Attribute("guid")).ToList();
                    // The update switches Acme to an empty rel and the _self target.
                    Assert.True(VendorLinkUtilities.UpdateVendorLink(guids[0], "Acme Inc", "http://acme.example/new", "New tip", "<a>Acme Inc</a>", "true", "", "_self"));
                    Assert.True(VendorLinkUtilities.UpdateVendorLinkActive(guids[0], "false"));
                    Assert.True(VendorLinkUtilities.UpdateVendorLinkOrder(guids[0], 2));
                    XElement first = VendorLinkUtilities.LoadSingleVendorLink(guids[0]);
                    Assert.Equal("http://acme.example/new", (string)first.Element("url"));
                    Assert.Equal("false", (string)first.Element("active"));
                    Assert.Contains("/*Acme Inc*/" + Environment.NewLine + "<a>Acme Inc</a>" + Environment.NewLine, VendorLinkUtilities.LoadAllVendorVendorLinks());
                    Assert.True(VendorLinkUtilities.DeleteVendorLink(guids[1]));
                    Assert.Null(VendorLinkUtilities.LoadSingleVendorLink(guids[1]));
                });
                XElement stored = XDocument.Parse(site.AppData("vendorlinks.xml")).Root.Elements("vendorlink").Single();
                // The renamed title and the order, both stored as elements, remain after Bolt's
                // removal.
                Assert.Equal("Acme Inc", (string)stored.Element("title"));
                Assert.Equal("2", (string)stored.Element("order"));
            }
        }
    }

    public class VideosTests
    {
        [Fact]
        public void AddUpdateLoadAndDeleteVideos()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // The arguments are active flag, image, video id, description and title.
                    Assert.True(VideosUtilities.AddVideo("true", "one.png", "vid1", "First clip", "One"));
                    Assert.True(VideosUtilities.AddVideo("true", "two.png", "vid2", "Second clip", "Two"));
                    var guids = VideosUtilities.GetVideoXmlDocument().Descendants("video").Select(v => (string)v.Attribute("guid")).ToList();
                    Assert.True(VideosUtilities.UpdateVideo(guids[0], "FALSE", "", "vid9", "New clip", "One again"));
                    Assert.True(VideosUtilities.UpdateVideoOrder(guids[0], 4));
                    // The title is padded and in mixed case, so lookup by title is expected to
                    // trim and ignore case.
                    XElement first = VideosUtilities.LoadSingleVideoByTitle(" one AGAIN ");
                    Assert.Equal(guids[0], (string)first.Attribute("guid"));
                    Assert.Equal("false", (string)first.Attribute("active"));
                    Assert.Equal("one.png", (string)first.Element("image"));
                    Assert.Equal("vid9", (string)VideosUtilities.LoadSingleVideo(guids[0]).Element("videoid"));
                    Assert.Contains("/*New clip*/" + Environment.NewLine + "One again" + Environment.NewLine, VideosUtilities.LoadAllVideos());
                    Assert.True(VideosUtilities.DeleteVideo(guids[1]));
                    Assert.Null(VideosUtilities.LoadSingleVideo(guids[1]));
                });
                XElement stored = XDocument.Parse(site.AppData("videos.xml")).Root.Elements("video").Single();
                // Video order is stored as an attribute.
                Assert.Equal("4", (string)stored.Attribute("order"));
                Assert.Equal("One again", (string)stored.Element("title"));
            }
        }

        [Fact]
        public void OnlyOneVideoIsMainAndAnUnknownOneChangesNothing()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(VideosUtilities.AddVideo("true", "", "vid1", "", "One"));
                    Assert.True(VideosUtilities.AddVideo("true", "", "vid2", "", "Two"));
                    var guids = VideosUtilities.GetVideoXmlDocument().Descendants("video").Select(v => (string)v.Attribute("guid")).ToList();
                    // Marking the second video as main must clear the first, so the stored flags
                    // are false then true.
                    Assert.True(VideosUtilities.UpdateMainVideo(guids[0]));
                    Assert.True(VideosUtilities.UpdateMainVideo(guids[1]));
                    // An unknown guid returns false and leaves the main flags as they were.
                    Assert.False(VideosUtilities.UpdateMainVideo(Guid.NewGuid().ToString()));
                });
                var main = XDocument.Parse(site.AppData("videos.xml")).Root.Elements("video").Select(v => (string)v.Attribute("main")).ToArray();
                Assert.Equal(new[] { "false", "true" }, main);
            }
        }
    }

    public class WebPageTests
    {
        [Fact]
        public void AddUpdateLoadAndDeletePages()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(WebPageUtilities.AddPage("true", "home", "false", "Home", "d", "k", "a", "s", "index", "index", "t", "<p>Hi</p>", "2024-01-01", "2024-01-01", "true", "false"));
                    Assert.True(WebPageUtilities.AddPage("true", "contact", "false", "Contact", "d", "k", "a", "s", "index", "index", "t", "<p>Mail</p>", "2024-01-01", "2024-01-01", "true", "true"));
                    // guids[0] is the home page and guids[1] the contact page.
                    var guids = WebPageUtilities.GetPageXmlDocument().Descendants("page").Select(p => (string)p.Attribute("guid")).ToList();
                    // "FALSE" is expected to be stored as "false", and the name changes from home
                    // to start.
                    Assert.True(WebPageUtilities.UpdatePage(guids[0], "FALSE", "start", "False", "Start", "d2", "k2", "a2", "s2", "noindex", "noindex", "t2", "<p>New</p>", "2024-02-02", "TRUE"));
                    Assert.True(WebPageUtilities.UpdatePageOrder(guids[0], 3));
                    XElement first = WebPageUtilities.LoadSinglePage(new Guid(guids[0]));
                    Assert.Equal("start", (string)first.Attribute("name"));
                    Assert.Equal("false", (string)first.Attribute("active"));
                    // The html text read from the element contains literal CDATA markers, whereas
                    // LoadAllPage below yields the html without them.
                    Assert.Equal("<![CDATA[<p>New</p>]]>", (string)first.Element("html"));
                    Assert.Equal("/*start*/" + Environment.NewLine + "<p>New</p>" + Environment.NewLine + "/*contact*/" + Environment.NewLine + "<p>Mail</p>" + Environment.NewLine,
                        WebPageUtilities.LoadAllPage());
                    Assert.True(WebPageUtilities.DeletePage(guids[1]));
                    // One page is expected to remain after deleting contact.
                    Assert.Equal(1, WebPageUtilities.GetElementCount());
                });
                XElement stored = XDocument.Parse(site.AppData("pages.xml")).Root.Elements("page").Single();
                Assert.Equal("3", (string)stored.Attribute("order"));
                Assert.Equal("2024-02-02", (string)stored.Element("datemodified"));
            }
        }

        [Fact]
        public void PagesAreFoundByNameInAnyCase()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    // Most fields are empty; only the name, title and the last two flags are set.
                    Assert.True(WebPageUtilities.AddPage("true", "About", "false", "About", "", "", "", "", "", "", "", "", "", "", "true", "true"));
                    Assert.Equal("About", (string)WebPageUtilities.LoadSinglePage("About").Attribute("name"));
                    // DoesPageExist is expected to trim the name and ignore its case, so " about "
                    // matches About.
                    Assert.True(WebPageUtilities.DoesPageExist(" about "));
                    Assert.False(WebPageUtilities.DoesPageExist("Contact"));
                });
            }
        }
    }
}
