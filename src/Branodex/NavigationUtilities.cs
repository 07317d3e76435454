/*
 * Keeps a site's navigation menu in one XML file, App_Data/navigation.xml, as a three-level tree
 * of navcategory, navparent and navchild elements. Each element carries a guid, a name and an
 * active attribute. Every write method takes the shared FileLock, loads the whole file, finds its
 * target by guid, changes it in memory and saves the whole file back, returning false instead of
 * throwing when anything fails. The read methods load the file fresh on each call without the lock
 * and find elements by guid or by case-insensitive name. CreateNavCategories combines a read check
 * with a write to seed a fixed set of categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Web;

using Branodex;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branodex
{
    /// <summary>
    /// Holds no instance state; every member is static and works on the same file and the same
    /// lock.
    /// </summary>
    public class NavigationUtilities
    {
        // Held by each write to navigation.xml from its load to its save.
        private static readonly object FileLock = new object();

        //returns xmldocument read from navigation.xml
        public static XDocument GetNavigationXmlDocument()
        {
            // Each call reads the file fresh from App_Data under the application root, so no
            // document is cached between requests. This requires an active HttpContext.
            return System.Xml.Linq.XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));
        }

        /// <summary>
        /// Appends a new navcategory at the end of the root navigation element, with a fresh guid
        /// and the given name and active text stored exactly as passed. No order attribute is
        /// written here; UpdateCategoryOrder creates one later. Nothing checks for an existing
        /// name, so two calls with Top produce two Top categories, which is why CreateNavCategories
        /// checks first. A null name or active value, a missing file or a file with no navigation
        /// root throws inside the try, and the method then returns false.
        /// </summary>
        public static bool AddNavCategory(string NavCategoryActive, string NavCategoryName)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    // Each write method loads, changes and saves the whole file, one request at a
                    // time.
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //new navigation category
                    xDoc.Element("navigation").Add(new XElement("navcategory",
                        new XAttribute("guid", Guid.NewGuid().ToString()),
                        new XAttribute("name", NavCategoryName),
                        new XAttribute("active", NavCategoryActive)
                        ));

                    // Saving while the lock is still held keeps another request from loading the
                    // old file between this load and this save; otherwise one of the two changes
                    // would be lost.
                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));
                }

                success = true;
            }
            catch (Exception)
            {
                // This catch receives every exception from the load, the edit and the save. The
                // exception itself is discarded, so the caller gets only false.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Adds a navparent under the category whose guid matches NavCategoryGuid. The new element
        /// gets a fresh guid, a fixed order of 1000, the given active, name and class attributes,
        /// and title, target, text, url and image child elements. NavParentImageClass is stored as
        /// a class attribute on the image element, not on the navparent. When no category has that
        /// guid, the method returns false without saving.
        /// </summary>
        public static bool AddNavParent(string NavCategoryGuid, string NavParentActive, string NavParentName, string NavParentClass, string NavParentTitle, string NavParentTarget, string NavParentText, string NavParentUrl, string NavParentImage, string NavParentImageClass)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                
                    //navcategory element
                    XElement cat = xDoc.Descendants("navcategory").Where(e => (string)e.Attribute("guid") == NavCategoryGuid).FirstOrDefault();

                    // The guid comparison is exact and case-sensitive; with no match the file is
                    // left untouched and success stays false.
                    if (cat != null)
                    {
                        //new parent
                        cat.Add(new XElement("navparent",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XAttribute("order", "1000"),
                            new XAttribute("active", NavParentActive),
                            new XAttribute("name", NavParentName),
                            new XAttribute("class", NavParentClass),

                            new XElement("title", NavParentTitle),
                            new XElement("target", NavParentTarget),
                            new XElement("text", NavParentText),
                            new XElement("url", NavParentUrl),
                            new XElement("image", NavParentImage,new XAttribute("class",NavParentImageClass))

                            ));


                        xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                        success = true;
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Adds a navchild with the same shape as a new navparent: a fresh guid, order 1000,
        /// active, name and class attributes, then title, target, text, url and image elements. The
        /// parent is found only inside the category with the given guid, so both guids must agree.
        /// The method returns false without saving when no such parent exists.
        /// </summary>
        public static bool AddNavChild(string NavCategoryGuid, string NavParentGuid, string NavChildActive, string NavChildName, string NavChildClass, string NavChildTitle, string NavChildTarget, string NavChildText, string NavChildUrl, string NavChildImage, string NavChildImageClass)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navparent element
                    XElement parent = xDoc.Descendants("navcategory").Where(e => (string)e.Attribute("guid") == NavCategoryGuid).Descendants("navparent").Where(e => (string)e.Attribute("guid") == NavParentGuid).FirstOrDefault();

                    // Null here covers both a wrong category guid and a parent guid that belongs
                    // to a different category. For example, a correct parent guid paired with
                    // another category's guid finds nothing.
                    if (parent != null)
                    {
                        //new child
                        parent.Add(new XElement("navchild",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XAttribute("order", "1000"),
                            new XAttribute("active", NavChildActive),
                            new XAttribute("name", NavChildName),
                            new XAttribute("class", NavChildClass),

                            new XElement("title", NavChildTitle),
                            new XElement("target", NavChildTarget),
                            new XElement("text", NavChildText),
                            new XElement("url", NavChildUrl),
                            new XElement("image", NavChildImage, new XAttribute("class",NavChildImageClass))

                            ));


                        xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                        success = true;
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }
        
        /// <summary>
        /// Deletes the first category with the given guid. The file is saved and true is returned
        /// even when nothing matched, so true means only that loading and saving did not throw.
        /// </summary>
        public static bool DeleteNavCategory(string NavCategoryGuid)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navcategory element
                    XElement cat = xDoc.Descendants("navcategory").Where(e => (string)e.Attribute("guid") == NavCategoryGuid).FirstOrDefault();

                    if (cat != null)
                    {
                        // Remove detaches the element with all of its descendants, so the
                        // category's parents and children are deleted along with it.
                        cat.Remove();
                    }

                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));
                }

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }
        
        /// <summary>
        /// Removes the first navparent with the given guid in any category, together with its
        /// children. As with DeleteNavCategory, it saves and returns true whether or not a match
        /// existed.
        /// </summary>
        public static bool DeleteNavParent(string NavParentGuid)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navparent element
                    XElement parent = xDoc.Descendants("navcategory").Descendants("navparent").Where(e => (string)e.Attribute("guid") == NavParentGuid).FirstOrDefault();

                    if (parent != null)
                    {
                        parent.Remove();
                    }

                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));
                }

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Removes the first navchild with the given guid under any parent of any category. It
        /// saves and returns true even when the guid matched nothing.
        /// </summary>
        public static bool DeleteNavChild(string NavChildGuid)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navchild element
                    XElement child = xDoc.Descendants("navcategory").Descendants("navparent").Descendants("navchild").Where(e => (string)e.Attribute("guid") == NavChildGuid).FirstOrDefault();

                    if (child != null)
                    {
                        child.Remove();
                    }

                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));
                }

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Overwrites the active and name attributes of the category with the given guid. A guid
        /// with no match still saves and returns true. A null active or name throws on ToLower
        /// before anything is saved, and the method returns false.
        /// </summary>
        public static bool UpdateNavCategory(string NavCategoryGuid, string NavCategoryActive, string NavCategoryName)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navcategory element
                    XElement cat = xDoc.Descendants("navcategory").Where(e => (string)e.Attribute("guid") == NavCategoryGuid).FirstOrDefault();

                    if (cat != null)
                    {
                        //update navigation category
                        cat.SetAttributeValue("active", NavCategoryActive.ToLower());
                        // The name is lowercased before it is stored, so Header is saved as
                        // header. Every name lookup in this class lowercases both sides, so
                        // DoesNavCategoryExist("Header") still finds it.
                        cat.SetAttributeValue("name", NavCategoryName.ToLower());
                    }


                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));
                }

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }
        
        /// <summary>
        /// Rewrites every editable field of the first navparent with the given guid in any
        /// category. The guid and order attributes are left unchanged. When nothing matches, the
        /// file is still saved and true is returned.
        /// </summary>
        public static bool UpdateNavParent(string NavParentGuid, string NavParentActive, string NavParentName, string NavParentClass, string NavParentTitle, string NavParentTarget, string NavParentText, string NavParentUrl, string NavParentImage, string NavParentImageClass)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navparent element
                    XElement parent = xDoc.Descendants("navcategory").Descendants("navparent").Where(e => (string)e.Attribute("guid") == NavParentGuid).FirstOrDefault();
                    if (parent != null)
                    {
                        //update navigation parent
                        parent.SetAttributeValue("active", NavParentActive.ToLower());
                        // Unlike UpdateNavCategory, name and class are stored as passed; only
                        // active is lowercased.
                        parent.SetAttributeValue("name", NavParentName);
                        parent.SetAttributeValue("class", NavParentClass);

                        // SetElementValue replaces the text of the named child element. It creates
                        // the element if it is absent and removes it if the value is null.
                        parent.SetElementValue("title", NavParentTitle);
                        parent.SetElementValue("target", NavParentTarget);
                        parent.SetElementValue("text", NavParentText);
                        parent.SetElementValue("url", NavParentUrl);
                        parent.SetElementValue("image", NavParentImage);
                        // This runs after the image element is set, so the class lands on the
                        // current element. If NavParentImage was null, that element has just been
                        // removed and Element returns null. The resulting exception is caught and
                        // the method returns false, and the file is unchanged because nothing has
                        // been saved yet.
                        parent.Element("image").SetAttributeValue("class",NavParentImageClass);
                    }

                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));
                }

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Applies the same field rewrite as UpdateNavParent to the first navchild with the given
        /// guid under any parent of any category.
        /// </summary>
        public static bool UpdateNavChild(string NavChildGuid, string NavChildActive, string NavChildName, string NavChildClass, string NavChildTitle, string NavChildTarget, string NavChildText, string NavChildUrl, string NavChildImage, string NavChildImageClass)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navchild element
                    XElement child = xDoc.Descendants("navcategory").Descendants("navparent").Descendants("navchild").Where(e => (string)e.Attribute("guid") == NavChildGuid).FirstOrDefault();
                    if (child != null)
                    {
                        //update navigation child
                        child.SetAttributeValue("active", NavChildActive.ToLower());
                        child.SetAttributeValue("name", NavChildName);
                        child.SetAttributeValue("class", NavChildClass);

                        child.SetElementValue("title", NavChildTitle);
                        child.SetElementValue("target", NavChildTarget);
                        child.SetElementValue("text", NavChildText);
                        child.SetElementValue("url", NavChildUrl);
                        child.SetElementValue("image", NavChildImage);
                        // An exception here, or anywhere before the save below, leaves the file as
                        // it was, because all edits so far exist only in the loaded copy.
                        child.Element("image").SetAttributeValue("class", NavChildImageClass);
                    }

                    xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));
                }

                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Flips the category's active attribute and saves. Unlike the delete and update methods,
        /// it returns false without saving when no category has the guid.
        /// </summary>
        public static bool UpdateCategoryActiveState(string NavCategoryGuid)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navcategory element
                    XElement cat = xDoc.Descendants("navcategory").Where(e => (string)e.Attribute("guid") == NavCategoryGuid).FirstOrDefault();

                    if (cat != null)
                    {
                        // Only the exact lowercase text true counts as on. true becomes false, and
                        // any other value becomes true, so True, TRUE and false all become true. A
                        // category with no active attribute makes Attribute return null; the Value
                        // read then throws, and the method returns false.
                        if (cat.Attribute("active").Value == "true")
                        {
                            cat.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            cat.SetAttributeValue("active", "true");
                        }

                        xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                        success = true;
                    }
                }

            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Toggles a navparent's active attribute with the same rules as UpdateCategoryActiveState,
        /// using the first parent with that guid in any category.
        /// </summary>
        public static bool UpdateParentActiveState(string NavParentGuid)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navparent element
                    XElement parent = xDoc.Descendants("navcategory").Descendants("navparent").Where(e => (string)e.Attribute("guid") == NavParentGuid).FirstOrDefault();

                    if (parent != null)
                    {
                        if (parent.Attribute("active").Value == "true")
                        {
                            parent.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            parent.SetAttributeValue("active", "true");
                        }

                        xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                        success = true;
                    }
                }

            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Toggles a navchild's active attribute with the same rules, using the first child with
        /// that guid found anywhere in the tree.
        /// </summary>
        public static bool UpdateChildActiveState(string NavChildGuid)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navchild element
                    XElement child = xDoc.Descendants("navcategory").Descendants("navparent").Descendants("navchild").Where(e => (string)e.Attribute("guid") == NavChildGuid).FirstOrDefault();

                    if (child != null)
                    {
                        if (child.Attribute("active").Value == "true")
                        {
                            child.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            child.SetAttributeValue("active", "true");
                        }

                        xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                        success = true;
                    }
                }

            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Sets the order attribute of the category with the given guid, and returns false without
        /// saving when no category matches.
        /// </summary>
        public static bool UpdateCategoryOrder(string NavCategoryGuid, int NavCategoryOrder)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navcategory element
                    XElement cat = xDoc.Descendants("navcategory").Where(e => (string)e.Attribute("guid") == NavCategoryGuid).FirstOrDefault();

                    if (cat != null)
                    {
                        // SetAttributeValue creates the attribute when it is absent, which is the
                        // case for categories made by AddNavCategory. The integer is stored as
                        // text with no range check; for example, 3 becomes "3".
                        cat.SetAttributeValue("order", NavCategoryOrder.ToString());

                        xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                        success = true;
                    }
                }

            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Sets a navparent's order the same way. Parents start at 1000 from AddNavParent, so this
        /// call replaces that starting value.
        /// </summary>
        public static bool UpdateParentOrder(string NavParentGuid, int NavParentOrder)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navparent element
                    XElement parent = xDoc.Descendants("navcategory").Descendants("navparent").Where(e => (string)e.Attribute("guid") == NavParentGuid).FirstOrDefault();

                    if (parent != null)
                    {
                        parent.SetAttributeValue("order", NavParentOrder.ToString());

                        xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                        success = true;
                    }
                }

            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Sets a navchild's order, replacing the 1000 that AddNavChild writes, and returns false
        /// without saving when no child matches.
        /// </summary>
        public static bool UpdateChildOrder(string NavChildGuid, int NavChildOrder)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                    //navchild element
                    XElement child = xDoc.Descendants("navcategory").Descendants("navparent").Descendants("navchild").Where(e => (string)e.Attribute("guid") == NavChildGuid).FirstOrDefault();

                    if (child != null)
                    {
                        child.SetAttributeValue("order", NavChildOrder.ToString());

                        xDoc.Save(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

                        success = true;
                    }
                }

            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }


        //gets single navcategory xml element by guid or name
        public static XElement LoadSingleNavCategory(string NavCategoryGuidOrName)
        {
            // Reads take no lock. Edits made to the returned element change only this in-memory
            // copy, because nothing here saves it.
            XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

            // Matches either an exact guid or a name compared in lower case, and returns the first
            // category in document order that fits, or null. Top, top and the category's guid all
            // find the same element. A category with no name attribute makes the Value read throw,
            // and that exception reaches the caller because there is no catch here.
            return xDoc.Descendants("navcategory").Where(e => (string)e.Attribute("guid") == NavCategoryGuidOrName || e.Attribute("name").Value.ToLower() == NavCategoryGuidOrName.ToLower()).FirstOrDefault();
        }

        public static XElement LoadSingleNavParent(string NavParentGuidOrName)
        {
            XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

            // Applies the same lookup one level down. Nothing keeps parent names unique, so two
            // parents with the same name in different categories return whichever comes first in
            // the file.
            return xDoc.Descendants("navcategory").Descendants("navparent").Where(e => (string)e.Attribute("guid") == NavParentGuidOrName || e.Attribute("name").Value.ToLower() == NavParentGuidOrName.ToLower()).FirstOrDefault();
        }

        public static XElement LoadSingleNavChild(string NavChildGuidOrName)
        {
            XDocument xDoc = System.Xml.Linq.XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/navigation.xml"));

            // Finds the first navchild in the whole tree whose exact guid or lowercased name
            // matches, or returns null.
            return xDoc.Descendants("navcategory").Descendants("navparent").Descendants("navchild").Where(e => (string)e.Attribute("guid") == NavChildGuidOrName || e.Attribute("name").Value.ToLower() == NavChildGuidOrName.ToLower()).FirstOrDefault();
        }

        //create setup categories if they dont exist
        public static void CreateNavCategories()
        {
            // Holding FileLock across each check and add stops another writer from adding the same
            // category between the two steps. AddNavCategory takes the same lock again on this
            // thread, which a C# lock allows because Monitor is re-entrant.
            lock (FileLock)
            {
                // The check ignores case, so an existing top or TOP category counts and is not
                // added again. Each missing name is added as active, and the result of
                // AddNavCategory is not checked.
                if (!DoesNavCategoryExist("Top"))
                    AddNavCategory("true", "Top");

                if (!DoesNavCategoryExist("Header"))
                    AddNavCategory("true", "Header");

                if (!DoesNavCategoryExist("Left"))
                    AddNavCategory("true", "Left");

                if (!DoesNavCategoryExist("CenterTop"))
                    AddNavCategory("true", "CenterTop");

                if (!DoesNavCategoryExist("CenterBottom"))
                    AddNavCategory("true", "CenterBottom");

                if (!DoesNavCategoryExist("Right"))
                    AddNavCategory("true", "Right");

                if (!DoesNavCategoryExist("Footer"))
                    AddNavCategory("true", "Footer");

                if (!DoesNavCategoryExist("Bottom"))
                    AddNavCategory("true", "Bottom");
            }
            }

        //determine whether a navcategory exists by name or GUID
        public static bool DoesNavCategoryExist(string NavCategoryNameOrGuid)
        {
            // Returns true when at least one category matches. It reads the file through
            // GetNavigationXmlDocument on every call.
            bool exists = false;

            // Unlike LoadSingleNavCategory, the guid is compared in lower case as well, so an
            // upper-case guid string still matches. Any category examined that lacks a name or
            // guid attribute makes the Value read throw out of this method.
            XElement SingleCategory = GetNavigationXmlDocument().Descendants("navcategory").Where(e => e.Attribute("name").Value.ToLower() == NavCategoryNameOrGuid.ToLower() || e.Attribute("guid").Value.ToLower() == NavCategoryNameOrGuid.ToLower()).FirstOrDefault();

            if (SingleCategory != null)
            {
                exists = true;
            }

            return exists;
        }

        //determine whether a navparent exists by name or GUID
        public static bool DoesNavParentExist(string NavParentNameOrGuid)
        {
            bool exists = false;

            // Searches navparents in every category, so a name counts as existing if any one
            // parent anywhere has it.
            XElement Parent = GetNavigationXmlDocument().Descendants("navcategory").Descendants("navparent").Where(e => e.Attribute("name").Value.ToLower() == NavParentNameOrGuid.ToLower() || e.Attribute("guid").Value.ToLower() == NavParentNameOrGuid.ToLower()).FirstOrDefault();

            if (Parent != null)
            {
                exists = true;
            }

            return exists;
        }

        //determine whether a navchild exists by name or GUID
        public static bool DoesNavChildExist(string NavChildNameOrGuid)
        {
            bool exists = false;

            // Searches navchild elements under every parent of every category, by lowercased name
            // or guid.
            XElement Child = GetNavigationXmlDocument().Descendants("navcategory").Descendants("navparent").Descendants("navchild").Where(e => e.Attribute("name").Value.ToLower() == NavChildNameOrGuid.ToLower() || e.Attribute("guid").Value.ToLower() == NavChildNameOrGuid.ToLower()).FirstOrDefault();

            if (Child != null)
            {
                exists = true;
            }

            return exists;
        }

        //determine whether navparent has children by name or GUID
        public static bool HasChildren(string NavParentNameOrGuid)
        {
            // Finds the first navparent by lowercased name or guid, then reports whether it holds
            // at least one navchild. An unknown parent gives false, the same result as a parent
            // with no children.
            bool exists = false;

            XElement Parent = GetNavigationXmlDocument().Descendants("navcategory").Descendants("navparent").Where(e => e.Attribute("name").Value.ToLower() == NavParentNameOrGuid.ToLower() || e.Attribute("guid").Value.ToLower() == NavParentNameOrGuid.ToLower()).FirstOrDefault();

            if (Parent != null)
            {
                // Descendants also counts navchild elements nested deeper than the parent's direct
                // children.
                if (Parent.Descendants("navchild").Count() > 0)
                {
                    exists = true;
                }
            }

            return exists;
        }
    }

}
