/*
 * Covers the lookup lists a product refers to: price, tax, ship type, ship provider, ship
 * estimate, status code and product type. Each test opens a fresh Site and adds an entry, mostly
 * with id 50. It reads the entry through the list and single-entry loaders, deletes it by its guid
 * string, and checks the list returns to what a new site already holds. Single loaders return an
 * XElement, overloaded by guid and by numeric id, and give null once the entry is gone.
 */
using System;
using System.Linq;
using PelraTor;
using Xunit;

namespace Branodex.Tests
{
    /// <summary>The look-up lists: add an entry, read it back (lists sorted by name), delete it.</summary>
    public class ProductLookupTests
    {
        [Fact]
        public void AddLoadAndDeletePriceTypesAndTaxTypes()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(ProductPriceTypeUtilities.AddPriceType(new ProductPriceType { ProductPriceTypeID = 50, ProductPriceTypeName = "BULK", ProductPriceTypeDescription = "By the crate" }));
                    var prices = ProductPriceTypeUtilities.LoadPriceTypes().ToList();
                    // Sorting is checked against the list's own names, so the built-in entries
                    // need not be spelled out.
                    Assert.Equal(prices.Select(p => p.ProductPriceTypeName).OrderBy(n => n), prices.Select(p => p.ProductPriceTypeName));
                    // The new entry's guid is found through its id of 50. It is then used for the
                    // by-guid load and for the delete.
                    Guid price = prices.Single(p => p.ProductPriceTypeID == 50).ProductPriceTypeGuid;
                    Assert.Equal("BULK", (string)ProductPriceTypeUtilities.LoadSinglePriceType(price).Attribute("name"));
                    Assert.Equal("By the crate", ProductPriceTypeUtilities.LoadPriceTypeDescription(50));
                    // An id with no entry gives an empty description, not null.
                    Assert.Equal("", ProductPriceTypeUtilities.LoadPriceTypeDescription(99));
                    Assert.True(ProductPriceTypeUtilities.DeletePriceType(price.ToString()));
                    Assert.Null(ProductPriceTypeUtilities.LoadSinglePriceType(50));
                    // Deleting BULK leaves the built-in NORMAL entry at id 1.
                    Assert.Equal("NORMAL", (string)ProductPriceTypeUtilities.LoadSinglePriceType(1).Attribute("name"));

                    Assert.True(ProductTaxTypeUtilities.AddProductTaxType(new ProductTaxType { ProductTaxTypeID = 50, ProductTaxTypeName = "FOOD", ProductTaxTypeDescription = "Reduced rate" }));
                    var taxes = ProductTaxTypeUtilities.LoadProductTaxTypes().ToList();
                    // A new site holds exactly two tax types. With FOOD added the sorted list has
                    // three, and taxes[0] is the one just added.
                    Assert.Equal(new[] { "FOOD", "NON_TAXABLE", "NORMAL" }, taxes.Select(t => t.ProductTaxTypeName));
                    Guid tax = taxes[0].ProductTaxTypeGuid;
                    Assert.Equal("Reduced rate", (string)ProductTaxTypeUtilities.LoadSingleProductTaxType(tax).Element("description"));
                    Assert.True(ProductTaxTypeUtilities.DeleteProductTaxType(tax.ToString()));
                    Assert.Null(ProductTaxTypeUtilities.LoadSingleProductTaxType(50));
                    // Two remain, so only the added entry was removed.
                    Assert.Equal(2, ProductTaxTypeUtilities.LoadProductTaxTypes().Count());
                });
            }
        }

        [Fact]
        public void AddLoadAndDeleteShipTypesAndShipProviders()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(ProductShipTypeUtilities.AddShipType(new ProductShipType { ProductShipTypeID = 50, ProductShipTypeName = "BARGE", ProductShipTypeDescription = "By water" }));
                    var types = ProductShipTypeUtilities.LoadShipTypes().ToList();
                    Assert.Equal(types.Select(t => t.ProductShipTypeName).OrderBy(n => n), types.Select(t => t.ProductShipTypeName));
                    Guid type = types.Single(t => t.ProductShipTypeID == 50).ProductShipTypeGuid;
                    // For ship types, as for tax types, the description is a child element; price
                    // types and estimates expose the name as an attribute.
                    Assert.Equal("By water", (string)ProductShipTypeUtilities.LoadSingleShipType(type).Element("description"));
                    Assert.True(ProductShipTypeUtilities.DeleteShipType(type.ToString()));
                    Assert.Null(ProductShipTypeUtilities.LoadSingleShipType(50));

                    Assert.True(ProductShipProviderUtilities.AddShipProvider(new ProductShipProvider { ProductShipProviderID = 50, ProductShipProviderName = "DHL", ProductShipProviderDescription = "Courier" }));
                    var providers = ProductShipProviderUtilities.LoadShipProviders().ToList();
                    // Six providers come with a new site. DHL sorts second, so providers[1] is the
                    // added one.
                    Assert.Equal(new[] { "ANY", "DHL", "FEDEX", "FREIGHT", "OTHER", "UPS", "USPS" }, providers.Select(p => p.ProductShipProviderName));
                    Guid provider = providers[1].ProductShipProviderGuid;
                    // The id attribute casts back to the 50 given on add.
                    Assert.Equal(50, (int)ProductShipProviderUtilities.LoadSingleShipProvider(provider).Attribute("id"));
                    // An unknown guid removes nothing and still answers true.
                    Assert.True(ProductShipProviderUtilities.DeleteShipProvider(Guid.NewGuid().ToString()));
                    Assert.True(ProductShipProviderUtilities.DeleteShipProvider(provider.ToString()));
                    Assert.Null(ProductShipProviderUtilities.LoadSingleShipProvider(50));
                    // Back to the six built-in providers.
                    Assert.Equal(6, ProductShipProviderUtilities.LoadShipProviders().Count());
                });
            }
        }

        [Fact]
        public void AddLoadAndDeleteShipEstimatesWithTheirLeadDays()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(ProductShipEstimateUtilities.AddShipEstimate(new ProductShipEstimate { ProductShipEstimateID = 50, ProductShipEstimateName = "CUSTOM_BUILD", ProductShipEstimateLeadDays = 21, ProductShipEstimateDescription = "Three weeks" }));
                    var estimates = ProductShipEstimateUtilities.LoadShipEstimates().ToList();
                    Assert.Equal(estimates.Select(e => e.ProductShipEstimateName).OrderBy(n => n), estimates.Select(e => e.ProductShipEstimateName));
                    ProductShipEstimate custom = estimates.Single(e => e.ProductShipEstimateID == 50);
                    // Lead days read back as the number stored, 21.
                    Assert.Equal(21, custom.ProductShipEstimateLeadDays);
                    Assert.Equal("Three weeks", ProductShipEstimateUtilities.GetShipEstimateDescription(50));
                    // An unknown estimate id gives an empty description.
                    Assert.Equal("", ProductShipEstimateUtilities.GetShipEstimateDescription(99));
                    Assert.Equal("CUSTOM_BUILD", (string)ProductShipEstimateUtilities.LoadSingleShipEstimate(custom.ProductShipEstimateGuid).Attribute("name"));
                    Assert.True(ProductShipEstimateUtilities.DeleteShipEstimate(custom.ProductShipEstimateGuid.ToString()));
                    Assert.Null(ProductShipEstimateUtilities.LoadSingleShipEstimate(50));
                    // Sixteen estimates existed before the add, and that count returns after the
                    // delete.
                    Assert.Equal(16, ProductShipEstimateUtilities.LoadShipEstimates().Count());
                });
            }
        }

        [Fact]
        public void AddLoadAndDeleteStatusCodesAndTheirAllowSale()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(ProductStatusCodeUtilities.AddStatusCode(new ProductStatusCode { ProductStatusCodeID = 50, ProductStatusCodeName = "CLEARANCE", ProductStatusAllowSale = true, ProductStatusCodeDescription = "Last ones" }));
                    Assert.True(ProductStatusCodeUtilities.AddStatusCode(new ProductStatusCode { ProductStatusCodeID = 51, ProductStatusCodeName = "RECALLED", ProductStatusAllowSale = false }));
                    var codes = ProductStatusCodeUtilities.LoadStatusCodes().ToList();
                    Assert.Equal(codes.Select(c => c.ProductStatusCodeName).OrderBy(n => n), codes.Select(c => c.ProductStatusCodeName));
                    // RECALLED keeps its false allow-sale flag even though it was added without a
                    // description.
                    Assert.False(codes.Single(c => c.ProductStatusCodeID == 51).ProductStatusAllowSale);
                    Assert.Equal("Last ones", (string)ProductStatusCodeUtilities.LoadSingleStatusCode(50).Element("description"));
                    Assert.True(ProductStatusCodeUtilities.GetStatusCodeAllowSale(50));
                    Assert.False(ProductStatusCodeUtilities.GetStatusCodeAllowSale(51));
                    // An id with no status code answers true.
                    Assert.True(ProductStatusCodeUtilities.GetStatusCodeAllowSale(99));

                    // INACTIVE, DISCONTINUED and COMINGSOON never allow a sale, whatever the file says.
                    Guid comingSoon = (Guid)ProductStatusCodeUtilities.LoadSingleStatusCode(5).Attribute("guid");
                    // Code 5 is deleted and re-added with allow-sale true.
                    // GetStatusCodeAllowSale(5) still answers false, so the stored flag does not
                    // decide for this entry.
                    Assert.True(ProductStatusCodeUtilities.DeleteStatusCode(comingSoon.ToString()));
                    Assert.Null(ProductStatusCodeUtilities.LoadSingleStatusCode(comingSoon));
                    Assert.True(ProductStatusCodeUtilities.AddStatusCode(new ProductStatusCode { ProductStatusCodeID = 5, ProductStatusCodeName = "COMINGSOON", ProductStatusAllowSale = true }));
                    Assert.False(ProductStatusCodeUtilities.GetStatusCodeAllowSale(5));
                });
            }
        }

        [Fact]
        public void AddLoadAndDeleteProductTypes()
        {
            using (var site = new Site())
            {
                site.Run(() =>
                {
                    Assert.True(ProductTypeUtilities.AddProductType(new ProductType { ProductTypeID = 2, ProductTypeName = "Shoes", ProductTypeDescription = "On the feet" }));
                    Assert.True(ProductTypeUtilities.AddProductType(new ProductType { ProductTypeID = 1, ProductTypeName = "Hats", ProductTypeDescription = "On the head" }));
                    var types = ProductTypeUtilities.LoadProductTypes().ToList();
                    // A new site has no product types. The two added come back as Hats then Shoes,
                    // the reverse of add order, so types[0] is Hats with id 1.
                    Assert.Equal(new[] { "Hats", "Shoes" }, types.Select(t => t.ProductTypeName));
                    Assert.Equal("On the feet", (string)ProductTypeUtilities.LoadSingleProductType(types[1].ProductTypeGuid).Element("description"));
                    Assert.True(ProductTypeUtilities.DeleteProductType(types[0].ProductTypeGuid.ToString()));
                    Assert.Null(ProductTypeUtilities.LoadSingleProductType(1));
                    // Deleting Hats by its guid leaves only id 2.
                    Assert.Equal(new[] { 2 }, ProductTypeUtilities.LoadProductTypes().Select(t => t.ProductTypeID));
                });
            }
        }
    }
}
