/*
 * Keeps the links between blogs and blog categories as blogincategory elements, each carrying
 * guid, blogcategoryguid and blogguid attributes, in App_Data/blogincategories.xml. Every method
 * resolves the path through HttpContext.Current and loads the file fresh, so each one needs a live
 * request context and no document is cached between calls. The writers load, edit and save the
 * whole file under FileLock and turn any exception into a false result. The readers take no lock
 * and let exceptions reach the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;


namespace Branodex
{
    public class BlogInCategoryUtilities
    {
        // Held by each write to blogincategories.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Loads the xml file into an xmldocument
        /// </summary>
        /// <returns>XDocument</returns>
        #region XDocument
        public static XDocument GetBlogInCategoryXmlDocument()
        {
            // The path starts at the application root ("~"), so it resolves the same way whether the
            // site runs at the root or in a virtual directory.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
        }

        
        #endregion

        #region Admin stuff
        /// <summary>
        /// Add a BlogInCategory
        /// </summary>
        /// <param name="blogincategory"></param>
        /// <returns>bool</returns>
        public static bool AddBlogInCategory(BlogInCategory blogincategory)
        {
            // Returns true only after the save completes. A missing file, a missing root element
            // or a failed save lands in the catch and yields false.
            bool retval = false;
            try
            {
                // Load and save both sit inside the lock because two writers that loaded at the
                // same time would each save their own copy, and the later save would drop the
                // earlier change.
                lock (FileLock)
                {
                    XDocument blogincategoriesdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
                    // The root must be named blogincategories, or Element returns null and Add
                    // throws into the catch. No check is made for an existing entry with the same
                    // pair, so repeated calls add duplicates.
                    blogincategoriesdoc.Element("blogincategories").Add(
                    new XElement("blogincategory",
                        new XAttribute("guid", blogincategory.BlogInCategoryGuid),
                        new XAttribute("blogcategoryguid", blogincategory.BlogCategoryGuid),
                        new XAttribute("blogguid", blogincategory.BlogGuid)));
                    blogincategoriesdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
                }
                retval = true;
            }
            catch (Exception GenEx)
            {
                retval = false;
            }
            return retval;
        }


        /// <summary>
        /// Delete blog in category
        /// </summary>
        /// <param name="BlogInCategoryGuid"></param>
        /// <returns>bool</returns>
        public static bool DeleteBlogInCategory(Guid BlogInCategoryGuid)
        {
            bool retval = false;
            try
            {
                lock (FileLock)
                {
                    XDocument blogincategoriesdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
                    // Descendants searches the whole tree, and FirstOrDefault removes only the
                    // first element with that guid. An element without a guid attribute makes the
                    // Guid cast throw, which the catch turns into false.
                    XElement blogincategory = blogincategoriesdoc.Descendants("blogincategory")
                        .Where(e => (Guid)e.Attribute("guid") == BlogInCategoryGuid).FirstOrDefault();
                    if (blogincategory != null)
                    {
                        blogincategory.Remove();
                    }
                    // The file is saved even when nothing matched, so an unknown guid still
                    // returns true.
                    blogincategoriesdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
                }
                retval = true;
            }
            catch (Exception GenEx)
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Returns the raw element or null. Its document is a private copy that is never saved, so
        /// edits to the returned element do not reach the file.
        /// </summary>
        public static XElement LoadSingleBlogInCategory(Guid BlogInCategoryGuid)
        {
            XDocument blogincategoriesdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
            var q = from BIC in blogincategoriesdoc.Descendants("blogincategory")
                    where (Guid)BIC.Attribute("guid") == BlogInCategoryGuid
                    select BIC;
            return q.FirstOrDefault();
        }

        /// <summary>
        /// The file is read at call time, but the filter, the Guid casts and the object creation
        /// run only when the result is enumerated. A malformed attribute therefore throws during
        /// enumeration, and each enumeration builds new BlogInCategory objects from the same
        /// in-memory copy.
        /// </summary>
        public static IEnumerable<BlogInCategory> LoadBlogsInCategoriesByBlogGuid(Guid BlogGuid)
        {
            XDocument blogincategoriesdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
            var q = from BIC in blogincategoriesdoc.Descendants("blogincategory")
                    where (Guid)BIC.Attribute("blogguid") == BlogGuid
                    select new BlogInCategory()
                    {
                        BlogInCategoryGuid = (Guid)BIC.Attribute("guid"),
                        BlogCategoryGuid = (Guid)BIC.Attribute("blogcategoryguid"),
                        BlogGuid = (Guid)BIC.Attribute("blogguid")
                    };
            return q;

        }


        /// <summary>
        /// Same deferred behaviour as the by-blog query, with no filter: every blogincategory
        /// element becomes one object.
        /// </summary>
        public static IEnumerable<BlogInCategory> LoadBlogsInCategories()
        {
            XDocument blogincategoriesdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
            var q = from BIC in blogincategoriesdoc.Descendants("blogincategory")
                    select new BlogInCategory()
                    {
                        BlogInCategoryGuid = (Guid)BIC.Attribute("guid"),
                        BlogCategoryGuid = (Guid)BIC.Attribute("blogcategoryguid"),
                        BlogGuid = (Guid)BIC.Attribute("blogguid")
                    };
            return q;

        }

        #endregion

        /// <summary>
        /// Both guids must match on the same element. For example, a blog linked to categories A
        /// and B gives true for (B, blog) and false for (C, blog). File or parse errors propagate,
        /// because this method has no try.
        /// </summary>
        public static bool CheckBlogInCategory(Guid CategoryGuid, Guid BlogGuid)
        {
            bool retval = false;
            XDocument blogincategoriesdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
            XElement blogincategory = blogincategoriesdoc.Descendants("blogincategory")
                .Where(e =>
                     (Guid)e.Attribute("blogguid") == BlogGuid
                     && (Guid)e.Attribute("blogcategoryguid") == CategoryGuid
                ).FirstOrDefault();
            if (blogincategory != null)
            {
                retval = true;
            }
            return retval;
        }

        public static bool RemoveBlogFromAllCategories(Guid BlogGuid)
        {
            bool retval = false;
            try
            {
                lock (FileLock)
                {
                    XDocument blogincategoriesdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
                    // The helper loads its own second copy of the file. Its entries are matched
                    // back to this copy by guid.
                    IEnumerable<BlogInCategory> bicl = LoadBlogsInCategoriesByBlogGuid(BlogGuid);
                    XElement blogincategory;
                    // The loop enumerates a query over the other document, so removing elements
                    // from this one does not disturb the iteration. A blog in three categories
                    // loses three elements and the file is saved once.
                    foreach (BlogInCategory bic in bicl)
                    {
                        blogincategory = blogincategoriesdoc.Descendants("blogincategory")
                        .Where(e => (Guid)e.Attribute("guid") == bic.BlogInCategoryGuid).FirstOrDefault();
                        if (blogincategory != null)
                        {
                            blogincategory.Remove();
                        }
                    }
                    // Any failure before or during this save is swallowed by the empty catch, and
                    // the method then returns false.
                    blogincategoriesdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
                }
                retval = true;
            }
            catch
            { }
            return retval;
        }

        /// <summary>
        /// Only the first element matching the blog/category pair is removed, so any duplicates of
        /// that pair stay in the file. When no element matches, the file is still saved and the
        /// method returns true.
        /// </summary>
        public static bool RemoveBlogFromCategory(Guid BlogGuid, Guid CategoryGuid)
        {
            bool retval = false;
            try
            {
                lock (FileLock)
                {
                    XDocument blogincategoriesdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
                    XElement blogincategory = blogincategoriesdoc.Descendants("blogincategory")
                        .Where(e => (Guid)e.Attribute("blogguid") == BlogGuid
                             && (Guid)e.Attribute("blogcategoryguid") == CategoryGuid).FirstOrDefault();
                    if (blogincategory != null)
                    {
                        blogincategory.Remove();
                    }
                    blogincategoriesdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogincategories.xml"));
                }
                retval = true;
            }
            catch
            { }
            return retval;
        }
    }
}
