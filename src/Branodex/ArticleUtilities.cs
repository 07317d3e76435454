/*
 * Reads and rewrites the article list kept in App_Data/articles.xml, where each articleitem
 * element carries guid, order, active and date attributes and title, shortdescription and html
 * child elements. Readers load the file into a fresh XDocument and return text or elements from it
 * without taking the lock. Each writer takes FileLock, loads the file, finds the first entry whose
 * guid matches, changes it, and saves the whole document before releasing the lock, so two writes
 * in this process can't interleave. Writers catch every exception and report only true or false,
 * while the single-entry loaders let load errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;


namespace Branodex
{
/// <summary>
/// Static helpers over App_Data/articles.xml. Every call loads the whole file again, and each write
/// saves the whole file, one write at a time.
/// </summary>
public class ArticleUtilities
{
    // Held by each write to articles.xml from its load to its save.
    private static readonly object FileLock = new object();

    #region articleitems

    /// <summary>
    /// Concatenates every entry's "title" and "html" elements into one text block.
    /// </summary>
    public static string LoadAllArticles()
    {
        // The text grows by plain concatenation, so if an entry fails partway, the entries already
        // appended stay in the result ahead of the error marker.
        string sb = "";

        try
        {
            XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
            // The query runs lazily, so an entry missing the guid, order or active attribute or
            // the title or html element throws a NullReferenceException only inside the foreach,
            // where the catch below handles it. Only title and html reach the output.
            var articleitems = from articleitem in xml.Descendants("articleitem")
                               select new
                               {
                                   id = articleitem.Attribute("guid").Value,
                                   order = articleitem.Attribute("order").Value,
                                   active = articleitem.Attribute("active").Value,
                                   title = articleitem.Element("title").Value,
                                   html = articleitem.Element("html").Value
                               };

            foreach (var i in articleitems)
            {
                sb = sb + "/*" + i.title + "*/" + Environment.NewLine + PageUtilities.RemoveCDATAElements(i.html) + Environment.NewLine;
            }
        }
        catch (Exception)
        {
            // The marker is appended rather than substituted, so callers get any earlier entries
            // followed by this text.
            sb = sb + "articleitem load error";
        }

        return sb;
    }



    /// <summary>
    /// Returns a freshly loaded document read without FileLock; changes to it reach the file only
    /// if the caller saves it, and load errors are not caught here.
    /// </summary>
    public static XDocument GetArticleItemXmlDocument()
    {
        return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
    }

    /// <summary>
    /// Appends a new entry with a fresh guid under the root articles element. A null string
    /// argument or a missing root throws inside the try and yields false with nothing saved. The
    /// date is written with ToShortDateString, so its text follows the current culture.
    /// </summary>
    public static bool AddArticleItem(string ArticleItemActive, DateTime ArticleItemDate, string ArticleItemTitle, string ArticleItemShortDescription, string ArticleItemHtml)
    {
        bool Result = false;

        try
        {
            lock (FileLock)
            {
                XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));


                // New entries always get order 1000, so they sort after entries whose order is set
                // lower until they are reordered.
                xml.Element("articles").Add(new XElement("articleitem",
                                                                new XAttribute("guid", Guid.NewGuid().ToString()),
                                                                new XAttribute("order", "1000"),
                                                                new XAttribute("active", ArticleItemActive.ToLower()),
                                                                new XAttribute("date", ArticleItemDate.ToShortDateString()),
                                                                new XElement("title", ArticleItemTitle.Replace(">","&gt;").Replace("<", "&lt;")),
                                                                new XElement("shortdescription", ArticleItemShortDescription.Replace(">", "&gt;").Replace("<","&lt;")),
                                                                new XElement("html", PageUtilities.AddCDATAElements(ArticleItemHtml))
                                                               ));

                // Saving rewrites the whole file while the lock is still held, so another writer
                // can't load the old contents in between and overwrite this change.
                xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
            }

            Result = true;
        }
        catch (Exception)
        {
            Result = false;
        }


        return Result;
    }

    /// <summary>
    /// Rewrites active, date, title, shortdescription and html of the first entry whose guid
    /// matches, leaving guid and order as they were; SetElementValue creates a child element that
    /// is missing. Entries without a guid attribute cast to null and never match. When nothing
    /// matches, the file is still saved unchanged and the result is true, so true means only that
    /// the load and save succeeded.
    /// </summary>
    public static bool UpdateArticleItem(string ArticleItemGuid, string ArticleItemActive, DateTime ArticleItemDate, string ArticleItemTitle, string ArticleItemShortDescription, string ArticleItemHtml)
    {
        bool Result = false;

        try
        {
            lock (FileLock)
            {
                XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));

                var currentitem = xml.Descendants("articleitem")
                                     .Where(e => (string)e.Attribute("guid") == ArticleItemGuid)
                                     .FirstOrDefault();

                if (currentitem != null)
                {
                    currentitem.SetAttributeValue("active", ArticleItemActive.ToLower());
                    currentitem.SetAttributeValue("date", ArticleItemDate.ToShortDateString());
                    currentitem.SetElementValue("title", ArticleItemTitle.Replace(">", "&gt;").Replace("<","&lt;"));
                    currentitem.SetElementValue("shortdescription", ArticleItemShortDescription.Replace(">", "&gt;").Replace("<","&lt;"));
                    currentitem.SetElementValue("html", PageUtilities.AddCDATAElements(ArticleItemHtml));
                }

                xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
            }

            Result = true;
        }
        catch (Exception)
        {
            Result = false;
        }


        return Result;
    }

    /// <summary>
    /// Sets only the active attribute, lower-cased, so True and TRUE are both stored as true. An
    /// unknown guid still gives true, while a null ArticleItemActive throws inside the lock and
    /// gives false.
    /// </summary>
    public static bool UpdateArticleItemActive(string ArticleItemGuid, string ArticleItemActive)
    {
        bool Result = false;

        try
        {
            lock (FileLock)
            {
                XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));

                var currentitem = xml.Descendants("articleitem")
                                     .Where(e => (string)e.Attribute("guid") == ArticleItemGuid)
                                     .FirstOrDefault();

                if (currentitem != null)
                {
                    currentitem.SetAttributeValue("active", ArticleItemActive.ToLower());
                }
                xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
            }

            Result = true;
        }
        catch (Exception)
        {
            Result = false;
        }


        return Result;
    }

    public static bool UpdateSetActiveState(string ArticleItemGuid)
    {
        bool Result = false;

        try
        {
            lock (FileLock)
            {
                XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));

                var currentitem = xml.Descendants("articleitem")
                                     .Where(e => (string)e.Attribute("guid") == ArticleItemGuid)
                                     .FirstOrDefault();

                if (currentitem != null)
                {
                    // Flips the flag by exact text: only the value true becomes false, and any
                    // other value, such as True or an empty string, becomes true. A missing active
                    // attribute throws and the method returns false.
                    if (currentitem.Attribute("active").Value == "true")
                    {
                        currentitem.SetAttributeValue("active", "false");
                    }
                    else
                    {
                        currentitem.SetAttributeValue("active", "true");
                    }
                }

                xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
            }

            Result = true;
        }
        catch (Exception)
        {
            Result = false;
        }


        return Result;
    }

    /// <summary>
    /// Stores the number as text in the order attribute with no range check, so negative values and
    /// values above the 1000 given to new entries are kept as given.
    /// </summary>
    public static bool UpdateArticleItemOrder(string ArticleItemGuid, int ArticleItemOrder)
    {
        bool Result = false;

        try
        {
            lock (FileLock)
            {
                XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));

                var currentitem = xml.Descendants("articleitem")
                                     .Where(e => (string)e.Attribute("guid") == ArticleItemGuid)
                                     .FirstOrDefault();

                if (currentitem != null)
                {
                    currentitem.SetAttributeValue("order", ArticleItemOrder.ToString());
                }
                xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
            }

            Result = true;
        }
        catch (Exception)
        {
            Result = false;
        }


        return Result;
    }

    public static bool DeleteArticleItem(string ArticleItemGuid)
    {
        bool Result = false;

        try
        {
            lock (FileLock)
            {
                XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));

                var currentitem = xml.Descendants("articleitem")
                                     .Where(e => (string)e.Attribute("guid") == ArticleItemGuid)
                                     .FirstOrDefault();

                if (currentitem != null)
                {
                    // Only the first matching entry is removed; any further entries sharing the
                    // same guid stay in the file.
                    currentitem.Remove();
                }

                xml.Save(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
            }

            Result = true;
        }
        catch (Exception)
        {
            Result = false;
        }


        return Result;
    }


    /// <summary>
    /// Returns the first entry whose guid matches, or null when none does. The element comes from a
    /// document loaded just for this call without FileLock, so editing it changes nothing on disk,
    /// and a missing or malformed file throws to the caller.
    /// </summary>
    public static XElement LoadSingleArticleItem(string ArticleItemGuid)
    {
        XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
        return xml.Descendants("articleitem")
                             .Where(e => (string)e.Attribute("guid") == ArticleItemGuid)
                             .FirstOrDefault();
    }

    public static XElement LoadSingleArticleItemByTitle(string ArticleItemTitle)
    {
        XDocument xml = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/articles.xml"));
        // Matches titles ignoring case and surrounding whitespace, and returns the first match.
        // Stored titles carry the "&lt;"/"&gt;" escaping, so a title containing < or > won't match
        // its raw form. An entry without a "title" element throws here.
        return xml.Descendants("articleitem")
                             .Where(n => n.Element("title").Value.Trim().ToLower() == ArticleItemTitle.Trim().ToLower())
                             .FirstOrDefault();
    }


    #endregion

}
}
