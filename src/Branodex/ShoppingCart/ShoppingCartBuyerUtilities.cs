/*
 * Keeps shopping-cart buyer records, each holding billing and shipping contact fields under a guid
 * and a user guid, in App_Data/shoppingcartbuyers.xml. It also tracks the current buyer's guid in
 * session state and in a joopkcart cookie that lasts a year. Each write method loads the whole
 * file, changes the children of the shoppingcartbuyers root and saves it inside FileLock; each
 * read method loads its own fresh copy. The same element-to-property mapping appears in both
 * FillShoppingCartBuyer and LoadAllShoppingCartBuyers. CreateEmptyBuyer uses every part in turn:
 * it adds a blank record, writes its guid to the cookie and session, then reads the record back.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PelraTor;

namespace Branodex.ShoppingCart
{
    public class ShoppingCartBuyerUtilities
    {
        // Held by each write to shoppingcartbuyers.xml from its load to its save.
        private static readonly object FileLock = new object();
     

      
        /// <summary>
        /// Returns a new in-memory copy of the file on each call; edits to it reach disk only if
        /// the caller saves the document to the same path.
        /// </summary>
        public static XDocument GetShoppingCartBuyerXmlDocument()
        {
            return XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));
        }

        /// <summary>
        /// Appends the buyer as a new element without checking whether its guid is already present,
        /// so calling this twice with one buyer stores two elements; lookups by guid then return
        /// only the first.
        /// </summary>
        public static bool AddShoppingCartBuyer(ShoppingCartBuyer shoppingcartbuyer)
        {
            bool isSuccess = false;
            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));
                    // A null property becomes an empty element here, so FillShoppingCartBuyer
                    // later reads it back as "" rather than null.
                    doc.Element("shoppingcartbuyers").Add(
                              new XElement("shoppingcartbuyer",
                              new XAttribute("guid", shoppingcartbuyer.ShoppingCartBuyerGuid),
                              new XAttribute("userguid", shoppingcartbuyer.ShoppingCartBuyerUserGuid),

                              new XElement("billfirstname", shoppingcartbuyer.ShoppingCartBuyerBillFirstName),
                              new XElement("billlastname", shoppingcartbuyer.ShoppingCartBuyerBillLastName),
                              new XElement("billaddress", shoppingcartbuyer.ShoppingCartBuyerBillAddress),
                              new XElement("billaddress2", shoppingcartbuyer.ShoppingCartBuyerBillAddress2),
                              new XElement("billcity", shoppingcartbuyer.ShoppingCartBuyerBillCity),
                              new XElement("billstate", shoppingcartbuyer.ShoppingCartBuyerBillState),
                              new XElement("billzip", shoppingcartbuyer.ShoppingCartBuyerBillZip),
                              new XElement("billcountry", shoppingcartbuyer.ShoppingCartBuyerBillCountry),
                              new XElement("billcompany", shoppingcartbuyer.ShoppingCartBuyerBillCompany),
                              new XElement("phone", shoppingcartbuyer.ShoppingCartBuyerPhone),
                              new XElement("email", shoppingcartbuyer.ShoppingCartBuyerEmail),

                              new XElement("shipfirstname", shoppingcartbuyer.ShoppingCartBuyerShipFirstName),
                              new XElement("shiplastname", shoppingcartbuyer.ShoppingCartBuyerShipLastName),
                              new XElement("shipaddress", shoppingcartbuyer.ShoppingCartBuyerShipAddress),
                              new XElement("shipaddress2", shoppingcartbuyer.ShoppingCartBuyerShipAddress2),
                              new XElement("shipcity", shoppingcartbuyer.ShoppingCartBuyerShipCity),
                              new XElement("shipstate", shoppingcartbuyer.ShoppingCartBuyerShipState),
                              new XElement("shipzip", shoppingcartbuyer.ShoppingCartBuyerShipZip),
                              new XElement("shipcountry", shoppingcartbuyer.ShoppingCartBuyerShipCountry),
                              new XElement("shipcompany", shoppingcartbuyer.ShoppingCartBuyerShipCompany)


                               )
                             );
                      
                    doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));
                }
                // Reached only after the save finishes; any exception from loading, a missing
                // shoppingcartbuyers root or the save skips this line and returns false.
                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Unlike the other writers, exceptions are not caught here, so a load or save failure
        /// propagates to the caller. The record is saved before the cookie is written, so a failed
        /// save never leaves a cookie pointing at a record that was not written.
        /// </summary>
        public static ShoppingCartBuyer CreateEmptyBuyer(Guid UserGuid)
        {
            // A new guid keys the record; the passed UserGuid is only stored as the userguid
            // attribute and is not checked against other records.
            Guid g = Guid.NewGuid();
            lock (FileLock)
            {
                XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));
                doc.Element("shoppingcartbuyers").Add(
                          new XElement("shoppingcartbuyer",
                          new XAttribute("guid", g),
                          new XAttribute("userguid", UserGuid),
                              new XElement("billfirstname", ""),
                              new XElement("billlastname", ""),
                              new XElement("billaddress", ""),
                              new XElement("billaddress2", ""),
                              new XElement("billcity", ""),
                              new XElement("billstate", ""),
                              new XElement("billzip", ""),
                              new XElement("billcountry", ""),
                              new XElement("billcompany", ""),
                              new XElement("phone", ""),
                              new XElement("email", ""),

                              new XElement("shipfirstname", ""),
                              new XElement("shiplastname", ""),
                              new XElement("shipaddress", ""),
                              new XElement("shipaddress2", ""),
                              new XElement("shipcity", ""),
                              new XElement("shipstate", ""),
                              new XElement("shipzip", ""),
                              new XElement("shipcountry", ""),
                              new XElement("shipcompany", "")

                          )
                         );
                doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));
            }
            // Sets both the cookie and Session["BuyerGuid"] to the new guid.
            WriteShoppingCartBuyerGuidToCookie(g);
            // Reads the record back from disk. The returned object matches the file and sets
            // Session["BuyerGuid"] again; every text field is "" rather than null.
            return LoadShoppingCartBuyer(g);
        }

        /// <summary>
        /// The guid comes in as text and is compared as text with the stored attribute. XAttribute
        /// writes a Guid in lowercase hyphenated form, so "{...}" or uppercase input matches
        /// nothing.
        /// </summary>
        public static bool DeleteShoppingCartBuyer(String ShoppingCartBuyerGuid)
        {
            bool isSuccess = false;
            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));

                    // Only the first match is removed; further elements with the same guid stay in
                    // the file.
                    var vd = (from e in doc.Descendants("shoppingcartbuyer")
                              where (string)e.Attribute("guid") == ShoppingCartBuyerGuid
                              select e).FirstOrDefault();
                    if (vd !=null ) {
                    vd.Remove();
                    }

              
                    // The file is saved and true is returned even when no element matched, so true
                    // does not mean that something was deleted.
                    doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));
                }
                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Returns the raw element, or null when no buyer has this guid. The (Guid) cast throws if
        /// any element scanned before the match lacks a guid attribute or holds text that does not
        /// parse as a guid.
        /// </summary>
        public static XElement LoadSingleShoppingCartBuyer(Guid ShoppingCartBuyerGuid)
        {
            XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));

            return (from e in doc.Descendants("shoppingcartbuyer")
                      where (Guid)e.Attribute("guid") == ShoppingCartBuyerGuid
                      select e).FirstOrDefault();
        }

        /// <summary>
        /// Returns null for an unknown guid and leaves the session untouched in that case.
        /// </summary>
        public static ShoppingCartBuyer LoadShoppingCartBuyer(Guid ShoppingCartBuyerGuid) {
            XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));
           
            var  sd = (from e in doc.Descendants("shoppingcartbuyer")
                       where (Guid)e.Attribute("guid") == ShoppingCartBuyerGuid
                       select e).FirstOrDefault();
            ShoppingCartBuyer scart = new ShoppingCartBuyer();
            if (sd != null)
            {
                scart = FillShoppingCartBuyer(sd);
                // Loading a buyer also makes it the session's current buyer, so a lookup that is
                // only meant to read still changes Session["BuyerGuid"].
                HttpContext.Current.Session["BuyerGuid"] = scart.ShoppingCartBuyerGuid;
                return scart;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// The Guid casts throw if guid or userguid is missing. The string casts give null for a
        /// missing element and "" for an empty one.
        /// </summary>
        private static ShoppingCartBuyer FillShoppingCartBuyer(XElement ShoppingCartBuyer)
        {
                  return new ShoppingCartBuyer
                                {

                                    ShoppingCartBuyerGuid = (Guid)ShoppingCartBuyer.Attribute("guid"),
                                    ShoppingCartBuyerUserGuid = (Guid)ShoppingCartBuyer.Attribute("userguid"),

                          ShoppingCartBuyerBillFirstName = (string)ShoppingCartBuyer.Element("billfirstname"),
                          ShoppingCartBuyerBillLastName = (string)ShoppingCartBuyer.Element("billlastname"),
                          ShoppingCartBuyerBillAddress = (string)ShoppingCartBuyer.Element("billaddress"),
                          ShoppingCartBuyerBillAddress2 = (string)ShoppingCartBuyer.Element("billaddress2"),
                          ShoppingCartBuyerBillCity = (string)ShoppingCartBuyer.Element("billcity"),
                          ShoppingCartBuyerBillState = (string)ShoppingCartBuyer.Element("billstate"),
                          ShoppingCartBuyerBillZip = (string)ShoppingCartBuyer.Element("billzip"),
                          ShoppingCartBuyerBillCountry = (string)ShoppingCartBuyer.Element("billcountry"),
                          ShoppingCartBuyerBillCompany = (string)ShoppingCartBuyer.Element("billcompany"),
                          ShoppingCartBuyerPhone =(string) ShoppingCartBuyer.Element("phone"),
                          ShoppingCartBuyerEmail = (string)ShoppingCartBuyer.Element("email"),

                          ShoppingCartBuyerShipFirstName = (string)ShoppingCartBuyer.Element("shipfirstname"),
                          ShoppingCartBuyerShipLastName = (string)ShoppingCartBuyer.Element("shiplastname"),
                          ShoppingCartBuyerShipAddress = (string)ShoppingCartBuyer.Element("shipaddress"),
                          ShoppingCartBuyerShipAddress2 = (string)ShoppingCartBuyer.Element("shipaddress2"),
                          ShoppingCartBuyerShipCity = (string)ShoppingCartBuyer.Element("shipcity"),
                          ShoppingCartBuyerShipState = (string)ShoppingCartBuyer.Element("shipstate"),
                          ShoppingCartBuyerShipZip = (string)ShoppingCartBuyer.Element("shipzip"),
                          ShoppingCartBuyerShipCountry = (string)ShoppingCartBuyer.Element("shipcountry"),
                          ShoppingCartBuyerShipCompany = (string)ShoppingCartBuyer.Element("shipcompany")


                                };
        }

        /// <summary>
        /// The file is read when this is called, but the projection runs only when the result is
        /// enumerated, and it runs again on each enumeration.
        /// </summary>
        public static IEnumerable<ShoppingCartBuyer> LoadAllShoppingCartBuyers()
        {
            XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));

            // Sorts by last name in descending order, so "Smith" comes before "Adams". .Value is
            // read directly, so every buyer element must contain a billlastname child, or
            // enumeration throws.
            return from b in doc.Descendants("shoppingcartbuyer").OrderByDescending(b => b.Element("billlastname").Value)
                                   select new ShoppingCartBuyer
                                   {
                                       ShoppingCartBuyerGuid = (Guid)b.Attribute("guid"),
                                       ShoppingCartBuyerUserGuid = (Guid)b.Attribute("userguid"),

                                       ShoppingCartBuyerBillFirstName = (string)b.Element("billfirstname"),
                                       ShoppingCartBuyerBillLastName = (string)b.Element("billlastname"),
                                       ShoppingCartBuyerBillAddress = (string)b.Element("billaddress"),
                                       ShoppingCartBuyerBillAddress2 = (string)b.Element("billaddress2"),
                                       ShoppingCartBuyerBillCity = (string)b.Element("billcity"),
                                       ShoppingCartBuyerBillState = (string)b.Element("billstate"),
                                       ShoppingCartBuyerBillZip = (string)b.Element("billzip"),
                                       ShoppingCartBuyerBillCountry = (string)b.Element("billcountry"),
                                       ShoppingCartBuyerBillCompany = (string)b.Element("billcompany"),
                                       ShoppingCartBuyerPhone = (string)b.Element("phone"),
                                       ShoppingCartBuyerEmail = (string)b.Element("email"),

                                       ShoppingCartBuyerShipFirstName = (string)b.Element("shipfirstname"),
                                       ShoppingCartBuyerShipLastName = (string)b.Element("shiplastname"),
                                       ShoppingCartBuyerShipAddress = (string)b.Element("shipaddress"),
                                       ShoppingCartBuyerShipAddress2 = (string)b.Element("shipaddress2"),
                                       ShoppingCartBuyerShipCity = (string)b.Element("shipcity"),
                                       ShoppingCartBuyerShipState = (string)b.Element("shipstate"),
                                       ShoppingCartBuyerShipZip = (string)b.Element("shipzip"),
                                       ShoppingCartBuyerShipCountry = (string)b.Element("shipcountry"),
                                       ShoppingCartBuyerShipCompany = (string)b.Element("shipcompany")
                                   };
        }

        /// <summary>
        /// Matches on ShoppingCartBuyerGuid and overwrites only the contact elements; the guid and
        /// userguid attributes are left as stored.
        /// </summary>
        public static bool UpdateShoppingCartBuyer(ShoppingCartBuyer ShoppingCartBuyer)
        {
            bool isSuccess = false;
            try
            {
                lock (FileLock)
                {
                    XDocument doc = XDocument.Load(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));

                    var bd = (from e in doc.Descendants("shoppingcartbuyer")
                              where (Guid)e.Attribute("guid") == ShoppingCartBuyer.ShoppingCartBuyerGuid
                              select e).FirstOrDefault();
                    if (bd != null) {

                        // SetElementValue with a null value removes that child element rather than
                        // emptying it, so a null BillLastName drops billlastname. The next
                        // LoadShoppingCartBuyer then reads it as null, and
                        // LoadAllShoppingCartBuyers can no longer sort that record.
                        bd.SetElementValue("billfirstname",
                                              ShoppingCartBuyer.ShoppingCartBuyerBillFirstName);
                              bd.SetElementValue("billlastname",
                                  ShoppingCartBuyer.ShoppingCartBuyerBillLastName);
                              bd.SetElementValue("billaddress",
                                  ShoppingCartBuyer.ShoppingCartBuyerBillAddress);
                              bd.SetElementValue("billaddress2",
                                  ShoppingCartBuyer.ShoppingCartBuyerBillAddress2);
                              bd.SetElementValue("billcity",
                                  ShoppingCartBuyer.ShoppingCartBuyerBillCity);
                              bd.SetElementValue("billstate",
                                  ShoppingCartBuyer.ShoppingCartBuyerBillState);
                              bd.SetElementValue("billzip",
                                  ShoppingCartBuyer.ShoppingCartBuyerBillZip);
                              bd.SetElementValue("billcountry",
                                  ShoppingCartBuyer.ShoppingCartBuyerBillCountry);
                              bd.SetElementValue("billcompany",
                                  ShoppingCartBuyer.ShoppingCartBuyerBillCompany);
                              bd.SetElementValue("phone",
                                 ShoppingCartBuyer.ShoppingCartBuyerPhone);
                              bd.SetElementValue("email",
                                  ShoppingCartBuyer.ShoppingCartBuyerEmail);

                              bd.SetElementValue("shipfirstname",
                                  ShoppingCartBuyer.ShoppingCartBuyerShipFirstName);
                              bd.SetElementValue("shiplastname",
                                  ShoppingCartBuyer.ShoppingCartBuyerShipLastName);
                              bd.SetElementValue("shipaddress",
                                  ShoppingCartBuyer.ShoppingCartBuyerShipAddress);
                              bd.SetElementValue("shipaddress2",
                                  ShoppingCartBuyer.ShoppingCartBuyerShipAddress2);
                              bd.SetElementValue("shipcity",
                                  ShoppingCartBuyer.ShoppingCartBuyerShipCity);
                              bd.SetElementValue("shipstate",
                                  ShoppingCartBuyer.ShoppingCartBuyerShipState);
                              bd.SetElementValue("shipzip",
                                  ShoppingCartBuyer.ShoppingCartBuyerShipZip);
                              bd.SetElementValue("shipcountry",
                                  ShoppingCartBuyer.ShoppingCartBuyerShipCountry);
                              bd.SetElementValue("shipcompany",
                                  ShoppingCartBuyer.ShoppingCartBuyerShipCompany);
                    }

                    // The file is saved even when no buyer matched; the return value below tells
                    // the two cases apart.
                    doc.Save(System.Web.HttpContext.Current.Server.MapPath("~/App_Data/shoppingcartbuyers.xml"));
                    // Returns false for an unknown guid as well as for an exception, so callers
                    // cannot tell a missing record from a failed save.
                    isSuccess = bd != null;
                }
            }
            catch (Exception e)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        

        /// <summary>
        /// Makes the cookie and the session agree on a buyer guid. A valid guid in the cookie wins;
        /// otherwise the session's guid is written to the cookie; otherwise a new guid is created
        /// for both. The third case creates no record in the XML file.
        /// </summary>
        public static void LoadShoppingCartBuyerInfoFromCookie() {
           
            HttpCookie cartCookie = LoadCartCookie();
            Guid CookieBuyerGuid;
            // The null check comes first because TryParse would otherwise get a null string; text
            // such as "abc" fails the parse and falls through to the session branch.
            if (cartCookie["buyerguid"] != null && Guid.TryParse(cartCookie["buyerguid"], out CookieBuyerGuid))
            {

                // The cookie is not rewritten here, so its expiry is not extended on this path.
                HttpContext.Current.Session["BuyerGuid"] = CookieBuyerGuid;
            }
            else if (HttpContext.Current.Session["BuyerGuid"] != null)
            {
                // The session holds a boxed Guid, so ToString gives the same hyphenated form that
                // TryParse accepts on the next request.
                cartCookie["buyerguid"] = HttpContext.Current.Session["BuyerGuid"].ToString();
                // The expiry is also kept as text inside the cookie, formatted with the server's
                // current culture; cartCookie.Expires below sets the browser's expiry to a year
                // from now.
                cartCookie["cartcookieexpires"] = DateTime.Now.AddDays(365).ToString();
                cartCookie.Expires = DateTime.Now.AddDays(365);
                // Removing any earlier joopkcart entry before Add leaves one copy of the cookie in
                // the response collection.
                HttpContext.Current.Response.Cookies.Remove("joopkcart");
                HttpContext.Current.Response.Cookies.Add(cartCookie);

            }
            else

            {
                // This guid exists only in the cookie and session until a record with it is saved,
                // so LoadShoppingCartBuyer returns null for it until then.
                Guid buyerGuid = Guid.NewGuid();
                cartCookie["buyerguid"] = buyerGuid.ToString();
                cartCookie["cartcookieexpires"] = DateTime.Now.AddDays(365).ToString();
                cartCookie.Expires = DateTime.Now.AddDays(365);
                HttpContext.Current.Response.Cookies.Remove("joopkcart");
                HttpContext.Current.Response.Cookies.Add(cartCookie);
                HttpContext.Current.Session["BuyerGuid"] = buyerGuid;
            }
            
        }
        /// <summary>
        /// Unlike SetBuyerGuidToCookie, this goes through LoadCartCookie so a cookie is obtained
        /// when the request lacked one; it also sets the session and replaces any joopkcart already
        /// in the response.
        /// </summary>
        public static void WriteShoppingCartBuyerGuidToCookie(Guid ShoppingCartBuyerGuid)
        {
            HttpCookie cartCookie = LoadCartCookie();
            cartCookie["buyerguid"] = ShoppingCartBuyerGuid.ToString();
            // The session is set before the cookie is sent, so the rest of this request sees the
            // new buyer even though the browser gets the cookie only with the response.
            HttpContext.Current.Session["BuyerGuid"] = ShoppingCartBuyerGuid;
            cartCookie["cartcookieexpires"] = DateTime.Now.AddDays(365).ToString();
            cartCookie.Expires = DateTime.Now.AddDays(365);
            HttpContext.Current.Response.Cookies.Remove("joopkcart");
            HttpContext.Current.Response.Cookies.Add(cartCookie);

        }

        /// <summary>
        /// The request's joopkcart cookie; without one, the user's cookie that
        /// ShoppingCartUserUtilities issues, so the buyer's guid is added beside cartuserguid.
        /// </summary>
        private static HttpCookie LoadCartCookie()
        {
            // The request collection is checked again after the call, so the returned cookie is
            // whatever LoadShoppingCartUserGuid leaves under joopkcart.
            if (HttpContext.Current.Request.Cookies["joopkcart"] == null)
            {
                ShoppingCartUserUtilities.LoadShoppingCartUserGuid();
            }
            return HttpContext.Current.Request.Cookies["joopkcart"];
        }

        /// <summary>
        /// Reads only the request cookie and never touches the session or issues a cookie. It
        /// returns Guid.Empty when there is no cookie, no buyerguid value, or the value does not
        /// parse, since TryParse sets its out value to Guid.Empty on failure.
        /// </summary>
        public static Guid GetBuyerGuidFromCookie() {
            Guid BuyerGuid = new Guid();
            HttpCookie cartCookie = HttpContext.Current.Request.Cookies["joopkcart"];
            if ( cartCookie != null   ) {
                if (  cartCookie["buyerguid"] != null )
                Guid.TryParse(cartCookie["buyerguid"], out BuyerGuid);
            }
            return BuyerGuid;
         }
        /// <summary>
        /// Does nothing when the request has no joopkcart cookie, and it leaves
        /// Session["BuyerGuid"] unchanged even when it writes.
        /// </summary>
        public static void SetBuyerGuidToCookie(Guid BuyerGuid)
        {
            HttpCookie cartCookie = HttpContext.Current.Request.Cookies["joopkcart"];
            if (cartCookie != null)
            {
                cartCookie["buyerguid"] = BuyerGuid.ToString();
                cartCookie["cartcookieexpires"] = DateTime.Now.AddDays(365).ToString();
                cartCookie.Expires = DateTime.Now.AddDays(365);
                // There is no Remove before Add here, unlike the other cookie writers, so a
                // joopkcart entry already added to this response stays beside this one.
                HttpContext.Current.Response.Cookies.Add(cartCookie);
            } 

        }


    }
}
