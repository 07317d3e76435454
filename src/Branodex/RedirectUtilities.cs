/*
 * Manages redirect rules stored in one XML file under App_Data. Each rule carries guid and active
 * attributes and oldlocation, newlocation, description and code child elements. Writers load, edit
 * and save the whole file under FileLock and turn exceptions into a false result. Lookups read
 * without the lock and without catching. CheckRedirect and LoadRedirect both find the first active
 * rule whose old location equals a given string; the first returns whether one exists, and the
 * second copies it into a Redirect. Add stores the active flag as given, updates lowercase it, and
 * lookups compare it case-insensitively.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Xml.Linq;

using System.Web;

namespace Branodex
{
    public class RedirectUtilities
    {
        // Held by each write to redirects.xml from its load to its save.
        private static readonly object FileLock = new object();

        /// <summary>
        /// Because this is a struct, a new instance holds false, Guid.Empty, null strings and code
        /// 0. LoadRedirect returns it in exactly that state when no active rule matches.
        /// </summary>
        public struct Redirect
        {
            private bool _RedirectActive;
            public bool RedirectActive
            {
                get { return _RedirectActive; }
                set { _RedirectActive = value; }
            }

            private Guid _RedirectGuid;
            public Guid RedirectGuid
            {
                get { return _RedirectGuid; }
                set { _RedirectGuid = value; }
            }

            private string _RedirectOld;
            public string RedirectOld
            {
                get { return _RedirectOld; }
                set { _RedirectOld = value; }
            }

            private string _RedirectNew;
            public string RedirectNew
            {
                get { return _RedirectNew; }
                set { _RedirectNew = value; }
            }

            private string _RedirectDescription;
            public string RedirectDescription
            {
                get { return _RedirectDescription; }
                set { _RedirectDescription = value; }
            }

            private int _RedirectCode;
            public int RedirectCode
            {
                get { return _RedirectCode; }
                set { _RedirectCode = value; }
            }
        }       


        public static string LoadAllRedirects()
        {
            string RedirectRules = "";

            try
            {

                XDocument redirects = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                // The projection also reads guid, active and code, although only the old and new
                // locations are written out. A rule lacking any of those five values throws inside
                // the lazy loop, and the error text is added after the entries already appended.
                var redirectList =
                    from redirect in redirects.Descendants("redirect")
                    select new
                    {
                        redirectguid = redirect.Attribute("guid").Value,
                        redirectactive = redirect.Attribute("active").Value,
                        redirectold = redirect.Element("oldlocation").Value,
                        redirectnew = redirect.Element("newlocation").Value,
                        redirectcode = redirect.Element("code").Value
                    };

                foreach (var rule in redirectList)
                {
                   RedirectRules += "/*" + rule.redirectold + "*/" + Environment.NewLine + rule.redirectnew + Environment.NewLine;
                }
            }
            catch (Exception)
            {
                RedirectRules += "redirect load error";
            }

            return RedirectRules;
        }

        public static XDocument GetRedirectXmlDocument()
        {
            // Returns a fresh unlocked load on each call; load errors reach the caller, and
            // nothing here saves changes made to the returned document.
            return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
        }

        public static bool AddRedirect(string RedirectActive, string RedirectOld, string RedirectNew, string RedirectCode, string RedirectDescription)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    // Every call reads and rewrites the whole file, one request at a time.
                    XDocument redirects = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                    // The root element must be named redirects. Active is stored exactly as
                    // passed, without the lowercasing the update methods apply, so "True" can
                    // reach the file.
                    redirects.Element("redirects").Add(new XElement("redirect",
                         new XAttribute("guid", Guid.NewGuid().ToString()),
                         new XAttribute("active", RedirectActive),
                         new XElement("oldlocation", RedirectOld),
                         new XElement("newlocation", RedirectNew),
                         new XElement("description", RedirectDescription),
                         new XElement("code", RedirectCode)));
                    redirects.Save(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public static bool UpdateRedirect(string RedirectGuid, string RedirectActive, string RedirectOld, string RedirectNew, string RedirectDescription, string RedirectCode)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument redirects = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                    // Matches the guid attribute by exact, case-sensitive string comparison and
                    // keeps only the first match.
                    XElement OldRedirectElement = redirects.Descendants("redirect").Where(e => (string)e.Attribute("guid") == RedirectGuid).FirstOrDefault();

                    if (OldRedirectElement != null)
                    {
                        // A null RedirectActive makes ToLower throw, so the call returns false. A
                        // null value for any child removes that child, and a description missing
                        // from an older rule is appended.
                        OldRedirectElement.SetAttributeValue("active", RedirectActive.ToLower());
                        OldRedirectElement.SetElementValue("oldlocation", RedirectOld);
                        OldRedirectElement.SetElementValue("newlocation", RedirectNew);
                        OldRedirectElement.SetElementValue("code", RedirectCode);
                        OldRedirectElement.SetElementValue("description", RedirectDescription);
                    }

                    // The file is saved even when no redirect had the given guid; true only when
                    // one had.
                    redirects.Save(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                    result = OldRedirectElement != null;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Uses the same lookup and the same result rule as UpdateRedirect, but changes only the
        /// active attribute.
        /// </summary>
        public static bool UpdateRedirectActive(string RedirectGuid, string RedirectActive)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument redirects = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                    XElement OldRedirectElement = redirects.Descendants("redirect").Where(e => (string)e.Attribute("guid") == RedirectGuid).FirstOrDefault();

                    if (OldRedirectElement != null)
                    {
                        OldRedirectElement.SetAttributeValue("active", RedirectActive.ToLower());
                    }


                    redirects.Save(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                    result = OldRedirectElement != null;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public static bool UpdateSetActiveState(string RedirectGuid)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument redirects = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                    XElement OldRedirectElement = redirects.Descendants("redirect").Where(e => (string)e.Attribute("guid") == RedirectGuid).FirstOrDefault();

                    if (OldRedirectElement != null)
                    {
                        // The toggle compares case-sensitively: only an exact "true" becomes
                        // "false". Anything else becomes "true", so "True" stored by AddRedirect
                        // flips to "true", leaving the rule active. A rule without the active
                        // attribute throws here, and the call returns false.
                        if (OldRedirectElement.Attribute("active").Value == "true")
                        {
                            OldRedirectElement.SetAttributeValue("active", "false");
                        }
                        else
                        {
                            OldRedirectElement.SetAttributeValue("active", "true");
                        }
                    }


                    redirects.Save(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                }
                // Unlike UpdateRedirect, true is returned even when no rule had the guid.
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public static bool DeleteRedirect(string RedirectGuid)
        {
            bool result = false;

            try
            {
                lock (FileLock)
                {
                    XDocument redirects = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                    XElement RedirectToDelete = redirects.Descendants("redirect").Where(e => (string)e.Attribute("guid") == RedirectGuid).FirstOrDefault();

                    if (RedirectToDelete != null)
                    {
                        RedirectToDelete.Remove();
                    }
          
                    redirects.Save(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
                }
                // True is returned whether or not a rule was removed, and only the first match is
                // deleted.
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Takes no lock and catches nothing; returns null when no rule has the guid.
        /// </summary>
        public static XElement LoadSingleRedirect(string RedirectGuid)
        {
            XDocument redirects = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));
            return redirects.Descendants("redirect")
                .Where(e => (string)e.Attribute("guid") == RedirectGuid)
                .FirstOrDefault();
        }

        public static bool CheckRedirect(string RedirectOld)
        {
            bool redirectActive = false;

            XDocument redirects = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));

            // Rules are tested in document order, and the first match ends the search. Every rule
            // before the match must have oldlocation, while active is read only once the location
            // matches, because && short-circuits. The location comparison is exact and
            // case-sensitive, and any exception goes straight to the caller.
            XElement ActiveRedirect = redirects.Descendants("redirect")
                .Where(e => e.Element("oldlocation").Value == RedirectOld && e.Attribute("active").Value.ToLower() == "true")
                .FirstOrDefault();

             if (ActiveRedirect != null)
            {
                redirectActive = true;
            }

             return redirectActive;


        }

        public static Redirect LoadRedirect(string RedirectOld)
        {
            Redirect redirect = new Redirect();

            XDocument redirects = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/redirects.xml"));

            // This uses the same predicate as CheckRedirect, so if the file is unchanged between
            // the two calls, a true from CheckRedirect means this finds that same rule.
            XElement ActiveRedirect = redirects.Descendants("redirect")
                .Where(e => e.Element("oldlocation").Value == RedirectOld && e.Attribute("active").Value.ToLower() == "true")
                .FirstOrDefault();

             if (ActiveRedirect != null)
            {
                // Each read here can throw on bad data. The Guid constructor rejects malformed
                // text, the Int32 cast rejects a non-integer or missing code, and a missing
                // description or newlocation element throws when its Value is read.
                redirect.RedirectGuid = new Guid(ActiveRedirect.Attribute("guid").Value);
                redirect.RedirectActive = (Boolean)ActiveRedirect.Attribute("active");
                redirect.RedirectNew = ActiveRedirect.Element("newlocation").Value;
                redirect.RedirectOld = ActiveRedirect.Element("oldlocation").Value;
                redirect.RedirectDescription = ActiveRedirect.Element("description").Value;
                redirect.RedirectCode = (Int32) ActiveRedirect.Element("code");

            }


             return redirect;
        }

    }
}
