/*
 * Checks the PelraTor product catalogue by seeding a fresh Site in each fact and reading the data
 * back through its views, with every catalogue call made inside site.Run. BuildCatalogue adds one
 * product type, three categories (one nested under another) and three products, each with a
 * primary image and its category links. The facts then read the catalogue through complete-product
 * views that join lookup descriptions, filter by status, search, page and walk the category tree,
 * and through category and cross-sell loaders. BuildCatalogue adds categories before products
 * because AddProduct finds each linked category by name. Two facts also parse the App_Data XML
 * after Run returns, to see what was actually written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PelraTor;
using Xunit;

namespace Branodex.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// The fixed product guids let later asserts and cross-sell links name each product
        /// directly, without reading generated keys back from the store.
        /// </summary>
        private static readonly Guid Saw = new Guid("5a000000-0000-0000-0000-000000000001");
        private static readonly Guid Hammer = new Guid("5a000000-0000-0000-0000-000000000002");
        private static readonly Guid Rake = new Guid("5a000000-0000-0000-0000-000000000003");

        /// <summary>
        /// Inside site.Run: categories Tools (with subcategory Saws) and Garden; products 1 Hand Saw
        /// (ACTIVE, in Saws), 2 Hammer (BACKORDERED, in Tools and Garden), 3 Rake (INACTIVE, in no
        /// category), each with a primary image; Hammer comes first by order.
        /// </summary>
        private static void BuildCatalogue()
        {
            // Every product added below points at this type through ProductTypeID 1, so its
            // description "Hand tool" is what the complete view reports as ProductTypeDescription.
            Assert.True(ProductTypeUtilities.AddProductType(new ProductType { ProductTypeID = 1, ProductTypeName = "TOOL", ProductTypeDescription = "Hand tool" }));
            AddCategory("Tools", Guid.Empty, 1);
            AddCategory("Garden", Guid.Empty, 2);
            // Saws takes Tools' stored guid as its parent, so Tools must already exist when
            // Category("Tools") runs.
            AddCategory("Saws", Category("Tools"), 1);
            // The order argument decides listing order in the product views: Hammer has order 1
            // and Hand Saw has order 2, so active lists read "Hammer,Hand Saw".
            AddProduct(Saw, 1, "Hand Saw", 1, 2, "Cuts wood", "Saws");
            AddProduct(Hammer, 2, "Hammer", 4, 1, "Drives nails", "Tools", "Garden");
            AddProduct(Rake, 3, "Rake", 2, 3, "Gathers leaves");
        }

        /// <summary>
        /// Every category added here is active. A Parent of Guid.Empty makes it top-level, as the
        /// parent-category loaders show. Any rejected add fails the test at once.
        /// </summary>
        private static void AddCategory(string Name, Guid Parent, int Order)
        {
            Assert.True(ProductCategoryUtilities.AddCategory(new ProductCategory { ProductCategoryName = Name, ProductParentCategoryGuid = Parent, ProductCategoryActive = true, ProductCategoryOrder = Order }));
        }

        /// <summary>
        /// Adds a product, one active primary image at /images/{ID}.jpg and one link per category
        /// name. The url and sku come from ID, so ID 2 gives /p/2 and SKU2. All other lookup IDs
        /// are 1 and the ship estimate is 0, which the complete view shows as NORMAL and INSTOCK.
        /// </summary>
        private static void AddProduct(Guid ProductGuid, int ID, string Name, int Status, int Order, string Description, params string[] Categories)
        {
            Assert.True(ProductUtilities.AddProduct(new Product
            {
                ProductGuid = ProductGuid, ProductID = ID, ProductName = Name, ProductStatusID = Status, ProductOrder = Order,
                ProductTypeID = 1, ProductTaxTypeID = 1, ProductPriceTypeID = 1, ProductShipTypeID = 1, ProductShipEstimateID = 0,
                ProductShortDescription = Description, ProductUrl = "/p/" + ID, ProductSku = "SKU" + ID
            }));
            // The primary flag is what lets the complete view fill ProductPrimaryImageLocation for
            // this product.
            Assert.True(ProductImageUtilities.AddProductImage(new ProductImage { ProductGuid = ProductGuid, ProductImageActive = true, ProductImagePrimary = true, ProductImageOrder = 1, ProductImageLocation = "/images/" + ID + ".jpg" }));
            foreach (string name in Categories)
            {
                // A product given no category names gets no link at all, which is how Rake ends up
                // in no category.
                Assert.True(ProductInCategoryUtilities.AddProductInCategory(new ProductInCategory { ProductGuid = ProductGuid, ProductCategoryGuid = Category(name) }));
            }
        }

        /// <summary>
        /// Looks the name up in the store on every call, so it sees categories added or reordered
        /// since BuildCatalogue.
        /// </summary>
        private static Guid Category(string Name)
        {
            return ProductCategoryUtilities.LoadCategoryByName(Name).ProductCategoryGuid;
        }

        /// <summary>
        /// Joins the names with commas so that a whole ordered result can be compared as one
        /// string. An empty sequence gives "".
        /// </summary>
        private static string Names(IEnumerable<ProductComplete> Products)
        {
            return string.Join(",", Products.Select(p => p.ProductName));
        }

        private static string Names(IEnumerable<ProductCategory> Categories)
        {
            return string.Join(",", Categories.Select(c => c.ProductCategoryName));
        }

        [Fact]
        public void ProductViewsJoinLookupsImagesAndLeaveOutInactiveStatuses()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    BuildCatalogue();
                    ProductComplete saw = ProductUtilities.LoadSingleProductComplete(Saw);
                    // One joined string checks every lookup the complete view resolves (status,
                    // type, tax, price, ship type and ship estimate) together with the primary
                    // image and the short description.
                    Assert.Equal("Hand Saw|ACTIVE|Hand tool|NORMAL|NORMAL|NORMAL|INSTOCK|/images/1.jpg|Cuts wood",
                        string.Join("|", saw.ProductName, saw.ProductStatusDescription, saw.ProductTypeDescription, saw.ProductTaxTypeDescription,
                            saw.ProductPriceTypeDescription, saw.ProductShipTypeDescription, saw.ProductShipEstimateDescription,
                            saw.ProductPrimaryImageLocation, saw.ProductShortDescription));
                    // The single-product loader also accepts a product name in place of a guid.
                    Assert.Equal(Hammer, ProductUtilities.LoadSingleProductComplete("Hammer").ProductGuid);
                    // The all-products view counts Rake although its status keeps it out of the
                    // active views below.
                    Assert.Equal(3, ProductUtilities.LoadAllProductComplete().Count());

                    // Rake is INACTIVE (2); DISCONTINUED (3) and DELETED (7) are left out as well.
                    Assert.Equal("Hammer,Hand Saw", Names(ProductUtilities.LoadActiveProductComplete()));
                    // Moving Rake through statuses 3 and 7 in turn shows that each of those is
                    // also filtered from the active list.
                    foreach (int status in new[] { 3, 7 })
                    {
                        Assert.True(ProductUtilities.UpdateProductStatus(Rake, status));
                        Assert.Equal("Hammer,Hand Saw", Names(ProductUtilities.LoadActiveProductComplete()));
                    }

                    // Search ignores case ("SAW" finds "Hand Saw") and also matches the short
                    // description ("nails" finds Hammer through "Drives nails").
                    Assert.Equal("Hand Saw", Names(ProductUtilities.LoadActiveProductCompleteBySearchTerm("SAW")));
                    Assert.Equal("Hammer", Names(ProductUtilities.LoadActiveProductCompleteBySearchTerm("nails")));

                    // By category lists what sits in the category itself, not in its subcategories.
                    Assert.Equal("Hammer", Names(ProductUtilities.LoadActiveProductCompleteByCategory(Category("Tools"))));
                    Assert.Equal("Hand Saw", Names(ProductUtilities.LoadActiveProductCompleteByCategory(Category("Saws"))));

                    int total;
                    // With arguments 1 and 1 the paged view returns the second active product in
                    // order, Hand Saw, while total still counts both active products.
                    Assert.Equal("Hand Saw", Names(ProductUtilities.LoadActiveProductComplete(1, 1, out total)));
                    Assert.Equal(2, total);
                });
            }
        }

        [Fact]
        public void ActiveProductsByCategoryAndSubcategoriesFollowTheProductsInCategories()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    BuildCatalogue();
                    // Unlike the plain by-category view, this one follows links into
                    // subcategories: Tools gives Hammer directly and Hand Saw through Saws.
                    Assert.Equal("Hammer,Hand Saw", Names(ProductUtilities.LoadActiveProductCompleteByCategoryandSub(Category("Tools"))));
                    Assert.Equal("Hand Saw", Names(ProductUtilities.LoadActiveProductCompleteByCategoryandSub(Category("Saws"))));
                    // Hammer is linked to both Tools and Garden, and under Garden it is listed
                    // once.
                    Assert.Equal("Hammer", Names(ProductUtilities.LoadActiveProductCompleteByCategoryandSub(Category("Garden"))));

                    int total;
                    Assert.Equal("Hand Saw", Names(ProductUtilities.LoadActiveProductCompleteByCategoryandSub(Category("Tools"), 1, 1, out total)));
                    Assert.Equal(2, total);
                    // With 10 and 0 the whole Garden list fits in the one returned page.
                    Assert.Equal("Hammer", Names(ProductUtilities.LoadActiveProductCompleteByCategoryandSub(Category("Garden"), 10, 0, out total)));
                    // Both the unpaged and paged forms carry the primary image location.
                    Assert.Equal("/images/1.jpg", ProductUtilities.LoadActiveProductCompleteByCategoryandSub(Category("Saws")).Single().ProductPrimaryImageLocation);
                    Assert.Equal("/images/2.jpg", ProductUtilities.LoadActiveProductCompleteByCategoryandSub(Category("Garden"), 10, 0, out total).Single().ProductPrimaryImageLocation);

                    // A product in no category is listed under the empty guid.
                    Assert.True(ProductUtilities.UpdateProductStatus(Rake, 1));
                    // Rake was just moved to status 1 so that the active filter keeps it. Contains
                    // is used because the empty-guid listing is not limited to Rake.
                    Assert.Contains("Rake", Names(ProductUtilities.LoadActiveProductCompleteByCategoryandSub(Guid.Empty, 10, 0, out total)));
                    Assert.DoesNotContain("Rake", Names(ProductUtilities.LoadActiveProductCompleteByCategoryandSub(Category("Tools"), 10, 0, out total)));
                });
            }
        }

        [Fact]
        public void CategoriesFormATreeThatCanBeReorderedToggledAndLoadedByProduct()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    BuildCatalogue();
                    // Paint is a top-level category with no products, and the parent lists still
                    // include it.
                    AddCategory("Paint", Guid.Empty, 10);
                    Guid tools = Category("Tools");
                    // Orders 1, 2 and 10 sort as numbers.
                    Assert.Equal("Tools,Garden,Paint", Names(ProductCategoryUtilities.LoadAllParentCategories()));
                    Assert.Equal("Saws", Names(ProductCategoryUtilities.LoadSubCategories(tools)));
                    Assert.Equal("Tools", ProductCategoryUtilities.GetParentCategoryName(Category("Saws")));
                    Assert.Equal(tools, ProductCategoryUtilities.GetParentCategoryGuid(Category("Saws")));
                    // A guid that matches no category has no parent.
                    Assert.Equal(Guid.Empty, ProductCategoryUtilities.GetParentCategoryGuid(Guid.NewGuid()));

                    // Setting Garden's order to 0 moves it ahead of Tools, which has order 1.
                    Assert.True(ProductCategoryUtilities.UpdateProductCategoryOrder(Category("Garden"), 0));
                    Assert.Equal("Garden,Tools,Paint", Names(ProductCategoryUtilities.LoadAllParentCategories()));

                    // The call takes no target state and flips the current one. Calling it twice,
                    // as below, brings Tools back to active, and the stored file confirms this.
                    Assert.True(ProductCategoryUtilities.UpdateProductCategoryActiveState(tools));
                    Assert.Equal("Garden,Paint", Names(ProductCategoryUtilities.LoadAllActiveParentCategories()));
                    // Saws stays listed while its parent Tools is inactive, so the active flag is
                    // per category. The list runs by order across levels: Garden 0, Saws 1, Paint
                    // 10.
                    Assert.Equal("Garden,Saws,Paint", Names(ProductCategoryUtilities.LoadActiveCategories()));
                    Assert.Equal("Garden,Tools,Saws,Paint", Names(ProductCategoryUtilities.LoadAllCategories()));
                    Assert.True(ProductCategoryUtilities.UpdateProductCategoryActiveState(tools));
                    Assert.Equal("Garden,Tools,Paint", Names(ProductCategoryUtilities.LoadAllActiveParentCategories()));

                    // Hammer's categories come back in category order, Tools (1) before Garden
                    // (2). A product with no links gets an empty list.
                    Assert.Equal("Tools,Garden", Names(ProductCategoryUtilities.LoadCategoriesByProduct(Hammer)));
                    Assert.Empty(ProductCategoryUtilities.LoadCategoriesByProduct(Rake));
                });
                // After Run returns, the raw XML shows that Saws stores its parent as Tools' guid
                // in a parentguid attribute, and that the double toggle left Tools active.
                XElement stored = XDocument.Parse(site.AppData("productcategories.xml")).Root;
                XElement toolsStored = stored.Elements().Single(c => (string)c.Attribute("name") == "Tools");
                Assert.Equal((string)toolsStored.Attribute("guid"), (string)stored.Elements().Single(c => (string)c.Attribute("name") == "Saws").Attribute("parentguid"));
                Assert.Equal("true", (string)toolsStored.Attribute("active"));
            }
        }

        [Fact]
        public void CrossSellsAddByIDsAndByObjectLoadForAProductAndDelete()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    BuildCatalogue();
                    // The ID overload resolves IDs 1 and 2 to Hand Saw and Hammer, giving a link
                    // from Hand Saw to Hammer.
                    Assert.True(ProductCrossSellUtilities.AddCrossSell(1, 2));
                    // An unknown product ID stores nothing.
                    Assert.False(ProductCrossSellUtilities.AddCrossSell(1, 99));
                    Guid link = new Guid("c5000000-0000-0000-0000-000000000001");
                    // The object overload keeps the CrossSellGuid it is given, so this link can be
                    // deleted below through that known guid.
                    Assert.True(ProductCrossSellUtilities.AddCrossSell(new ProductCrossSell { CrossSellGuid = link, ProductGuid = Saw, ProductCrossSellGuid = Rake }));
                    Assert.True(ProductCrossSellUtilities.AddCrossSell(new ProductCrossSell { CrossSellGuid = Guid.NewGuid(), ProductGuid = Hammer, ProductCrossSellGuid = Saw }));

                    // Each cross-sell of Hand Saw carries the target product's name, primary
                    // image, short description and url: Hammer first, then Rake.
                    Assert.Equal("Hammer /images/2.jpg Drives nails /p/2|Rake /images/3.jpg Gathers leaves /p/3",
                        string.Join("|", ProductCrossSellUtilities.LoadAllCrossSellsForASingleProduct(Saw)
                            .Select(c => string.Join(" ", c.ProductName, c.ProductImageLocation, c.ProductShortDescription, c.ProductUrl))));

                    // DeleteCrossSell is called with the guid as a string here and as a Guid value
                    // on the next line.
                    Assert.True(ProductCrossSellUtilities.DeleteCrossSell(link.ToString()));
                    // The link found by (Hammer, Saw) is the one added from IDs 1 and 2. Once it
                    // is deleted Hand Saw has no cross-sells left, while Hammer still lists Hand
                    // Saw.
                    Assert.True(ProductCrossSellUtilities.DeleteCrossSell(ProductCrossSellUtilities.LoadSingleCrossSell(Hammer, Saw).CrossSellGuid));
                    Assert.Empty(ProductCrossSellUtilities.LoadAllCrossSellsForASingleProduct(Saw));
                    Assert.Equal("Hand Saw", string.Join(",", ProductCrossSellUtilities.LoadAllCrossSellsForASingleProduct(Hammer).Select(c => c.ProductName)));
                });
                // Exactly one link is left in the file, and it belongs to Hammer.
                XElement left = XDocument.Parse(site.AppData("productcrosssells.xml")).Root.Elements().Single();
                Assert.Equal(Hammer.ToString(), (string)left.Attribute("productguid"));
            }
        }
    }
}
