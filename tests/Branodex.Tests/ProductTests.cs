/*
 * Tests the product store and the stores keyed to a product: comments, reviews, images and
 * category links. Each test opens a fresh Site and works inside Run, with helpers that build fully
 * populated records. Products are found by guid or by numeric id; the other stores are filtered by
 * product guid. A second product guid in each test shows that filters and deletes leave other
 * products alone. Some tests parse the saved XML from the site's app data to check what reached
 * the file.
 */
using System;
using System.Linq;
using PelraTor;
using Xunit;

namespace Branodex.Tests
{
    public class ProductTests
    {
        /// <summary>
        /// Builds a saleable product whose SKU follows its id, so 1 gives "SKU-1". Its lookup ids
        /// are the built-in enum members cast to int, and each call gets a fresh guid.
        /// </summary>
        private static Product NewProduct(int id, string name)
        {
            return new Product
            {
                ProductGuid = Guid.NewGuid(),
                ProductID = id,
                ProductName = name,
                ProductSku = "SKU-" + id,
                ProductAllowSale = true,
                ProductStatusID = (int)ProductStatusCode.ProductStatusCodes.ACTIVE,
                ProductTaxTypeID = (int)ProductTaxType.ProductTaxTypes.NORMAL,
                ProductPriceTypeID = (int)ProductPriceType.ProductPriceTypes.NORMAL,
                ProductShipTypeID = (int)ProductShipType.ProductShipTypes.NORMAL,
                ProductShipEstimateID = (int)ProductShipEstimate.ProductShipEstimates.INSTOCK,
                ProductPrice = 10m,
                ProductAddedDate = new DateTime(2020, 1, 2)
            };
        }

        [Fact]
        public void AddUpdateSetStatusAndLoadProducts()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Product first = NewProduct(1, "First");
                    Product second = NewProduct(2, "Second");
                    // Both adds must succeed before the updates below find the products by guid or
                    // by id.
                    Assert.True(ProductUtilities.AddProduct(first));
                    Assert.True(ProductUtilities.AddProduct(second));
                    first.ProductName = "Renamed";
                    first.ProductPrice = 12.5m;
                    first.ProductShipEstimateID = (int)ProductShipEstimate.ProductShipEstimates.WEEK_ONE;
                    first.ProductShortDescription = "<b>short</b>";
                    // UpdateFullProduct writes the whole object back under its guid. The two
                    // status changes use the guid overload for the first product and the id
                    // overload for the second.
                    Assert.True(ProductUtilities.UpdateFullProduct(first));
                    Assert.True(ProductUtilities.UpdateProductStatus(first.ProductGuid, (int)ProductStatusCode.ProductStatusCodes.INACTIVE));
                    Assert.True(ProductUtilities.UpdateProductStatus(2, (int)ProductStatusCode.ProductStatusCodes.DISCONTINUED));

                    Product byGuid = ProductUtilities.LoadSingleProduct(first.ProductGuid);
                    Assert.Equal("Renamed", byGuid.ProductName);
                    Assert.Equal(12.5m, byGuid.ProductPrice);
                    // Tags in the short description come back as given, and the full update leaves
                    // the added date unchanged.
                    Assert.Equal("<b>short</b>", byGuid.ProductShortDescription);
                    Assert.Equal((int)ProductShipEstimate.ProductShipEstimates.WEEK_ONE, byGuid.ProductShipEstimateID);
                    Assert.Equal((int)ProductStatusCode.ProductStatusCodes.INACTIVE, byGuid.ProductStatusID);
                    Assert.Equal(new DateTime(2020, 1, 2), byGuid.ProductAddedDate);
                    Product byId = ProductUtilities.LoadSingleProduct(2);
                    Assert.Equal(second.ProductGuid, byId.ProductGuid);
                    Assert.Equal("Second", byId.ProductName);
                    Assert.Equal((int)ProductStatusCode.ProductStatusCodes.DISCONTINUED, byId.ProductStatusID);
                    // Both products are listed, the first under its new name.
                    Assert.Equal(new[] { "Renamed", "Second" }, ProductUtilities.LoadAllProducts().Select(p => p.ProductName));
                });
            }
        }

        [Fact]
        public void UpdateWithANewProductKeepsEveryElementAndUnknownProductsAreMissed()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Product product = NewProduct(1, "Widget");
                    product.ProductLongDescription = "line one" + Environment.NewLine + "line two";
                    Assert.True(ProductUtilities.AddProduct(product));
                    // Only the add runs the long description through AddHtml.
                    Assert.Equal("line one<br />line two", ProductUtilities.LoadSingleProduct(1).ProductLongDescription);
                    // This count of the stored product's child elements is compared after a blank
                    // update.
                    int elements = ProductUtilities.LoadSingleProductXElement(1).Elements().Count();

                    // A new Product's strings are null: no element may be dropped, and loads still work.
                    Assert.True(ProductUtilities.UpdateFullProduct(new Product { ProductGuid = product.ProductGuid }));
                    Assert.Equal(elements, ProductUtilities.LoadSingleProductXElement(1).Elements().Count());
                    Product blank = ProductUtilities.LoadSingleProduct(product.ProductGuid);
                    // Null strings on the update load back as empty strings and replace earlier
                    // values. The long description added above is now empty.
                    Assert.Equal("", blank.ProductUpc);
                    Assert.Equal("", blank.ProductName);
                    Assert.Equal("", blank.ProductLongDescription);
                    Assert.Single(ProductUtilities.LoadAllProducts());

                    // The upc is sanitized like its neighbours, so a control character cannot spoil the save.
                    Assert.True(ProductUtilities.UpdateFullProduct(new Product { ProductGuid = product.ProductGuid, ProductUpc = "12\u000134" }));
                    // The 0x01 character is dropped, so "12" and "34" join to "1234".
                    Assert.Equal("1234", ProductUtilities.LoadSingleProduct(1).ProductUpc);

                    // Product 9 was never added, so a full update misses and returns false rather
                    // than adding it. Status updates and loads for an unknown guid or id likewise
                    // give false or null.
                    Assert.False(ProductUtilities.UpdateFullProduct(NewProduct(9, "Nobody")));
                    Assert.False(ProductUtilities.UpdateProductStatus(Guid.NewGuid(), 1));
                    Assert.False(ProductUtilities.UpdateProductStatus(9, 1));
                    Assert.Null(ProductUtilities.LoadSingleProduct(Guid.NewGuid()));
                    Assert.Null(ProductUtilities.LoadSingleProduct(9));
                });
                // The file still holds one product, so the failed update for id 9 wrote nothing.
                Assert.Single(System.Xml.Linq.XDocument.Parse(site.AppData("products.xml")).Root.Elements("product"));
            }
        }

        /// <summary>
        /// Builds a comment for the given product with a fresh guid and a fixed date. Active and
        /// order decide whether and where it shows in the active list.
        /// </summary>
        private static ProductComment Comment(Guid product, bool active, int order, string text)
        {
            return new ProductComment
            {
                ProductCommentGuid = Guid.NewGuid(), ProductGuid = product, ProductCommentActive = active,
                ProductCommentOrder = order, ProductCommentName = "Ann", ProductCommentEmail = "ann@example.org",
                ProductCommentText = text, ProductCommentDate = new DateTime(2021, 3, 4)
            };
        }

        [Fact]
        public void AddSwitchOrderLoadActiveAndDeleteProductComments()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid product = Guid.NewGuid(), other = Guid.NewGuid();
                    ProductComment first = Comment(product, true, 1, "Good <b>stuff</b>");
                    ProductComment waiting = Comment(product, false, 2, "Waiting");
                    Assert.True(ProductCommentUtilities.AddComment(first));
                    Assert.True(ProductCommentUtilities.AddComment(waiting));
                    Assert.True(ProductCommentUtilities.AddComment(Comment(other, true, 1, "Elsewhere")));
                    // Only the first comment passes: the waiting comment is inactive and Elsewhere
                    // belongs to another product. Tags in the text come back unchanged.
                    Assert.Equal(new[] { "Good <b>stuff</b>" }, ProductCommentUtilities.LoadAllActiveProductComments(product).Select(c => c.ProductCommentText));

                    // Switching makes the waiting comment active, and order 10 puts it last in the
                    // active list.
                    ProductCommentUtilities.SwitchCommentStatus(waiting.ProductCommentGuid);
                    ProductCommentUtilities.UpdateCommentOrder(waiting.ProductCommentGuid, 10);
                    Assert.True(ProductCommentUtilities.AddComment(Comment(product, true, 2, "Second")));
                    // Orders 1, 2 and 10 sort as numbers.
                    Assert.Equal(new[] { "Good <b>stuff</b>", "Second", "Waiting" }, ProductCommentUtilities.LoadAllActiveProductComments(product).Select(c => c.ProductCommentText));
                    // The comment date reads back as stored.
                    Assert.Equal(new DateTime(2021, 3, 4), ProductCommentUtilities.LoadSingleComment(first.ProductCommentGuid).ProductCommentDate);

                    // Deleting by product guid removes all three of its comments, active or not,
                    // and keeps the other product's.
                    Assert.True(ProductCommentUtilities.DeleteProductComments(product));
                    Assert.Equal(new[] { "Elsewhere" }, ProductCommentUtilities.LoadAllProductComments().Select(c => c.ProductCommentText));
                });
            }
        }

        [Fact]
        public void CommentsAddedAtOnceAreAllKept()
        {
            using (var site = new Site())
            {
                // The expected 80 is 8 times the ten adds in this delegate. The test therefore
                // expects every add from every run to be kept in the file.
                site.RunAtOnce(8, () =>
                {
                    for (int i = 0; i < 10; i++)
                    {
                        ProductCommentUtilities.AddComment(Comment(Guid.NewGuid(), true, i, "At once"));
                    }
                });
                Assert.Equal(80, System.Xml.Linq.XDocument.Parse(site.AppData("productcomments.xml")).Root.Elements().Count());
            }
        }

        /// <summary>
        /// Builds a review for the given product with a fresh guid, a rating and a fixed date.
        /// </summary>
        private static ProductReview Review(Guid product, bool active, int order, int rating, string text)
        {
            return new ProductReview
            {
                ProductReviewGuid = Guid.NewGuid(), ProductGuid = product, ProductReviewActive = active,
                ProductReviewOrder = order, ProductReviewRating = rating, ProductReviewName = "Bob",
                ProductReviewEmail = "bob@example.org", ProductReviewText = text, ProductReviewDate = new DateTime(2021, 5, 6)
            };
        }

        [Fact]
        public void AddSwitchOrderLoadActiveAndDeleteProductReviews()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid product = Guid.NewGuid(), other = Guid.NewGuid();
                    ProductReview first = Review(product, true, 2, 5, "Great & <i>cheap</i>");
                    ProductReview waiting = Review(product, false, 3, 1, "Poor");
                    Assert.True(ProductReviewUtilities.AddReview(first));
                    Assert.True(ProductReviewUtilities.AddReview(waiting));
                    Assert.True(ProductReviewUtilities.AddReview(Review(other, true, 1, 3, "Elsewhere")));
                    // Only the active review of this product, rated 5, is listed.
                    Assert.Equal(new[] { 5 }, ProductReviewUtilities.LoadAllActiveProductReviews(product).Select(r => r.ProductReviewRating));

                    ProductReviewUtilities.SwitchReviewStatus(waiting.ProductReviewGuid);
                    ProductReviewUtilities.UpdateReviewOrder(waiting.ProductReviewGuid, 10);
                    // Both reviews are now active, with orders 9 and 10. Compared as text, "10"
                    // would sort before "9".
                    ProductReviewUtilities.UpdateReviewOrder(first.ProductReviewGuid, 9);
                    // Orders sort as numbers: 9 before 10.
                    Assert.Equal(new[] { "Great & <i>cheap</i>", "Poor" }, ProductReviewUtilities.LoadAllActiveProductReviews(product).Select(r => r.ProductReviewText));
                    // The review date reads back as stored, just as the text with its & and tags
                    // did.
                    Assert.Equal(new DateTime(2021, 5, 6), ProductReviewUtilities.LoadSingleReview(first.ProductReviewGuid).ProductReviewDate);

                    // Deletes every review of the product, leaving only the other product's.
                    Assert.True(ProductReviewUtilities.DeleteProductReviews(product));
                    Assert.Equal(new[] { "Elsewhere" }, ProductReviewUtilities.LoadAllProductReviews().Select(r => r.ProductReviewText));
                });
            }
        }

        /// <summary>
        /// No image guid is set here. The test reads b.jpg's guid back from the loaded list before
        /// using it.
        /// </summary>
        private static ProductImage Image(Guid product, bool active, bool primary, int order, string location)
        {
            return new ProductImage
            {
                ProductGuid = product, ProductImageActive = active, ProductImagePrimary = primary, ProductImageOrder = order,
                ProductImageLocation = location, ProductImageAlternateText = "alt " + location, ProductImageCaption = "A <b>caption</b>"
            };
        }

        [Fact]
        public void AddImagesSetThePrimaryAndLoadPrimaryAndActiveOnes()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid product = Guid.NewGuid(), other = Guid.NewGuid();
                    Assert.True(ProductImageUtilities.AddProductImage(Image(product, true, true, 2, "a.jpg")));
                    Assert.True(ProductImageUtilities.AddProductImage(Image(product, true, false, 1, "b.jpg")));
                    Assert.True(ProductImageUtilities.AddProductImage(Image(product, false, false, 0, "hidden.jpg")));
                    Assert.True(ProductImageUtilities.AddProductImage(Image(other, true, true, 0, "other.jpg")));
                    // a.jpg was added as primary, so it is the primary before any change.
                    Assert.Equal("a.jpg", ProductImageUtilities.LoadPrimaryProductImage(product).ProductImageLocation);

                    Guid b = ProductImageUtilities.LoadProductImages(product).Single(i => i.ProductImageLocation == "b.jpg").ProductImageGuid;
                    // Setting b.jpg primary clears a.jpg's flag, leaving exactly one primary for
                    // this product. The other product's primary is untouched.
                    ProductImageUtilities.SetPrimaryImage(product, b);
                    ProductImage primary = ProductImageUtilities.LoadPrimaryProductImage(product);
                    Assert.Equal("b.jpg", primary.ProductImageLocation);
                    Assert.Equal("A <b>caption</b>", primary.ProductImageCaption);
                    Assert.Equal(new[] { "b.jpg" }, ProductImageUtilities.LoadProductImages(product).Where(i => i.ProductImagePrimary).Select(i => i.ProductImageLocation));
                    // The active list leaves out the inactive hidden.jpg and gives b.jpg before
                    // a.jpg.
                    Assert.Equal(new[] { "b.jpg", "a.jpg" }, ProductImageUtilities.LoadActiveProductImages(product).Select(i => i.ProductImageLocation));
                    Assert.Equal("other.jpg", ProductImageUtilities.LoadPrimaryProductImage(other).ProductImageLocation);
                });
            }
        }

        [Fact]
        public void AddLoadByProductAndRemoveProductFromAllCategories()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Guid product = Guid.NewGuid(), other = Guid.NewGuid(), shoes = Guid.NewGuid(), hats = Guid.NewGuid();
                    Assert.True(ProductInCategoryUtilities.AddProductInCategory(new ProductInCategory { ProductGuid = product, ProductCategoryGuid = shoes }));
                    Assert.True(ProductInCategoryUtilities.AddProductInCategory(new ProductInCategory { ProductGuid = product, ProductCategoryGuid = hats }));
                    Assert.True(ProductInCategoryUtilities.AddProductInCategory(new ProductInCategory { ProductGuid = other, ProductCategoryGuid = shoes }));
                    // One product can sit in several categories. Its links come back in the order
                    // added, shoes then hats.
                    Assert.Equal(new[] { shoes, hats }, ProductInCategoryUtilities.LoadProductsInCategoriesByProductGuid(product).Select(p => p.ProductCategoryGuid));

                    // Removing the product from all categories clears both of its links but keeps
                    // the other product's shoes link.
                    Assert.True(ProductInCategoryUtilities.RemoveProductFromAllCategories(product));
                    Assert.Empty(ProductInCategoryUtilities.LoadProductsInCategoriesByProductGuid(product));
                    Assert.Equal(new[] { other }, ProductInCategoryUtilities.LoadProductsInCategories().Select(p => p.ProductGuid));
                });
            }
        }
    }
}
