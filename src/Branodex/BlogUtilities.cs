/*
 * Stores blog posts as blog elements under a blogs root in one XML file in App_Data and reads them
 * back as Blog objects. Each write method loads the whole file, edits one element and saves the
 * whole file again while holding the shared static lock, so writes in the same process cannot
 * interleave between load and save. Reads load the file without that lock and map elements through
 * the same field list into Blog objects, and LoadAllBlogs is the source for the filtered queries.
 * Text fields go through the PageUtilities sanitizing and CDATA helpers on write and through
 * RemoveCDATAElements on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;

namespace Branodex
{
    /// <summary>
    /// All members are static and the class keeps no state besides the lock. Every method finds the
    /// file through HttpContext.Current, which is null outside a request, so none of them can run
    /// without a live request.
    /// </summary>
    public class BlogUtilities
    {
        // Held by each write to blogs.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Returns a freshly loaded copy of the whole file on each call, without taking the lock.
        /// Edits made to it reach the file only if the caller saves it.
        /// </summary>
        public static XDocument GetBlogXmlDocument()
        {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));
        }

        /// <summary>
        /// Appends one blog element built from the given values and returns true once the file is
        /// saved. Any exception from loading, building or saving is caught and becomes false. No
        /// check is made for an existing guid, so adding the same blog twice gives two elements,
        /// and the guid lookups elsewhere only ever find the first of them.
        /// </summary>
        public static bool AddBlog(Blog blog)
        {
            bool isSuccess = false;

            try
            {
                lock (FileLock)
                {
                    // Loading inside the lock means this edit starts from the latest saved state.
                    // Loading before taking the lock could let this save overwrite a write another
                    // request finished in between.
                    var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

                    // Guid, active flag and order are stored as attributes and everything else as
                    // child elements. A null description, html, tags or meta value becomes an
                    // empty string before sanitizing, but the title is passed on as it is.
                    // Description and html also go through AddCDATAElements, and the readers undo
                    // this with RemoveCDATAElements.
                    xml.Element("blogs").Add(
                        new XElement("blog",
                                new XAttribute("guid", blog.BlogGuid),
                                new XAttribute("active", blog.BlogActive),
                                new XAttribute("order", blog.BlogOrder),
                                new XElement("date", blog.BlogDate),
                                new XElement("title", PageUtilities.SanitizeXmlString(blog.BlogTitle)),
                                new XElement("author", blog.BlogAuthorGuid),
                                new XElement("description", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(blog.BlogShortDescription ?? ""))),
                                new XElement("html", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(blog.BlogHtml ?? ""))),
                                new XElement("tags", PageUtilities.SanitizeXmlString(blog.BlogTags ?? "")),
                                new XElement("views", blog.BlogViews),
                                new XElement("metatitle", PageUtilities.SanitizeXmlString(blog.BlogMetaTitle ?? "")),
                                new XElement("metadescription", PageUtilities.SanitizeXmlString(blog.BlogMetaDescription ?? "")),
                                new XElement("metakeywords", PageUtilities.SanitizeXmlString(blog.BlogMetaKeywords ?? ""))
                            ));

                    // The save rewrites the whole file from the edited tree, so every blog is
                    // written back, not only the new one.
                    xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));
                }
                isSuccess = true;
            }
            catch (Exception ex)
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// Removes the first blog whose guid attribute matches, then saves. A guid that matches
        /// nothing is not an error: the unchanged document is saved and true is returned. If an
        /// element without a guid attribute comes before the match, its cast throws, and the catch
        /// reports false.
        /// </summary>
        public static bool DeleteBlog(Guid BlogGuid)
        {
            bool isSuccess = false;

            try
            {
                lock (FileLock)
                {
                    var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

                    // FirstOrDefault stops at the first match, so if a guid appears twice only the
                    // earliest element in document order is removed.
                    var blog = xml.Descendants("blog").Where(e => (Guid)e.Attribute("guid") == BlogGuid).FirstOrDefault();
                    if (blog != null)
                    {
                        blog.Remove();
                    }

                    xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));
                }
                isSuccess = true;
            }
            catch (Exception ex)
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// Deletes every blog of one author, one blog at a time. It returns true only if each
        /// unlink and each delete succeeded. Every DeleteBlog call takes and releases the lock on
        /// its own, so the pass is not one atomic write, and a failure partway through leaves the
        /// earlier deletions in place.
        /// </summary>
        public static bool DeleteBlogsByAuthor(Guid BlogAuthorGuid)
        {
            bool isSuccess = false;

            try
            {
                //Gets All blogs this author created...
                var blogs = BlogUtilities.LoadBlogsByAuthor(BlogAuthorGuid);
                // The &= operator always evaluates its right side, so a failure on one blog does
                // not stop the later blogs from being processed; it only makes the result false.
                // An author with no blogs skips the loop and gets true.
                bool allDeleted = true;
                // LoadAllBlogs loaded the document into memory before this loop began, so deleting
                // from the file inside the loop does not change what this enumeration yields.
                foreach (var blog in blogs)
                {
                    //We need to remove the blog from all categories first!
                    allDeleted &= BlogInCategoryUtilities.RemoveBlogFromAllCategories(blog.BlogGuid);

                    //Now delete the blog itself...
                    allDeleted &= BlogUtilities.DeleteBlog(blog.BlogGuid);
                }

                // True only when every blog was unlinked from its categories and deleted.
                isSuccess = allDeleted;
            }
            catch (Exception ex)
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// Adds one to the views count of the matching blog and saves. It returns false, with
        /// nothing saved, when no blog matches or the views text is not an integer. The load and
        /// the lookup run outside the try, so an exception there reaches the caller instead of
        /// becoming false.
        /// </summary>
        public static bool AddBlogView(Guid BlogGuid)
        {
            bool isSuccess = false;

            lock (FileLock)
            {
                var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

                var blog = xml.Descendants("blog").Where(e => (Guid)e.Attribute("guid") == BlogGuid).FirstOrDefault();

                if (blog != null)
                {
                    try
                    {
                        int views = 0;
                        // For example, views text 41 parses, becomes 42 and is saved, while text
                        // that does not parse leaves the file untouched. If the blog has no views
                        // element, reading Value throws and the catch returns false. At
                        // int.MaxValue, the default unchecked addition wraps to a negative count.
                        if (int.TryParse(blog.Element("views").Value, out views))
                        {
                            blog.SetElementValue("views", views + 1);

                            xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));
                            isSuccess = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        isSuccess = false;
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Overwrites every stored field of the blog with the same guid using the passed object,
        /// keeping the guid itself. It returns false when no blog matches or when setting or saving
        /// throws. SetElementValue creates a missing element and removes the element when given
        /// null, so a null BlogTags drops the tags element instead of writing an empty one.
        /// </summary>
        public static bool UpdateFullBlog(Blog blog)
        {
            bool isSuccess = false;

            lock (FileLock)
            {
                var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

                // This lookup is outside the try, so an earlier element that lacks a guid
                // attribute throws to the caller.
                var b = xml.Descendants("blog").Where(e => (Guid)e.Attribute("guid") == blog.BlogGuid).FirstOrDefault();
                if (b != null)
                {
                    try
                    {
                        b.SetAttributeValue("active", blog.BlogActive);
                        b.SetAttributeValue("order", blog.BlogOrder);
                        b.SetElementValue("date", blog.BlogDate);
                        b.SetElementValue("title", PageUtilities.SanitizeXmlString(blog.BlogTitle));
                        b.SetElementValue("author", blog.BlogAuthorGuid);
                        b.SetElementValue("description", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(blog.BlogShortDescription ?? "")));
                        b.SetElementValue("html", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(blog.BlogHtml ?? "")));
                        // The count comes from the passed object, so any views added by
                        // AddBlogView after that object was read are replaced by its older count.
                        b.SetElementValue("views", blog.BlogViews);
                        b.SetElementValue("tags", blog.BlogTags);
                        b.SetElementValue("metatitle", PageUtilities.SanitizeXmlString(blog.BlogMetaTitle));
                        b.SetElementValue("metadescription", PageUtilities.SanitizeXmlString(blog.BlogMetaDescription));
                        b.SetElementValue("metakeywords", PageUtilities.SanitizeXmlString(blog.BlogMetaKeywords));

                        xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));
                        isSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        isSuccess = false;
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Sets the active attribute of the matching blog. An unknown guid returns false and saves
        /// nothing, unlike DeleteBlog and UpdateBlogOrder, which save and return true.
        /// </summary>
        public static bool UpdateBlogStatus(Guid BlogGuid, bool BlogActive)
        {
            bool isSuccess = false;

            lock (FileLock)
            {
                var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

                var blog = xml.Descendants("blog").Where(e => (Guid)e.Attribute("guid") == BlogGuid).FirstOrDefault();
                if (blog != null)
                {
                    try
                    {
                        // The bool is written as the text true or false, which the (bool)
                        // attribute casts in the readers and in FlipBlogStatus parse back.
                        blog.SetAttributeValue("active", BlogActive);

                        xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));
                        isSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        isSuccess = false;
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Sets the order attribute of the matching blog. As in DeleteBlog, an unknown guid still
        /// saves the unchanged file and returns true, and any exception, including one from
        /// loading, becomes false.
        /// </summary>
        public static bool UpdateBlogOrder(Guid BlogGuid, int BlogOrder)
        {
            bool isSuccess = false;

            try
            {
                lock (FileLock)
                {
                    var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

                    var blog = xml.Descendants("blog").Where(e => (Guid)e.Attribute("guid") == BlogGuid).FirstOrDefault();
                    if (blog != null)
                    {
                        blog.SetAttributeValue("order", BlogOrder);
                    }

                    xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));
                }
                isSuccess = true;
            }
            catch (Exception ex)
            {
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// Toggles the active attribute of the matching blog and saves. An unknown guid returns
        /// false without saving. An active value that the bool cast cannot read, or a missing
        /// attribute, throws inside the try and is reported as false.
        /// </summary>
        public static bool FlipBlogStatus(Guid BlogGuid)
        {
            bool isSuccess = false;

            lock (FileLock)
            {
                var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

                var blog = xml.Descendants("blog").Where(e => (Guid)e.Attribute("guid") == BlogGuid).FirstOrDefault();
                if (blog != null)
                {
                    try
                    {
                        if ((bool)blog.Attribute("active"))
                        {
                            blog.SetAttributeValue("active", false);
                        }
                        else
                        {
                            blog.SetAttributeValue("active", true);
                        }

                        xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));
                        isSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        isSuccess = false;
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Returns the live element from a freshly loaded document, or null when no guid matches.
        /// Changing it has no effect on the file, because that document is never saved.
        /// </summary>
        public static XElement LoadSingleBlogXElement(Guid BlogGuid)
        {
            var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

            return xml.Descendants("blog").Where(e => (Guid)e.Attribute("guid") == BlogGuid).FirstOrDefault();
        }

        /// <summary>
        /// Reads one blog by guid into a new Blog, or returns null when none matches. The casts for
        /// guid, order, active, date, author and views throw when a value is missing or cannot be
        /// parsed, while the string casts give null for a missing element. Title, description and
        /// html pass through RemoveCDATAElements; tags and meta fields come back as stored.
        /// </summary>
        public static Blog LoadSingleBlog(Guid BlogGuid)
        {
            var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

            var blog = (from b in xml.Descendants("blog")
                        where (Guid)b.Attribute("guid") == BlogGuid
                        select new Blog
                        {
                            BlogGuid = (Guid)b.Attribute("guid"),
                            BlogOrder = (int)b.Attribute("order"),
                            BlogActive = (bool)b.Attribute("active"),
                            BlogDate = (DateTime)b.Element("date"),
                            BlogTitle = PageUtilities.RemoveCDATAElements((string)b.Element("title")),
                            BlogAuthorGuid = (Guid)b.Element("author"),
                            BlogViews = (int)b.Element("views"),
                            BlogTags = (string)b.Element("tags"),
                            BlogShortDescription = PageUtilities.RemoveCDATAElements((string)b.Element("description")),
                            BlogHtml = PageUtilities.RemoveCDATAElements((string)b.Element("html")),

                            BlogMetaDescription = (string)b.Element("metadescription"),
                            BlogMetaTitle = (string)b.Element("metatitle"),
                            BlogMetaKeywords = (string)b.Element("metakeywords"),
                        }).FirstOrDefault();


            return blog;
        }

        /// <summary>
        /// Returns the first blog whose stored title equals BlogTitle once both are lowercased, so
        /// Hello and HELLO match. The comparison uses the raw element text before
        /// RemoveCDATAElements. A null BlogTitle, or a blog without a title element, throws during
        /// the search.
        /// </summary>
        public static Blog LoadSingleBlog(string BlogTitle)
        {
            var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

            var blog = (from b in xml.Descendants("blog")
                        where b.Element("title").Value.ToLower() == BlogTitle.ToLower()
                        select new Blog
                        {
                            BlogGuid = (Guid)b.Attribute("guid"),
                            BlogOrder = (int)b.Attribute("order"),
                            BlogActive = (bool)b.Attribute("active"),
                            BlogDate = (DateTime)b.Element("date"),
                            BlogTitle = PageUtilities.RemoveCDATAElements((string)b.Element("title")),
                            BlogAuthorGuid = (Guid)b.Element("author"),
                            BlogViews = (int)b.Element("views"),
                            BlogTags = (string)b.Element("tags"),
                            BlogShortDescription = PageUtilities.RemoveCDATAElements((string)b.Element("description")),
                            BlogHtml = PageUtilities.RemoveCDATAElements((string)b.Element("html")),

                            BlogMetaDescription = (string)b.Element("metadescription"),
                            BlogMetaTitle = (string)b.Element("metatitle"),
                            BlogMetaKeywords = (string)b.Element("metakeywords")
                        }).FirstOrDefault();

            return blog;
        }

        /// <summary>
        /// The file is loaded at call time, but the result is a deferred query. Blog objects are
        /// built again on each enumeration, always from this one loaded snapshot. Distinct uses
        /// Blog's own equality to decide whether blogs with equal values are merged.
        /// </summary>
        public static IEnumerable<Blog> LoadAllBlogs()
        {
            var xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogs.xml"));

            var blogs = (from b in xml.Descendants("blog")
                        select new Blog
                        {
                            BlogGuid = (Guid)b.Attribute("guid"),
                            BlogOrder = (int)b.Attribute("order"),
                            BlogActive = (bool)b.Attribute("active"),
                            BlogDate = (DateTime)b.Element("date"),
                            BlogTitle = PageUtilities.RemoveCDATAElements((string)b.Element("title")),
                            BlogAuthorGuid = (Guid)b.Element("author"),
                            BlogViews = (int)b.Element("views"),
                            BlogTags = (string)b.Element("tags"),
                            BlogShortDescription = PageUtilities.RemoveCDATAElements((string)b.Element("description")),
                            BlogHtml = PageUtilities.RemoveCDATAElements((string)b.Element("html")),

                            BlogMetaDescription = (string)b.Element("metadescription"),
                            BlogMetaTitle = (string)b.Element("metatitle"),
                            BlogMetaKeywords = (string)b.Element("metakeywords")
                        }).Distinct();

            return blogs;
        }

        /// <summary>
        /// Keeps only active blogs and copies each into a new Blog, applying RemoveCDATAElements
        /// again to title, description and html, which LoadAllBlogs has already passed through it.
        /// </summary>
        public static IEnumerable<Blog> LoadActiveBlogs()
        {
            var blogs = (from b in LoadAllBlogs()
                         where b.BlogActive
                         select new Blog
                         {
                             BlogGuid = b.BlogGuid,
                             BlogOrder = b.BlogOrder,
                             BlogActive = b.BlogActive,
                             BlogDate = b.BlogDate,
                             BlogTitle = PageUtilities.RemoveCDATAElements(b.BlogTitle),
                             BlogAuthorGuid = b.BlogAuthorGuid,
                             BlogViews = b.BlogViews,
                             BlogTags = b.BlogTags,
                             BlogShortDescription = PageUtilities.RemoveCDATAElements(b.BlogShortDescription),
                             BlogHtml = PageUtilities.RemoveCDATAElements(b.BlogHtml),

                             BlogMetaDescription = b.BlogMetaDescription,
                             BlogMetaTitle = b.BlogMetaTitle,
                             BlogMetaKeywords = b.BlogMetaKeywords
                         });

            return blogs;
        }

        /// <summary>
        /// Returns active blogs, newest BlogDate first, cut to AmountToShow. With five active blogs
        /// and AmountToShow 3, the three latest are returned. A count of zero or less gives
        /// nothing, and a count above the total gives all of them. Blogs with equal dates keep
        /// their file order, because OrderByDescending is stable.
        /// </summary>
        public static IEnumerable<Blog> LoadRecentBlogs(int AmountToShow)
        {
            var blogs = (from b in LoadAllBlogs() where b.BlogActive select b).OrderByDescending(b => b.BlogDate).Select(b => new Blog
            {
                BlogGuid = b.BlogGuid,
                BlogOrder = b.BlogOrder,
                BlogActive = b.BlogActive,
                BlogDate = b.BlogDate,
                BlogTitle = PageUtilities.RemoveCDATAElements(b.BlogTitle),
                BlogAuthorGuid = b.BlogAuthorGuid,
                BlogViews = b.BlogViews,
                BlogTags = b.BlogTags,
                BlogShortDescription = PageUtilities.RemoveCDATAElements(b.BlogShortDescription),
                BlogHtml = PageUtilities.RemoveCDATAElements(b.BlogHtml),

                BlogMetaDescription = b.BlogMetaDescription,
                BlogMetaTitle = b.BlogMetaTitle,
                BlogMetaKeywords = b.BlogMetaKeywords
            }).Take(AmountToShow);

            return blogs;
        }

        /// <summary>
        /// Matches active blogs whose title or html contains the term. string.Contains compares
        /// ordinally and is case-sensitive, so cat does not match Cat. An empty term matches every
        /// active blog, and a null term throws when the result is enumerated.
        /// </summary>
        public static IEnumerable<Blog> LoadActiveBlogsBySearchTerm(String SearchTerm)
        {
            var blogs = (from b in LoadAllBlogs()
                         where (b.BlogTitle.Contains(SearchTerm) || b.BlogHtml.Contains(SearchTerm)) && b.BlogActive
                         select new Blog
                         {
                             BlogGuid = b.BlogGuid,
                             BlogOrder = b.BlogOrder,
                             BlogActive = b.BlogActive,
                             BlogDate = b.BlogDate,
                             BlogTitle = PageUtilities.RemoveCDATAElements(b.BlogTitle),
                             BlogAuthorGuid = b.BlogAuthorGuid,
                             BlogViews = b.BlogViews,
                             BlogTags = b.BlogTags,
                             BlogShortDescription = PageUtilities.RemoveCDATAElements(b.BlogShortDescription),
                             BlogHtml = PageUtilities.RemoveCDATAElements(b.BlogHtml),

                             BlogMetaDescription = b.BlogMetaDescription,
                             BlogMetaTitle = b.BlogMetaTitle,
                             BlogMetaKeywords = b.BlogMetaKeywords
                         });

            return blogs;
        }

        /// <summary>
        /// Pairs each blog with each blog-to-category link that has its guid, then keeps the active
        /// blogs linked to the given category. Join yields one pair per matching link, so a blog
        /// linked to the same category twice appears twice. Unlike the other active queries, the
        /// title is copied without another RemoveCDATAElements pass.
        /// </summary>
        public static IEnumerable<Blog> LoadActiveBlogsByCategory(Guid CategoryGuid)
        {
            var blogs = (from b in LoadAllBlogs().Join(BlogInCategoryUtilities.LoadBlogsInCategories(), b => b.BlogGuid, bic => bic.BlogGuid, (b, bic) => new { b, bic })
                         where (b.bic.BlogCategoryGuid == CategoryGuid && b.b.BlogActive)
                         select new Blog
                         {
                             BlogGuid = b.b.BlogGuid,
                             BlogOrder = b.b.BlogOrder,
                             BlogActive = b.b.BlogActive,
                             BlogDate = b.b.BlogDate,
                             BlogTitle = b.b.BlogTitle,
                             BlogAuthorGuid = b.b.BlogAuthorGuid,
                             BlogViews = b.b.BlogViews,
                             BlogTags = b.b.BlogTags,
                             BlogShortDescription = PageUtilities.RemoveCDATAElements(b.b.BlogShortDescription),
                             BlogHtml = PageUtilities.RemoveCDATAElements(b.b.BlogHtml),

                             BlogMetaDescription = b.b.BlogMetaDescription,
                             BlogMetaTitle = b.b.BlogMetaTitle,
                             BlogMetaKeywords = b.b.BlogMetaKeywords
                         });

            return blogs;
        }

        /// <summary>
        /// Active blogs by one author. Description and html get one more RemoveCDATAElements pass,
        /// and the title is copied as LoadAllBlogs produced it.
        /// </summary>
        public static IEnumerable<Blog> LoadActiveBlogsByAuthor(Guid BlogAuthorGuid)
        {
            var blogs = (from b in LoadAllBlogs()
                         where (b.BlogAuthorGuid == BlogAuthorGuid) && (b.BlogActive == true)
                         select new Blog
                         {
                             BlogGuid = b.BlogGuid,
                             BlogOrder = b.BlogOrder,
                             BlogActive = b.BlogActive,
                             BlogDate = b.BlogDate,
                             BlogTitle = b.BlogTitle,
                             BlogAuthorGuid = b.BlogAuthorGuid,
                             BlogViews = b.BlogViews,
                             BlogTags = b.BlogTags,
                             BlogShortDescription = PageUtilities.RemoveCDATAElements(b.BlogShortDescription),
                             BlogHtml = PageUtilities.RemoveCDATAElements(b.BlogHtml),
                             
                             BlogMetaDescription = b.BlogMetaDescription,
                             BlogMetaTitle = b.BlogMetaTitle,
                             BlogMetaKeywords = b.BlogMetaKeywords
                         });

            return blogs;
        }

        /// <summary>
        /// All blogs by the author whatever their active flag, which is why DeleteBlogsByAuthor
        /// uses it to reach each of that author's blogs.
        /// </summary>
        public static IEnumerable<Blog> LoadBlogsByAuthor(Guid BlogAuthorGuid)
        {
            var blogs = (from b in LoadAllBlogs()
                         where (b.BlogAuthorGuid == BlogAuthorGuid)
                         select new Blog
                         {
                             BlogGuid = b.BlogGuid,
                             BlogOrder = b.BlogOrder,
                             BlogActive = b.BlogActive,
                             BlogDate = b.BlogDate,
                             BlogTitle = b.BlogTitle,
                             BlogAuthorGuid = b.BlogAuthorGuid,
                             BlogViews = b.BlogViews,
                             BlogTags = b.BlogTags,
                             BlogShortDescription = PageUtilities.RemoveCDATAElements(b.BlogShortDescription),
                             BlogHtml = PageUtilities.RemoveCDATAElements(b.BlogHtml),

                             BlogMetaDescription = b.BlogMetaDescription,
                             BlogMetaTitle = b.BlogMetaTitle,
                             BlogMetaKeywords = b.BlogMetaKeywords
                         });

            return blogs;
        }

        /// <summary>
        /// This will replace all New Lines with the HTML <br/> - Break Tags so it shows up properly...
        /// </summary>
        internal static String AddHtml(String Description)
        {
            //We replace the new lines with breaks...
            Description = Description.Replace(Environment.NewLine, "<br />");

            //We collapse runs of up to 8 spaces into a single space
            Description = Description.Replace("        ", " ");
            // Replace scans left to right without overlaps, so the longer patterns run first. For
            // example, 20 spaces become two single spaces from the 8-space blocks plus 4 left
            // over, which is 6 spaces, and the 6-space replacement below then makes 1. Nine spaces
            // become 2 and are reduced to 1 by the 2-space line.
            Description = Description.Replace("       ", " ");
            Description = Description.Replace("      ", " ");
            Description = Description.Replace("     ", " ");
            Description = Description.Replace("    ", " ");
            Description = Description.Replace("   ", " ");
            Description = Description.Replace("  ", " ");
            // The same seven replacements now run again, starting over from eight spaces on text
            // the first pass has already shortened. There are four passes in total.
            Description = Description.Replace("        ", " ");
            Description = Description.Replace("       ", " ");
            Description = Description.Replace("      ", " ");
            Description = Description.Replace("     ", " ");
            Description = Description.Replace("    ", " ");
            Description = Description.Replace("   ", " ");
            Description = Description.Replace("  ", " ");
            Description = Description.Replace("        ", " ");
            Description = Description.Replace("       ", " ");
            Description = Description.Replace("      ", " ");
            Description = Description.Replace("     ", " ");
            Description = Description.Replace("    ", " ");
            Description = Description.Replace("   ", " ");
            Description = Description.Replace("  ", " ");
            Description = Description.Replace("        ", " ");
            Description = Description.Replace("       ", " ");
            Description = Description.Replace("      ", " ");
            Description = Description.Replace("     ", " ");
            Description = Description.Replace("    ", " ");
            Description = Description.Replace("   ", " ");
            Description = Description.Replace("  ", " ");

            // Only the exact Environment.NewLine sequence was turned into a break tag, so where
            // that is CR LF, a bare LF stays in the text. For example, a, newline, b and three
            // spaces, then c, returns a<br />b c.
            return Description;
        }
    }
}
