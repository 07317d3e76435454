/*
 * Reads country, region and city names from App_Data/countries.xml, where each level is named by a
 * name attribute. The Load methods return lazy, name-sorted queries, so a missing name throws only
 * when the caller enumerates. ReorderCountries alone writes, under FileLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Branodex {
    public class StateCountryZipUtilities {
        // Held by each write to orderedcountries.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static XDocument GetCountriesXmlDocument() {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/countries.xml"));
        }

        /// <summary>
        /// Appends the named countries, sorted, to what orderedcountries.xml already holds, so a
        /// second run duplicates them. Add copies elements that already have a parent, so
        /// countries.xml is untouched.
        /// </summary>
        public static void ReorderCountries() {

            lock (FileLock) {
                XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/countries.xml"));
                XDocument xdoc2 = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/orderedcountries.xml"));

                var OrderedCountries = from country in xdoc.Descendants("country")
                        where country.Attribute("name") != null 
                        orderby country.Attribute("name").Value
                        select country;

                foreach (var c in OrderedCountries) {

                        // The try also covers the root lookup: without a countries root every Add
                        // fails silently.
                        try {
                            xdoc2.Element("countries").Add(c);
                        } catch (Exception ex) { 
                        }

                }

                xdoc2.Save(HttpContext.Current.Server.MapPath("~/App_Data/orderedcountries.xml"));
            }

        }

        public static IEnumerable<String> LoadCountries() {

            // Countries lacking a name attribute aren't skipped here, so one makes the sort throw.
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/countries.xml"));

            var ddloptions = from country in xdoc.Descendants("country")
                             orderby country.Attribute("name").Value
                             select country.Attribute("name").Value;


            return ddloptions;

        }

        public static IEnumerable<String> LoadRegions(string CountryName) {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/countries.xml"));

            // CountryName "" yields nothing because of the empty-name check.
            var ddloptions = from country in xdoc.Descendants("country")
                             where country.Attribute("name").Value == CountryName
                             where country.Attribute("name").Value != ""
                             from region in country.Elements("region")
                             orderby region.Attribute("name").Value
                             select region.Attribute("name").Value;

            return ddloptions;
        }

        public static IEnumerable<String> LoadCities(string CountryName, string RegionName) {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/countries.xml"));

            // CountryName "A" with RegionName "B" gives the sorted city names of every region B in
            // every country A.
            var ddloptions = from country in xdoc.Descendants("country")
                             where country.Attribute("name").Value == CountryName
                             from region in country.Elements("region")
                             where region.Attribute("name").Value == RegionName
                             from city in region.Elements("city")
                             orderby city.Attribute("name").Value
                             select city.Attribute("name").Value;

            return ddloptions;
        }

    }
}
