/*
 * Keeps galleries, their subgalleries and the images inside those subgalleries in
 * App_Data/multigallery.xml, with the path resolved through the current HTTP request, and offers
 * static methods to read and change that tree. Every call loads the file afresh and nothing is
 * cached between calls, so an element returned by a load method belongs to a private copy and
 * edits to it are never written back. Each change method takes FileLock, then loads, edits and
 * saves, and turns any exception into a false return. The guids created on add are the keys every
 * other method uses: a gallery is found first, and subgalleries or images are then searched
 * beneath it or across the file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using System.Linq;
using System.Collections;

namespace Branodex
{
    ///<summary>
    ///MultiGalleryUtilities Summary description.
    ///</summary>
    public class MultiGalleryUtilities
    {
        // Held by each write to multigallery.xml from its load to its save.
        private static readonly object FileLock = new object();

        //list of all gallery styles
        public static String LoadAllGalleries()
        {
            // Text is built up by appending, so if reading fails partway the blocks for galleries
            // already read stay in front of the error marker.
            String rtnString = "";

            try
            {
                //get the multigallery xml document to get all the galleries 
                XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                //get select all the galleries
                var galleries = from gallery in priXML.Descendants("gallery")
                               select new
                               {
                                   // Each .Value read throws NullReferenceException when the
                                   // attribute is missing; the query is lazy, so that happens
                                   // inside the foreach below and lands in the catch.
                                   guid = gallery.Attribute("guid").Value,
                                   name = gallery.Attribute("name").Value,
                                   active = gallery.Attribute("active").Value,
                                   title = gallery.Attribute("title").Value,
                               };

                //cycle through all the galleries
                foreach (var gall in galleries)
                {

                    rtnString += "/*" + gall.name + "*/" + System.Environment.NewLine + gall.title + System.Environment.NewLine;

                }

            }
            catch (Exception ex)
            {
                // Appended rather than assigned: with gallery A complete and gallery B lacking a
                // title, the result is A's block followed directly by this marker.
                rtnString += "style load error";
            }

            // An empty string comes back when the file holds no gallery elements.
            return rtnString;
        }


        //get the gallery xml document as XDocument
        public static XDocument GetGalleryXmlDocument()
        {

                // No lock and no catch: load errors reach the caller, and changes to the returned
                // document stay in memory until something saves it.
                return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

        }


        //Adds a new gallery
        public static Boolean AddGallery(String GalleryName, String GalleryActive, 
                                        String GalleryTitle, String GalleryDescription )
        {

            // Stays false unless every step up to and including the save completes.
            Boolean rtn = false;

            // The try wraps the lock, so an exception inside leaves the lock statement, which
            // releases FileLock, before the catch runs.
            try {
                // Held across load and save so that two requests in this process cannot both load
                // the same content and have the later save drop the earlier one's change.
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                    // Element looks only at the document's root, so the root must be named
                    // galleries; otherwise it returns null, Add throws and false is returned. The
                    // new gallery gets a fresh guid, order 1000 and primary false, and is appended
                    // after any existing ones.
                    priXML.Element("galleries").Add(new XElement("gallery",
                            new XAttribute("guid", Guid.NewGuid().ToString() ),
                            new XAttribute("name", GalleryName ),
                            new XAttribute("active", GalleryActive ),
                            new XAttribute("order", "1000" ),
                            new XAttribute("primary", "false" ),
                            new XAttribute("title", GalleryTitle ),
                            new XElement("description", GalleryDescription )
                        )
                    );

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                // Reached only once the save has returned.
                rtn = true;

            }catch (Exception ex){
                // A missing file, bad XML, a wrong root or a failed save all end here; if the
                // failure came before the save, nothing is written.
                rtn = false;
            }

            return rtn;

        }

        //Updates the gallery
        public static Boolean UpdateGallery(String GalleryGuid, String GalleryName, String GalleryActive,
                                String GalleryTitle, String GalleryDescription )
        {

            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    // Casting the attribute to string gives null instead of throwing when a
                    // gallery has no guid, so such galleries simply fail the comparison; only the
                    // first match in document order is used.
                    var gall = (from e in priXML.Descendants("gallery")
                                where (string)e.Attribute("guid") == GalleryGuid
                                select e).FirstOrDefault();


                    // A guid that matches nothing leaves the document unchanged, yet it is still
                    // saved and true is returned, so true does not prove that a gallery was found.
                    if (gall != null)
                    {

                        // SetAttributeValue with a null value removes the attribute, so passing
                        // null deletes that field.
                        gall.SetAttributeValue("name", GalleryName);
                        gall.SetAttributeValue("active", GalleryActive);
                        gall.SetAttributeValue("title", GalleryTitle);
                        // SetElementValue creates the description child if it is missing, and
                        // removes it when the value is null.
                        gall.SetElementValue("description", GalleryDescription);


                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Toggles the gallery active state
        public static Boolean UpdateGalleryActive(String GalleryGuid)
        {
            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                    var gall = (from e in priXML.Descendants("gallery")
                                where (string)e.Attribute("guid") == GalleryGuid
                                select e).FirstOrDefault();


                    if (gall != null)
                    {
                        // Any value other than exactly "true" counts as inactive, so "True" or
                        // "yes" both become "true". A gallery without an active attribute makes
                        // Value throw, which returns false without saving.
                        if (gall.Attribute("active").Value == "true") {
                            gall.SetAttributeValue("active", "false" );
                        }else{
                            gall.SetAttributeValue("active", "true" );
                        }

                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Sets the gallery order
        public static Boolean UpdateGalleryOrder(String GalleryGuid, int GalleryOrder)
        {
            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                    var gall = (from e in priXML.Descendants("gallery")
                                where (string)e.Attribute("guid") == GalleryGuid
                                select e).FirstOrDefault();


                    // As with the other gallery updates, an unknown guid still saves and returns
                    // true.
                    if (gall != null)
                    {
                        // The order is stored as text and nothing here re-sorts the galleries.
                        // Example: 5 is stored as "5", while galleries added by AddGallery still
                        // carry "1000".
                        gall.SetAttributeValue("order", GalleryOrder.ToString());
                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Sets the primary gallery
        public static Boolean UpdatePrimaryGallery(String GalleryGuid)
        {
            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                    var gall = (from e in priXML.Descendants("gallery")
                                where (string)e.Attribute("guid") == GalleryGuid
                                select e).FirstOrDefault();


                    // All galleries are cleared first, then one is marked, so at most one gallery is
                    // primary. If the guid matches nothing, no flag changes, though the file is still
                    // saved and the method still returns true.
                    IEnumerable<XElement> galls = priXML.Descendants("gallery");
                    if (gall != null)
                    {
                        // Descendants("gallery") matches gallery elements only, so primary flags
                        // on subgalleries and images are left alone; only attribute values change
                        // during the walk, not the element tree, so the enumeration is not
                        // disturbed.
                        foreach (XElement gallery in galls)
                        {
                            gallery.SetAttributeValue("primary", "false");

                        }

                        gall.SetAttributeValue("primary", "true");
                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Deletes a gallery
        public static Boolean DeleteGallery(String GalleryGuid)
        {

            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    var gall = (from e in priXML.Descendants("gallery")
                                where (string)e.Attribute("guid") == GalleryGuid
                                select e).FirstOrDefault();


                    if (gall != null)
                    {
                        // Remove takes the gallery's whole subtree, so its subgalleries and their
                        // images go with it.
                        gall.Remove();
                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //loads a single gallery
        public static XElement LoadSingleGallery(String GalleryGuid) {

            // Read without FileLock, so it sees the file either before or after a concurrent
            // write; any load error propagates to the caller.
            XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

            XElement gall =  ((from e in priXML.Descendants("gallery")
                        where (string)e.Attribute("guid") == GalleryGuid
                        select e).FirstOrDefault());


            // Null when no gallery has that guid; the element belongs to a fresh document, so
            // edits to it are not saved.
            return gall;
        }


        //loads a single gallery
        public static XElement LoadSingleGalleryByName(String GalleryName)
        {

            XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

            // The stored name is lower-cased and compared with the argument after that is
            // lower-cased, its hyphens turned into spaces and then its underscores into hyphens.
            // Example: "Summer-Fun_2" becomes "summer fun-2" and matches a gallery named "Summer
            // Fun-2". The order matters: converting underscores first would turn them into hyphens
            // and then into spaces. A gallery without a name attribute, or a null argument,
            // throws, and neither case is caught.
            XElement gall = ((from e in priXML.Descendants("gallery")
                              where e.Attribute("name").Value.ToLower() == GalleryName.ToLower().Replace("-", " ").Replace("_", "-")
                              select e).FirstOrDefault());


            return gall;
        }


        //loads the primary gallery
        public static XElement LoadPrimaryGallery()
        {

            XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

            // Returns the first gallery in document order whose primary attribute is "true", or
            // null if none is; UpdatePrimaryGallery keeps that flag on at most one gallery.
            XElement gall = ((from e in priXML.Descendants("gallery")
                              where (string)e.Attribute("primary") == "true"
                              select e).FirstOrDefault());


            return gall;
        }


        //Add SubGallery
        public static Boolean AddSubGallery(String GalleryGuid, String SubGalleryName, String SubGalleryActive, 
                                        String SubGalleryTitle, String SubGalleryDescription)
        {
            Boolean rtn = false;

            try
            {

                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    var gall = (from e in priXML.Descendants("gallery")
                                where (string)e.Attribute("guid") == GalleryGuid
                                select e).FirstOrDefault();


                    // There is no null check on gall, so an unknown gallery guid throws here, the
                    // catch returns false and nothing is saved. The subgallery gets the same
                    // defaults as a new gallery (fresh guid, order 1000, primary false) and is
                    // appended after the gallery's existing children.
                    gall.Add(new XElement("subgallery",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XAttribute("name", SubGalleryName),
                            new XAttribute("active", SubGalleryActive),
                            new XAttribute("order", "1000"),
                            new XAttribute("primary", "false"),
                            new XAttribute("title", SubGalleryTitle),
                            new XElement("description", SubGalleryDescription)
                        )
                    );


                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Update SubGallery
        public static Boolean UpdateSubGallery(String SubGalleryGuid, String SubGalleryName, String SubGalleryActive, 
                                        String SubGalleryTitle, String SubGalleryDescription )
        {

            Boolean rtn = false;

            try
            {

                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    // Subgalleries are matched by guid across the whole file, not within one
                    // gallery; the first match in document order wins.
                    var gall = (from e in priXML.Descendants("subgallery")
                                where (string)e.Attribute("guid") == SubGalleryGuid
                                select e).FirstOrDefault();


                    // As with galleries, an unknown guid still saves and returns true.
                    if (gall != null)
                    {

                        gall.SetAttributeValue("name", SubGalleryName);
                        gall.SetAttributeValue("active", SubGalleryActive);
                        gall.SetAttributeValue("title", SubGalleryTitle);
                        gall.SetElementValue("description", SubGalleryDescription);


                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Update SubGallery Active
        public static Boolean UpdateSubGalleryActive(String SubGalleryGuid)
        {
            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                    var gall = (from e in priXML.Descendants("subgallery")
                                where (string)e.Attribute("guid") == SubGalleryGuid
                                select e).FirstOrDefault();


                    if (gall != null)
                    {
                        // Same toggle as UpdateGalleryActive: anything but exactly "true" becomes
                        // "true", and a missing active attribute throws and yields false.
                        if (gall.Attribute("active").Value == "true")
                        {
                            gall.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            gall.SetAttributeValue("active", "true");
                        }

                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Sets the subgallery order
        public static Boolean UpdateSubGalleryOrder(String SubGalleryGuid, int SubGalleryOrder)
        {
            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                    var gall = (from e in priXML.Descendants("subgallery")
                                where (string)e.Attribute("guid") == SubGalleryGuid
                                select e).FirstOrDefault();


                    if (gall != null)
                    {
                        // Stored as text, as for galleries; new subgalleries start at "1000".
                        gall.SetAttributeValue("order", SubGalleryOrder.ToString());
                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Sets the primary subgallery
        public static Boolean UpdatePrimarySubGallery(String GalleryGuid, String SubGalleryGuid)
        {
            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    // An unknown gallery guid leaves gall null, so the subgallery query below
                    // throws and false is returned with nothing saved.
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    //get the gallery
                    XElement gall = (from e in priXML.Descendants("gallery")
                                where (string)e.Attribute("guid") == GalleryGuid
                                select e).FirstOrDefault();

                    //get the sugallery
                    XElement subGall = (from e in gall.Descendants("subgallery")
                                     where (string)e.Attribute("guid") == SubGalleryGuid
                                     select e).FirstOrDefault();


                    // Clears only the subgalleries of this gallery, so each gallery keeps its own
                    // primary subgallery. If the subgallery guid is not under this gallery, no flag
                    // changes, though the file is still saved and true is returned.
                    IEnumerable<XElement> subGalls = gall.Descendants("subgallery");
                    if (subGall != null)
                    {
                        foreach (XElement subGallery in subGalls)
                        {
                            subGallery.SetAttributeValue("primary", "false");

                        }

                        subGall.SetAttributeValue("primary", "true");
                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Deletes a subgallery
        public static Boolean DeleteSubGallery(String SubGalleryGuid)
        {

            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    var gall = (from e in priXML.Descendants("subgallery")
                                where (string)e.Attribute("guid") == SubGalleryGuid
                                select e).FirstOrDefault();


                    if (gall != null)
                    {
                        // Removing a subgallery takes its images with it; an unknown guid still
                        // saves and returns true.
                        gall.Remove();
                    }

                    //save the file
                    priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));
                }

                rtn = true;

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //loads a single subgallery
        public static XElement LoadSingleSubGallery(String SubGalleryGuid)
        {

            XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

            // Searches every subgallery in the file and returns null when none has the guid.
            XElement gall = ((from e in priXML.Descendants("subgallery")
                              where (string)e.Attribute("guid") == SubGalleryGuid
                              select e).FirstOrDefault());


            return gall;
        }


        //loads a single subgallery
        public static XElement LoadSingleSubGalleryByName(String SubGalleryName)
        {

            XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

            // Same name matching as LoadSingleGalleryByName, but over the subgalleries of all
            // galleries, so same-named subgalleries in two galleries resolve to the first in
            // document order.
            XElement gall = ((from e in priXML.Descendants("subgallery")
                              where e.Attribute("name").Value.ToLower() == SubGalleryName.ToLower().Replace("-", " ").Replace("_", "-")
                              select e).FirstOrDefault());


            return gall;
        }


        //loads the primary subgallery of a gallery
        public static XElement LoadPrimarySubGallery(String GalleryGuid)
        {

            XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

            XElement gall = ((from e in priXML.Descendants("gallery")
                              where (string)e.Attribute("guid") == GalleryGuid
                              select e).FirstOrDefault());

            // If no gallery has GalleryGuid, gall is null and this line throws
            // NullReferenceException to the caller, because this method has no catch. Otherwise
            // the first subgallery under it with primary "true" is returned, or null.
            XElement subGall = ((from e in gall.Descendants("subgallery")
                              where (string)e.Attribute("primary") == "true"
                              select e).FirstOrDefault());


            return subGall;
        }

        //Add Image
        public static Boolean AddImage(String GalleryGuid, String SubGalleryGuid, String ImageName, String ImageActive, String ImageAlt,
                                       String ImageLocation, String ImageDescription )
        {

            Boolean rtn = false;

            try
            {

                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                    XElement gall = (from e in priXML.Descendants("gallery")
                                        where (string)e.Attribute("guid") == GalleryGuid
                                        select e).FirstOrDefault();

                    // The subgallery is sought only inside the named gallery, so a subgallery guid
                    // from another gallery gives null and no image is added. An unknown gallery
                    // guid throws here instead, which also returns false.
                    XElement subGall = (from e in gall.Descendants("subgallery")
                                     where (string)e.Attribute("guid") == SubGalleryGuid
                                     select e).FirstOrDefault();


                    //add in the image
                    if (subGall != null)
                    {

                        // The XElement constructor files XAttribute arguments as attributes and
                        // XElement arguments as children whatever their order. The image therefore
                        // gets attributes guid, name, active, order and primary, and children
                        // location, alt and description. New images start at order 10000, unlike
                        // the 1000 given to galleries.
                        subGall.Add(new XElement("image",
                                new XElement("location", ImageLocation),
                                new XAttribute("guid", Guid.NewGuid().ToString() ),
                                new XAttribute("name", ImageName ),
                                new XAttribute("active", ImageActive ),
                                new XAttribute("order", "10000" ),
                                new XElement("alt", ImageAlt ),
                                new XElement("description", ImageDescription ),
                                new XAttribute("primary", "false" )
                            )
                        );



                        //save the file
                        priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));



                        // Unlike the gallery and subgallery methods, true here means the image was
                        // really added and saved; a missing subgallery returns false without
                        // writing.
                        rtn = true;

                    }
                }

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Update Image
        public static Boolean UpdateImage(String GalleryGuid, String SubGalleryGuid, String ImageGuid, String ImageName, String ImageActive, String ImageAlt,
                                       String ImageLocation, String ImageDescription)
        {

            Boolean rtn = false;

            try
            {

                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                    XElement gall = (from e in priXML.Descendants("gallery")
                                     where (string)e.Attribute("guid") == GalleryGuid
                                     select e).FirstOrDefault();

                    // Each level narrows the search: the gallery by guid, then its subgallery,
                    // then the image inside it. A null at either of the first two levels throws on
                    // the next query and ends in the catch.
                    XElement subGall = (from e in gall.Descendants("subgallery")
                                     where (string)e.Attribute("guid") == SubGalleryGuid
                                     select e).FirstOrDefault();


                    XElement imag = (from e in subGall.Descendants("image")
                                     where (string)e.Attribute("guid") == ImageGuid
                                     select e).FirstOrDefault();


                    if (imag != null)
                    {

                        imag.SetAttributeValue("name", ImageName);
                        imag.SetAttributeValue("active", ImageActive);
                        imag.SetElementValue("alt", ImageAlt);
                        imag.SetElementValue("description", ImageDescription);
                        // location, alt and description are child elements, hence SetElementValue,
                        // while name and active are attributes.
                        imag.SetElementValue("location", ImageLocation);

                        //save the file
                        priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                        // Only a found image leads to a save and true; an unknown image guid
                        // returns false and leaves the file untouched.
                        rtn = true;
                    }
                }


            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Toggles the Image active state
        public static Boolean UpdateImageActive(String GalleryGuid, String ImageGuid) 
        {
            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    XElement gall = (from e in priXML.Descendants("gallery")
                                     where (string)e.Attribute("guid") == GalleryGuid
                                     select e).FirstOrDefault();

                    if (gall != null)
                    {
                        // Images are searched in every subgallery of this gallery, so the
                        // subgallery need not be named; the first image with that guid in document
                        // order is used.
                        XElement imag = (from e in gall.Descendants("image")
                                    where (string)e.Attribute("guid") == ImageGuid
                                    select e).FirstOrDefault();

                        if (imag != null)
                        {
                            // Same toggle rule as for galleries; a missing active attribute throws
                            // and returns false.
                            if (imag.Attribute("active").Value == "true")
                            {
                                imag.SetAttributeValue("active", "false");
                            }
                            else
                            {
                                imag.SetAttributeValue("active", "true");
                            }


                            //save the file
                            priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                            rtn = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Sets the Image order
        public static Boolean UpdateImageOrder(String GalleryGuid, String ImageGuid, int ImageOrder)
        {

            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                    XElement gall = (from e in priXML.Descendants("gallery")
                                     where (string)e.Attribute("guid") == GalleryGuid
                                     select e).FirstOrDefault();

                    if (gall != null)
                    {

                        XElement imag = (from e in gall.Descendants("image")
                                         where (string)e.Attribute("guid") == ImageGuid
                                         select e).FirstOrDefault();


                        if (imag != null)
                        {
                            // Stored as text; new images start at "10000".
                            imag.SetAttributeValue("order", ImageOrder.ToString());

                            //save the file
                            priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                            rtn = true;


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Sets the primary Image of a gallery
        public static Boolean UpdatePrimaryImage(String GalleryGuid, String ImageGuid) 
        {
            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    XElement gall = (from e in priXML.Descendants("gallery")
                                     where (string)e.Attribute("guid") == GalleryGuid
                                     select e).FirstOrDefault();

                    if (gall != null)
                    {

                        // Clears primary on every image in the gallery, across all its
                        // subgalleries, before the target is looked up. If the image guid is not
                        // found, the cleared flags are never saved, because the save runs only
                        // once the target is marked.
                        IEnumerable<XElement> images = gall.Descendants("image");
                        foreach (XElement image in images)
                        {
                            image.SetAttributeValue("primary", "false");
                        }


                        XElement imag = (from e in gall.Descendants("image")
                                          where (string)e.Attribute("guid") == ImageGuid
                                          select e).FirstOrDefault();


                        if (gall != null)
                        {

                            if (imag != null)
                            {
                                imag.SetAttributeValue("primary", "true");
                                //save the file
                                priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                                // True here means that, in the saved file, exactly one image in
                                // this gallery is marked primary.
                                rtn = true;
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //Sets the primary Image of a SubGallery
        public static Boolean UpdatePrimarySubGalleryImage(String SubGalleryGuid, String ImageGuid)
        {
            Boolean rtn = false;

            try
            {
                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    // Looked up among all subgalleries in the file by guid alone.
                    XElement gall = (from e in priXML.Descendants("subgallery")
                                     where (string)e.Attribute("guid") == SubGalleryGuid
                                     select e).FirstOrDefault();

                    if (gall != null)
                    {

                        // Clears only this subgallery's images, so images in sibling subgalleries
                        // keep their flags. LoadPrimaryImage reads the same attribute, so after
                        // this call a gallery can hold several primary images, one per subgallery,
                        // and LoadPrimaryImage returns the first in document order.
                        IEnumerable<XElement> images = gall.Descendants("image");
                        foreach (XElement image in images)
                        {
                            image.SetAttributeValue("primary", "false");
                        }


                        XElement imag = (from e in gall.Descendants("image")
                                          where (string)e.Attribute("guid") == ImageGuid
                                          select e).FirstOrDefault();


                        if (gall != null)
                        {

                            if (imag != null)
                            {
                                imag.SetAttributeValue("primary", "true");
                                //save the file
                                priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                                // As in UpdatePrimaryImage, the cleared flags reach the file only
                                // when the target image exists.
                                rtn = true;
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //delete Image
        public static Boolean DeleteImage(String GalleryGuid, String ImageGuid)
        {

            Boolean rtn = false;

            try
            {

                lock (FileLock)
                {
                    XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));


                    XElement gall = (from e in priXML.Descendants("gallery")
                                     where (string)e.Attribute("guid") == GalleryGuid
                                     select e).FirstOrDefault();

                    if (gall != null)
                    {
                        // The image may sit in any subgallery of this gallery.
                        XElement imag = (from e in gall.Descendants("image")
                                         where (string)e.Attribute("guid") == ImageGuid
                                         select e).FirstOrDefault();


                        // An unknown gallery or image guid returns false without saving.
                        if (imag != null)
                        {
                            imag.Remove();

                            //save the file
                            priXML.Save(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

                            rtn = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                rtn = false;
            }

            return rtn;
        }


        //loads a single Image
        public static XElement LoadSingleImage(String GalleryGuid, String ImageGuid)
        {

            // Read without FileLock, and no catch, so load errors reach the caller.
            XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

            XElement gall = ((from e in priXML.Descendants("gallery")
                              where (string)e.Attribute("guid") == GalleryGuid
                              select e).FirstOrDefault());

            // Throws NullReferenceException to the caller when the gallery guid is unknown, and
            // returns null when the image is nowhere under that gallery.
            XElement imag =  ((from e in gall.Descendants("image")
                              where (string)e.Attribute("guid") == ImageGuid
                              select e).FirstOrDefault());


            return imag;
        }

        //loads the primary gallery Image
        public static XElement LoadPrimaryImage(String GalleryGuid)
        {

            XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

            XElement gall = ((from e in priXML.Descendants("gallery")
                              where (string)e.Attribute("guid") == GalleryGuid
                              select e).FirstOrDefault());

            // Scans all images of the gallery across its subgalleries and returns the first one
            // marked primary in document order, or null; an unknown gallery guid throws.
            XElement imag = ((from e in gall.Descendants("image")
                              where (string)e.Attribute("primary") == "true"
                              select e).FirstOrDefault());


            return imag;
        }

        //loads the primary subgallery Image
        public static XElement LoadPrimarySubGalleryImage(String GalleryGuid)
        {

            XDocument priXML = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/multigallery.xml"));

            // The guid given here is matched against subgallery elements, not galleries, so
            // callers must pass a subgallery guid; an unknown one leaves gall null and the next
            // query throws.
            XElement gall = ((from e in priXML.Descendants("subgallery")
                              where (string)e.Attribute("guid") == GalleryGuid
                              select e).FirstOrDefault());

            // Returns the first image under that subgallery with primary "true", or null. The flag
            // is set by UpdatePrimarySubGalleryImage for one subgallery, or by UpdatePrimaryImage
            // for the whole gallery.
            XElement imag = ((from e in gall.Descendants("image")
                              where (string)e.Attribute("primary") == "true"
                              select e).FirstOrDefault());


            return imag;
        }

    }
}
