/*
 * Uses the same load-modify-save scheme as the ship provider store, applied to producttaxtype
 * elements under a producttaxtypes root in App_Data/producttaxtypes.xml. The path comes from
 * HttpContext.Current, so calls must run within an HTTP request. Writes hold FileLock across the
 * load and the save and report failure as false; reads parse the file afresh each time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Xml.XPath;

namespace PelraTor {
	public class ProductTaxTypeUtilities {
		// Held by each write to producttaxtypes.xml from its load to its save.
		private static readonly object FileLock = new object();

		public static XDocument GetTypesXmlDocument() {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttaxtypes.xml"));
        }
		
		public static bool AddProductTaxType(ProductTaxType type) {

			bool result = false; 
			
			try {
			
				lock (FileLock)
				{
	          		var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttaxtypes.xml"));
          		
	        		// Each stored guid is freshly generated, so type.ProductTaxTypeGuid is not
	        		// used. The id is taken verbatim and may repeat.
	        		xmlDocument.Element("producttaxtypes").Add( 	new XElement("producttaxtype", 	new XAttribute("guid", Guid.NewGuid().ToString() ),
				                                       			new XAttribute("id", type.ProductTaxTypeID ),
				                                       			new XAttribute("name", ProductUtilities.SanitizeXmlString(type.ProductTaxTypeName) ),
																	new XElement("description", ProductUtilities.SanitizeXmlString(type.ProductTaxTypeDescription) )
															)
															);
	        		xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/producttaxtypes.xml"));
				}

				result = true;
				
			} catch (Exception) {
			
				// If there is no producttaxtypes element, Element returns null, the call to Add
				// throws, and control lands here.
				result = false;
				
			}
			
			return result; 
			
		}
		
		public static bool DeleteProductTaxType(string TypeGuid) {
		
			bool result = false; 
			
			try {
			
				lock (FileLock)
				{
					var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttaxtypes.xml"));
				
					// Plain string comparison: an uppercase or brace-wrapped guid will not match
					// the lowercase hyphenated text that Add stores.
					var node = xmlDocument.Descendants("producttaxtype").Where(e=> (string)e.Attribute("guid")==TypeGuid).FirstOrDefault();
	                if (node != null) { node.Remove(); }
                
	                xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/producttaxtypes.xml"));
				}

				// Reported as success even when no element carried that guid.
				result = true;
				
			} catch (Exception) {
			
				result = false;
				
			}
			
			return result; 
			
		}

		public static XElement LoadSingleProductTaxType(System.Guid TypeGuid) {
			
			XDocument xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttaxtypes.xml"));

			// The Guid cast throws on any examined element that has no guid attribute. No match
			// gives null.
			XElement xmlTaxType = xmlDocument.Descendants("producttaxtype").Where(e => (Guid)e.Attribute("guid") == TypeGuid).FirstOrDefault();
			
			return xmlTaxType;
			
		}

		public static XElement LoadSingleProductTaxType(int TypeID) {
			
			XDocument xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttaxtypes.xml"));

			XElement xmlTaxType = xmlDocument.Descendants("producttaxtype").Where(e => (int)e.Attribute("id") == TypeID).FirstOrDefault();
			
			return xmlTaxType;
			
		}

		public static IEnumerable<ProductTaxType> LoadProductTaxTypes() {
			
			XDocument xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/producttaxtypes.xml"));

			// Lazily projected: the document is loaded now, but the objects are built on each
			// enumeration, sorted by the name attribute.
			IEnumerable<ProductTaxType> q = from c in xmlDocument.Descendants("producttaxtype").OrderBy(c => c.Attribute("name").Value)
                                       select new ProductTaxType() {
											ProductTaxTypeGuid = (Guid)c.Attribute("guid"),
											ProductTaxTypeID = (int)c.Attribute("id"),
											ProductTaxTypeName = (string)c.Attribute("name"),
											ProductTaxTypeDescription = (string)c.Element("description")
										};
			
			return q; 
			
		}		
		
	}
}
