/*
 * Stores the site's ads in App_Data/ads.xml and reads and changes them with LINQ to XML. Every
 * method maps that path through HttpContext.Current, so it must run inside a web request. Each
 * write loads the whole file, changes the ad whose guid attribute matches, and saves the whole
 * file back while holding FileLock. That way writes in this process take turns and none overwrites
 * another's change. Readers take no lock. Write methods turn any exception into a false result,
 * while GetAdXmlDocument and LoadSingleAd let exceptions reach the caller.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Web;
using System.Data;
using System.Collections.Generic;

namespace Branodex
{
    public class AdUtilities
    {
        // Held by each write to ads.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Lists every ad as its name in a comment followed by its description; "ad load error" is
        /// appended if the file cannot be loaded.
        /// </summary>
        public static string LoadAllAds()
        {
            string sFeedback = "";
            XDocument objXDoc;

            try
            {
                objXDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));
                // The query runs lazily inside the foreach, so an ad missing any of these eight
                // attributes or elements throws there rather than here.
                var objQuery1 = from ad in objXDoc.Descendants("ad") select new { guid = ad.Attribute("guid").Value, active = ad.Attribute("active").Value, order = ad.Attribute("order").Value, name = ad.Element("name").Value, businessid = ad.Element("businessid").Value, title = ad.Element("title").Value, description = ad.Element("description").Value, image = ad.Element("image").Value };

                foreach (var ad in objQuery1)
                {
                    // Ads come out in file order, active or not, and the order attribute is read
                    // but not used for sorting.
                    sFeedback += "/*" + ad.name + "*/" + Environment.NewLine + ad.description + Environment.NewLine;
                }
            }
            catch (Exception e)
            {
                // Text already built is kept. For example, if the third ad lacks an image element,
                // the result holds the first two ads followed by the error marker.
                sFeedback = sFeedback + "ad load error";
            }
            
            return sFeedback;
            
        }

        /// <summary>
        /// Returns a fresh copy read from disk on each call, without taking FileLock. A missing or
        /// malformed file throws to the caller.
        /// </summary>
        public static XDocument GetAdXmlDocument()
        {
             return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));

        }

         /// <summary>
         /// Appends the new ad as the last child of the root "ads" element, with a new GUID, order
         /// 10000 and active stored as "true" or "false". A null text argument or a root of another
         /// name throws before the save, so the file stays unchanged and false is returned.
         /// </summary>
         public static bool AddAd(string AdName, string AdTitle, int AdBusinessID, string  AdDescription,bool AdActive, string AdImage)
            
         {
             bool result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));
                    // Escaping ">" before "<" keeps the inserted "&gt;" from being escaped twice. LINQ
                    // to XML escapes "&" again on save, so the file holds "&amp;lt;" and reading the
                    // element back gives "&lt;", not "<". The image value is stored without escaping.
                    xdoc.Element("ads").Add(new XElement("ad",
                    new XAttribute("guid", Guid.NewGuid().ToString()),
                    new XAttribute("active", AdActive.ToString().ToLower()),
                    new XAttribute("order", "10000"),
                    new XElement("businessid", AdBusinessID.ToString()),
                    new XElement("name", AdName.Replace(">", "&gt;").Replace("<", "&lt;")),
                    new XElement("title", AdTitle.Replace(">", "&gt;").Replace("<", "&lt;")),
                    new XElement("description", AdDescription.Replace(">", "&gt;").Replace("<", "&lt;")),
                    new XElement("image", AdImage)
                    ));

                    // The save sits inside the lock so that no other write can load the file
                    // between this load and this save.
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));
                }
                result = true;
            }
               catch (Exception e)
            {
                result = false;
            }
                return result;
         
         }

         public static bool UpdateAd(string AdGuid, string AdName, string AdTitle, int AdBusinessID, string AdDescription, bool AdActive, string AdImage)

         {
             bool result = false;
             try
             {
                 lock (FileLock)
                 {
                     XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));

                    // An ad without a guid attribute casts to null and never matches a non-null
                    // AdGuid. If guids repeat, only the first match is changed.
                    XElement objxe = xdoc.Descendants("ad").Where(e => (string)e.Attribute("guid") == AdGuid).FirstOrDefault();

                    // When no ad matches, the unchanged document is still saved and true is
                    // returned. So true means the file was rewritten, not that an ad was found.
                    if (objxe != null)
                    {
                        objxe.SetAttributeValue("active", AdActive.ToString().ToLower());

                        // SetElementValue creates a missing child element at the end of the ad.
                        // Unlike AddAd, the escaped text here also passes through
                        // PageUtilities.SanitizeXmlString.
                        objxe.SetElementValue("name", PageUtilities.SanitizeXmlString(AdName.Replace(">", "&gt;").Replace("<", "&lt;")));
                        objxe.SetElementValue("businessid", AdBusinessID.ToString());
                        objxe.SetElementValue("title", PageUtilities.SanitizeXmlString(AdTitle.Replace(">", "&gt;").Replace("<", "&lt;")));
                        objxe.SetElementValue("description", PageUtilities.SanitizeXmlString(AdDescription.Replace(">", "&gt;").Replace("<", "&lt;")));
                        objxe.SetElementValue("image", AdImage);
                    }

                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));
                 }

                result = true;
             }
             catch (Exception e)
             {
                 result = false;
             }
             return result;

         }

        public static bool UpdateAdActive(string AdGuid, bool AdActive)
         {
             bool result = false;
             try
             {
                 lock (FileLock)
                 {
                     XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));

                     XElement objxe = xdoc.Descendants("ad").Where(e => (string)e.Attribute("guid") == AdGuid).FirstOrDefault();

                     if (objxe != null)
                     {
                         // Only the attribute changes; the other fields of the ad are left as they
                         // are.
                         objxe.SetAttributeValue("active", AdActive.ToString().ToLower());
                     }

                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));
                 }

                result = true;
             }
             catch (Exception e)
             {
                 result = false;
             }
             return result;

         }


         public static bool UpdateAdOrder(string AdGuid, int AdOrder)
         {
             bool result = false;
             try
             {
                 lock (FileLock)
                 {
                     XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));

                     XElement objxe = xdoc.Descendants("ad").Where(e => (string)e.Attribute("guid") == AdGuid).FirstOrDefault();

                     if (objxe != null)
                     {
                         // Stored as a decimal string, for example 250 becomes "250", on the same
                         // scale as the 10000 that AddAd gives new ads.
                         objxe.SetAttributeValue("order", AdOrder.ToString());
                     }

                     xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));
                 }

                 result = true;
             }
             catch (Exception e)
             {
                 result = false;
             }
             return result;

         }

        public static bool DeleteAd(string AdGuid)
         {

             bool result = false;
             try
             {
                 lock (FileLock)
                 {
                     XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));

                     XElement objxe = xdoc.Descendants("ad").Where(e => (string)e.Attribute("guid") == AdGuid).FirstOrDefault();

                     if (objxe != null)
                     {
                         // Removes only the first ad with this guid.
                         objxe.Remove();
                     }

                     xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));
                 }

                 result = true;
             }
             catch (Exception e)
             {
                 result = false;
             }
             return result;
        }

         /// <summary>
         /// Returns null when no ad matches. The element still belongs to a document loaded just
         /// for this call, so editing it does not change ads.xml.
         /// </summary>
         public static XElement LoadSingleAd(string AdGuid)
         {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/ads.xml"));

            return xdoc.Descendants("ad").Where(e => (string)e.Attribute("guid") == AdGuid).FirstOrDefault();
         }

    }
}
