/*
 * Stores blog categories as blogcategory elements under the blogcategories root of one XML file in
 * App_Data. The file is found through the current request's server path, so every method needs a
 * live HttpContext. Each write method loads the whole file, edits the matching element in memory
 * and saves the whole file back while holding FileLock, then reports success as a Boolean with
 * every exception swallowed. Read methods take no lock and load a fresh copy per call. They either
 * turn one element into a BlogCategory or return a lazily evaluated, name-sorted sequence. Text
 * fields are sanitized and CDATA-wrapped when written and unwrapped when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Branodex
{
    public class BlogCategoryUtilities
    {
        // Held by each write to blogcategories.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Returns the raw parsed document with no lock and no filtering; edits a caller makes to
        /// it stay in memory unless that caller saves it.
        /// </summary>
        public static XDocument GetCategoriesXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
        }

        /// <summary>
        /// Appends the new element at the end of the root without checking whether its guid is
        /// already present. Adding the same category twice leaves two elements, and every guid
        /// lookup below then returns the first one in document order.
        /// </summary>
        public static Boolean AddCategory(BlogCategory category)
        {
            Boolean result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                    // If the root is not named blogcategories, Element returns null and the Add
                    // call throws; the catch turns that into false without saving. XAttribute
                    // writes the Boolean and int values as lowercase true/false and plain digits,
                    // the forms the (Boolean) and (int) casts in the readers parse back.
                    xdoc.Element("blogcategories").Add(new XElement("blogcategory",
                        new XAttribute("guid", category.BlogCategoryGuid),
                        new XAttribute("name", PageUtilities.SanitizeXmlString(category.BlogCategoryName)),
                        new XAttribute("active", category.BlogCategoryActive),
                        new XAttribute("order", category.BlogCategoryOrder),
                        new XElement("shortdescription", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(category.BlogCategoryShortDescription))),
                        new XElement("longdescription", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(category.BlogCategoryLongDescription))),
                        new XElement("image", PageUtilities.SanitizeXmlString(category.BlogCategoryImage)),
                        new XElement("icon", PageUtilities.SanitizeXmlString(category.BlogCategoryIcon))
                        ));
                    // Save overwrites the whole file with the in-memory document. The
                    // load-modify-save sequence must stay inside the lock, or another writer's
                    // change saved between this method's load and save would be lost.
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                }
                // Reached only after Save returned; a failure while loading, building or saving
                // skips this line and yields false.
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The guid is matched as an exact string, so the caller must pass the same letter case and
        /// format stored in the file. A value written from a Guid is lowercase with hyphens, so an
        /// uppercase copy of it finds nothing. Only the first match is removed.
        /// </summary>
        public static Boolean DeleteCategory(string CategoryGuid)
        {
            Boolean result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                    IEnumerable<XElement> xelem1 = xdoc.Descendants("blogcategory");
                    XElement xelem2 = xelem1.Where(e => (string)e.Attribute("guid") == CategoryGuid).FirstOrDefault();
                    if (xelem2 != null)
                    {
                        xelem2.Remove();
                    }
                    // The file is saved and true returned even when no element matched, so true
                    // means the file was written, not that a category was removed.
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Compares parsed Guid values, so letter case in the file does not matter. The cast throws
        /// on any element examined before a match that lacks a guid attribute or holds a non-Guid
        /// value, and nothing here catches it. Returns null when nothing matches.
        /// </summary>
        public static XElement LoadSingleCategory(Guid CategoryGuid)
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            return xdoc.Descendants("blogcategory")
                                .Where(e => (Guid)e.Attribute("guid") == CategoryGuid)
                                .FirstOrDefault();
        }

        /// <summary>
        /// Compares the guid attribute as a string; an element without the attribute casts to null
        /// and simply fails to match instead of throwing.
        /// </summary>
        public static XElement LoadSingleCategory(string CategoryGuid)
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            return xdoc.Descendants("blogcategory")
                                .Where(e => (string)e.Attribute("guid") == CategoryGuid)
                                .FirstOrDefault();
        }

        /// <summary>
        /// Matches on an integer id attribute. The (int) cast throws on the first examined element
        /// whose id is missing or not numeric, even before any match is found.
        /// </summary>
        public static XElement LoadSingleCategory(int CategoryID)
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            return xdoc.Descendants("blogcategory")
                                .Where(e => (int)e.Attribute("id") == CategoryID)
                                .FirstOrDefault();
        }
        /// <summary>
        /// Compares the name attribute with BlogName, ignoring case through ToLower on both sides.
        /// A null BlogName, or an element without a name attribute, throws a NullReferenceException
        /// that is not caught.
        /// </summary>
        public static BlogCategory LoadCategoryByBlog(string BlogName)
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            XElement result = xdoc.Descendants("blogcategory")
                                .Where(e => e.Attribute("name").Value.ToLower() == BlogName.ToLower())
                                .FirstOrDefault();
            // Never returns null. When nothing matches, the caller gets a BlogCategory from the
            // parameterless constructor, so callers must test its fields rather than null to
            // detect a miss.
            BlogCategory Category = new BlogCategory();
            if (result != null)
                Category = FillBlogCategory(result);
            return Category;
        }

        /// <summary>
        /// Uses the same parsed-guid lookup as the Guid overload of LoadSingleCategory, then
        /// converts through FillBlogCategory with the same default on a miss.
        /// </summary>
        public static BlogCategory LoadCategoryByBlog(Guid BlogGuid)
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            XElement result = xdoc.Descendants("blogcategory")
                                .Where(e => (Guid)e.Attribute("guid") == BlogGuid)
                                .FirstOrDefault();
            BlogCategory Category = new BlogCategory();
            if (result != null)
                Category = FillBlogCategory(result);
            return Category;
        }

        /// <summary>
        /// Matches the same way as the string LoadCategoryByBlog. For example, searching for "news"
        /// finds an element named "News" because both sides are lowered.
        /// </summary>
        public static BlogCategory LoadCategoryByName(string CategoryName)
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            XElement result = xdoc.Descendants("blogcategory")
                                .Where(e => e.Attribute("name").Value.ToLower() == CategoryName.ToLower())
                                .FirstOrDefault();
            BlogCategory Category = new BlogCategory();
            if (result != null)
                Category = FillBlogCategory(result);
            return Category;
        }

        /// <summary>
        /// Unlike the string overload, this one also requires the element to be active, so a
        /// matching but inactive category yields the default BlogCategory. Because &amp;&amp; stops
        /// early, active is cast only on elements whose guid matched, and that cast throws if such
        /// an element has no active attribute.
        /// </summary>
        public static BlogCategory LoadCategory(Guid CategoryGuid)
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            XElement result = xdoc.Descendants("blogcategory")
                                .Where(e => (Guid)e.Attribute("guid") == CategoryGuid && (Boolean)e.Attribute("active"))
                                .FirstOrDefault();
            BlogCategory Category = new BlogCategory();
            if (result != null)
                Category = FillBlogCategory(result);
            return Category;
        }

        /// <summary>
        /// Matches an element whatever its active flag.
        /// </summary>
        public static BlogCategory LoadCategory(string CategoryGuid)
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            XElement result = xdoc.Descendants("blogcategory")
                                .Where(e => (string)e.Attribute("guid") == CategoryGuid)
                                .FirstOrDefault();
            BlogCategory Category = new BlogCategory();
            if (result != null)
                Category = FillBlogCategory(result);
            return Category;
        }

        /// <summary>
        /// Both conditions must hold. An element with the right name but active="false" is skipped
        /// and the search goes on, so a later active element with the same name can still be
        /// returned.
        /// </summary>
        public static BlogCategory LoadActiveCategoryByName(string CategoryName)
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            XElement result = xdoc.Descendants("blogcategory")
                                .Where(e => (e.Attribute("name").Value.ToLower() == CategoryName.ToLower()) && ((Boolean)e.Attribute("active")))
                                .FirstOrDefault();
            BlogCategory Category = new BlogCategory();
            if (result != null)
                Category = FillBlogCategory(result);
            return Category;
        }

        /// <summary>
        /// The guid, active and order casts throw if their attribute is missing or malformed. The
        /// name, icon and image casts give null for a missing attribute or child. Descriptions pass
        /// through RemoveCDATAElements, the counterpart of the AddCDATAElements step used by the
        /// writers.
        /// </summary>
        private static BlogCategory FillBlogCategory(XElement Category)
        {
            return new BlogCategory()
            {
                BlogCategoryGuid = (Guid)Category.Attribute("guid"),
                BlogCategoryName = (string)Category.Attribute("name"),
                BlogCategoryActive = (Boolean)Category.Attribute("active"),
                BlogCategoryOrder = (int)Category.Attribute("order"),
                BlogCategoryIcon = (string)Category.Element("icon"),
                BlogCategoryImage = (string)Category.Element("image"),
                BlogCategoryLongDescription = PageUtilities.RemoveCDATAElements((string)Category.Element("longdescription")),
                BlogCategoryShortDescription = PageUtilities.RemoveCDATAElements((string)Category.Element("shortdescription"))
            };
        }

        /// <summary>
        /// The query is deferred. The file is read now, but parsing, sorting and the casts run only
        /// when the result is enumerated, so a malformed element throws at the caller's loop. Each
        /// enumeration runs the whole query again over the same loaded document.
        /// </summary>
        public static IEnumerable<BlogCategory> LoadCategories()
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            // Elements are sorted by the raw name text with the default string comparer, which
            // follows the current culture. An element without a name attribute throws once sorting
            // starts, when the result is enumerated.
            var result = xdoc.Descendants("blogcategory")
                                .OrderBy(c => c.Attribute("name").Value)
                                .Select(c =>
                                new BlogCategory()
                                {
                                    BlogCategoryGuid = (Guid)c.Attribute("guid"),
                                    BlogCategoryName = (string)c.Attribute("name"),
                                    BlogCategoryActive = (Boolean)c.Attribute("active"),
                                    BlogCategoryOrder = (int)c.Attribute("order"),
                                    BlogCategoryIcon = (string)c.Element("icon"),
                                    BlogCategoryImage = (string)c.Element("image"),
                                    BlogCategoryLongDescription = PageUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                    BlogCategoryShortDescription = PageUtilities.RemoveCDATAElements((string)c.Element("shortdescription"))
                                });
            return result;
        }

        /// <summary>
        /// Same deferred behaviour as LoadCategories, restricted to elements marked active.
        /// </summary>
        public static IEnumerable<BlogCategory> LoadActiveCategories()
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            // The null test drops elements without an active attribute instead of throwing.
            // Because it runs before Select, the (Boolean) cast in the projection only sees
            // elements that have the attribute.
            var result = xdoc.Descendants("blogcategory")
                                .Where(c => c.Attribute("active") != null && (Boolean)(c.Attribute("active")))
                                .OrderBy(c => c.Attribute("name").Value)
                                .Select(c =>
                                new BlogCategory()
                                {
                                    BlogCategoryGuid = (Guid)c.Attribute("guid"),
                                    BlogCategoryName = (string)c.Attribute("name"),
                                    BlogCategoryActive = (Boolean)c.Attribute("active"),
                                    BlogCategoryOrder = (int)c.Attribute("order"),
                                    BlogCategoryIcon = (string)c.Element("icon"),
                                    BlogCategoryImage = (string)c.Element("image"),
                                    BlogCategoryLongDescription = PageUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                    BlogCategoryShortDescription = PageUtilities.RemoveCDATAElements((string)c.Element("shortdescription"))
                                });
            return result;
        }

        /// <summary>
        /// LoadActiveCategories runs when this method is called, so the category file is read then,
        /// but the join itself runs only when the result is enumerated. It pairs categories with
        /// the records from BlogInCategoryUtilities.LoadBlogsInCategoriesByBlogGuid on category
        /// guid and leaves out categories that no record carries.
        /// </summary>
        public static IEnumerable<BlogCategory> LoadActiveCategoriesByBlog(Guid BlogGuid)
        {
            // The join repeats a category once per matching record. For example, if two returned
            // records carry category A's guid and none carries B's, the result holds A twice and B
            // not at all.
            var result = LoadActiveCategories().Join(BlogInCategoryUtilities.LoadBlogsInCategoriesByBlogGuid(BlogGuid),
                                                    c => c.BlogCategoryGuid,
                                                    bic => bic.BlogCategoryGuid,
                                                    (c, bic) => new { c, bic })
                                                        .Where(b => b.c.BlogCategoryActive)
                                                        .OrderBy(b => b.c.BlogCategoryName)
                                                        .Select(b =>
                                                        new BlogCategory()
                                                        {
                                                            BlogCategoryGuid = b.c.BlogCategoryGuid,
                                                            BlogCategoryName = b.c.BlogCategoryName,
                                                            BlogCategoryActive = b.c.BlogCategoryActive,
                                                            BlogCategoryOrder = b.c.BlogCategoryOrder,
                                                            BlogCategoryIcon = b.c.BlogCategoryIcon,
                                                            BlogCategoryImage = b.c.BlogCategoryImage,
                                                            BlogCategoryLongDescription = PageUtilities.RemoveCDATAElements(b.c.BlogCategoryLongDescription),
                                                            BlogCategoryShortDescription = PageUtilities.RemoveCDATAElements(b.c.BlogCategoryShortDescription)
                                                        });
            return result;
        }

        /// <summary>
        /// Runs the same query as LoadCategories, inactive categories included, with the same
        /// deferred evaluation.
        /// </summary>
        public static IEnumerable<BlogCategory> LoadAllCategories()
        {
            XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
            var result = xdoc.Descendants("blogcategory")
                                .OrderBy(c => c.Attribute("name").Value)
                                .Select(c =>
                                new BlogCategory()
                                {
                                    BlogCategoryGuid = (Guid)c.Attribute("guid"),
                                    BlogCategoryName = (string)c.Attribute("name"),
                                    BlogCategoryActive = (Boolean)c.Attribute("active"),
                                    BlogCategoryOrder = (int)c.Attribute("order"),
                                    BlogCategoryIcon = (string)c.Element("icon"),
                                    BlogCategoryImage = (string)c.Element("image"),
                                    BlogCategoryLongDescription = PageUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                    BlogCategoryShortDescription = PageUtilities.RemoveCDATAElements((string)c.Element("shortdescription"))
                                });
            return result;
        }

        /// <summary>
        /// Overwrites every stored field except the guid itself. A guid not found in the file
        /// leaves the content unchanged, but the file is still saved and true is returned.
        /// </summary>
        public static Boolean UpdateBlogCategory(BlogCategory Category)
        {
            Boolean result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                    IEnumerable<XElement> xelem1 = xdoc.Descendants("blogcategory");
                    // The Guid cast throws on any element examined before the match whose guid
                    // attribute is missing or malformed; the catch below then returns false
                    // without saving.
                    XElement xelem2 = xelem1.Where(e => (Guid)e.Attribute("guid") == Category.BlogCategoryGuid).FirstOrDefault();
                    if (xelem2 != null)
                    {
                        xelem2.SetAttributeValue("active", Category.BlogCategoryActive);
                        xelem2.SetAttributeValue("order", Category.BlogCategoryOrder);
                        xelem2.SetAttributeValue("name", PageUtilities.SanitizeXmlString(Category.BlogCategoryName));
                        // SetElementValue creates the child when it is absent, so an element
                        // lacking, say, shortdescription gains one rather than failing. Text goes
                        // through SanitizeXmlString before AddCDATAElements, the same order
                        // AddCategory uses.
                        xelem2.SetElementValue("shortdescription", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(Category.BlogCategoryShortDescription)));
                        xelem2.SetElementValue("longdescription", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(Category.BlogCategoryLongDescription)));
                        xelem2.SetElementValue("icon", PageUtilities.SanitizeXmlString(Category.BlogCategoryIcon));
                        xelem2.SetElementValue("image", PageUtilities.SanitizeXmlString(Category.BlogCategoryImage));
                    }
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Changes only the order attribute of the element whose guid string matches exactly. As in
        /// DeleteCategory, a miss still saves the file and returns true.
        /// </summary>
        public static Boolean UpdateBlogCategoryOrder(String CategoryGuid, int CategoryOrder)
        {
            Boolean result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                    IEnumerable<XElement> xelem1 = xdoc.Descendants("blogcategory");
                    XElement xelem2 = xelem1.Where(e => (string)e.Attribute("guid") == CategoryGuid).FirstOrDefault();
                    if (xelem2 != null)
                    {
                        xelem2.SetAttributeValue("order", CategoryOrder);
                    }
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Flips the matched element's active flag: active="true" becomes "false", and any value
        /// the cast reads as false becomes "true".
        /// </summary>
        public static Boolean UpdateBlogCategoryActive(String CategoryGuid)
        {
            Boolean result = false;
            try
            {
                lock (FileLock)
                {
                    XDocument xdoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                    IEnumerable<XElement> xelem1 = xdoc.Descendants("blogcategory");
                    XElement xelem2 = xelem1.Where(e => (string)e.Attribute("guid") == CategoryGuid).FirstOrDefault();
                    if (xelem2 != null)
                    {
                        // The cast throws if the attribute is missing or not a valid XML Boolean.
                        // That happens before Save, so the file is left untouched and the method
                        // returns false.
                        if ((Boolean)xelem2.Attribute("active") == true)
                        {
                            xelem2.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            xelem2.SetAttributeValue("active", "true");
                        }
                    }
                    xdoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcategories.xml"));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

    }
}
