/*
 * Keeps a list of videos in one XML file under App_Data. Each video has guid, order, active and
 * main attributes and title, description, videoid and image elements. Every path is mapped through
 * HttpContext.Current, so each method must run inside a web request. Each writer loads the whole
 * document under a shared static lock, appends a new video or finds one by guid, edits it in
 * memory and saves the whole file before releasing the lock. Readers load the file fresh without
 * the lock and return a text listing, the whole document or one element. Writers catch every
 * exception and return a bool, while the single-element readers let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Data.Linq;
using System.Security.Cryptography;

namespace Branodex
{
    /// <summary>
    /// Static helpers over App_Data/videos.xml. Every write reloads the whole file, changes it in
    /// memory and saves all of it back, one request at a time.
    /// </summary>
    public class VideosUtilities
    {
        // Held by each write to videos.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static string LoadAllVideos()
        {
            string Videos = "";
            try
            {
                XDocument videoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));

                var All_Videos = from video in videoDoc.Descendants("video")
                                 select new
                                 {
                                     guid = video.Attribute("guid").Value,
                                     active = video.Attribute("active").Value,
                                     main = video.Attribute("main").Value,
                                     order = video.Attribute("order").Value,
                                     image = video.Element("image").Value,
                                     videoid = video.Element("videoid").Value,
                                     description = video.Element("description").Value,
                                     title = video.Element("title").Value                                     
                                 };
                foreach (var r in All_Videos)
                {
                    Videos += "/*" + r.description + "*/" + Environment.NewLine;
                    Videos += r.title + Environment.NewLine;
                }
            }
            catch (Exception)
            {
                // The marker is appended after any entries already built, so a failure partway
                // through yields the earlier entries followed by this text.
                Videos += "video load error";
            }
            return Videos;
        }
        /// <summary>
        /// Returns a freshly loaded copy without taking the lock; edits reach the file only if the
        /// caller saves it.
        /// </summary>
        public static XDocument GetVideoXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
        }
        /// <summary>
        /// Appends a video with a new guid, an order of 1000 and main set to false, storing the
        /// texts as given. Unlike the update methods, this one does not lowercase active, so "True"
        /// is stored as "True". A null VideoActive makes the XAttribute constructor throw, and the
        /// method returns false. A null text argument instead becomes an empty element.
        /// </summary>
        public static bool AddVideo(string VideoActive, string VideoImage, string VideoID, string VideoDescription, string VideoTitle)
        {
            bool IsSaved = false;
            try
            {
                lock (FileLock)
                {
                    XDocument VideoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                    VideoDoc.Element("videos").Add(
                        new XElement("video",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XAttribute("order", "1000"),
                            new XAttribute("active", VideoActive),
                            new XAttribute("main", "false"),
                            new XElement("title", VideoTitle),
                            new XElement("description", VideoDescription),
                            new XElement("videoid", VideoID),
                            new XElement("image", VideoImage)
                    ));
                    VideoDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                }
                IsSaved = true;
            }
            catch (Exception)
            {
                IsSaved = false;
            }
            return IsSaved;
        }
        /// <summary>
        /// Overwrites active (lowercased), title, description and videoid on the first video with
        /// the guid. An unknown guid still saves the file unchanged and returns true. A null
        /// VideoActive throws on ToLower and returns false.
        /// </summary>
        public static bool UpdateVideo(string VideoGuid, string VideoActive, string VideoImage, string VideoID, string VideoDescription, string VideoTitle)
        {
            bool IsSaved = false;
            try
            {
                lock (FileLock)
                {
                    XDocument VideoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                    var Video = VideoDoc.Descendants("video").Where(e => (string)e.Attribute("guid") == VideoGuid).FirstOrDefault();

                    if (Video != null)
                    {
                        Video.SetAttributeValue("active", VideoActive.ToLower());
                        Video.SetElementValue("title", VideoTitle);
                        Video.SetElementValue("description", VideoDescription);
                        Video.SetElementValue("videoid", VideoID);
                        // Passing "" keeps the stored image, so callers can edit the other fields
                        // without resending it. A null image is not equal to "", and
                        // SetElementValue with null removes the image element.
                        if (VideoImage != "")
                        {
                            Video.SetElementValue("image", VideoImage);
                        }
                    }
                    VideoDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                }
                IsSaved = true;
            }
            catch (Exception)
            {
                IsSaved = false;
            }
            return IsSaved;
        }
        /// <summary>
        /// Sets only the active attribute after lowercasing it, so "TRUE" is stored as "true". A
        /// null value throws on ToLower and the method returns false.
        /// </summary>
        public static bool UpdateVideoActive(string VideoGuid, string VideoActive)
        {
            bool IsSaved = false;
            try
            {
                lock (FileLock)
                {
                    XDocument VideoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                    var Video = VideoDoc.Descendants("video").Where(e => (string)e.Attribute("guid") == VideoGuid).FirstOrDefault();

                    if (Video != null)
                    {
                        Video.SetAttributeValue("active", VideoActive.ToLower());
                    }
                    VideoDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                }
                IsSaved = true;
            }
            catch (Exception)
            {
                IsSaved = false;
            }
            return IsSaved;
        }
        /// <summary>
        /// Flips the active attribute by comparing against the exact text "true". For example,
        /// "true" becomes "false", while "True", "false" or "" each become "true".
        /// </summary>
        public static bool UpdateSetActiveState(string VideoGuid)
        {

            bool IsSaved = false;
            try
            {
                lock (FileLock)
                {
                    XDocument VideoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                    var Video = VideoDoc.Descendants("video").Where(e => (string)e.Attribute("guid") == VideoGuid).FirstOrDefault();

                    if (Video != null)
                    {
                        // A video without an active attribute throws here on .Value, so the method
                        // returns false and nothing is saved.
                        if (Video.Attribute("active").Value == "true")
                        {
                            Video.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            Video.SetAttributeValue("active", "true");
                        }
                    }
                    VideoDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                }
                IsSaved = true;
            }
            catch (Exception)
            {
                IsSaved = false;
            }
            return IsSaved;
        }
        /// <summary>
        /// Stores the number as text in the order attribute, so 3 becomes order="3"; new videos
        /// start at 1000. An unknown guid saves unchanged and returns true.
        /// </summary>
        public static bool UpdateVideoOrder(string VideoGuid, int VideoOrder)
        {
            bool IsSaved = false;
            try
            {
                lock (FileLock)
                {
                    XDocument VideoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                    var Video = VideoDoc.Descendants("video").Where(e => (string)e.Attribute("guid") == VideoGuid).FirstOrDefault();

                    if (Video != null)
                    {
                        Video.SetAttributeValue("order", VideoOrder.ToString());
                    }
                    VideoDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                }
                IsSaved = true;
            }
            catch (Exception)
            {
                IsSaved = false;
            }
            return IsSaved;
        }
        /// <summary>
        /// Removes the first video with the given guid. An unknown guid still saves and returns
        /// true, so true does not prove that anything was deleted.
        /// </summary>
        public static bool DeleteVideo(string VideoGuid)
        {
            bool IsDeleted = false;
            try
            {
                lock (FileLock)
                {
                    XDocument VideoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                    var Video = VideoDoc.Descendants("video").Where(e => (string)e.Attribute("guid") == VideoGuid).FirstOrDefault();

                    if (Video != null)
                    {
                        Video.Remove();
                    }
                    VideoDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                }
                IsDeleted = true;
            }
            catch (Exception)
            {
                IsDeleted = false;
            }
            return IsDeleted;
        }
        /// <summary>
        /// Returns the matching element from a freshly loaded document, or null when no video has
        /// that guid. Nothing is caught, and edits to the element are not written back.
        /// </summary>
        public static XElement LoadSingleVideo(string VideoGuid)
        {
            XDocument videoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
            return videoDoc.Descendants("video").Where(e => (string)e.Attribute("guid") == VideoGuid).FirstOrDefault();
        }
        /// <summary>
        /// Compares titles after trimming and lowercasing both sides, so " Welcome " finds a stored
        /// "welcome", and returns the first match or null. A null argument, or a video with no
        /// title element reached before a match, throws to the caller.
        /// </summary>
        public static XElement LoadSingleVideoByTitle(string VideoTitle)
        {
            XDocument videoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
            return videoDoc.Descendants("video").Where(n => n.Element("title").Value.Trim().ToLower() == VideoTitle.Trim().ToLower()).FirstOrDefault();
        }
        /// <summary>
        /// Makes the given video the only one marked main by clearing main on every video, setting
        /// it on the target and then saving. Unlike the other writers, an unknown guid skips the
        /// save and returns false, so false here means either not found or a failure.
        /// </summary>
        public static bool UpdateMainVideo(string VideoGuid)
        {
            bool IsSaved = false;
            try
            {
                lock (FileLock)
                {
                    XDocument VideoDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                    var Video = VideoDoc.Descendants("video").Where(e => (string)e.Attribute("guid") == VideoGuid).FirstOrDefault();

                    if (Video != null)
                    {
                        IEnumerable<XElement> Videos = VideoDoc.Descendants("video");
                        // Clearing every flag first leaves exactly one video marked main after
                        // success, whatever the file held before. SetAttributeValue also adds the
                        // main attribute to any video that lacks it.
                        foreach (var c in Videos)
                        {
                            c.SetAttributeValue("main", "false");
                        }

                        if (Video != null)
                        {
                            Video.SetAttributeValue("main", "true");
                            VideoDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/videos.xml"));
                            IsSaved = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                IsSaved = false;
            }
            return IsSaved;
        }        
    }
}
