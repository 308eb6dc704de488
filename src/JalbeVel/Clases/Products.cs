/*
 * Product record. company_id and product_id are plain longs that read 0 when unset, while
 * sale_price is double? and stays null.
 */
namespace JalbeVel.Clases
{
    public class products
    {
        public long company_id { get; set; }
        public long product_id { get; set; }
        public string sku { get; set; }
        public string name { get; set; }
        public string barcode { get; set; }
        public string urlimg { get; set; }
        public double? sale_price { get; set; }
        public string um { get; set; }
        public string cat_id { get; set; }
        public string cats_id { get; set; }
    }
}
