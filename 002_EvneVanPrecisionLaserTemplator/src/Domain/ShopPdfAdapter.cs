namespace EvneVan.PrecisionLaserTemplator.Domain
{
    /// <summary>
    /// A ShopPDFFile adds nothing to a PDFFile, so the shop copy is the same document.
    /// </summary>
    public class ShopPdfAdapter : PdfAdapter
    {
    }
}
