/*
 * Keeps a tree of product categories in one XML file, where each category element points at its
 * parent through a parentguid attribute and is sorted by an integer order attribute. The write
 * methods take the static FileLock, load the file, change one category (matched by its guid
 * attribute, except in AddCategory, which appends a new one) and save the whole document back. Any
 * exception in a write method becomes a false return. The read methods turn elements into
 * ProductCategory objects, either through FillProductCategory or through the same mapping written
 * out inline. The list queries are deferred, so a missing or malformed attribute makes a cast
 * throw only when the caller enumerates the result, and read exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace PelraTor
{

    /// <summary>
    /// Static helpers over App_Data/productcategories.xml. Every method loads the file again from
    /// disk, so it sees whatever the last save left. Writes go one at a time.
    /// </summary>
    public class ProductCategoryUtilities
    {
        // Held by each write to productcategories.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Each call parses a new XDocument, so edits a caller makes to it reach the file only if
        /// that caller saves it, and this method takes no lock. Outside a request
        /// HttpContext.Current is null and the call throws.
        /// </summary>
        public static XDocument GetCategoriesXmlDocument()
        {
            // "~" is the application's virtual root, "/" or "/shop" for example. MapPath turns the
            // virtual path into a physical file path.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
        }

        /// <summary>
        /// Adds a new category to the XML file "productcategories.xml". The client is responsible for
        /// uploading/adding the actual files to the server.
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static bool AddCategory(ProductCategory category)
        {
            // The incoming ProductCategoryGuid is ignored and a fresh guid comes from
            // Guid.NewGuid. Its ToString form is 32 lower-case hex digits in 8-4-4-4-12 hyphenated
            // groups, which is exactly what the string-keyed methods below compare against. The
            // bool result does not carry the new guid, so a caller that needs it must read the
            // file back, for example by name.
            bool success = false;

            // Every failure in the try ends in the catch and yields false, with nothing rethrown.
            // That includes a missing file, a document with no root categories element (Element
            // returns null and Add throws), or a call made outside a request.
            try
            {
                // The lock spans load, edit and save, so two concurrent adds cannot start from the
                // same file contents. Without it, the later save would overwrite the file and drop
                // the element the other request added. The lock is static, so every request in the
                // application domain shares it, but in this class only the write methods take it.
                lock (FileLock)
                {
                    // get xml file    
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

                    // create new XMLElement called category and assign attibutes and data
                    doc.Element("categories").Add(
                            new XElement("category",
                            new XAttribute("guid", Guid.NewGuid().ToString()),
                            new XAttribute("name", ProductUtilities.SanitizeXmlString(category.ProductCategoryName)),
                            new XAttribute("active", category.ProductCategoryActive),
                            new XAttribute("order", category.ProductCategoryOrder),
                            new XAttribute("parentguid", category.ProductParentCategoryGuid),
                            new XElement("shortdescription", ProductUtilities.SanitizeXmlString(category.ProductCategoryShortDescription)),
                            new XElement("longdescription", ProductUtilities.AddCDATAElements(ProductUtilities.SanitizeXmlString(category.ProductCategoryLongDescription))),
                            new XElement("image", ProductUtilities.SanitizeXmlString(category.ProductCategoryImage)),
                            new XElement("icon", ProductUtilities.SanitizeXmlString(category.ProductCategoryIcon)),
                            new XElement("title", ProductUtilities.SanitizeXmlString(category.ProductCategoryPageTitle)),
                            new XElement("metadescription", ProductUtilities.SanitizeXmlString(category.ProductCategoryMetaDescription)),
                            new XElement("metakeywords", ProductUtilities.SanitizeXmlString(category.ProductCategoryMetaKeywords))
                       ));

                    // Save rewrites the whole file, with the new element last under categories.
                    // The active, order and parentguid values are written from bool, int and Guid
                    // through XmlConvert, giving "true"/"false", plain digits such as "3", and the
                    // lower-case hyphenated guid. These are the forms the typed casts in the
                    // readers parse back.
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                }

                // Reached only after Save returns, so true means the file on disk now holds the
                // new element.
                success = true;

            }
            catch (Exception ex1)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Deletes a category. It does not check if there are any child categories, 
        /// products or anything like that.
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static bool DeleteCategory(string CategoryGuid)
        {
            bool success = false;

            try
            {
                // Same load-edit-save lock as AddCategory. Without it, a delete racing an update
                // could have one save restore what the other removed, or lose the other's change.
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                    // The guid attribute is compared as raw text, so CategoryGuid must be in the
                    // stored lower-case hyphenated form. An upper-case or braced guid matches
                    // nothing. Descendants searches at every depth, and only the first match is
                    // removed.
                    XElement xEle = doc.Descendants("category").Where(e => (string)e.Attribute("guid") == CategoryGuid).FirstOrDefault();

                    // Finding no match is not an error: the unchanged document is still saved and
                    // the method returns true, so true does not prove that anything was deleted.
                    if (xEle != null)
                    {
                        // Removing the element also removes everything nested inside it, including
                        // any category elements stored as its children in the XML.
                        xEle.Remove();
                    }

                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                }
                success = true;

            }
            catch (Exception ex1)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Toggles the active state of a category in the XML file "productcategories.xml".
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static bool UpdateProductCategoryActiveState(Guid CategoryGuid)
        {
            bool success = false;

            try
            {
                // Held from load to save so that the flag read and the flag written come from the
                // same file state. Otherwise two toggles at once could both read "true" and both
                // write "false".
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                    // The (Guid) cast parses each scanned guid attribute, so case and hyphen
                    // layout in the file do not affect the match. A category earlier in the file
                    // with a missing or unparseable guid throws, though, and the method returns
                    // false.
                    XElement xEle = doc.Descendants("category").Where(e => (Guid)e.Attribute("guid") == CategoryGuid).FirstOrDefault();

                    if (xEle != null)
                    {

                        // Flips the stored flag, so active="true" is saved as "false" and the
                        // reverse. A missing active attribute makes the bool cast throw; the catch
                        // then returns false and nothing is saved.
                        if ((bool)xEle.Attribute("active"))
                        {
                            xEle.SetAttributeValue("active", false);
                        }
                        else
                        {
                            xEle.SetAttributeValue("active", true);
                        }
                    }

                    // Saved even when no category matched. The file content is then unchanged, and
                    // the result is still true.
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                }
                success = true;

            }
            catch (Exception ex1)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Sets one category's order attribute and renumbers no siblings, so two categories can
        /// share a value. The sorted list queries keep ties in file order because OrderBy is
        /// stable.
        /// </summary>
        public static bool UpdateProductCategoryOrder(Guid CategoryGuid, int CategoryOrder)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                    // Typed guid comparison, as in the active-state toggle: stored text case does
                    // not matter, but a malformed guid attribute before the match throws and the
                    // method returns false.
                    XElement xEle = doc.Descendants("category").Where(e => (Guid)e.Attribute("guid") == CategoryGuid).FirstOrDefault();

                    if (xEle != null)
                    {
                        // The int is written as plain digits, so 5 becomes order="5", which the
                        // (int) casts in the list queries read back. SetAttributeValue adds the
                        // attribute if the element lacked one.
                        xEle.SetAttributeValue("order", CategoryOrder);
                    }

                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                }
                success = true;

            }
            catch (Exception ex1)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// String-keyed variant of the overload above. Here the guid attribute must equal
        /// CategoryGuid character for character, so a caller holding the guid in upper case gets no
        /// match and still receives true.
        /// </summary>
        public static bool UpdateProductCategoryOrder(string CategoryGuid, int CategoryOrder)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                    XElement xEle = doc.Descendants("category").Where(e => (string)e.Attribute("guid") == CategoryGuid).FirstOrDefault();

                    if (xEle != null)
                    {
                        xEle.SetAttributeValue("order", CategoryOrder);
                    }

                    // Saved whether or not a category matched; the return value only reports that
                    // no exception occurred.
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                }
                success = true;

            }
            catch (Exception ex1)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Re-parents one category by writing ParentGuid as given. The readers later cast
        /// parentguid to Guid, so a value that does not parse as a guid makes those casts throw
        /// when they reach this element.
        /// </summary>
        public static bool UpdateParentCategoryGuid(string CategoryGuid, string ParentGuid)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                    // Exact text match on the guid attribute, with the same lower-case
                    // precondition as the other string-keyed methods.
                    XElement xEle = doc.Descendants("category").Where(e => (string)e.Attribute("guid") == CategoryGuid).FirstOrDefault();

                    if (xEle != null)
                    {
                        // SetAttributeValue removes the attribute when handed null, so passing a
                        // null ParentGuid leaves the category with no parentguid.
                        // FillProductCategory and the list projections then throw on that element.
                        xEle.SetAttributeValue("parentguid", ParentGuid);
                    }

                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                }
                success = true;

            }
            catch (Exception ex1)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Overwrites the name, the active flag and the seven text children of the category whose
        /// guid equals Category.ProductCategoryGuid. The order and parentguid attributes are left
        /// as stored, so reordering and moving go through their own methods.
        /// </summary>
        public static bool UpdateProductCategory(ProductCategory Category)
        {
            bool success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                    // The lambda reads Category.ProductCategoryGuid for each scanned element, so a
                    // null Category throws inside the try and the method returns false.
                    XElement xEle = doc.Descendants("category").Where(e => (Guid)e.Attribute("guid") == Category.ProductCategoryGuid).FirstOrDefault();

                    if (xEle != null)
                    {
                        // Sanitized in the same way as AddCategory, so a name stored by either
                        // writer is in the same form for LoadCategoryByName to compare.
                        xEle.SetAttributeValue("name", ProductUtilities.SanitizeXmlString(Category.ProductCategoryName));
                        xEle.SetAttributeValue("active", Category.ProductCategoryActive);

                        // SetElementValue replaces the child's content, creates the child if it is
                        // absent, and removes it when the value handed to it is null.
                        xEle.SetElementValue("shortdescription", ProductUtilities.SanitizeXmlString(Category.ProductCategoryShortDescription));
                        // The long description is sanitized first and then wrapped with
                        // AddCDATAElements. Every reader unwraps it with RemoveCDATAElements, so
                        // these two calls must change together.
                        xEle.SetElementValue("longdescription", ProductUtilities.AddCDATAElements(ProductUtilities.SanitizeXmlString(Category.ProductCategoryLongDescription)));
                        xEle.SetElementValue("image", ProductUtilities.SanitizeXmlString(Category.ProductCategoryImage));
                        xEle.SetElementValue("icon", ProductUtilities.SanitizeXmlString(Category.ProductCategoryIcon));
                        xEle.SetElementValue("title", ProductUtilities.SanitizeXmlString(Category.ProductCategoryPageTitle));
                        xEle.SetElementValue("metadescription", ProductUtilities.SanitizeXmlString(Category.ProductCategoryMetaDescription));
                        xEle.SetElementValue("metakeywords", ProductUtilities.SanitizeXmlString(Category.ProductCategoryMetaKeywords));
                    }
                    // Saved even when no category matched, leaving the file content as it was and
                    // still returning true.
                    doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
                }
                success = true;
            }
            catch (Exception ex1)
            {
                success = false;
            }

            return success;
        }


        /// <summary>
        /// Returns the matching XElement from a document no other code holds, or null when no guid
        /// matches. Changing it writes nothing back to the file.
        /// </summary>
        public static XElement LoadSingleCategory(Guid CategoryGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            // Each guid attribute scanned before the match must parse as a Guid, since the cast
            // throws on a missing or malformed value.
            XElement category = doc.Descendants("category").Where(e => (Guid)e.Attribute("guid") == CategoryGuid).FirstOrDefault();

            return category;
        }

        /// <summary>
        /// Looks up an integer id attribute, which AddCategory does not write. Every category
        /// scanned before the match must carry a parseable id, because the (int) cast throws on a
        /// missing attribute.
        /// </summary>
        public static XElement LoadSingleCategory(int CategoryID)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            XElement category = doc.Descendants("category").Where(e => (int)e.Attribute("id") == CategoryID).FirstOrDefault();

            return category;
        }

        /// <summary>
        /// Never returns null: when nothing matches, the caller gets a newly constructed
        /// ProductCategory instead.
        /// </summary>
        public static ProductCategory LoadSingleProductCategory(string CategoryGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
            // Only the stored guid is lower-cased, not the argument, so CategoryGuid must already
            // be lower case: "a1b2…" can match, "A1B2…" never does. A category without a guid
            // attribute throws here, because Value is read on a null attribute.
            XElement c = doc.Descendants("category").Where(e => e.Attribute("guid").Value.ToLower() == CategoryGuid).FirstOrDefault();

            ProductCategory category = new ProductCategory();
            if (c != null) category = FillProductCategory(c);

            return category;
        }

        /// <summary>
        /// The typed comparison parses each stored guid, so this overload matches regardless of the
        /// text case in the file.
        /// </summary>
        public static ProductCategory LoadSingleProductCategory(Guid CategoryGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
            XElement c = doc.Descendants("category").Where(e => (Guid)e.Attribute("guid") == CategoryGuid).FirstOrDefault();

            ProductCategory category = new ProductCategory();
            if (c != null) category = FillProductCategory(c);

            return category;
        }

        /// <summary>
        /// Case-insensitive match, with ToLower on both sides. When names repeat, the first element
        /// in file order wins whatever its parent, and a null CategoryName throws.
        /// </summary>
        public static ProductCategory LoadCategoryByName(string CategoryName)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
            XElement c = doc.Descendants("category").Where(e => e.Attribute("name").Value.ToLower() == CategoryName.ToLower()).FirstOrDefault();

            ProductCategory category = new ProductCategory();
            if (c != null) category = FillProductCategory(c);

            return category;
        }

        /// <summary>
        /// Disambiguates a repeated name by the name of its parent and returns the child. With
        /// "Shoes" under both "Men" and "Women", asking for ("shoes", "women") returns the Shoes
        /// element whose parentguid is the guid of Women.
        /// </summary>
        public static ProductCategory LoadCategoryByName(string CategoryName, string ParentCategoryName)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
            // Each category named CategoryName is paired with every category p. A pair is kept
            // when p has the parent name and p's guid equals the child's parentguid. The work is
            // the name matches times all categories, and FirstOrDefault stops at the first kept
            // pair.
            XElement xEle = (doc.Descendants("category").Where(c => c.Attribute("name").Value.ToLower() == CategoryName.ToLower())
                                                     .SelectMany(c => doc.Descendants("category"), (c, p) => new { c, p })
                                                     .Where(c => c.p.Attribute("name").Value.ToLower() == ParentCategoryName.ToLower() && (Guid)c.p.Attribute("guid") == (Guid)c.c.Attribute("parentguid"))
                         .Select(c => c.c)).FirstOrDefault();

            ProductCategory category = new ProductCategory();
            if (xEle != null) category = FillProductCategory(xEle);

            return category;
        }

        /// <summary>
        /// Same pairing as the two-argument LoadCategoryByName, but returns the parent side p, so a
        /// result is found only when a child with that name exists under it.
        /// </summary>
        public static ProductCategory LoadParentCategoryByName(string CategoryName, string ParentCategoryName)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
            XElement xEle = (doc.Descendants("category").Where(c => c.Attribute("name").Value.ToLower() == CategoryName.ToLower())
                                                     .SelectMany(c => doc.Descendants("category"), (c, p) => new { c, p })
                                                     .Where(c => c.p.Attribute("name").Value.ToLower() == ParentCategoryName.ToLower() && (Guid)c.p.Attribute("guid") == (Guid)c.c.Attribute("parentguid"))
                         .Select(c => c.p)).FirstOrDefault();


            // An empty ProductCategory comes back both when no such child exists and when no
            // parent with that name is linked to it.
            ProductCategory category = new ProductCategory();
            if (xEle != null) category = FillProductCategory(xEle);

            return category;
        }


        /// <summary>
        /// Returns the a category object that is the parent of the passed in category.
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static ProductCategory GetParentCategoryByCategory(ProductCategory Category)
        {
            // When ProductParentCategoryGuid names no category, nothing matches and the result is
            // a newly constructed ProductCategory rather than null.
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
            XElement c = doc.Descendants("category").Where(e => (Guid)e.Attribute("guid") == Category.ProductParentCategoryGuid).FirstOrDefault();

            ProductCategory category = new ProductCategory();
            if (c != null) category = FillProductCategory(c);

            return category;
        }

        /// <summary>
        /// Builds a category object from the passed in XML element.
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        private static ProductCategory FillProductCategory(XElement Category)
        {
            // The guid, parentguid, active and order values go through value-type casts that throw
            // on a missing attribute. The element casts give null for a missing child, so an
            // element needs those four attributes but may lack any text child.
            return new ProductCategory
            {
                ProductCategoryGuid = (Guid)Category.Attribute("guid"),
                ProductParentCategoryGuid = (Guid)Category.Attribute("parentguid"),
                ProductCategoryName = (string)Category.Attribute("name"),
                ProductCategoryActive = (bool)Category.Attribute("active"),
                ProductCategoryOrder = (int)Category.Attribute("order"),
                ProductCategoryIcon = (string)Category.Element("icon"),
                ProductCategoryImage = (string)Category.Element("image"),
                ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)Category.Element("longdescription")),
                ProductCategoryShortDescription = (string)Category.Element("shortdescription"),
                ProductCategoryPageTitle = (string)Category.Element("title"),
                ProductCategoryMetaDescription = (string)Category.Element("metadescription"),
                ProductCategoryMetaKeywords = (string)Category.Element("metakeywords")
            };

        }

        /// <summary>
        /// Returns the guid of the parent of the passed in category
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static Guid GetParentCategoryGuid(Guid CategoryGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
            // The typed cast here can throw on a malformed guid attribute before the match. The
            // parent value below is parsed more leniently.
            XElement category = doc.Descendants("category").Where(e => (Guid)e.Attribute("guid") == CategoryGuid).FirstOrDefault();

            // Starts as Guid.Empty and is returned unchanged when the category is missing or has
            // no parentguid. When TryParse fails it also leaves Guid.Empty in the out value, so
            // all three cases return the same value.
            Guid ParentCategoryGuid = new Guid();
            if (category != null && category.Attribute("parentguid") != null)
            {
                // TryParse is used instead of a cast so that a malformed parentguid gives
                // Guid.Empty rather than an exception.
                Guid.TryParse(category.Attribute("parentguid").Value, out ParentCategoryGuid);
            }

            return ParentCategoryGuid;
        }

        /// <summary>
        /// Returns a list of all categories as an IEnumerable
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static IEnumerable<ProductCategory> LoadCategories()
        {
            // The file is read now, but the query below is deferred. It runs each time the result
            // is enumerated, over this one loaded document, so saves made later are not seen
            // through an enumerable already returned.
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            // Keeps active categories whose parentguid text equals one fixed guid string, compared
            // exactly and with case. The active null test short-circuits, so an element without
            // active is skipped rather than cast. Reading parentguid.Value still throws on an
            // element that lacks parentguid.
            IEnumerable<ProductCategory> AllProductCategories = from c in doc.Descendants("category")
                                                                where c.Attribute("active") != null && (bool)c.Attribute("active") && c.Attribute("parentguid").Value == "bb3c0eca-cfc1-497b-aa7a-076bbd1230d3"
                                                                orderby (int)c.Attribute("order")
                                                                select new ProductCategory
                                                                {
                                                                    // This is the same mapping as FillProductCategory,
                                                                    // written out again. A new ProductCategory field
                                                                    // must be mapped here, in each list query below, and
                                                                    // there.
                                                                    ProductCategoryGuid = (Guid)c.Attribute("guid"),
                                                                    ProductParentCategoryGuid = (Guid)c.Attribute("parentguid"),
                                                                    ProductCategoryName = (string)c.Attribute("name"),
                                                                    ProductCategoryActive = (bool)c.Attribute("active"),
                                                                    ProductCategoryOrder = (int)c.Attribute("order"),
                                                                    ProductCategoryIcon = (string)c.Element("icon"),
                                                                    ProductCategoryImage = (string)c.Element("image"),
                                                                    ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                                                    ProductCategoryShortDescription = (string)c.Element("shortdescription"),
                                                                    ProductCategoryPageTitle = (string)c.Element("title"),
                                                                    ProductCategoryMetaDescription = (string)c.Element("metadescription"),
                                                                    ProductCategoryMetaKeywords = (string)c.Element("metakeywords")
                                                                };

            // Because the query is returned without ToList, cast errors on order, guid or active
            // surface in the caller's loop, not in this method.
            return AllProductCategories;
        }

        /// <summary>
        /// Returns every child of ParentCategoryGuid, active or not. The projection casts active on
        /// each child, so a child without that attribute throws during enumeration.
        /// </summary>
        public static IEnumerable<ProductCategory> LoadSubCategories(Guid ParentCategoryGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            IEnumerable<ProductCategory> AllProductCategories = from c in doc.Descendants("category")
                                                                where (Guid)c.Attribute("parentguid") == ParentCategoryGuid
                                                                orderby (int)c.Attribute("order")
                                                                select new ProductCategory
                                                                {
                                                                    ProductCategoryGuid = (Guid)c.Attribute("guid"),
                                                                    ProductParentCategoryGuid = (Guid)c.Attribute("parentguid"),
                                                                    ProductCategoryName = (string)c.Attribute("name"),
                                                                    ProductCategoryActive = (bool)c.Attribute("active"),
                                                                    ProductCategoryOrder = (int)c.Attribute("order"),
                                                                    ProductCategoryIcon = (string)c.Element("icon"),
                                                                    ProductCategoryImage = (string)c.Element("image"),
                                                                    ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                                                    ProductCategoryShortDescription = (string)c.Element("shortdescription"),
                                                                    ProductCategoryPageTitle = (string)c.Element("title"),
                                                                    ProductCategoryMetaDescription = (string)c.Element("metadescription"),
                                                                    ProductCategoryMetaKeywords = (string)c.Element("metakeywords")
                                                                };

            return AllProductCategories;
        }

        /// <summary>
        /// Like LoadSubCategories but only active children. A child that lacks the active attribute
        /// is dropped rather than causing an error.
        /// </summary>
        public static IEnumerable<ProductCategory> LoadActiveSubCategories(Guid ParentCategoryGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            IEnumerable<ProductCategory> AllProductCategories = from c in doc.Descendants("category")
                                                                where c.Attribute("active") != null && (bool)c.Attribute("active") && (Guid)c.Attribute("parentguid") == ParentCategoryGuid
                                                                orderby (int)c.Attribute("order")
                                                                select new ProductCategory
                                                                {
                                                                    ProductCategoryGuid = (Guid)c.Attribute("guid"),
                                                                    ProductParentCategoryGuid = (Guid)c.Attribute("parentguid"),
                                                                    ProductCategoryName = (string)c.Attribute("name"),
                                                                    ProductCategoryActive = (bool)c.Attribute("active"),
                                                                    ProductCategoryOrder = (int)c.Attribute("order"),
                                                                    ProductCategoryIcon = (string)c.Element("icon"),
                                                                    ProductCategoryImage = (string)c.Element("image"),
                                                                    ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                                                    ProductCategoryShortDescription = (string)c.Element("shortdescription"),
                                                                    ProductCategoryPageTitle = (string)c.Element("title"),
                                                                    ProductCategoryMetaDescription = (string)c.Element("metadescription"),
                                                                    ProductCategoryMetaKeywords = (string)c.Element("metakeywords")
                                                                };

            return AllProductCategories;
        }

        /// <summary>
        /// Returns the category itself, whatever its active flag, together with its active
        /// children, all in one list sorted by order. The category therefore need not come
        /// first.
        /// </summary>
        public static IEnumerable<ProductCategory> LoadSubCategoriesandCategory(Guid CategoryGuid)
        {
            // The || keeps the category itself even when it is inactive, while its children must
            // be active. Each element is tested once, so the category appears at most once, even
            // if its parentguid equals its own guid.
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            IEnumerable<ProductCategory> AllProductCategories = from c in doc.Descendants("category")
                                                                where ((c.Attribute("active") != null && (bool)c.Attribute("active") && (Guid)c.Attribute("parentguid") == CategoryGuid) || (Guid)c.Attribute("guid") == CategoryGuid)
                                                                orderby (int)c.Attribute("order")
                                                                select new ProductCategory
                                                                {
                                                                    ProductCategoryGuid = (Guid)c.Attribute("guid"),
                                                                    ProductParentCategoryGuid = (Guid)c.Attribute("parentguid"),
                                                                    ProductCategoryName = (string)c.Attribute("name"),
                                                                    ProductCategoryActive = (bool)c.Attribute("active"),
                                                                    ProductCategoryOrder = (int)c.Attribute("order"),
                                                                    ProductCategoryIcon = (string)c.Element("icon"),
                                                                    ProductCategoryImage = (string)c.Element("image"),
                                                                    ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                                                    ProductCategoryShortDescription = (string)c.Element("shortdescription"),
                                                                    ProductCategoryPageTitle = (string)c.Element("title"),
                                                                    ProductCategoryMetaDescription = (string)c.Element("metadescription"),
                                                                    ProductCategoryMetaKeywords = (string)c.Element("metakeywords")
                                                                };

            return AllProductCategories;
        }

        /// <summary>
        /// Returns a list of all categories that are flagged as active
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static IEnumerable<ProductCategory> LoadActiveCategories()
        {
            // Returns active categories at every depth in one flat list, sorted by order across
            // the whole tree, so a child with order 1 can come before a top-level category with
            // order 2.
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            // Grab all categories sort by ascending order and are also flagged as active.
            IEnumerable<ProductCategory> AllProductCategories = from c in doc.Descendants("category")
                                                                where c.Attribute("active") != null && (bool)c.Attribute("active")
                                                                orderby (int)c.Attribute("order")
                                                                select new ProductCategory
                                                                {
                                                                    ProductCategoryGuid = (Guid)c.Attribute("guid"),
                                                                    ProductParentCategoryGuid = (Guid)c.Attribute("parentguid"),
                                                                    ProductCategoryName = (string)c.Attribute("name"),
                                                                    ProductCategoryActive = (bool)c.Attribute("active"),
                                                                    ProductCategoryOrder = (int)c.Attribute("order"),
                                                                    ProductCategoryIcon = (string)c.Element("icon"),
                                                                    ProductCategoryImage = (string)c.Element("image"),
                                                                    ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                                                    ProductCategoryShortDescription = (string)c.Element("shortdescription"),
                                                                    ProductCategoryPageTitle = (string)c.Element("title"),
                                                                    ProductCategoryMetaDescription = (string)c.Element("metadescription"),
                                                                    ProductCategoryMetaKeywords = (string)c.Element("metakeywords")
                                                                };

            return AllProductCategories;
        }

        /// <summary>
        /// Returns a list of all categories regardless of active status
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static IEnumerable<ProductCategory> LoadAllCategories()
        {
            // With no filter, every element reaches the projection, so a single category lacking
            // active, order, guid or parentguid makes the whole enumeration throw.
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            // Grab all categories sorted by ascending order.
            IEnumerable<ProductCategory> AllProductCategories = from c in doc.Descendants("category")
                                                                orderby (int)c.Attribute("order")
                                                                select new ProductCategory
                                                                {
                                                                    ProductCategoryGuid = (Guid)c.Attribute("guid"),
                                                                    ProductParentCategoryGuid = (Guid)c.Attribute("parentguid"),
                                                                    ProductCategoryName = (string)c.Attribute("name"),
                                                                    ProductCategoryActive = (bool)c.Attribute("active"),
                                                                    ProductCategoryOrder = (int)c.Attribute("order"),
                                                                    ProductCategoryIcon = (string)c.Element("icon"),
                                                                    ProductCategoryImage = (string)c.Element("image"),
                                                                    ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                                                    ProductCategoryShortDescription = (string)c.Element("shortdescription"),
                                                                    ProductCategoryPageTitle = (string)c.Element("title"),
                                                                    ProductCategoryMetaDescription = (string)c.Element("metadescription"),
                                                                    ProductCategoryMetaKeywords = (string)c.Element("metakeywords")
                                                                };

            return AllProductCategories;
        }

        /// <summary>
        /// Compares parentguid text with MainCategoryGuid exactly as given, so the argument must be
        /// in the stored lower-case form. The result is the active direct children of that guid,
        /// sorted by order.
        /// </summary>
        public static IEnumerable<ProductCategory> LoadAllParentCategories(string MainCategoryGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            // Grab all categories sort by ascending order and are also flagged as active.
            IEnumerable<ProductCategory> AllProductCategories = from c in doc.Descendants("category")
                                                                where c.Attribute("active") != null && (bool)c.Attribute("active") && c.Attribute("parentguid").Value == MainCategoryGuid
                                                                orderby (int)c.Attribute("order")
                                                                select new ProductCategory
                                                                {
                                                                    ProductCategoryGuid = (Guid)c.Attribute("guid"),
                                                                    ProductParentCategoryGuid = (Guid)c.Attribute("parentguid"),
                                                                    ProductCategoryName = (string)c.Attribute("name"),
                                                                    ProductCategoryActive = (bool)c.Attribute("active"),
                                                                    ProductCategoryOrder = (int)c.Attribute("order"),
                                                                    ProductCategoryIcon = (string)c.Element("icon"),
                                                                    ProductCategoryImage = (string)c.Element("image"),
                                                                    ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                                                    ProductCategoryShortDescription = (string)c.Element("shortdescription"),
                                                                    ProductCategoryPageTitle = (string)c.Element("title"),
                                                                    ProductCategoryMetaDescription = (string)c.Element("metadescription"),
                                                                    ProductCategoryMetaKeywords = (string)c.Element("metakeywords")
                                                                };

            return AllProductCategories;
        }

        /// <summary>
        /// Top-level here means the parentguid parses to Guid.Empty; active and inactive categories
        /// are both returned. Any element whose parentguid is missing or malformed throws during
        /// enumeration.
        /// </summary>
        public static IEnumerable<ProductCategory> LoadAllParentCategories()
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            // Grab all top level categories sorted by ascending order.
            IEnumerable<ProductCategory> AllProductCategories = from c in doc.Descendants("category")
                                                                where (Guid)c.Attribute("parentguid") == Guid.Empty
                                                                orderby (int)c.Attribute("order")
                                                                select new ProductCategory
                                                                {
                                                                    ProductCategoryGuid = (Guid)c.Attribute("guid"),
                                                                    ProductParentCategoryGuid = (Guid)c.Attribute("parentguid"),
                                                                    ProductCategoryName = (string)c.Attribute("name"),
                                                                    ProductCategoryActive = (bool)c.Attribute("active"),
                                                                    ProductCategoryOrder = (int)c.Attribute("order"),
                                                                    ProductCategoryIcon = (string)c.Element("icon"),
                                                                    ProductCategoryImage = (string)c.Element("image"),
                                                                    ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                                                    ProductCategoryShortDescription = (string)c.Element("shortdescription"),
                                                                    ProductCategoryPageTitle = (string)c.Element("title"),
                                                                    ProductCategoryMetaDescription = (string)c.Element("metadescription"),
                                                                    ProductCategoryMetaKeywords = (string)c.Element("metakeywords")
                                                                };

            return AllProductCategories;
        }

        /// <summary>
        /// Combines the active filter of LoadActiveCategories with the Guid.Empty parent test of
        /// LoadAllParentCategories. The active test runs first, so an inactive element's parentguid
        /// is never parsed.
        /// </summary>
        public static IEnumerable<ProductCategory> LoadAllActiveParentCategories()
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            // Grab all categories sort by ascending order and are also flagged as active.
            IEnumerable<ProductCategory> AllProductCategories = from c in doc.Descendants("category")
                                                                where c.Attribute("active") != null && (bool)c.Attribute("active") && (Guid)c.Attribute("parentguid") == Guid.Empty
                                                                orderby (int)c.Attribute("order")
                                                                select new ProductCategory
                                                                {
                                                                    ProductCategoryGuid = (Guid)c.Attribute("guid"),
                                                                    ProductParentCategoryGuid = (Guid)c.Attribute("parentguid"),
                                                                    ProductCategoryName = (string)c.Attribute("name"),
                                                                    ProductCategoryActive = (bool)c.Attribute("active"),
                                                                    ProductCategoryOrder = (int)c.Attribute("order"),
                                                                    ProductCategoryIcon = (string)c.Element("icon"),
                                                                    ProductCategoryImage = (string)c.Element("image"),
                                                                    ProductCategoryLongDescription = ProductUtilities.RemoveCDATAElements((string)c.Element("longdescription")),
                                                                    ProductCategoryShortDescription = (string)c.Element("shortdescription"),
                                                                    ProductCategoryPageTitle = (string)c.Element("title"),
                                                                    ProductCategoryMetaDescription = (string)c.Element("metadescription"),
                                                                    ProductCategoryMetaKeywords = (string)c.Element("metakeywords")
                                                                };

            return AllProductCategories;
        }

        /// <summary>
        /// Returns a list of all categories the passed in product belongs to
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static IEnumerable<ProductCategory> LoadCategoriesByProduct(Guid ProductGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));

            // The product's link rows are joined to LoadAllProductComplete() on ProductGuid, so a
            // link survives only if a product with that guid is in that sequence. The result is
            // then joined to LoadAllCategories() on category guid, keeping the category side. Join
            // keeps the outer order, so results follow the link rows rather than the order
            // attribute. A category linked twice appears twice, and inactive categories are
            // included.
            IEnumerable<ProductCategory> AllProductCategories = (ProductInCategoryUtilities.LoadProductsInCategoriesByProductGuid(ProductGuid)
                                                                .Join(ProductUtilities.LoadAllProductComplete(), ic => ic.ProductGuid, p => p.ProductGuid, (ic, p) => new { ic, p })
                                                                .Join(LoadAllCategories(), e => e.ic.ProductCategoryGuid, c => c.ProductCategoryGuid, (e, c) => c)
                                                                );

            // The joins run only when the caller enumerates, and they then also enumerate every
            // category through LoadAllCategories.
            return AllProductCategories;
        }

        /// <summary>
        /// Returns the name of the parent of the passed in category, or an empty string if there is none
        /// </summary>
        /// ----------------------------------------------------------------------------------------------------        
        public static string GetParentCategoryName(Guid CategoryGuid)
        {
            XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcategories.xml"));
            // A category whose guid attribute fails to parse throws here, before any parent
            // lookup.
            XElement category = doc.Descendants("category").Where(e => (Guid)e.Attribute("guid") == CategoryGuid).FirstOrDefault();

            if (category != null)
            {
                // The found category's parentguid is cast inside the lambda, once per scanned
                // element, so a missing or malformed parentguid throws instead of returning an
                // empty string.
                XElement parent = doc.Descendants("category").Where(e => (Guid)e.Attribute("guid") == (Guid)category.Attribute("parentguid")).FirstOrDefault();

                if (parent != null)
                {
                    // A parent without a name attribute throws here, because Value is read on a
                    // null attribute.
                    return parent.Attribute("name").Value;
                }
                else
                {
                    // An empty string means either that the category has no matching parent
                    // element or, below, that the category itself was not found. Callers cannot
                    // tell these two cases apart.
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
    }
}
