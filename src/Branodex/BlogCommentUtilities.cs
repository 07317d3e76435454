using System;
using System.Web;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Branodex
{
    /// <summary>
    /// Static helpers over the single blogcomments.xml file under App_Data. Each call loads its own
    /// copy of the file. Write methods save the whole document back, so nothing is cached between
    /// calls.
    /// </summary>
    public class BlogCommentUtilities
    {
        // Held by each write to blogcomments.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// This method is used to return the BlogComment.xml 
        /// XML document.
        /// </summary>
        public static XDocument GetCommentXmlDocument()
        {
            // Every method here finds the store through HttpContext.Current, so it works only
            // inside a request. Outside one, Current is null and the path lookup throws.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));
        }

        /// <summary>
        /// This method is used to add a new comment
        /// to the XML data store (BlogComments.xml).
        /// </summary>
        /// <remarks>Date and a unique guid should have been
        /// properly generated prior to this method being
        /// called.</remarks>
        /// <param name="comment">The comment to add.</param>
        public static bool AddComment(BlogComment comment)
        {
            // Returns false only when an exception is thrown. Load, build or save failures are
            // swallowed here and do not reach the caller.
            bool success = false;

            // The text is sanitized and then wrapped by AddCDATAElements. Every reader unwraps it
            // with RemoveCDATAElements, so the two must stay paired or readers will see the
            // wrapper text.
            try
            {
                lock (FileLock)
                {
                    //Open the XML file.
                    XDocument xmlCommentFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

                    //Add the new comment.
                    xmlCommentFile.Element("blogcomments").Add(new XElement("blogcomment",
                        new XAttribute("guid", comment.BlogCommentGuid),
                        new XAttribute("blogguid", comment.BlogGuid),
                        new XAttribute("active", comment.BlogCommentActive),
                        new XElement("name", PageUtilities.SanitizeXmlString(PageUtilities.CheckForBadness(comment.BlogCommentName))),
                        new XElement("email", PageUtilities.SanitizeXmlString(comment.BlogCommentEmail)),
                        new XElement("text", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(PageUtilities.CheckForBadness(comment.BlogCommentText)))),
                        new XElement("date", comment.BlogCommentDate),
                        new XElement("website", PageUtilities.SanitizeXmlString(PageUtilities.CheckForBadness(comment.BlogCommentWebsite)))
                        ));

                    //Save the file.
                    xmlCommentFile.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));
                }
                // Set only after Save returns, so true means the file on disk now holds the new
                // element.
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// This method is used to delete a blog comment from
        /// the XML data store (BlogComments.xml).
        /// </summary>
        /// <param name="CommentGuid">The unique ID of the comment
        /// to be deleted.</param>
        public static bool DeleteComment(Guid CommentGuid)
        {
            // The result is true whether or not a matching guid existed. The file is saved either
            // way, and false means an exception occurred.
            bool success = false;

            // The (Guid) cast throws on any blogcomment lacking a guid attribute or holding a
            // malformed one. The catch below turns that into false.
            try
            {
                lock (FileLock)
                {
                    //Load the Data Document.
                    XDocument xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

                    //Select the from the document.
                    XElement comment = xmlDoc.Descendants("blogcomment").Where(e => (Guid)e.Attribute("guid") == CommentGuid).FirstOrDefault();

                    //Make sure that path is not null.
                    if (comment != null)
                    {
                        //Delete the node from the document.
                        comment.Remove();
                    }

                    //Save the document.
                    xmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));
                }
                // Reached even when no element matched, so the document is saved unchanged.
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// This method will delete every comment associate 
        /// for a specific blog.
        /// </summary>
        /// <param name="BlogGuid">The blog to delete comments
        /// from.</param>
        public static bool DeleteBlogComments(Guid BlogGuid)
        {
            // Returns true even when the blog has no comments, since the loop then does nothing
            // and the unchanged document is saved.
            bool success = false;

            // LoadAllBlogComments reads the file separately. Its results only supply guids, and
            // each guid is then looked up and removed in this method's own xmlDoc, which is the
            // copy that gets saved.
            try
            {
                lock (FileLock)
                {
                    //Load the Data Document.
                    XDocument xmlDoc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

                    //Load the comments from the specified blog.
                    IEnumerable<BlogComment> comments = LoadAllBlogComments(BlogGuid);

                    //Loop through the comments.
                    foreach (BlogComment c in comments)
                    {
                        //Select the from the document.
                        XElement comment = xmlDoc.Descendants("blogcomment").Where(e => (Guid)e.Attribute("guid") == c.BlogCommentGuid).FirstOrDefault();

                        //Make sure that path is not null.
                        if (comment != null)
                        {
                            //Delete the node from the document.
                            comment.Remove();
                        }
                    }

                    //Save the document.
                    xmlDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));
                }
                // Every matched comment is removed from the in-memory document before this single
                // save, so the file is written once per call.
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// A method for loading a single comment from a specified CommentGuid.
        /// </summary>
        /// <param name="CommentGuid">A string representing the guid
        /// of the comment to return.</param>
        public static BlogComment LoadSingleComment(string CommentGuid)
        {
            // This overload compares the attribute as raw text. The caller's string must match the
            // stored form character for character, so casing or brace differences give no match.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));
            XElement comment = (from c in xmlCommentsFile.Descendants("blogcomment")
                                where (string)c.Attribute("guid") == CommentGuid
                                select c).FirstOrDefault();

            // A missing comment yields an empty BlogComment, not null. Callers cannot test for
            // null to detect "not found".
            if (comment != null)
            {
                return FillBlogComment(comment);
            }
            else
                return new BlogComment();
        }

        /// <summary>
        /// A method for loading a single comment from a specified CommentGuid.
        /// </summary>
        /// <param name="CommentGuid">A guid representing the guid
        /// of the comment to return.</param>
        public static BlogComment LoadSingleComment(Guid CommentGuid)
        {
            // This overload casts each guid attribute, so one element with a missing or malformed
            // guid throws before a match is found.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));
            XElement comment = (from c in xmlCommentsFile.Descendants("blogcomment")
                                where (Guid)c.Attribute("guid") == CommentGuid
                                select c).FirstOrDefault();

            // As in the string overload, "not found" returns an empty BlogComment rather than
            // null.
            if (comment != null)
            {
                return FillBlogComment(comment);
            }
            else
                return new BlogComment();
        }

        /// <summary>
        /// A method for filling a BlogComment from a single XML 
        /// blog comment item.
        /// </summary>
        /// <param name="Comment">The XML blog comment item.</param>
        private static BlogComment FillBlogComment(XElement Comment)
        {
            BlogComment bc = new BlogComment();
            // The Guid and bool casts throw when the attribute is absent. The string casts on
            // elements give null when the element is absent.
            bc.BlogCommentGuid = (Guid)Comment.Attribute("guid");
            bc.BlogGuid = (Guid)Comment.Attribute("blogguid");
            bc.BlogCommentActive = (bool)Comment.Attribute("active");
            bc.BlogCommentName = (string)Comment.Element("name");
            bc.BlogCommentEmail = (string)Comment.Element("email");
            bc.BlogCommentText = PageUtilities.RemoveCDATAElements((string)Comment.Element("text"));
            bc.BlogCommentWebsite = (string)Comment.Element("website");

            // The date is parsed with DateTime.TryParse under the current culture, so the stored
            // text must be readable in that culture to keep its value.
            bc.BlogCommentDate = GetDate((string)Comment.Element("date"));

            return bc;
        }

        /// <summary>
        /// Returns an IEnumerable of comments sorted by date.
        /// </summary>
        /// <param name="AmountToShow">Number of comments to return.</param>
        public static IEnumerable<BlogComment> LoadRecentComments(int AmountToShow)
        {
            // The query below is deferred. The file is read now, but filtering, sorting, casting
            // and Take run only when the caller enumerates. Any cast exception surfaces at that
            // point, outside this method.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            // The sort key is the raw date text, not a parsed DateTime. Order follows the
            // character order of the stored strings, which matches time order only when every date
            // uses the same sortable format.
            var comments = (from c in xmlCommentsFile.Descendants("blogcomment")
                            where (bool)c.Attribute("active") == true
                            orderby c.Element("date").Value descending
                            select new BlogComment()
                            {
                                // GetDate parses for the returned object only. It does not affect
                                // the sort, which has already used the text.
                                BlogCommentGuid = (Guid)c.Attribute("guid"),
                                BlogGuid = (Guid)c.Attribute("blogguid"),
                                BlogCommentActive = (bool)c.Attribute("active"),
                                BlogCommentName = (string)c.Element("name"),
                                BlogCommentEmail = (string)c.Element("email"),
                                BlogCommentText = PageUtilities.RemoveCDATAElements((string)c.Element("text")),
                                BlogCommentDate = BlogCommentUtilities.GetDate((string)c.Element("date")),
                                BlogCommentWebsite = (string)c.Element("website"),
                            }).Take(AmountToShow);

            // Take runs after the sort. A zero or negative AmountToShow gives an empty sequence,
            // and a value above the count returns everything.
            return comments;
        }

        /// <summary>
        /// Load recent comments (with blog titles).
        /// </summary>
        /// <param name="AmountToShow">Number of comments to return.</param>
        public static IEnumerable<BlogCommentComplete> LoadRecentCommentsWithBlogTitle(int AmountToShow)
        {
            // The inner join drops any comment whose blogguid matches no blog returned by
            // LoadAllBlogs. A comment with no blogguid attribute throws at the cast when
            // enumerated.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            //Load join the comments with the blogs list.
            var comments = (from c in xmlCommentsFile.Descendants("blogcomment")
                            join b in BlogUtilities.LoadAllBlogs()
                            on (Guid)c.Attribute("blogguid") equals b.BlogGuid
                            select new { c, b })
                            .Where(b => (bool)b.c.Attribute("active") == true)
                            .OrderByDescending(b => b.c.Element("date").Value)
                            .Select(b => new BlogCommentComplete()
                            {
                                BlogCommentGuid = (Guid)b.c.Attribute("guid"),
                                BlogGuid = (Guid)b.c.Attribute("blogguid"),
                                BlogTitle = b.b.BlogTitle,
                                BlogCommentActive = (bool)b.c.Attribute("active"),
                                BlogCommentName = (string)b.c.Element("name"),
                                BlogCommentEmail = (string)b.c.Element("email"),
                                BlogCommentText = PageUtilities.RemoveCDATAElements((string)b.c.Element("text")),
                                BlogCommentDate = BlogCommentUtilities.GetDate((string)b.c.Element("date")),
                                BlogCommentWebsite = (string)b.c.Element("website"),
                            }).Take(AmountToShow);

            // Deferred like LoadRecentComments. LoadAllBlogs and the join run on enumeration, and
            // each enumeration repeats them.
            return comments;
        }

        /// <summary>
        /// A method for loading all comments with the
        /// blog title populated, sorted by date.
        /// </summary>
        public static IEnumerable<BlogCommentComplete> LoadAllCommentsWithBlogTitle()
        {
            // Same join as above with no active filter. Comments for blogs that LoadAllBlogs does
            // not return are still left out.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            //Ye, this is fun...let's love some Link baby!
            var comments = (from c in xmlCommentsFile.Descendants("blogcomment")
                            join b in BlogUtilities.LoadAllBlogs()
                            on (Guid)c.Attribute("blogguid") equals b.BlogGuid
                            select new { c, b })
                            .OrderByDescending(b => b.c.Element("date").Value)
                            .Select(b => new BlogCommentComplete()
                            {
                                BlogCommentGuid = (Guid)b.c.Attribute("guid"),
                                BlogGuid = (Guid)b.c.Attribute("blogguid"),
                                BlogTitle = b.b.BlogTitle,
                                BlogCommentActive = (bool)b.c.Attribute("active"),
                                BlogCommentName = (string)b.c.Element("name"),
                                BlogCommentEmail = (string)b.c.Element("email"),
                                BlogCommentText = PageUtilities.RemoveCDATAElements((string)b.c.Element("text")),
                                BlogCommentDate = BlogCommentUtilities.GetDate((string)b.c.Element("date")),
                                BlogCommentWebsite = (string)b.c.Element("website"),
                            });

            return comments;
        }

        /// <summary>
        /// A method for loading all unapproved comments
        /// with blog title populated for aggregate results.
        /// </summary>
        public static IEnumerable<BlogCommentComplete> LoadUnapprovedCommentsWithBlogTitle()
        {
            // Only comments whose active attribute reads false are kept, and the same join drops
            // comments with no matching blog. The (bool) cast throws on a comment with no active
            // attribute.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            //Ye, this is fun...let's love some Link baby!
            var comments = (from c in xmlCommentsFile.Descendants("blogcomment")
                            join b in BlogUtilities.LoadAllBlogs()
                            on (Guid)c.Attribute("blogguid") equals b.BlogGuid
                            select new { c, b })
                            .Where(b => (bool)b.c.Attribute("active") == false)
                            .OrderByDescending(b => b.c.Element("date").Value)
                            .Select(b => new BlogCommentComplete()
                            {
                                BlogCommentGuid = (Guid)b.c.Attribute("guid"),
                                BlogGuid = (Guid)b.c.Attribute("blogguid"),
                                BlogTitle = b.b.BlogTitle,
                                BlogCommentActive = (bool)b.c.Attribute("active"),
                                BlogCommentName = (string)b.c.Element("name"),
                                BlogCommentEmail = (string)b.c.Element("email"),
                                BlogCommentText = PageUtilities.RemoveCDATAElements((string)b.c.Element("text")),
                                BlogCommentDate = BlogCommentUtilities.GetDate((string)b.c.Element("date")),
                                BlogCommentWebsite = (string)b.c.Element("website"),
                            });

            return comments;
        }


        /// <summary>
        /// A method for loading all comments.
        /// </summary>
        public static IEnumerable<BlogComment> LoadAllBlogComments()
        {
            // No null guards here. Any blogcomment missing guid, blogguid or active throws during
            // enumeration.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            var comments = (from c in xmlCommentsFile.Descendants("blogcomment")
                            orderby c.Element("date").Value descending
                            select new BlogComment()
                            {
                                BlogCommentGuid = (Guid)c.Attribute("guid"),
                                BlogGuid = (Guid)c.Attribute("blogguid"),
                                BlogCommentActive = (bool)c.Attribute("active"),
                                BlogCommentName = (string)c.Element("name"),
                                BlogCommentEmail = (string)c.Element("email"),
                                BlogCommentText = PageUtilities.RemoveCDATAElements((string)c.Element("text")),
                                BlogCommentDate = BlogCommentUtilities.GetDate((string)c.Element("date")),
                                BlogCommentWebsite = (string)c.Element("website"),
                            });

            return comments;
        }

        /// <summary>
        /// A method for getting a count of comments
        /// for a specific blog.
        /// </summary>
        /// <param name="BlogGuid">The blog to count active comments for.</param>
        public static int GetBlogCommentCount(Guid BlogGuid)
        {
            // Only active comments are counted. The null checks come first so the && short-circuit
            // skips the casts on incomplete elements instead of throwing.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            var comments = from c in xmlCommentsFile.Descendants("blogcomment")
                           where c.Attribute("blogguid") != null && (Guid)c.Attribute("blogguid") == BlogGuid
                           && c.Attribute("active") != null && (bool)c.Attribute("active") == true
                           select c;

            // Count forces the query immediately, so any error appears inside this call.
            return comments.Count();
        }

        /// <summary>
        /// A method for loading all comments of a specific blog.
        /// </summary>
        public static IEnumerable<BlogComment> LoadAllBlogComments(Guid BlogGuid)
        {
            // The blogguid null check guards only that cast. An element missing guid or active
            // still throws in the projection. DeleteBlogComments relies on this list.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            var comments = (from c in xmlCommentsFile.Descendants("blogcomment")
                            where c.Attribute("blogguid") != null && (Guid)c.Attribute("blogguid") == BlogGuid
                            orderby c.Element("date").Value descending
                            select new BlogComment()
                            {
                                BlogCommentGuid = (Guid)c.Attribute("guid"),
                                BlogGuid = (Guid)c.Attribute("blogguid"),
                                BlogCommentActive = (bool)c.Attribute("active"),
                                BlogCommentName = (string)c.Element("name"),
                                BlogCommentEmail = (string)c.Element("email"),
                                BlogCommentText = PageUtilities.RemoveCDATAElements((string)c.Element("text")),
                                BlogCommentDate = BlogCommentUtilities.GetDate((string)c.Element("date")),
                                BlogCommentWebsite = (string)c.Element("website"),
                            });

            return comments;
        }

        /// <summary>
        /// A method for loading all comments that aren't active
        /// (unapproved comments).
        /// </summary>
        public static IEnumerable<BlogComment> LoadAllInActiveBlogComments()
        {
            // Unlike the other lists, this sorts on a DateTime cast of the date element. That cast
            // uses XML date parsing and throws if any included comment's date text is not in that
            // format, or if the date element is absent.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            var comments = (from c in xmlCommentsFile.Descendants("blogcomment")
                            where c.Attribute("active") != null && (bool)c.Attribute("active") == false
                            orderby (DateTime)c.Element("date") descending
                            select new BlogComment()
                            {
                                BlogCommentGuid = (Guid)c.Attribute("guid"),
                                BlogGuid = (Guid)c.Attribute("blogguid"),
                                BlogCommentActive = (bool)c.Attribute("active"),
                                BlogCommentName = (string)c.Element("name"),
                                BlogCommentEmail = (string)c.Element("email"),
                                BlogCommentText = PageUtilities.RemoveCDATAElements((string)c.Element("text")),
                                BlogCommentDate = BlogCommentUtilities.GetDate((string)c.Element("date")),
                                BlogCommentWebsite = (string)c.Element("website"),
                            });

            return comments;
        }

        /// <summary>
        /// A method for loading all comments that are active.
        /// </summary>
        public static IEnumerable<BlogComment> LoadAllActiveBlogComments()
        {
            // The active null check skips incomplete elements for the filter only. The projection
            // still casts guid and blogguid.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            var comments = (from c in xmlCommentsFile.Descendants("blogcomment")
                            where c.Attribute("active") != null && (bool)c.Attribute("active") == true
                            orderby c.Element("date").Value descending
                            select new BlogComment()
                            {
                                BlogCommentGuid = (Guid)c.Attribute("guid"),
                                BlogGuid = (Guid)c.Attribute("blogguid"),
                                BlogCommentActive = (bool)c.Attribute("active"),
                                BlogCommentName = (string)c.Element("name"),
                                BlogCommentEmail = (string)c.Element("email"),
                                BlogCommentText = PageUtilities.RemoveCDATAElements((string)c.Element("text")),
                                BlogCommentDate = BlogCommentUtilities.GetDate((string)c.Element("date")),
                                BlogCommentWebsite = (string)c.Element("website"),
                            });

            return comments;
        }

        /// <summary>
        /// A method for loading all active comments by blog guid.
        /// </summary>
        /// <param name="BlogGuid">The blog to load active comments for.</param>
        public static IEnumerable<BlogComment> LoadAllActiveBlogComments(Guid BlogGuid)
        {
            // Both attributes are null-checked before their casts, so comments from other blogs or
            // incomplete ones are filtered out before the projection.
            XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

            var comments = (from c in xmlCommentsFile.Descendants("blogcomment")
                            where c.Attribute("active") != null && (bool)c.Attribute("active") == true
                            && c.Attribute("blogguid") != null && (Guid)c.Attribute("blogguid") == BlogGuid
                            orderby c.Element("date").Value descending
                            select new BlogComment()
                            {
                                BlogCommentGuid = (Guid)c.Attribute("guid"),
                                BlogGuid = (Guid)c.Attribute("blogguid"),
                                BlogCommentActive = (bool)c.Attribute("active"),
                                BlogCommentName = (string)c.Element("name"),
                                BlogCommentEmail = (string)c.Element("email"),
                                BlogCommentText = PageUtilities.RemoveCDATAElements((string)c.Element("text")),
                                BlogCommentDate = BlogCommentUtilities.GetDate((string)c.Element("date")),
                                BlogCommentWebsite = (string)c.Element("website"),
                            });

            return comments;
        }

        /// <summary>
        /// Enables or disables a comment (switches back and forth).
        /// </summary>
        /// <param name="CommentGuid">The comment to switch.</param>
        public static bool SwitchCommentStatus(Guid CommentGuid)
        {
            // Unlike AddComment and DeleteComment, exceptions from load, the guid cast or save are
            // not caught here and reach the caller.
            lock (FileLock)
            {
                XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));
                XElement comment = xmlCommentsFile.Descendants("blogcomment").Where(e => (Guid)e.Attribute("guid") == CommentGuid).FirstOrDefault();

                if (comment != null)
                {
                    // Throws when the matched comment has no active attribute.
                    bool status = (bool)comment.Attribute("active");
                    if (status == true)
                    {
                        // bool.ToString writes "False". The XAttribute bool cast reads it back
                        // regardless of letter case.
                        comment.SetAttributeValue("active", false.ToString());
                    }
                    else
                    {
                        comment.SetAttributeValue("active", true.ToString());
                    }

                    //Save the file.
                    xmlCommentsFile.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));
                    // True means the flipped value was saved. False means no comment had this guid,
                    // and the file was not written.
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// A method to return a valid DateTime from a string.
        /// </summary>
        public static DateTime GetDate(string Date)
        {
            //Set Date.
            DateTime CommentDate = new DateTime(1977, 7, 15);
            // Culture-dependent parse of whatever text the element held. It is used for display
            // values only, never for ordering.
            DateTime parsedDate;
            if (DateTime.TryParse(Date, out parsedDate))
            {
                CommentDate = parsedDate;
            }
            return CommentDate;
        }

        /// <summary>
        /// This function takes a Comment object and updates the XML data store for that comment.
        /// </summary>
        public static bool UpdateComment(BlogComment Comment)
        {
            lock (FileLock)
            {
                //Load the XML document.
                XDocument xmlCommentsFile = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));

                //This is where we will save the data.
                XElement comment = xmlCommentsFile.Descendants("blogcomment").Where(e => (Guid)e.Attribute("guid") == Comment.BlogCommentGuid).FirstOrDefault();

                // False means no comment had this guid and nothing was saved. Exceptions from load or
                // save propagate to the caller.
                if (comment != null)
                {
                    // SetAttributeValue converts the Guid and bool to their XML text forms, matching
                    // what the read-side casts expect.
                    comment.SetAttributeValue("blogguid", Comment.BlogGuid);
                    comment.SetAttributeValue("active", Comment.BlogCommentActive);
                    comment.SetElementValue("name", PageUtilities.SanitizeXmlString(Comment.BlogCommentName));
                    comment.SetElementValue("email", Comment.BlogCommentEmail);
                    comment.SetElementValue("text", PageUtilities.AddCDATAElements(PageUtilities.SanitizeXmlString(PageUtilities.CheckForBadness(Comment.BlogCommentText))));
                    // SetElementValue stores the DateTime in XML date form. The list sorts compare
                    // this text directly, so the stored format decides their order.
                    comment.SetElementValue("date", Comment.BlogCommentDate);
                    comment.SetElementValue("website", PageUtilities.SanitizeXmlString(PageUtilities.CheckForBadness(Comment.BlogCommentWebsite)));

                    //Save the file.
                    xmlCommentsFile.Save(HttpContext.Current.Server.MapPath("~/App_Data/blogcomments.xml"));
                    // Every field on the element is replaced from Comment. Values the caller did not
                    // fill in overwrite the stored ones.
                    return true;
                }
                else
                    return false;
            }
        }
    }
}
