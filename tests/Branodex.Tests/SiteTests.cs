/*
 * These tests run site code through a Site fixture, which provides a root folder and App_Data
 * files. Run executes a delegate inside the hosted application, and RunRestarted does so after a
 * restart. Results are checked both by return values and by reading the files those calls wrote.
 * The tests cover styles, Web.config settings and the route handler.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;
using System.Web.UI;
using System.Xml.Linq;
using Xunit;

namespace Branodex.Tests
{
    public class SiteTests
    {
        /// <summary>
        /// Loads Web.config fresh from disk, so assertions see what the saves wrote rather than any
        /// configuration cached in the application.
        /// </summary>
        private static XElement WebConfig(Site site)
        {
            return XDocument.Load(Path.Combine(site.Root, "Web.config")).Root;
        }

        [Fact]
        public void AddUpdateDeleteAndLoadStylesWithAndWithoutCompression()
        {
            using (var site = new Site())
            {
                string css = site.Run(() =>
                {
                    Assert.True(StyleManager.AddStyle("body {\n  color: red;\n}", "Body"));
                    Assert.True(StyleManager.AddStyle("h1 { margin: 0; }", "Heads"));
                    // The guids come in document order, so guids[0] belongs to Body and guids[1]
                    // to Heads.
                    var guids = StyleManager.GetStyleXmlDocument().Descendants("style").Select(s => (string)s.Attribute("guid")).ToList();
                    // Renames Body to Main and replaces its text in place, keeping its position.
                    Assert.True(StyleManager.UpdateStyle(guids[0], "body {\n      color: blue;\n}", "Main"));
                    Assert.True(StyleManager.DeleteStyle(guids[1]));
                    // Once a style is deleted, loading it by its guid yields null.
                    Assert.Null(StyleManager.LoadSingleStyle(guids[1]));
                    Assert.True(StyleManager.AddStyle("p {}", "Text"));
                    return StyleManager.LoadAllStyles();
                });
                // The shipped site leaves compresscss false: the styles come as stored.
                string nl = Environment.NewLine;
                Assert.Equal("/*Main*/" + nl + "body {\n      color: blue;\n}" + nl + "/*Text*/" + nl + "p {}" + nl, css);
                // Main stays first and Text is appended after it, so an update keeps the element
                // where it was.
                Assert.Equal(new[] { "Main", "Text" }, XDocument.Parse(site.AppData("styles.xml")).Root.Elements("style").Select(s => (string)s.Attribute("name")));

                Assert.True(site.Run(() => SiteConfiguration.AddSetApplicationSetting("compresscss", "True")));
                // After a restart the new setting takes effect, and whitespace runs collapse to
                // single spaces. For example, "body {\n      color: blue;\n}" becomes "body {
                // color: blue; }".
                Assert.Equal("/*Main*/ body { color: blue; } /*Text*/ p {} ", site.RunRestarted(() => StyleManager.LoadAllStyles()));
            }
        }

        [Fact]
        public void SetAndAddConnectionStringsAndAppSettingsInWebConfig()
        {
            using (var site = new Site())
            {
                // Both kinds of setting, one request each, in one application domain: no save drops
                // the section that another saved.
                Assert.False(site.Run(() => SiteConfiguration.SetConnectionString("Main", "Data Source=none")));
                Assert.True(site.Run(() => SiteConfiguration.AddSetConnectionString("Main", "Data Source=one")));
                Assert.True(site.Run(() => SiteConfiguration.AddSetConnectionString("Shop", "Data Source=shop")));
                Assert.True(site.Run(() => SiteConfiguration.SetConnectionString("Main", "Data Source=two")));
                Assert.True(site.Run(() => SiteConfiguration.AddSetApplicationSetting("compresscss", "true")));
                // AddSet on an existing name overwrites it, so the check below finds exactly one
                // Shop entry.
                Assert.True(site.Run(() => SiteConfiguration.AddSetConnectionString("Shop", "Data Source=shop2")));
                Assert.True(site.Run(() => SiteConfiguration.AddSetApplicationSetting("sitename", "Branodex")));
                XElement config = WebConfig(site);
                Assert.Equal(new[] { "Main=Data Source=two", "Shop=Data Source=shop2" },
                    config.Element("connectionStrings").Elements("add").Select(a => (string)a.Attribute("name") + "=" + (string)a.Attribute("connectionString")));
                Assert.Equal(new[] { "compresscss=true", "sitename=Branodex" },
                    config.Element("appSettings").Elements("add").Select(a => (string)a.Attribute("key") + "=" + (string)a.Attribute("value")));
                // The saves leave unrelated sections such as sessionState as they were.
                Assert.Equal("InProc", (string)config.Element("system.web").Element("sessionState").Attribute("mode"));
                // Reading after a restart shows the value was persisted to Web.config.
                Assert.Equal("Branodex", site.RunRestarted(() => SettingsUtilities.GetSettingValue("sitename")));
            }
        }

        [Fact]
        public void RouteHandlerBuildsThePageAndCopiesRouteValues()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    var data = new RouteData();
                    data.Values["id"] = "42";
                    var handler = new SiteRouteHandler { PageVirtualPath = "~/Default.aspx" };
                    IHttpHandler page = handler.GetHttpHandler(new RequestContext(new HttpContextWrapper(HttpContext.Current), data));
                    Assert.IsAssignableFrom<Page>(page);
                    // The handler copies each route value into HttpContext.Items under a "qparam."
                    // prefix, so id=42 becomes qparam.id.
                    Assert.Equal("42", HttpContext.Current.Items["qparam.id"]);
                });
            }
        }
    }
}
