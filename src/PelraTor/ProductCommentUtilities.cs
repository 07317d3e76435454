/*
 * Stores product comments as comment elements under a comments root in
 * App_Data/productcomments.xml, with add, update, reorder, toggle, delete and load operations over
 * them. Every call maps the path through the current HttpContext, so it needs a live request, and
 * loads the whole file into an XDocument. Each writer saves the whole document back. Writers hold
 * the static FileLock across load, change and save, while the loaders and GetCommentXmlDocument
 * read without it. Writers pass text through PageUtilities.AddCDATAElements, and
 * FillProductComment and the loader queries pass it through ProductUtilities.RemoveCDATAElements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Branodex;
using System.Data;
using System.Data.SqlClient;

using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace PelraTor
{
	/// <summary>
	/// All members are static and share only FileLock. No document is cached between calls, so each
	/// call sees the file as it stands at that moment.
	/// </summary>
	public class ProductCommentUtilities
	{
		// Held by each write to productcomments.xml from its load to its save.
		private static readonly object FileLock = new object();

		#region Load XML

		/// <summary>
		/// Returns a freshly loaded document without taking FileLock. Edits to it reach the file
		/// only if the caller saves it, and that save is not serialized with this class's writers.
		/// </summary>
		public static XDocument GetCommentXmlDocument()
		{
			return XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));
		}

		#endregion

		#region Add/Delete Comment

		/// <summary>
		/// Appends a new comment element at the end of the root and writes the guid as given.
		/// Passing an existing guid creates a second element, and the lookups here then find only
		/// the first one in document order. A null email becomes an empty element and reads back as
		/// an empty string. Returns false on any exception, for example a missing file or no
		/// comments root element.
		/// </summary>
		public static bool AddComment(ProductComment comment)
		{
			bool success = false;

			try
			{
				// The lock spans load through save so that two writers cannot both read the old
				// file and have the later save drop the earlier change.
				lock (FileLock)
				{
					// Load XML Document
					XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

					// Add comment
					doc.Element("comments").Add(
						new XElement("comment",
							new XAttribute("guid", comment.ProductCommentGuid),
							new XAttribute("productguid", comment.ProductGuid),
							new XAttribute("active", comment.ProductCommentActive),
							new XAttribute("order", comment.ProductCommentOrder),
							new XElement("name", PageUtilities.SanitizeXmlString(comment.ProductCommentName)),
							new XElement("email", comment.ProductCommentEmail),
							new XElement("text", PageUtilities.AddCDATAElements( PageUtilities.SanitizeXmlString(comment.ProductCommentText))),
							new XElement("date", comment.ProductCommentDate)
						)
					);
				
					// Save XML Document
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));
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
		/// Removes the first element whose guid matches, then saves. True means no exception, not
		/// that a comment existed: an unknown guid still saves and returns true. A comment without
		/// a guid attribute reached before the match makes the cast throw, and the method then
		/// returns false.
		/// </summary>
		public static bool DeleteComment(Guid CommentGuid)
		{
			bool success = false;

			try
			{
				lock (FileLock)
				{
					// Load XML Document
					XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

					// Find comment
					XElement comment = doc.Descendants("comment").Where(e => (Guid)e.Attribute("guid") == CommentGuid).FirstOrDefault();
					// Remove comment
					if (comment != null)
					{
						comment.Remove();
					}

					// Save XML Document
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));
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
		/// Deletes all comments of one product in a single load and save. The targets come from
		/// LoadAllProductComments(ProductGuid), which reads the file a second time. That query is
		/// enumerated inside the lock, so both reads see the same file. Each target is then found
		/// again in doc by its guid and removed.
		/// </summary>
		public static bool DeleteProductComments(Guid ProductGuid)
		{
			bool success = false;

			try
			{
				lock (FileLock)
				{
					// Load XML Document
					XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));
				
					IEnumerable<ProductComment> comments = LoadAllProductComments(ProductGuid);
					foreach(ProductComment c in comments)
					{
						// Find comment
						XElement comment = doc.Descendants("comment").Where(e => (Guid)e.Attribute("guid") == c.ProductCommentGuid).FirstOrDefault();
						// Remove comment
						if (comment != null)
						{
							comment.Remove();
						}
					}
				
					// Save XML Document
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));
				}

				success = true;
			}
			catch (Exception)
			{
				success = false;
			}

			return success;
		}

		#endregion

		#region Load Comment

		/// <summary>
		/// Matches the guid attribute as raw text, so the string must equal the stored form
		/// exactly. Guids written by AddComment are lowercase with hyphens, so an uppercase string
		/// finds nothing here, while the Guid overload would parse and match it. When nothing
		/// matches, the result is a new ProductComment from the parameterless constructor, not
		/// null.
		/// </summary>
		public static ProductComment LoadSingleComment(string CommentGuid)
		{
			// Load XML Document
			XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

			// Find comment
			XElement comment = doc.Descendants("comment").Where(e => (string)e.Attribute("guid") == CommentGuid).FirstOrDefault();

			// Fill comment
			if (comment != null)
			{
				return FillProductComment(comment);
			}
			else
				return new ProductComment();
		}

		/// <summary>
		/// Casts each guid attribute to Guid, so the case of the stored text does not matter. The
		/// cast throws on a comment without guid that is reached before the match. Not found gives
		/// an empty ProductComment, as in the string overload.
		/// </summary>
		public static ProductComment LoadSingleComment(Guid CommentGuid)
		{
			// Load XML Document
			XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

			// Find comment
			XElement comment = doc.Descendants("comment").Where(e => (Guid)e.Attribute("guid") == CommentGuid).FirstOrDefault();

			// Fill comment
			if (comment != null)
			{
				return FillProductComment(comment);
			}
			else
				return new ProductComment();
		}

		/// <summary>
		/// The four attribute casts throw if their attribute is missing or malformed. A missing
		/// name or email element gives null, and a missing date element gives null to GetDate,
		/// which falls back to its default.
		/// </summary>
		private static ProductComment FillProductComment(XElement Comment)
		{
			ProductComment comment = new ProductComment();

			comment.ProductCommentGuid = (Guid)Comment.Attribute("guid");
			comment.ProductGuid = (Guid)Comment.Attribute("productguid");
			comment.ProductCommentActive = (bool)Comment.Attribute("active");
			comment.ProductCommentOrder = (int)Comment.Attribute("order");
			comment.ProductCommentName = (string)Comment.Element("name");
			comment.ProductCommentEmail = (string)Comment.Element("email");
			comment.ProductCommentText = ProductUtilities.RemoveCDATAElements((string)Comment.Element("text"));
			comment.ProductCommentDate = GetDate((string)Comment.Element("date"));

			return comment;
		}

		#endregion

		#region Load Comments

		/// <summary>
		/// Returns every comment of every product, active or not. Because orderby is a stable sort,
		/// equal order values keep file order: elements with orders 2, 1, 2 come out as the 1, then
		/// the first 2, then the second 2.
		/// </summary>
		public static IEnumerable<ProductComment> LoadAllProductComments()
		{
			// Load XML Document
			XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

			// Sorting uses the number of the "order" attribute. The query is deferred: the file is read here, but the casts
			// run only when the result is enumerated. That is where a missing or malformed
			// attribute will throw. Each enumeration builds new ProductComment objects.
			IEnumerable<ProductComment> comments = from c in doc.Descendants("comment")
											orderby (int)c.Attribute("order")
											select new ProductComment
											{
												ProductCommentGuid = (Guid)c.Attribute("guid"),
												ProductGuid = (Guid)c.Attribute("productguid"),
												ProductCommentActive = (bool)c.Attribute("active"),
												ProductCommentOrder = (int)c.Attribute("order"),
												ProductCommentName = (string)c.Element("name"),
												ProductCommentEmail = (string)c.Element("email"),
												ProductCommentText = ProductUtilities.RemoveCDATAElements((string)c.Element("text")),
												ProductCommentDate = GetDate((string)c.Element("date"))
											};

			return comments;
		}

		/// <summary>
		/// Keeps only comments whose productguid equals ProductGuid. The null check in the filter
		/// skips comments with no productguid instead of throwing, but the select still casts guid,
		/// active and order. DeleteProductComments uses this to find what to remove.
		/// </summary>
		public static IEnumerable<ProductComment> LoadAllProductComments(Guid ProductGuid)
		{
			// Load XML Document
			XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

			IEnumerable<ProductComment> comments = from c in doc.Descendants("comment").Where(c => c.Attribute("productguid") != null && (Guid)c.Attribute("productguid") == ProductGuid)
												   orderby (int)c.Attribute("order")
												   select new ProductComment
												   {
													   ProductCommentGuid = (Guid)c.Attribute("guid"),
													   ProductGuid = (Guid)c.Attribute("productguid"),
													   ProductCommentActive = (bool)c.Attribute("active"),
													   ProductCommentOrder = (int)c.Attribute("order"),
													   ProductCommentName = (string)c.Element("name"),
													   ProductCommentEmail = (string)c.Element("email"),
													   ProductCommentText = ProductUtilities.RemoveCDATAElements((string)c.Element("text")),
													   ProductCommentDate = GetDate((string)c.Element("date"))
												   };

			return comments;
		}

		/// <summary>
		/// Returns active comments of all products. The filter drops elements with no active
		/// attribute. The bool cast accepts True as well as true, so values written by
		/// SwitchCommentStatus still pass.
		/// </summary>
		public static IEnumerable<ProductComment> LoadAllActiveProductComments()
		{
			// Load XML Document
			XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

			IEnumerable<ProductComment> comments = from c in doc.Descendants("comment").Where(c => c.Attribute("active") != null && (bool)c.Attribute("active") == true)
												   orderby (int)c.Attribute("order")
												   select new ProductComment
												   {
													   ProductCommentGuid = (Guid)c.Attribute("guid"),
													   ProductGuid = (Guid)c.Attribute("productguid"),
													   ProductCommentActive = (bool)c.Attribute("active"),
													   ProductCommentOrder = (int)c.Attribute("order"),
													   ProductCommentName = (string)c.Element("name"),
													   ProductCommentEmail = (string)c.Element("email"),
													   ProductCommentText = ProductUtilities.RemoveCDATAElements((string)c.Element("text")),
													   ProductCommentDate = GetDate((string)c.Element("date"))
												   };

			return comments;
		}

		/// <summary>
		/// As with the other loaders, the sequence is tied to the document loaded here. Enumerating
		/// it twice rebuilds objects from that same snapshot, not from the current file.
		/// </summary>
		public static IEnumerable<ProductComment> LoadAllActiveProductComments(Guid ProductGuid)
		{
			// Load XML Document
			XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

			// Both attributes are null-checked before their casts. Only comments that are active
			// and belong to ProductGuid pass. Sorting is by the order number, as in the other
			// loaders.
			IEnumerable<ProductComment> comments = from c in doc.Descendants("comment").Where(c => c.Attribute("active") != null && (bool)c.Attribute("active") == true && c.Attribute("productguid") != null && (Guid)c.Attribute("productguid") == ProductGuid)
												   orderby (int)c.Attribute("order")
												   select new ProductComment
												   {
													   ProductCommentGuid = (Guid)c.Attribute("guid"),
													   ProductGuid = (Guid)c.Attribute("productguid"),
													   ProductCommentActive = (bool)c.Attribute("active"),
													   ProductCommentOrder = (int)c.Attribute("order"),
													   ProductCommentName = (string)c.Element("name"),
													   ProductCommentEmail = (string)c.Element("email"),
													   ProductCommentText = ProductUtilities.RemoveCDATAElements((string)c.Element("text")),
													   ProductCommentDate = GetDate((string)c.Element("date"))
												   };

			return comments;
		}

		#endregion

		#region Switch Status

		/// <summary>
		/// Flips the active attribute of the first comment with this guid. There is no try block,
		/// so load, cast or save errors reach the caller, unlike AddComment and the deletes. An
		/// unknown guid changes nothing and skips the save.
		/// </summary>
		public static void SwitchCommentStatus(Guid CommentGuid)
		{
			lock (FileLock)
			{
				// Load XML Document
				XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

				// Find comment
				XElement comment = doc.Descendants("comment").Where(e => (Guid)e.Attribute("guid") == CommentGuid).FirstOrDefault();

				if (comment != null)
				{
					// Throws if the matched comment has no active attribute. The new value is
					// written with bool.ToString, giving True or False, which the bool casts in
					// the loaders read back.
					bool status = (bool)comment.Attribute("active");
					if (status)
					{
						// Switch to Inactive
						comment.SetAttributeValue("active", false.ToString());
					}
					else
					{
						// Switch to Active
						comment.SetAttributeValue("active", true.ToString());
					}

					// Save XML Document
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));
				}
			}

		}

		/// <summary>
		/// Public because every loader query calls it for each date. TryParse uses the current
		/// culture. Dates stored by AddComment and UpdateComment are in the round-trip text that
		/// XElement writes for a DateTime.
		/// </summary>
		public static DateTime GetDate(string Date)
		{
			// An unparseable or null string gives 15 July 1977, as in ProductReviewUtilities.
			DateTime parsedDate;
			if (!DateTime.TryParse(Date, out parsedDate))
				parsedDate = new DateTime(1977, 7, 15);
			return parsedDate;
		}

		#endregion

		#region Update Comment

		/// <summary>
		/// Sets the order attribute that all loaders sort by. Giving two comments the same order
		/// leaves them in file order. An unknown guid changes nothing and the file is not saved.
		/// </summary>
		public static void UpdateCommentOrder(Guid CommentGuid, int order)
		{
			lock (FileLock)
			{
				// Load XML Document
				XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

				// Find comment
				XElement comment = doc.Descendants("comment").Where(e => (Guid)e.Attribute("guid") == CommentGuid).FirstOrDefault();

				if (comment != null)
				{
					// Update order
					comment.SetAttributeValue("order", order);

					// Save XML Document
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));
				}
			}
		}

		/// <summary>
		/// Same as the Guid overload, but the guid text must match exactly, as in
		/// LoadSingleComment(string), so the string must be in the stored form.
		/// </summary>
		public static void UpdateCommentOrder(string CommentGuid, int order)
		{
			lock (FileLock)
			{
				// Load XML Document
				XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

				// Find comment
				XElement comment = doc.Descendants("comment").Where(e => (string)e.Attribute("guid") == CommentGuid).FirstOrDefault();

				if (comment != null)
				{
					// Update order
					comment.SetAttributeValue("order", order);

					// Save XML Document
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));
				}
			}
		}

		/// <summary>
		/// Finds the stored element by Comment.ProductCommentGuid and overwrites every other field
		/// from Comment. A caller must pass a fully filled object, since fields left at defaults
		/// replace stored values. The guid itself never changes, and an unknown guid leaves the
		/// file unsaved.
		/// </summary>
		public static void UpdateComment(ProductComment Comment)
		{
			lock (FileLock)
			{
				// Load XML Document
				XDocument doc = XDocument.Load(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));

				// Find comment
				XElement comment = doc.Descendants("comment").Where(e => (Guid)e.Attribute("guid") == Comment.ProductCommentGuid).FirstOrDefault();

				if (comment != null)
				{
					// SetAttributeValue converts values with XmlConvert, so active is written as
					// lowercase true or false and the product guid in lowercase hyphenated form.
					comment.SetAttributeValue("productguid", Comment.ProductGuid);
					comment.SetAttributeValue("active", Comment.ProductCommentActive);
					comment.SetAttributeValue("order", Comment.ProductCommentOrder);
					comment.SetElementValue("name", PageUtilities.SanitizeXmlString(Comment.ProductCommentName));
					// SetElementValue removes the element when the value is null. A null email
					// therefore deletes the email element, and reading it afterwards gives null
					// rather than the empty string AddComment would store.
					comment.SetElementValue("email", Comment.ProductCommentEmail);
					comment.SetElementValue("text", PageUtilities.AddCDATAElements( PageUtilities.SanitizeXmlString(Comment.ProductCommentText)));
					// The DateTime is written as XmlConvert round-trip text, which GetDate parses
					// back on load.
					comment.SetElementValue("date", Comment.ProductCommentDate);
				
					// Save XML Document
					doc.Save(HttpContext.Current.Server.MapPath("~/App_Data/productcomments.xml"));
				}
			}
		}

		#endregion
	}
}
