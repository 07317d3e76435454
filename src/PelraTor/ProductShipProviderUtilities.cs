/*
 * Keeps shipping providers as shipprovider elements under a shipproviders root in
 * App_Data/productshipproviders.xml, with the path mapped through HttpContext.Current, so each
 * call needs a current HTTP request. Writes load the whole file, change it in memory and save it
 * back under FileLock. Reads load a fresh copy on each call and return either raw XElements or
 * built ProductShipProvider objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using System.Xml.XPath;

namespace PelraTor {
	public class ProductShipProviderUtilities {
		// Held by each write to productshipproviders.xml from its load to its save.
		private static readonly object FileLock = new object();

		public static XDocument GetShipProvidersXmlDocument() {
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipproviders.xml"));
        }
		
		public static bool AddShipProvider(ProductShipProvider shipprovider) {

			bool result = false; 
			
			try {
			
				lock (FileLock)
				{
	          		var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipproviders.xml"));
          		
	        		// Generates a new guid and ignores any ProductShipProviderGuid on the
	        		// argument. The id is written as given and is not checked for duplicates.
	        		xmlDocument.Element("shipproviders").Add( 	new XElement("shipprovider", 	new XAttribute("guid", Guid.NewGuid().ToString() ),
				                                       			new XAttribute("id", shipprovider.ProductShipProviderID ),
				                                       			new XAttribute("name", ProductUtilities.SanitizeXmlString(shipprovider.ProductShipProviderName) ),
																	new XElement("description", ProductUtilities.SanitizeXmlString(shipprovider.ProductShipProviderDescription) )
															)
															);
	        		xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/productshipproviders.xml"));
				}

				result = true;
				
			} catch (Exception) {
			
				// Any exception, including one caused by a missing shipproviders root, becomes
				// false.
				result = false;
				
			}
			
			return result; 
			
		}
		
		public static bool DeleteShipProvider(string ShipProviderGuid) {
		
			bool result = false; 
			
			try {
			
				lock (FileLock)
				{
					var xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipproviders.xml"));
				
					// This is ordinal string equality, so the argument must match the lowercase
					// hyphenated Guid.ToString() form that Add writes. Elements that lack a guid
					// attribute cast to null and never match.
					var node = xmlDocument.Descendants("shipprovider").Where(e=> (string)e.Attribute("guid")==ShipProviderGuid).FirstOrDefault();
	                if (node != null) { node.Remove(); }
                
	                xmlDocument.Save(HttpContext.Current.Server.MapPath("~/App_Data/productshipproviders.xml"));
				}

				// Also true when nothing matched, because the file is saved unchanged.
				result = true;
				
			} catch (Exception) {
			
				result = false;
				
			}
			
			return result; 
			
		}

		public static XElement LoadSingleShipProvider(System.Guid ShipProviderGuid) {
			
			XDocument xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipproviders.xml"));

			XElement xmlShipProvider = xmlDocument.Descendants("shipprovider").Where(e => (Guid)e.Attribute("guid") == ShipProviderGuid).FirstOrDefault();
			
			return xmlShipProvider;
			
		}

		public static XElement LoadSingleShipProvider(int ShipProviderID) {
			
			XDocument xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipproviders.xml"));

			// When ids are duplicated, the first element in document order wins.
			XElement xmlShipProvider = xmlDocument.Descendants("shipprovider").Where(e => (int)e.Attribute("id") == ShipProviderID).FirstOrDefault();
			
			return xmlShipProvider;
			
		}

		public static IEnumerable<ProductShipProvider> LoadShipProviders() {
			
			XDocument xmlDocument = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productshipproviders.xml"));

			// The ordering reads the name attribute's Value, so every element needs a name. The
			// select is lazy and builds new objects on every enumeration.
			IEnumerable<ProductShipProvider> q = from c in xmlDocument.Descendants("shipprovider").OrderBy(c => c.Attribute("name").Value)
                                       select new ProductShipProvider() {
											ProductShipProviderGuid = (Guid)c.Attribute("guid"),
											ProductShipProviderID = (int)c.Attribute("id"),
											ProductShipProviderName = (string)c.Attribute("name"),
											ProductShipProviderDescription = (string)c.Element("description")
										};
			
			return q; 
			
		}		
		
	}
}
