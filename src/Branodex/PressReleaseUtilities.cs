/*
 * Stores press releases in the App_Data pressreleases.xml file and lets callers list, add, edit,
 * activate, toggle, reorder and delete them by guid. Each write loads the whole file, edits the
 * XDocument in memory and saves it back inside FileLock, so concurrent writes in this process are
 * applied in turn instead of overwriting each other. HTML bodies pass through
 * PageUtilities.AddCDATAElements when they are written and through RemoveCDATAElements when they
 * are listed. The write methods report failure only as false, and the load helpers without a catch
 * pass exceptions on to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Branodex
{
    public class PressReleaseUtilities
    {
        // Held by each write to pressreleases.xml from its load to its save.
        private static readonly object FileLock = new object();

        #region Methods

        // ***************************************
        // LOAD ALL PRESS RELEASES
        // ***************************************
        public static string LoadAllPressReleases()
        {
            // pressrelease data
            string sText = "";

            // load press releases
            try
            {
                // Open XML document               
                XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));

                // Loop through press releases              

                var pressreleases = document.Descendants("pressrelease").Select(pressrelease => new
                {
                    guid = pressrelease.Attribute("guid").Value,
                    order = pressrelease.Attribute("order").Value,
                    active = pressrelease.Attribute("active").Value,
                    title = pressrelease.Element("title").Value,
                    html = pressrelease.Element("html").Value
                });

                // append pressreleases
                foreach (var pressrelease in pressreleases)
                {
                    sText += "/*" + pressrelease.title + "*/" + Environment.NewLine + PageUtilities.RemoveCDATAElements(pressrelease.html) + Environment.NewLine;
                }

            }
            catch (Exception e)
            {
                // Text built before a failing press release is kept and this marker follows it. If
                // the file cannot be loaded, only the marker is returned.
                sText += "pressrelease load error";
            }

            // return pagetext
            return sText;
        }


        // ***************************************
        // GET XML DOCUMENT
        // ***************************************
        public static XDocument GetPressReleaseXmlDocument()
        {
            // There is no catch here, so load and parse errors reach the caller.
            // The caller receives a fresh copy of the file, and changes to it are not saved by
            // this class.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));
        }


        // ***************************************
        // ADD PRESS RELEASE
        // ***************************************
        public static bool AddPressRelease(string PressReleaseActive, string PressReleaseDate, string PressReleaseTitle, string PressReleaseShortDescription, string PressReleaseHtml, string PressReleaseFileLocation)
        {
            // Set to true only once the save returns. A null argument, a file without a
            // pressreleases root or an I/O error throws inside the try and gives false.
            bool bSuccess = false;

            // load pressreleases.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    // The lock is held from load to save so that another write cannot save in
                    // between and be lost. A new entry gets a fresh guid, order 1000, the active
                    // text lowercased ("True" is stored as "true") and the date text as given. Its
                    // title and description have angle brackets replaced by entities, whose "&"
                    // LINQ to XML escapes again on save.
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));

                    // Add new pressrelease to end of PressReleases
                    document.Element("pressreleases").Add(
                        new XElement("pressrelease",
                        new XAttribute("guid", Guid.NewGuid().ToString()),
                        new XAttribute("order", "1000"),
                        new XAttribute("active", PressReleaseActive.ToLower()),
                        new XAttribute("date", PressReleaseDate),
                        new XElement("title", PressReleaseTitle.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("filelocation", PressReleaseFileLocation),
                        new XElement("description", PressReleaseShortDescription.Replace(">", "&gt;").Replace("<", "&lt;")),
                        new XElement("html", PageUtilities.AddCDATAElements(PressReleaseHtml))
                        ) //new
                    ); //last

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // UPDATE PRESS RELEASE
        // ***************************************
        public static bool UpdatePressRelease(string PressReleaseGuid, string PressReleaseActive, string PressReleaseDate, string PressReleaseTitle, string PressReleaseShortDescription, string PressReleaseHtml, string PressReleaseFileLocation)
        {
            // True after the save even when no press release has the guid, because the unchanged
            // document is still written back.
            bool bSuccess = false;

            // load pressreleases.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    // The (string) cast gives null for a missing guid attribute, so press releases
                    // without one never match a non-null guid. The first match is the one edited.
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));

                    // Update Data
                    XElement PressReleaseElement = document.Descendants("pressrelease").Where(e => (string)e.Attribute("guid") == PressReleaseGuid).FirstOrDefault();
                    // The order attribute keeps its value, and SetElementValue creates any of
                    // these child elements that is missing.
                    if (PressReleaseElement != null)
                    {
                        // The active value is lowercased, as in AddPressRelease.
                        PressReleaseElement.SetAttributeValue("active", PressReleaseActive.ToLower());
                        // Unlike AddPressRelease, this method lowercases the date text, so any
                        // letters in it are stored in lower case after an edit.
                        PressReleaseElement.SetAttributeValue("date", PressReleaseDate.ToLower());
                        // Angle brackets become entities before the save, so a title of "a<b" is
                        // written as "a&amp;lt;b" and read back through .Value as "a&lt;b".
                        PressReleaseElement.SetElementValue("title", PressReleaseTitle.Replace(">", "&gt;").Replace("<", "&lt;"));
                        // The file location is stored as passed. A null value makes
                        // SetElementValue remove the filelocation element.
                        PressReleaseElement.SetElementValue("filelocation", PressReleaseFileLocation);
                        PressReleaseElement.SetElementValue("description", PressReleaseShortDescription.Replace(">", "&gt;").Replace("<", "&lt;"));
                        // The body goes through the same AddCDATAElements call as in
                        // AddPressRelease, so added and edited bodies are stored the same way.
                        PressReleaseElement.SetElementValue("html", PageUtilities.AddCDATAElements(PressReleaseHtml));
                    }

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // UPDATE PRESS RELEASE ACTIVE
        // ***************************************
        public static bool UpdatePressReleaseActive(string PressReleaseGuid, string PressReleaseActive)
        {
            // Returns true after the save, whether or not a press release matched.
            bool bSuccess = false;

            // load pressreleases.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));

                    // Update Status
                    XElement PressReleaseElement = document.Descendants("pressrelease").Where(e => (string)e.Attribute("guid") == PressReleaseGuid).FirstOrDefault();
                    if (PressReleaseElement != null)
                    {
                        // Lowercasing keeps the text that UpdateSetActiveState compares against,
                        // so both "True" and "TRUE" become "true".
                        PressReleaseElement.SetAttributeValue("active", PressReleaseActive.ToLower());
                    }

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // UPDATE SET ACTIVE STATE
        // ***************************************
        public static bool UpdateSetActiveState(string PressReleaseGuid)
        {
            // Flips the active flag of one press release and reports the result in the same way as
            // the other write methods.
            bool bSuccess = false;

            // load pressreleases.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));

                    // Update Status
                    XElement PressReleaseElement = document.Descendants("pressrelease").Where(e => (string)e.Attribute("guid") == PressReleaseGuid).FirstOrDefault();
                    // A press release without an active attribute makes Attribute return null and
                    // .Value throw, which ends in false with nothing saved.
                    if (PressReleaseElement != null)
                    {
                        // toggle active state
                        if (PressReleaseElement.Attribute("active").Value == "true")
                        {
                            // Only the exact text "true" counts as active, so here "true" becomes
                            // "false".
                            PressReleaseElement.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            // Any other value, including "false", "True" or an empty string,
                            // becomes "true".
                            PressReleaseElement.SetAttributeValue("active", "true");
                        }
                    }

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // UPDATE PRESS RELEASE ORDER
        // ***************************************
        public static bool UpdatePressReleaseOrder(string PressReleaseGuid, Int32 PressReleaseOrder)
        {
            // Only the order attribute changes. True is returned after the save even when nothing
            // matched.
            bool bSuccess = false;

            // load pressreleases.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));


                    // Update Order
                    XElement PressReleaseElement = document.Descendants("pressrelease").Where(e => (string)e.Attribute("guid") == PressReleaseGuid).FirstOrDefault();
                    if (PressReleaseElement != null)
                    {
                        // The order is stored as integer text, so 3 becomes "3". Nothing stops two
                        // press releases from sharing an order or from having a negative one.
                        PressReleaseElement.SetAttributeValue("order", PressReleaseOrder.ToString());
                    }

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // DELETE PRESS RELEASE
        // ***************************************
        public static bool DeletePressRelease(string PressReleaseGuid)
        {
            // True after the save, including when no press release matched and the file is
            // rewritten unchanged.
            bool bSuccess = false;

            // load pressreleases.xml
            try
            {
                // Open XML document    
                lock (FileLock)
                {
                    XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));

                    // Remove press release
                    XElement PressReleaseElement = document.Descendants("pressrelease").Where(e => (string)e.Attribute("guid") == PressReleaseGuid).FirstOrDefault();
                    if (PressReleaseElement != null)
                    {
                        // Detaching the element changes only the in-memory document, and the save
                        // below makes the removal permanent.
                        PressReleaseElement.Remove();
                    }

                    // save xml file
                    document.Save(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));
                }

                // success
                bSuccess = true;
            }
            catch (Exception e)
            {
                // failure
                bSuccess = false;
            }

            // return 
            return bSuccess;
        }


        // ***************************************
        // LOAD SINGLE PRESS RELEASE
        // ***************************************
        public static XElement LoadSinglePressRelease(string PressReleaseGuid)
        {
            // Open XML document               
            XDocument document = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/pressreleases.xml"));

            // Find press release
            XElement PressReleaseElement = document.Descendants("pressrelease").Where(e => (string)e.Attribute("guid") == PressReleaseGuid).FirstOrDefault();

            // return element
            return PressReleaseElement;
        }

        #endregion Methods
    }
}
