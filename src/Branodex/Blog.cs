/*
 * Defines a plain data holder for one blog post, whose properties XmlSerializer maps to XML by the
 * names given in their attributes. Nearly every value, including title, short description, tags
 * and the meta fields, is written as an attribute, and only the html body is a child element.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branodex
{
    /// <summary>
    /// Nothing in the class checks values; unset properties keep the defaults of an empty Guid,
    /// zero for order and views, false for active, the minimum DateTime, and null for strings.
    /// </summary>
    public class Blog
    {
	// attributes

        [System.Xml.Serialization.XmlAttributeAttribute("guid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Guid BlogGuid { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("order", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int BlogOrder { get; set; }

        /// <summary>
        /// XmlSerializer writes this bool as lower-case true or false and reads the same text back.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("active", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool BlogActive { get; set; }

        /// <summary>
        /// XmlSerializer writes DateTime in the XML Schema dateTime form, not as a short date
        /// string.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("date", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DateTime BlogDate { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("title", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BlogTitle { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("shortdescription", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BlogShortDescription { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("authorguid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Guid BlogAuthorGuid { get; set; }

        /// <summary>
        /// Tags are held as one string; the class does not split or parse them.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("blogtags", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BlogTags { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("views", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int BlogViews { get; set; }



        // elements

        [System.Xml.Serialization.XmlElementAttribute("html", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BlogHtml { get; set; }



        // seo

        [System.Xml.Serialization.XmlAttributeAttribute("metatitle", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BlogMetaTitle { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("metadescription", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BlogMetaDescription { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("metakeywords", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BlogMetaKeywords { get; set; }


    }


}
