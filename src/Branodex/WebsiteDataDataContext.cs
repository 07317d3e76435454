/*
 * Gives the program a single LINQ to SQL entry point to its database. Each public property returns
 * the Table<T> for one mapped entity class, and queries written against those tables are turned
 * into SQL and run against the database when they are enumerated. A context joins a connection to
 * a mapping source that reads the entity classes' attributes. The connection comes from
 * configuration, a string or an IDbConnection. Callers create a context, read or change rows
 * through the properties, then call the inherited SubmitChanges to send the inserts, updates and
 * deletes the context has tracked. The properties keep no state of their own; all tracking and
 * caching live in the base DataContext instance.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.Configuration;

namespace Branodex
{
	/// <summary>
	/// LINQ to SQL uses this Name as the database name when the connection does not name one, for
	/// example when CreateDatabase is called on a context.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="PrireRaDB")]
	public class WebsiteDataDataContext : System.Data.Linq.DataContext
	{
		/// <summary>
		/// This field is static, so every context built by the first three constructors shares one
		/// attribute-based mapping. That mapping builds its model from the mapping attributes on
		/// the entity classes, so a new context does not have to read the attributes again.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();

		/// <summary>
		/// Needs an entry named DBConnectionString in the application's connectionStrings
		/// configuration. If that entry is missing, the indexer returns null and reading
		/// ConnectionString throws a NullReferenceException, so no context is created.
		/// </summary>
		public WebsiteDataDataContext() :
				base(ConfigurationManager.ConnectionStrings["DBConnectionString"].ConnectionString, mappingSource)
		{
		}

		/// <summary>
		/// DataContext accepts either a full connection string or the path of a database file here.
		/// The shared static attribute mapping is still used.
		/// </summary>
		public WebsiteDataDataContext(string connection) :
				base(connection, mappingSource)
		{
		}

		/// <summary>
		/// Runs over a connection object that the caller creates and keeps, instead of building one
		/// from a string. The shared static attribute mapping is still used.
		/// </summary>
		public WebsiteDataDataContext(System.Data.IDbConnection connection) :
				base(connection, mappingSource)
		{
		}

		/// <summary>
		/// The parameter named mappingSource hides the static field, so the caller's source, for
		/// example an XmlMappingSource, replaces the attribute mapping for this instance only.
		/// </summary>
		public WebsiteDataDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource)
		{
		}

		/// <summary>
		/// Pairs a caller-held connection with a caller-chosen mapping source. As in the overload
		/// above, the parameter and not the static field reaches the base constructor.
		/// </summary>
		public WebsiteDataDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource)
		{
		}

		/// <summary>
		/// Each property below follows this pattern. The getter asks the base class for the Table
		/// of one entity type and returns it. Rows read through that Table are tracked by this
		/// context, and only this context's SubmitChanges saves changes to them.
		/// </summary>
		public System.Data.Linq.Table<CatalogDB> CatalogDBs
		{
			get
			{
				// GetTable throws an InvalidOperationException if the entity class is not mapped
				// as a table, so an unmapped type fails here and not at compile time.
				return this.GetTable<CatalogDB>();
			}
		}

		public System.Data.Linq.Table<OrderItemDB> OrderItemDBs
		{
			get
			{
				return this.GetTable<OrderItemDB>();
			}
		}

		public System.Data.Linq.Table<ServiceImageDB> ServiceImageDBs
		{
			get
			{
				return this.GetTable<ServiceImageDB>();
			}
		}

		public System.Data.Linq.Table<CommentDB> CommentDBs
		{
			get
			{
				return this.GetTable<CommentDB>();
			}
		}

		public System.Data.Linq.Table<ServiceStatusDB> ServiceStatusDBs
		{
			get
			{
				return this.GetTable<ServiceStatusDB>();
			}
		}

		public System.Data.Linq.Table<ServiceDB> ServiceDBs
		{
			get
			{
				return this.GetTable<ServiceDB>();
			}
		}

		public System.Data.Linq.Table<OrderDB> OrderDBs
		{
			get
			{
				return this.GetTable<OrderDB>();
			}
		}

		public System.Data.Linq.Table<ReviewDB> ReviewDBs
		{
			get
			{
				return this.GetTable<ReviewDB>();
			}
		}

		public System.Data.Linq.Table<BlogCommentDB> BlogCommentDBs
		{
			get
			{
				return this.GetTable<BlogCommentDB>();
			}
		}

		public System.Data.Linq.Table<ManufacturerDB> ManufacturerDBs
		{
			get
			{
				return this.GetTable<ManufacturerDB>();
			}
		}

		public System.Data.Linq.Table<CustomerSupportDB> CustomerSupportDBs
		{
			get
			{
				return this.GetTable<CustomerSupportDB>();
			}
		}

		public System.Data.Linq.Table<ContactDB> ContactDBs
		{
			get
			{
				return this.GetTable<ContactDB>();
			}
		}

		public System.Data.Linq.Table<AppointmentDB> AppointmentDBs
		{
			get
			{
				return this.GetTable<AppointmentDB>();
			}
		}

		public System.Data.Linq.Table<SettingDB> SettingDBs
		{
			get
			{
				return this.GetTable<SettingDB>();
			}
		}

		public System.Data.Linq.Table<StaticHtmlDB> StaticHtmlDBs
		{
			get
			{
				return this.GetTable<StaticHtmlDB>();
			}
		}

		public System.Data.Linq.Table<FrontCenterDB> FrontCenterDBs
		{
			get
			{
				return this.GetTable<FrontCenterDB>();
			}
		}

		public System.Data.Linq.Table<FrontRightDB> FrontRightDBs
		{
			get
			{
				return this.GetTable<FrontRightDB>();
			}
		}

		public System.Data.Linq.Table<ImageDB> ImageDBs
		{
			get
			{
				return this.GetTable<ImageDB>();
			}
		}

		public System.Data.Linq.Table<UploadTypeDB> UploadTypeDBs
		{
			get
			{
				return this.GetTable<UploadTypeDB>();
			}
		}

		public System.Data.Linq.Table<NominationDB> NominationDBs
		{
			get
			{
				return this.GetTable<NominationDB>();
			}
		}

		public System.Data.Linq.Table<UploadDB> UploadDBs
		{
			get
			{
				return this.GetTable<UploadDB>();
			}
		}

		public System.Data.Linq.Table<MemberApplicationDB> MemberApplicationDBs
		{
			get
			{
				return this.GetTable<MemberApplicationDB>();
			}
		}

		public System.Data.Linq.Table<GroupInformationDB> GroupInformationDBs
		{
			get
			{
				return this.GetTable<GroupInformationDB>();
			}
		}

		public System.Data.Linq.Table<ProposalRequestDB> ProposalRequestDBs
		{
			get
			{
				return this.GetTable<ProposalRequestDB>();
			}
		}

		public System.Data.Linq.Table<EventTypeDB> EventTypeDBs
		{
			get
			{
				return this.GetTable<EventTypeDB>();
			}
		}

		public System.Data.Linq.Table<MemberCategoryDB> MemberCategoryDBs
		{
			get
			{
				return this.GetTable<MemberCategoryDB>();
			}
		}

		public System.Data.Linq.Table<MemberMinorCodeDB> MemberMinorCodeDBs
		{
			get
			{
				return this.GetTable<MemberMinorCodeDB>();
			}
		}

		public System.Data.Linq.Table<BlogCategoryDB> BlogCategoryDBs
		{
			get
			{
				return this.GetTable<BlogCategoryDB>();
			}
		}

		public System.Data.Linq.Table<BlogDB> BlogDBs
		{
			get
			{
				return this.GetTable<BlogDB>();
			}
		}

		public System.Data.Linq.Table<ImageRequestImageDB> ImageRequestImageDBs
		{
			get
			{
				return this.GetTable<ImageRequestImageDB>();
			}
		}

		public System.Data.Linq.Table<ImageRequestItemDB> ImageRequestItemDBs
		{
			get
			{
				return this.GetTable<ImageRequestItemDB>();
			}
		}

		public System.Data.Linq.Table<ImageRequestDB> ImageRequestDBs
		{
			get
			{
				return this.GetTable<ImageRequestDB>();
			}
		}

		public System.Data.Linq.Table<NewsletterRequestDB> NewsletterRequestDBs
		{
			get
			{
				return this.GetTable<NewsletterRequestDB>();
			}
		}

		public System.Data.Linq.Table<NewsletterDB> NewsletterDBs
		{
			get
			{
				return this.GetTable<NewsletterDB>();
			}
		}

		public System.Data.Linq.Table<ForumDB> ForumDBs
		{
			get
			{
				return this.GetTable<ForumDB>();
			}
		}

		public System.Data.Linq.Table<ForumThreadDB> ForumThreadDBs
		{
			get
			{
				return this.GetTable<ForumThreadDB>();
			}
		}

		public System.Data.Linq.Table<ForumPostDB> ForumPostDBs
		{
			get
			{
				return this.GetTable<ForumPostDB>();
			}
		}

		public System.Data.Linq.Table<ForumPhotoDB> ForumPhotoDBs
		{
			get
			{
				return this.GetTable<ForumPhotoDB>();
			}
		}

		public System.Data.Linq.Table<ForumImageDB> ForumImageDBs
		{
			get
			{
				return this.GetTable<ForumImageDB>();
			}
		}

		public System.Data.Linq.Table<ForumHeaderDB> ForumHeaderDBs
		{
			get
			{
				return this.GetTable<ForumHeaderDB>();
			}
		}

		public System.Data.Linq.Table<FrontTypeDB> FrontTypeDBs
		{
			get
			{
				return this.GetTable<FrontTypeDB>();
			}
		}

		/// <summary>
		/// EventRegistrationDBold and EventRegistrationDB are separate entity classes, each with
		/// its own Table. Table&lt;T&gt; is typed by its entity class, so a row of one type cannot
		/// be inserted through the other type's property.
		/// </summary>
		public System.Data.Linq.Table<EventRegistrationDBold> EventRegistrationDBolds
		{
			get
			{
				return this.GetTable<EventRegistrationDBold>();
			}
		}

		public System.Data.Linq.Table<BlogsInCategoryDB> BlogsInCategoryDBs
		{
			get
			{
				return this.GetTable<BlogsInCategoryDB>();
			}
		}

		public System.Data.Linq.Table<EventRunningTypeDB> EventRunningTypeDBs
		{
			get
			{
				return this.GetTable<EventRunningTypeDB>();
			}
		}

		/// <summary>
		/// EventDBold and EventDB are likewise distinct types. Code that reads or writes events
		/// must use the property that matches the entity class it holds.
		/// </summary>
		public System.Data.Linq.Table<EventDBold> EventDBolds
		{
			get
			{
				return this.GetTable<EventDBold>();
			}
		}

		public System.Data.Linq.Table<BottomNavigationDB> BottomNavigationDBs
		{
			get
			{
				return this.GetTable<BottomNavigationDB>();
			}
		}

		public System.Data.Linq.Table<ProductAvailabilityDB> ProductAvailabilityDBs
		{
			get
			{
				return this.GetTable<ProductAvailabilityDB>();
			}
		}

		public System.Data.Linq.Table<ProductTypeDB> ProductTypeDBs
		{
			get
			{
				return this.GetTable<ProductTypeDB>();
			}
		}

		public System.Data.Linq.Table<ProductCategoryDB> ProductCategoryDBs
		{
			get
			{
				return this.GetTable<ProductCategoryDB>();
			}
		}

		public System.Data.Linq.Table<ProductCouponDB> ProductCouponDBs
		{
			get
			{
				return this.GetTable<ProductCouponDB>();
			}
		}

		public System.Data.Linq.Table<ProductImageDB> ProductImageDBs
		{
			get
			{
				return this.GetTable<ProductImageDB>();
			}
		}

		public System.Data.Linq.Table<ProductManufacturerDB> ProductManufacturerDBs
		{
			get
			{
				return this.GetTable<ProductManufacturerDB>();
			}
		}

		public System.Data.Linq.Table<ProductRelationDB> ProductRelationDBs
		{
			get
			{
				return this.GetTable<ProductRelationDB>();
			}
		}

		public System.Data.Linq.Table<ProductShipEstimateDB> ProductShipEstimateDBs
		{
			get
			{
				return this.GetTable<ProductShipEstimateDB>();
			}
		}

		public System.Data.Linq.Table<ProductShipTypeDB> ProductShipTypeDBs
		{
			get
			{
				return this.GetTable<ProductShipTypeDB>();
			}
		}

		public System.Data.Linq.Table<ProductStatusDB> ProductStatusDBs
		{
			get
			{
				return this.GetTable<ProductStatusDB>();
			}
		}

		/// <summary>
		/// Adding a row through a Table such as this one needs InsertOnSubmit followed by
		/// SubmitChanges on the same context instance. A second context does not see the pending
		/// insert.
		/// </summary>
		public System.Data.Linq.Table<ShoppingCartDB> ShoppingCartDBs
		{
			get
			{
				return this.GetTable<ShoppingCartDB>();
			}
		}

		public System.Data.Linq.Table<FeedbackDB> FeedbackDBs
		{
			get
			{
				return this.GetTable<FeedbackDB>();
			}
		}

		public System.Data.Linq.Table<StaffTypeDB> StaffTypeDBs
		{
			get
			{
				return this.GetTable<StaffTypeDB>();
			}
		}

		public System.Data.Linq.Table<StaffDB> StaffDBs
		{
			get
			{
				return this.GetTable<StaffDB>();
			}
		}

		public System.Data.Linq.Table<ReasonDB> ReasonDBs
		{
			get
			{
				return this.GetTable<ReasonDB>();
			}
		}

		/// <summary>
		/// Queries can start at this Table and be filtered or joined with the other Tables of the
		/// same context. The combined expression is sent to the database as one SQL statement.
		/// </summary>
		public System.Data.Linq.Table<ProductDB> ProductDBs
		{
			get
			{
				return this.GetTable<ProductDB>();
			}
		}

		public System.Data.Linq.Table<EventDB> EventDBs
		{
			get
			{
				return this.GetTable<EventDB>();
			}
		}

		public System.Data.Linq.Table<EventRegistrationDB> EventRegistrationDBs
		{
			get
			{
				return this.GetTable<EventRegistrationDB>();
			}
		}

		/// <summary>
		/// Like every other getter here, this one does no database work when it is called. A query
		/// runs only when its result is enumerated, or when an operator such as First or Count
		/// forces it to run.
		/// </summary>
		public System.Data.Linq.Table<MemberDB> MemberDBs
		{
			get
			{
				return this.GetTable<MemberDB>();
			}
		}
	}
}
