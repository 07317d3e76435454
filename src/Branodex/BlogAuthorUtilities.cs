/*
 * Reads and writes blog author records kept as blogauthor elements under a blogauthors root in
 * App_Data/blogauthors.xml, mapping each element to and from a BlogAuthor. Every method loads the
 * whole file from disk on each call and keeps no cache, so each call sees the file as it was last
 * saved. The write methods each hold FileLock across load, edit and save, and report success as a
 * bool, turning any exception into false. The BlogAuthor lookups return a fresh instance instead
 * of null when nothing matches, and the list methods return lazily evaluated sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Branodex
{
    public class BlogAuthorUtilities
    {
        // Held by each write to blogauthors.xml from its load to its save.
        private static readonly object FileLock = new object();

        #region Public Methods

        public static XDocument GetAuthorsXmlDocument()
        {
            // Returns the whole file as loaded, with no lock taken, and edits to the returned
            // document stay in memory only. MapPath goes through HttpContext.Current, so this and
            // every other method here needs a current request.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
        }

        public static bool AddAuthor(BlogAuthor author)
        {
            bool result = false;

            try
            {
                // Holding the lock from load to save stops two concurrent writers from loading the
                // same file, where the later save would drop the earlier edit. The lock is static,
                // so all requests in this process share it.
                lock (FileLock)
                {
                    XDocument blogXmldoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));

                    // Appends without checking for an existing guid, so adding the same author
                    // twice yields two entries and the guid lookups only ever see the first. If
                    // the root is not blogauthors, Element returns null and the resulting
                    // exception makes the method return false. The bool active is written as
                    // "true" or "false", the form the (bool) casts in the readers parse.
                    blogXmldoc.Element("blogauthors").Add(new XElement("blogauthor",
                        new XAttribute("guid", author.BlogAuthorGuid),
                        new XAttribute("name", PageUtilities.SanitizeXmlString(author.BlogAuthorName)),
                        new XAttribute("active", author.BlogAuthorActive),
                        new XElement("description", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(author.BlogAuthorDescription))),
                        new XElement("avatar", PageUtilities.SanitizeXmlString(author.BlogAuthorAvatar))
                        ));

                    blogXmldoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
                }

                // Reached only after a save that did not throw.
                result = true;

            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }

        public static bool DeleteAuthor(string AuthorGuid)
        {
            bool result;

            try
            {
                lock (FileLock)
                {
                    XDocument blogXmldoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));

                    // Compares the guid as text, unlike the other lookups that cast to Guid, so
                    // the argument must match the stored string exactly, including case and
                    // format. An entry without a guid attribute yields null and simply never
                    // matches.
                    XElement element = blogXmldoc.Descendants("blogauthor")
                        .Where(e => (string)e.Attribute("guid") == AuthorGuid)
                        .FirstOrDefault();

                    if (element != null)
                    {
                        element.Remove();
                    }
                    // The file is saved whether or not an entry was removed, so an unknown guid
                    // still returns true.
                    blogXmldoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
                }
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }

            return result;
        }

        public static XElement LoadSingleAuthor(Guid AuthorGuid)
        {
            XDocument xDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
            // Returns the raw element, or null when no guid matches, and includes inactive
            // entries. An entry reached before the match that lacks a guid attribute makes the
            // Guid cast throw, and nothing here catches it.
            return xDocument.Descendants("blogauthor")
                                .Where(e => (Guid)e.Attribute("guid") == AuthorGuid)
                                .FirstOrDefault();
        }

        public static BlogAuthor LoadAuthorByBlog(string BlogName)
        {
            XDocument xDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
            // Matches the author's name attribute, lower-casing both sides with the current
            // culture so case is ignored; for example "Admin" matches a stored "ADMIN". A null
            // argument, or an entry reached without a name attribute, throws.
            XElement BlogAuthorXML = xDocument.Descendants("blogauthor")
                .Where(e => e.Attribute("name").Value.ToLower() == BlogName.ToLower())
                .FirstOrDefault();

            // Callers get this empty instance, not null, when nothing matches, so they must
            // inspect its fields to detect a miss.
            BlogAuthor BlogAuthor = new BlogAuthor();

            if (BlogAuthorXML!=null) BlogAuthor = FillBlogAuthor(BlogAuthorXML);

            return BlogAuthor;
        }

        public static BlogAuthor LoadAuthorByBlog(Guid BlogGuid)
        {
            XDocument xDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
            // Matches by guid regardless of the active flag, unlike LoadAuthor.
            XElement BlogAuthorXML = xDocument.Descendants("blogauthor")
                .Where(e => (Guid)e.Attribute("guid") == BlogGuid)
                .FirstOrDefault();

            BlogAuthor BlogAuthor = new BlogAuthor();

            if (BlogAuthorXML != null) BlogAuthor = FillBlogAuthor(BlogAuthorXML);

            return BlogAuthor;
        }

        public static BlogAuthor LoadAuthorByName(string AuthorName)
        {
            XDocument xDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
            // Uses the same matching as the name overload of LoadAuthorByBlog and returns active
            // and inactive authors alike.
            XElement BlogAuthorXML = xDocument.Descendants("blogauthor")
                .Where(e => e.Attribute("name").Value.ToLower() == AuthorName.ToLower())
                .FirstOrDefault();

            BlogAuthor BlogAuthor = new BlogAuthor();

            if (BlogAuthorXML != null) BlogAuthor = FillBlogAuthor(BlogAuthorXML);

            return BlogAuthor;
        }

        public static BlogAuthor LoadAuthor(Guid AuthorGuid)
        {
            XDocument xDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
            // Both conditions must hold, so an inactive entry with the right guid counts as not
            // found. Because && short-circuits, active is cast only on the entry whose guid
            // matches, and that cast throws if the attribute is missing or not "true", "false",
            // "1" or "0".
            XElement BlogAuthorXML = xDocument.Descendants("blogauthor")
                .Where(e => (Guid)e.Attribute("guid") == AuthorGuid && (bool)e.Attribute("active"))
                .FirstOrDefault();

            BlogAuthor BlogAuthor = new BlogAuthor();

            if (BlogAuthorXML != null) BlogAuthor = FillBlogAuthor(BlogAuthorXML);

            return BlogAuthor;
        }

        public static BlogAuthor LoadActiveAuthorByName(string AuthorName)
        {
            XDocument xDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
            // Applies the case-insensitive name match of LoadAuthorByName, then the active test
            // from LoadAuthor.
            XElement BlogAuthorXML = xDocument.Descendants("blogauthor")
                .Where(e => e.Attribute("name").Value.ToLower() == AuthorName.ToLower() && (bool)e.Attribute("active"))
                .FirstOrDefault();

            BlogAuthor BlogAuthor = new BlogAuthor();

            if (BlogAuthorXML != null) BlogAuthor = FillBlogAuthor(BlogAuthorXML);

            return BlogAuthor;
        }

        /// <summary>
        /// Private method used to get blog author info.
        /// </summary>
        /// <param name="Author">The author element from the xml file.</param>
        private static BlogAuthor FillBlogAuthor(XElement Author)
        {
            // The (Guid) and (bool) casts throw when their attribute is missing, while the string
            // casts yield null for a missing avatar or description element. The description goes
            // through RemoveCDATAElements, pairing with the AddCDATAElements applied when writing.
            return new BlogAuthor
            {
                BlogAuthorGuid = (Guid)Author.Attribute("guid"),
                BlogAuthorName = (string)Author.Attribute("name"),
                BlogAuthorActive = (bool)Author.Attribute("active"),
                BlogAuthorAvatar = (string)Author.Element("avatar"),
                BlogAuthorDescription = PageUtilities.RemoveCDATAElements((string)Author.Element("description"))
            };
        }

        public static IEnumerable<BlogAuthor> LoadAuthors()
        {
            XDocument xDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
            // The query is deferred: the document is loaded now, but ordering, casting and any
            // cast exception happen only when the caller enumerates. Each enumeration builds new
            // BlogAuthor objects from the same loaded document. Sorting uses the raw name with the
            // default culture-sensitive string comparer.
            var authors = xDocument.Descendants("blogauthor").OrderBy(c => c.Attribute("name").Value)
                    .Select(c => new BlogAuthor
                    {
                        BlogAuthorGuid = (Guid)c.Attribute("guid"),
                        BlogAuthorName = (string)c.Attribute("name"),
                        BlogAuthorActive = (bool)c.Attribute("active"),
                        BlogAuthorAvatar = (string)c.Element("avatar"),
                        BlogAuthorDescription = PageUtilities.RemoveCDATAElements((string)c.Element("description"))
                    });
            return authors;
        }

        public static IEnumerable<BlogAuthor> LoadActiveAuthors()
        {
            XDocument xDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
            // Entries lacking an active attribute are skipped here instead of throwing.
            var authors = xDocument.Descendants("blogauthor").Where(c => c.Attribute("active")!=null && (bool)c.Attribute("active")).OrderBy(c => c.Attribute("name").Value)
                    .Select(c => new BlogAuthor
                    {
                        BlogAuthorGuid = (Guid)c.Attribute("guid"),
                        BlogAuthorName = (string)c.Attribute("name"),
                        BlogAuthorActive = (bool)c.Attribute("active"),
                        BlogAuthorAvatar = (string)c.Element("avatar"),
                        BlogAuthorDescription = PageUtilities.RemoveCDATAElements((string)c.Element("description"))
                    });
            return authors;
        }

        public static IEnumerable<BlogAuthor> LoadAllAuthors()
        {
            XDocument xDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
            // Same as LoadAuthors.
            var authors = xDocument.Descendants("blogauthor").OrderBy(c => c.Attribute("name").Value)
                    .Select(c => new BlogAuthor
                    {
                        BlogAuthorGuid = (Guid)c.Attribute("guid"),
                        BlogAuthorName = (string)c.Attribute("name"),
                        BlogAuthorActive = (bool)c.Attribute("active"),
                        BlogAuthorAvatar = (string)c.Element("avatar"),
                        BlogAuthorDescription = PageUtilities.RemoveCDATAElements((string)c.Element("description"))
                    });
            return authors;
        }

        public static bool UpdateBlogAuthor(BlogAuthor Author)
        {
            bool result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument blogXmldoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));

                    // Entries are matched by guid only, so the guid itself cannot be changed
                    // through this method.
                    XElement element = blogXmldoc.Descendants("blogauthor")
                    .Where(e => (Guid)e.Attribute("guid") == Author.BlogAuthorGuid)
                    .FirstOrDefault();

                    // An unknown guid leaves the document unchanged, yet it is still saved and
                    // true is returned.
                    if (element != null)
                    {
                        element.SetAttributeValue("active", Author.BlogAuthorActive);
                        element.SetAttributeValue("name", PageUtilities.SanitizeXmlString(Author.BlogAuthorName));
                        // SetElementValue creates the description or avatar element if it is
                        // absent, while a null value removes that element instead.
                        element.SetElementValue("description", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(Author.BlogAuthorDescription)));
                        element.SetElementValue("avatar", PageUtilities.SanitizeXmlString(Author.BlogAuthorAvatar));
                    }

                    blogXmldoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
                }
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }
            return result;
        }

        public static bool UpdateBlogAuthorActive(Guid AuthorGuid)
        {
            bool result;
            try
            {
                lock (FileLock)
                {
                    XDocument blogXmldoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));

                    XElement element = blogXmldoc.Descendants("blogauthor")
                    .Where(e => (Guid)e.Attribute("guid") == AuthorGuid)
                    .FirstOrDefault();

                    if (element != null)
                    {
                        // Toggles the flag: a stored "true" or "1" becomes "false", and a stored
                        // "false" or "0" becomes "true". A missing or unparseable active attribute
                        // throws, and the method returns false.
                        if ((bool)element.Attribute("active") == true)
                        {
                            element.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            element.SetAttributeValue("active", "true");
                        }
                    }

                    blogXmldoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogauthors.xml"));
                }
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }
            return result;
        }

        #endregion

    }
}
