/*
 * Stores product image records in one XML file, App_Data/productimages.xml, and reads and writes
 * them with LINQ to XML. Every method loads the whole file afresh through HttpContext.Current, so
 * each call needs a live HTTP request, and nothing is kept between calls. Writers hold the static
 * FileLock from load to save, while readers load without it. Readers map each productimage element
 * to a ProductImage with the same projection, which unwraps the caption with RemoveCDATAElements,
 * and most of them sort by the order attribute. SetPrimaryImage is built on UpdateProductImage and
 * saves the file once for each image of the product.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using PelraTor;

namespace PelraTor
{
    /// <summary>
    /// Static helpers only; each method works on its own freshly loaded copy of the file, so edits
    /// to a returned XDocument or XElement are never written back unless a write method is called.
    /// </summary>
    public class ProductImageUtilities
    {
        // Held by each write to productimages.xml from its load to its save.
        private static readonly object FileLock = new object();

        public static XDocument GetProductImagesXmlDocument( )
        {
            // Returns the whole document, with no filtering and without taking FileLock.
            return XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

        }

        /// <summary>
        /// Appends a new productimage element and reports success as a Boolean instead of throwing.
        /// </summary>
        public static Boolean AddProductImage( ProductImage productimage )
        {
            Boolean success = false;

            try
            {
                // The lock covers both the load and the save. Without it, two writers in this
                // process could load the same version, and whichever saved second would drop the
                // other's change.
                lock (FileLock)
                {
                    XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

                    // The guid attribute always comes from Guid.NewGuid, so any ProductImageGuid
                    // already set on the argument is ignored. Text fields pass through
                    // SanitizeXmlString first, and the caption is then wrapped by
                    // AddCDATAElements, which readers undo with RemoveCDATAElements.
                    d.Element( "productimages" ).Add(
                        new XElement( "productimage",
                            new XAttribute( "guid", Guid.NewGuid( ).ToString( ) ),
                            new XAttribute( "productguid", productimage.ProductGuid ),
                            new XAttribute( "active", productimage.ProductImageActive ),
                            new XAttribute( "primary", productimage.ProductImagePrimary ),
                            new XAttribute( "order", productimage.ProductImageOrder ),
                            new XElement( "location", ProductUtilities.SanitizeXmlString( productimage.ProductImageLocation ) ),
                            new XElement( "caption", ProductUtilities.AddCDATAElements( ProductUtilities.SanitizeXmlString( productimage.ProductImageCaption ) ) ),
                            new XElement( "alt", ProductUtilities.SanitizeXmlString( productimage.ProductImageAlternateText ) ) )
                        );

                    //Save the file
                    d.Save( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );
                }

                // Reached only after Save returns, so true means the file was written.
                success = true;
            }
            catch ( Exception )
            {
                // Any exception, including one from a missing productimages root or an unreadable
                // file, is turned into false and its details are dropped.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Takes the guid as a string, not a Guid, and matches it by plain string equality.
        /// </summary>
        public static Boolean DeleteProductImage( String ProductImageGuid )
        {
            Boolean success = false;

            try
            {
                lock (FileLock)
                {
                    XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

                    // The match is exact and case-sensitive against the stored text. Add writes
                    // Guid.ToString() in lower-case hyphenated form, so an upper-case or braced
                    // string finds nothing.
                    XElement e = d.Descendants( "productimage" ).Where( i => ( String ) i.Attribute( "guid" ) == ProductImageGuid ).FirstOrDefault( );

                    // When no element matches, the file is still saved unchanged and the method
                    // returns true, so true does not mean an image was removed.
                    if ( e != null )
                    {
                        e.Remove( );
                    }

                    //Save the file
                    d.Save( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );
                }

                success = true;
            }
            catch ( Exception )
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Returns the live element from a document that is thrown away afterwards, or null when no
        /// guid matches.
        /// </summary>
        public static XElement LoadSingleProductImageXElement( Guid ProductImageGuid )
        {
            XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );
            
            //Get specified product image from the XML document
            XElement element = d.Descendants( "productimage" ).Where( e => ( Guid ) e.Attribute( "guid" ) == ProductImageGuid ).FirstOrDefault( );

            return element;
        }

        /// <summary>
        /// Returns the projected image with this guid, or null when none exists.
        /// </summary>
        public static ProductImage LoadSingleProductImage( Guid ProductImageGuid )
        {
            XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

            //Return specified product image if exists
            ProductImage image = d.Descendants( "productimage" ).Where( i => ( Guid ) i.Attribute( "guid" ) == ProductImageGuid )
                .OrderBy( i => ( int ) i.Attribute( "order" ) ).Select( i => new ProductImage
                {
                    ProductImageGuid = ( Guid ) i.Attribute( "guid" ),
                    ProductGuid = ( Guid ) i.Attribute( "productguid" ),
                    ProductImageLocation = ( String ) i.Element( "location" ),
                    ProductImageAlternateText = ( String ) i.Element( "alt" ),
                    ProductImageActive = ( Boolean ) i.Attribute( "active" ),
                    ProductImageOrder = ( int ) i.Attribute( "order" ),
                    ProductImageCaption = ProductUtilities.RemoveCDATAElements( ( String ) i.Element( "caption" ) ),
                    ProductImagePrimary = ( Boolean ) i.Attribute( "primary" )
                } ).FirstOrDefault( );
            
            return image;
         }


        /// <summary>
        /// The returned sequence is lazy. The file is read now, but filtering and projection run on
        /// each enumeration over the in-memory document, so cast errors surface at enumeration and
        /// each pass builds new ProductImage objects.
        /// </summary>
        public static IEnumerable<ProductImage> LoadActiveProductImages( Guid ProductGuid )
        {
            XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

            //Get active images and sort images by order
            IEnumerable<ProductImage> images = d.Descendants( "productimage" ).Where( i => i.Attribute( "active" ) != null && ( Boolean ) i.Attribute( "active" ) && ( Guid ) i.Attribute( "productguid" ) == ProductGuid )
                .OrderBy( i => ( int ) i.Attribute( "order" ) ).Select( i => new ProductImage
                {
                    ProductImageGuid = ( Guid ) i.Attribute( "guid" ),
                    ProductGuid = ( Guid ) i.Attribute( "productguid" ),
                    ProductImageLocation = ( String ) i.Element( "location" ),
                    ProductImageAlternateText = ( String ) i.Element( "alt" ),
                    ProductImageActive = ( Boolean ) i.Attribute( "active" ),
                    ProductImageOrder = ( int ) i.Attribute( "order" ),
                    ProductImageCaption = ProductUtilities.RemoveCDATAElements( ( String ) i.Element( "caption" ) ),
                    ProductImagePrimary = ( Boolean ) i.Attribute( "primary" )
                } );

            return images;
        }

        /// <summary>
        /// Includes inactive images too. Because active is not checked for null here, an element
        /// without it throws inside the projection when enumerated.
        /// </summary>
        public static IEnumerable<ProductImage> LoadProductImages( Guid ProductGuid )
        {
            XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

            //Get all images of the product and sort images by order
            IEnumerable<ProductImage> images = d.Descendants( "productimage" ).Where( i =>  ( Guid ) i.Attribute( "productguid" ) == ProductGuid )
                .OrderBy( i => ( int ) i.Attribute( "order" ) ).Select( i => new ProductImage
                {
                    ProductImageGuid = ( Guid ) i.Attribute( "guid" ),
                    ProductGuid = ( Guid ) i.Attribute( "productguid" ),
                    ProductImageLocation = ( String ) i.Element( "location" ),
                    ProductImageAlternateText = ( String ) i.Element( "alt" ),
                    ProductImageActive = ( Boolean ) i.Attribute( "active" ),
                    ProductImageOrder = ( int ) i.Attribute( "order" ),
                    ProductImageCaption = ProductUtilities.RemoveCDATAElements( ( String ) i.Element( "caption" ) ),
                    ProductImagePrimary = ( Boolean ) i.Attribute( "primary" )
                } );

            return images;
        }

        /// <summary>
        /// Spans every product, keeping only active images, sorted by order across all products
        /// together.
        /// </summary>
        public static IEnumerable<ProductImage> LoadProductImages( )
        {
            XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

            //Get active images and sort images by order
            IEnumerable<ProductImage> images = d.Descendants( "productimage" ).Where( i => i.Attribute( "active" ) != null && ( Boolean ) i.Attribute( "active" ) )
                .OrderBy( i => ( int ) i.Attribute( "order" ) ).Select( i => new ProductImage
                {
                    ProductImageGuid = ( Guid ) i.Attribute( "guid" ),
                    ProductGuid = ( Guid ) i.Attribute( "productguid" ),
                    ProductImageLocation = ( String ) i.Element( "location" ),
                    ProductImageAlternateText = ( String ) i.Element( "alt" ),
                    ProductImageActive = ( Boolean ) i.Attribute( "active" ),
                    ProductImageOrder = ( int ) i.Attribute( "order" ),
                    ProductImageCaption = ProductUtilities.RemoveCDATAElements( ( String ) i.Element( "caption" ) ),
                    ProductImagePrimary = ( Boolean ) i.Attribute( "primary" )
                } );

            return images;
        }

        /// <summary>
        /// Images from different products are mixed and sorted by order alone, so two products that
        /// each have an order-1 primary keep their document order relative to each other.
        /// </summary>
        public static IEnumerable<ProductImage> LoadProductPrimaryImages( )
        {
            XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

            //Get active primary images and sort images by order
            IEnumerable<ProductImage> images = d.Descendants( "productimage" ).Where( i => i.Attribute( "active" ) != null && ( Boolean ) i.Attribute( "active" ) && i.Attribute( "primary" ) != null && ( Boolean ) i.Attribute( "primary" ) )
                .OrderBy( i => ( int ) i.Attribute( "order" ) ).Select( i => new ProductImage
                {
                    ProductImageGuid = ( Guid ) i.Attribute( "guid" ),
                    ProductGuid = ( Guid ) i.Attribute( "productguid" ),
                    ProductImageLocation = ( String ) i.Element( "location" ),
                    ProductImageAlternateText = ( String ) i.Element( "alt" ),
                    ProductImageActive = ( Boolean ) i.Attribute( "active" ),
                    ProductImageOrder = ( int ) i.Attribute( "order" ),
                    ProductImageCaption = ProductUtilities.RemoveCDATAElements( ( String ) i.Element( "caption" ) ),
                    ProductImagePrimary = ( Boolean ) i.Attribute( "primary" )
                } );

            return images;
        }

        /// <summary>
        /// If several active images of the product are flagged primary, the one with the lowest
        /// order wins. For orders 3 and 1, the order-1 image is returned, and a tie goes to
        /// document order because OrderBy is stable.
        /// </summary>
        public static ProductImage LoadPrimaryProductImage( Guid ProductGuid )
        {
            XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

            //Return current primary product image if exists
            ProductImage image = d.Descendants( "productimage" ).Where( i => i.Attribute( "active" ) != null && ( Boolean ) i.Attribute( "active" ) && i.Attribute( "primary" ) != null && ( Boolean ) i.Attribute( "primary" ) && ( Guid ) i.Attribute( "productguid" ) == ProductGuid ).OrderBy( i => ( int ) i.Attribute( "order" ) )
                .Select( i => new ProductImage
                {
                    ProductImageGuid = ( Guid ) i.Attribute( "guid" ),
                    ProductGuid = ( Guid ) i.Attribute( "productguid" ),
                    ProductImageLocation = ( String ) i.Element( "location" ),
                    ProductImageAlternateText = ( String ) i.Element( "alt" ),
                    ProductImageActive = ( Boolean ) i.Attribute( "active" ),
                    ProductImageOrder = ( int ) i.Attribute( "order" ),
                    ProductImageCaption = ProductUtilities.RemoveCDATAElements( ( String ) i.Element( "caption" ) ),
                    ProductImagePrimary = ( Boolean ) i.Attribute( "primary" )
                } ).FirstOrDefault( );
           
         return image;
        }

        public static XElement LoadPrimaryProductImageXElement( Guid ProductGuid  )
        {
            // Despite the method name, this ignores the primary and active flags and order. It
            // returns the first element for the product in document order, or null.
            XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

            //Get first product image (if exists) from the XML document
            XElement image = d.Descendants( "productimage" ).Where( e => ( Guid ) e.Attribute( "productguid" ) == ProductGuid ).FirstOrDefault( );

            return image;
        }

        /// <summary>
        /// Clears the primary flag on every image of the product and sets it on the one whose guid
        /// matches. If no image matches, the product ends up with no primary image. Images of other
        /// products are not touched, and exceptions propagate to the caller.
        /// </summary>
        public static void SetPrimaryImage( Guid ProductGuid, Guid ProductImageGuid )
        {
            // Holding FileLock here keeps other writers out between the per-image saves. The
            // nested lock inside UpdateProductImage is taken on the same thread, which C# lock
            // allows without deadlock.
            lock (FileLock)
            {
                //Load current product images
                XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

                //Get all images of the product from the XML document
                var images = d.Descendants( "productimage" ).Where( i => ( Guid ) i.Attribute( "productguid" ) == ProductGuid )
                    .OrderBy( i => ( int ) i.Attribute( "order" ) ).Select( i => new ProductImage
                    {
                        ProductImageGuid = ( Guid ) i.Attribute( "guid" ),
                        ProductGuid = ( Guid ) i.Attribute( "productguid" ),
                        ProductImageLocation = ( String ) i.Element( "location" ),
                        ProductImageAlternateText = ( String ) i.Element( "alt" ),
                        ProductImageActive = ( Boolean ) i.Attribute( "active" ),
                        ProductImageOrder = ( int ) i.Attribute( "order" ),
                        ProductImageCaption = ProductUtilities.RemoveCDATAElements( ( String ) i.Element( "caption" ) ),
                        ProductImagePrimary = ( Boolean ) i.Attribute( "primary" )
                    } );

                if ( images != null )
                {
                    foreach ( var image in images )
                    {
                        if ( image.ProductImageGuid != ProductImageGuid )
                        {
                            image.ProductImagePrimary = false;
                        }
                        else                  
                        {
                            image.ProductImagePrimary = true;
                        }

                        //Update each product image
                        ProductImageUtilities.UpdateProductImage( image );
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the stored element whose guid matches image.ProductImageGuid with every field
        /// of image. When no element matches, nothing is saved and no error is raised.
        /// </summary>
        public static void UpdateProductImage( ProductImage image )
        {
            lock (FileLock)
            {
                XDocument d = XDocument.Load( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );

                XElement e = d.Descendants( "productimage" ).Where( i => ( Guid ) i.Attribute( "guid" ) == image.ProductImageGuid ).FirstOrDefault( );

                if ( e != null )
                {
                    e.SetAttributeValue( "productguid", image.ProductGuid );
                    e.SetAttributeValue( "active", image.ProductImageActive );
                    e.SetAttributeValue( "primary", image.ProductImagePrimary );
                    e.SetAttributeValue( "order", image.ProductImageOrder );

                    // The caption is written sanitized but without the AddCDATAElements wrapping
                    // that AddProductImage applies. SetElementValue creates any child element that
                    // is missing.
                    e.SetElementValue( "caption", ProductUtilities.SanitizeXmlString( image.ProductImageCaption ) );
                    e.SetElementValue( "location", ProductUtilities.SanitizeXmlString( image.ProductImageLocation ) );
                    e.SetElementValue( "alt", ProductUtilities.SanitizeXmlString( image.ProductImageAlternateText ) );

                    // Save sits inside the match check, so the file is rewritten only when an
                    // element was found.
                    d.Save( HttpContext.Current.Server.MapPath( "~/App_Data/productimages.xml" ) );
                }
            }
        }
    }
}
