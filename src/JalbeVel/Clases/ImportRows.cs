namespace JalbeVel.Clases
{
    /// <summary>
    /// One customer row as the import window sends it to the service.
    /// </summary>
    public class CustomerAdd
    {
        public string code { get; set; }
        public string contactname { get; set; }
        public string businessname { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string address { get; set; }
        public string cellphone { get; set; }
        public double longitude { get; set; }
        public double latitude { get; set; }
    }

    /// <summary>
    /// One product row as the import window sends it to the service.
    /// </summary>
    public class ProductAdd
    {
        public string sku { get; set; }
        public string name { get; set; }
        public string barcode { get; set; }
        public double price { get; set; }
        public string um { get; set; }
    }

    /// <summary>
    /// One order header as imported; every value is sent as the source's text.
    /// </summary>
    public class OrderCViewModelImport
    {
        public string orderno { get; set; }
        public string fecha { get; set; }
        public string customercode { get; set; }
        public string phone { get; set; }
        public string cell { get; set; }
        public string contactname { get; set; }
        public string bussinesname { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
        public string zipcode { get; set; }
        public string orderedtotal { get; set; }
    }

    /// <summary>
    /// One order line as imported: its order's header fields plus the product, all as text.
    /// </summary>
    public class OrderDViewModelImport : OrderCViewModelImport
    {
        public string sku { get; set; }
        public string nombre { get; set; }
        public string qty { get; set; }
        public string price { get; set; }
    }
}
