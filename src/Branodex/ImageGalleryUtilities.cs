/*
 * Reads and rewrites galleries, and the images inside them, that are stored in
 * ~/App_Data/gallery.xml; the path is resolved through the current HttpContext, so every method
 * needs a live web request. Each write method takes FileLock, loads the whole file, finds its
 * target by the guid attribute, edits it in memory and saves the whole document back. It then
 * reports the outcome as a bool, turning any exception into false. Read methods load a fresh copy
 * of the file on each call without the lock, so editing a returned element does not change the
 * file. Galleries and images both keep active, order and primary as text attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.Linq;

using System.Xml.Linq;
using System.Web;

namespace Branodex
{
    /// <summary>
    /// Every method is static and reopens the file, so no parsed state is kept between calls; the
    /// static lock is shared only by threads in the same application domain.
    /// </summary>
    public class ImageGalleryUtilities
    {
        // Held by each write to gallery.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static string LoadAllGalleries()
        {
            string GalleryText = "";

            try
            {
                XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                // The query runs lazily inside the foreach below. If a gallery lacks any of the
                // four attributes read here, .Value throws partway through, so earlier galleries
                // stay in the text and "style load error" is appended after them.
                var galleryQuery = from gallery in xDocument.Descendants("gallery") select new { guid = gallery.Attribute("guid").Value, name = gallery.Attribute("name").Value, active = gallery.Attribute("active").Value, title = gallery.Attribute("title").Value };
                foreach (var gallery in galleryQuery)
                {
                    GalleryText += @"/*" + gallery.name + @"*/" + Environment.NewLine;
                    GalleryText += gallery.title + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                GalleryText += "style load error";
            }

            return GalleryText;
        }

        /// <summary>
        /// Unlike the write methods, this has no try/catch, so a missing or malformed file throws
        /// to the caller.
        /// </summary>
        public static XDocument GetGalleryXmlDocument()
        {
            return XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
        }

        /// <summary>
        /// Returns false if the file cannot be loaded or saved, or if the root element is not
        /// "galleries": Element then returns null and Add throws. Nothing is written in those
        /// cases.
        /// </summary>
        public static bool AddGallery(string GalleryName, string GalleryActive, string GalleryTitle, string GalleryDescription)
        {
            bool result = false;

            try
            {

                // Holding the lock from Load to Save keeps two writers in this process from each
                // loading the old file and one overwriting the other's change.
                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    // New galleries start with order 1000 and primary false, so adding one never
                    // changes which gallery is primary.
                    xDocument.Element("galleries").Add(new XElement("gallery", new XAttribute("guid", Guid.NewGuid().ToString()), new XAttribute("name", GalleryName), new XAttribute("active", GalleryActive), new XAttribute("order", "1000"), new XAttribute("primary", "false"), new XAttribute("title", GalleryTitle), new XElement("description", GalleryDescription)));
                    // Saving replaces the whole file with the in-memory document, including every
                    // gallery the call did not touch.
                    xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
            
        }

        /// <summary>
        /// An unknown guid leaves the document unchanged, but it is still saved and the call still
        /// returns true; only load, save or attribute errors give false.
        /// </summary>
        public static bool UpdateGallery(string GalleryGuid, string GalleryName, string GalleryActive, string GalleryTitle, string GalleryDescription)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    // Casting a missing guid attribute to string yields null, so galleries without
                    // a guid never match. When guids repeat, FirstOrDefault takes the earliest in
                    // document order.
                    XElement xElement = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();

                    if (xElement != null)
                    {
                        xElement.SetAttributeValue("name", GalleryName);
                        xElement.SetAttributeValue("active", GalleryActive);
                        xElement.SetAttributeValue("title", GalleryTitle);
                        // SetElementValue creates the description child if it is absent and
                        // removes it if GalleryDescription is null.
                        xElement.SetElementValue("description", GalleryDescription);
                    }

                    xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Flips the active flag. Only the exact text "true" becomes "false"; any other value, such
        /// as "True" or "no", becomes "true".
        /// </summary>
        public static bool UpdateGalleryActive(string GalleryGuid)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    XElement xElement = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();

                    if (xElement != null)
                    {
                        // A gallery with no active attribute makes Value throw, and the catch
                        // returns false without saving.
                        if (xElement.Attribute("active").Value == "true")
                        {
                            xElement.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            xElement.SetAttributeValue("active", "true");
                        }
                    }

                    xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// The order is written as the integer's text, so 5 is stored as "5". Galleries created by
        /// AddGallery start at "1000".
        /// </summary>
        public static bool UpdateGalleryOrder(string GalleryGuid, int GalleryOrder)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    XElement xElement = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();

                    if (xElement != null)
                    {
                        xElement.SetAttributeValue("order", GalleryOrder.ToString());
                    }

                    xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Clears primary on every gallery and then sets it on the one named, so at most one
        /// gallery is primary afterwards.
        /// </summary>
        public static bool UpdatePrimaryGallery(string GalleryGuid)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    // If the guid matches no gallery, all primary flags stay as they were, yet the
                    // file is still saved and true is returned.
                    XElement xElement = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();

                    //based on logic that a single guid is unique
                    IEnumerable<XElement> xElements = xDocument.Descendants("gallery");

                    //set all galleries to not primary, only when the guid names one
                    if (xElement != null)
                    {
                        // The loop enumerates the lazy Descendants sequence. This is safe because
                        // only attributes change, not the element tree.
                        foreach (XElement gallery in xElements)
                        {
                            gallery.SetAttributeValue("primary", "false");
                        }

                        //set the appropriate gallery to primary
                        xElement.SetAttributeValue("primary", "true");
                    }

                    xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Removing the gallery element also removes all of its image children. An unknown guid
        /// still saves and returns true.
        /// </summary>
        public static bool DeleteGallery(string GalleryGuid)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    XElement xElement = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();

                    if (xElement != null)
                    {
                        xElement.Remove();
                    }

                    xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Returns null when no gallery has the guid; load errors throw to the caller.
        /// </summary>
        public static XElement LoadSingleGallery(string GalleryGuid)
        {
            XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
            return xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();
        }

        /// <summary>
        /// Turns a name in URL form back into a stored name. It lowercases, turns hyphens into
        /// spaces, then turns underscores into hyphens. For example, "My_Big-Day" becomes "my-big
        /// day" and matches a gallery named "My-Big Day". Reversing the two Replace calls would
        /// turn the new hyphens into spaces. A gallery without a name attribute makes Value throw.
        /// </summary>
        public static XElement LoadSingleGalleryByName(string GalleryName)
        {
            XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
            return xDocument.Descendants("gallery").Where(e => e.Attribute("name").Value.ToLower() == GalleryName.ToLower().Replace("-", " ").Replace("_", "-")).FirstOrDefault();
        }

        /// <summary>
        /// Returns the first gallery whose primary is exactly "true", or null. That is the case,
        /// for example, when every gallery came from AddGallery and UpdatePrimaryGallery was never
        /// called.
        /// </summary>
        public static XElement LoadPrimaryGallery()
        {
            XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
            return xDocument.Descendants("gallery").Where(e => (string)e.Attribute("primary") == "true").FirstOrDefault();
        }

        /// <summary>
        /// Adds the image at order "10000" and primary "false". The XElement constructor sorts
        /// attributes from child elements, so the children end up as location, alt and description
        /// in that order.
        /// </summary>
        public static bool AddImage(string GalleryGuid, string ImageName, string ImageActive, string ImageAlt, string ImageLocation, string ImageDescription)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    XElement xElement = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();

                    // An unknown gallery guid leaves xElement null, so Add throws. The catch then
                    // returns false, and the file is not saved.
                    xElement.Add(new XElement("image",
                                            new XElement("location", ImageLocation),
                                            new XAttribute("guid", Guid.NewGuid().ToString()),
                                            new XAttribute("name", ImageName),
                                            new XAttribute("active", ImageActive),
                                            new XAttribute("order", "10000"),
                                            new XElement("alt", ImageAlt),
                                            new XElement("description", ImageDescription),
                                            new XAttribute("primary", "false")));

                    xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Unlike the gallery updates, this saves and returns true only when the image is found. An
        /// unknown gallery throws at the image lookup and returns false.
        /// </summary>
        public static bool UpdateImage(string GalleryGuid, string ImageGuid, string ImageName, string ImageActive, string ImageAlt, string ImageLocation, string ImageDescription)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    XElement xElementGallery = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();
                    // Descendants searches every depth under the gallery, so a matching image
                    // nested anywhere inside it is found.
                    XElement xElementImage = xElementGallery.Descendants("image").Where(e => (string)e.Attribute("guid") == ImageGuid).FirstOrDefault();

                    if (xElementImage != null)
                    {
                        xElementImage.SetAttributeValue("name", ImageName);
                        xElementImage.SetAttributeValue("active", ImageActive);
                        xElementImage.SetElementValue("alt", ImageAlt);
                        xElementImage.SetElementValue("description", ImageDescription);
                        xElementImage.SetElementValue("location", ImageLocation);

                        xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Uses the same toggle rule as UpdateGalleryActive. It returns false without saving when
        /// either the gallery or the image is missing.
        /// </summary>
        public static bool UpdateImageActive(string GalleryGuid, string ImageGuid)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    XElement xElementGallery = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();
                    if (xElementGallery != null)
                    {
                        XElement xElementImage = xElementGallery.Descendants("image").Where(e => (string)e.Attribute("guid") == ImageGuid).FirstOrDefault();

                        if (xElementImage != null)
                        {
                            if (xElementImage.Attribute("active").Value == "true")
                            {
                                xElementImage.SetAttributeValue("active", "false");
                            }
                            else
                            {
                                xElementImage.SetAttributeValue("active", "true");
                            }

                            xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Stores the order as the integer's text. Images created by AddImage start at "10000".
        /// </summary>
        public static bool UpdateImageOrder(string GalleryGuid, string ImageGuid, int ImageOrder)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    XElement xElementGallery = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();
                    if (xElementGallery != null)
                    {
                        XElement xElementImage = xElementGallery.Descendants("image").Where(e => (string)e.Attribute("guid") == ImageGuid).FirstOrDefault();

                        if (xElementImage != null)
                        {
                            xElementImage.SetAttributeValue("order", ImageOrder.ToString());

                            xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Clears primary on every image in the gallery, then sets it on the chosen one, giving at
        /// most one primary image per gallery.
        /// </summary>
        public static bool UpdatePrimaryImage(string GalleryGuid, string ImageGuid)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    XElement xElementGallery = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();

                    if (xElementGallery != null)
                    {
                        //set all images within the gallery to primary = false
                        IEnumerable<XElement> xElementImages = xElementGallery.Descendants("image");

                        // These cleared flags are only in memory. If ImageGuid matches nothing,
                        // Save below is skipped, so the file keeps its previous primary image and
                        // false is returned.
                        foreach (XElement x in xElementImages)
                        {
                            x.SetAttributeValue("primary", "false");
                        }

                        //set the appropriate image to primary true
                        XElement xElementImage = xElementGallery.Descendants("image").Where(e => (string)e.Attribute("guid") == ImageGuid).FirstOrDefault();

                        if (xElementGallery != null)
                        {


                            if (xElementImage != null)
                            {
                                xElementImage.SetAttributeValue("primary", "true");

                                xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// Saves and returns true only when both the gallery and the image are found.
        /// </summary>
        public static bool DeleteImage(string GalleryGuid, string ImageGuid)
        {
            bool result = false;

            try
            {

                lock (FileLock)
                {
                    XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                    XElement xElementGallery = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();
                    if (xElementGallery != null)
                    {
                        XElement xElementImage = xElementGallery.Descendants("image").Where(e => (string)e.Attribute("guid") == ImageGuid).FirstOrDefault();

                        if (xElementImage != null)
                        {
                            xElementImage.Remove();

                            xDocument.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// An unknown gallery guid throws at the image lookup, since there is no null check or
        /// catch here. An unknown image guid returns null.
        /// </summary>
        public static XElement LoadSingleImage(string GalleryGuid, string ImageGuid)
        {
            XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));

            XElement xElementGallery = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();
            return xElementGallery.Descendants("image").Where(e => (string)e.Attribute("guid") == ImageGuid).FirstOrDefault();
        }

        /// <summary>
        /// Returns the first image in the gallery whose primary is exactly "true", or null if there
        /// is none. An unknown gallery guid throws, as in LoadSingleImage.
        /// </summary>
        public static XElement LoadPrimaryImage(string GalleryGuid)
        {
            XDocument xDocument = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/gallery.xml"));
            XElement xElementGallery = xDocument.Descendants("gallery").Where(e => (string)e.Attribute("guid") == GalleryGuid).FirstOrDefault();

            return xElementGallery.Descendants("image").Where(e => (string)e.Attribute("primary") == "true").FirstOrDefault();
        }
    }
}
