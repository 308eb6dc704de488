/*
 * Plain data classes with public auto-properties and no logic, holding a company's sync settings
 * and column entries, orders with their line items, customers and drivers. syncSettingApp keeps
 * connection values and four table names per company_id, while syncAppTables carries one column
 * entry per instance. Orders nests its lines through Items, and AddOrder carries a smaller set of
 * order fields plus its own list of the same DOrders type. Nullable properties leave a value
 * absent as null, and the non-nullable numbers read zero until set.
 */
using System;
using System.Collections.Generic;

namespace ApisEntity
{
    /// <summary>
    /// Groups per-company values: server, username, datadb and password as separate strings, plus
    /// the names of the customer, orders, products and order-details tables. Nothing here checks
    /// them, so an unset one stays null.
    /// </summary>
    public class syncSettingApp
    {
        public long company_id { get; set; }
        /// <summary>
        /// Nullable, so null means no value was set, which is distinct from zero.
        /// </summary>
        public int? ConnectionSource { get; set; }
        public string server { get; set; }
        public string username { get; set; }
        public string datadb { get; set; }
        public string password { get; set; }
        public string customerTable { get; set; }
        public string ordersTable { get; set; }
        public string productsTable { get; set; }
        public string ordersDetailsTable { get; set; }
    }

    /// <summary>
    /// Each instance describes one column, given by columnId and columnName under the number in
    /// tabla and scoped by company_id, with an optional ExcelId and a SqlName string.
    /// </summary>
    public class syncAppTables
    {
        public long company_id { get; set; }
        public int tabla { get; set; }
        public int columnId { get; set; }
        public string columnName { get; set; }
        /// <summary>
        /// Nullable unlike columnId, so a column entry can exist with no ExcelId set.
        /// </summary>
        public int? ExcelId { get; set; }
        public string SqlName { get; set; }
    }

    /// <summary>
    /// One order line, tied to its parent through order_id and to a product through product_id.
    /// Both are nullable, so a line can exist unattached. Amount fields sit beside their inputs and
    /// are not computed here, so whatever fills the object must keep them consistent.
    /// </summary>
    public class DOrders
    {
        public long detail_id { get; set; }
        public long? order_id { get; set; }
        public string currency_type { get; set; }
        public long? product_id { get; set; }
        public string name { get; set; }
        public string sku { get; set; }
        /// <summary>
        /// A double, so fractional quantities such as 2.5 are accepted.
        /// </summary>
        public double? qty { get; set; }
        public double? sale_price { get; set; }
        public double? fob_price { get; set; }
        public double? purchase_price { get; set; }
        public string barcode { get; set; }
        public double? discount { get; set; }
        public int? discount_type { get; set; }
        public string comment { get; set; }
        public DateTime? created { get; set; }
        public double? amount { get; set; }
        public double? fob_amount { get; set; }
        public double? pur_amount { get; set; }
        public double? dis_amount { get; set; }
        public double? total_amount { get; set; }
        public double? sale_after_tax { get; set; }
        public double? delivered_qty { get; set; }
        public double? delivered_pack { get; set; }
        public double? pack { get; set; }
        public double? requested_qty { get; set; }
        public double? amount_sales { get; set; }
        public double? discount_amount { get; set; }
        public double? total_delivered { get; set; }
        public int? errores { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// qty_original, price_original and amount_original are separate from qty, sale_price and
        /// amount, so one line can carry both sets at once.
        /// </summary>
        public double? qty_original { get; set; }
        public double? price_original { get; set; }
        public double? amount_original { get; set; }
        public string urlproduct { get; set; }

    }

    /// <summary>
    /// order_id is a non-nullable long and reads 0 until assigned, while the customer, user,
    /// company, driver and seller links are nullable. Money fields mix types: ordered_total and
    /// discount are double?, while subtotal, tax and total are decimal?. C# needs an explicit cast
    /// to combine them, for example (decimal?)ordered_total + total.
    /// </summary>
    public class Orders
    {
        public long order_id { get; set; }
        public string order_number { get; set; }
        public string order_comments { get; set; }
        public double? ordered_total { get; set; }
        public double? discount { get; set; }
        public int? discount_type { get; set; }
        public long? customer_id { get; set; }
        public DateTime? created { get; set; }
        public DateTime? updated { get; set; }
        public string scolor { get; set; }
        public long? user_id { get; set; }
        public int? status { get; set; }
        public long? company_id { get; set; }
        public decimal? subtotal { get; set; }
        public decimal? tax { get; set; }
        public decimal? othersfees { get; set; }
        public decimal? deliveryfeees { get; set; }
        public decimal? total { get; set; }
        public decimal? deliveryInstrunctions { get; set; }
        public int? paymentId { get; set; }
        public decimal? taxrate { get; set; }
        public string Instrunctions { get; set; }
        public string DeliveredFrom { get; set; }
        public string DeliveredTo { get; set; }
        public string DeliveredFromPhone { get; set; }
        public string DeliveredToPhone { get; set; }
        public string DeliveredToName { get; set; }
        public string DeliveredFromName { get; set; }
        public long? deposito_id { get; set; }
        public long? inv_id { get; set; }
        public long? ord_id { get; set; }
        public string inv_no { get; set; }
        public string track_no { get; set; }
        public double? longitude { get; set; }
        public double? latitude { get; set; }
        public double? longitude1 { get; set; }
        public double? latitude1 { get; set; }
        public long? driver_id { get; set; }
        public int? readypickup { get; set; }
        public double? distance { get; set; }
        public int? placed { get; set; }
        public string tiempo { get; set; }
        public double? tiempoMin { get; set; }
        public double? distanceKm { get; set; }
        public TimeSpan? tiempoStamp { get; set; }
        public string urlInvoice { get; set; }
        public long? seller_id { get; set; }
        public double? drvlat { get; set; }
        public double? drvlng { get; set; }
        public double? distance1 { get; set; }
        public double? distancekm1 { get; set; }
        public int? importado { get; set; }
        public int? adjunto { get; set; }
        public string nombreAdjunto { get; set; }
        public string urlAdjunto { get; set; }
        public int? isCurrier { get; set; }
        public int? isAdmin { get; set; }
        public string CurrierTrack { get; set; }
        public int? adjunto1 { get; set; }
        public string Nombreadjunto1 { get; set; }
        public string urladjunto1 { get; set; }

        /// <summary>
        /// Starts as null, not as an empty list. Assign a List&lt;DOrders&gt; before adding lines,
        /// and treat null as no lines when reading.
        /// </summary>
        public List<DOrders> Items { get; set; }

    }

    /// <summary>
    /// status is a plain int, so an unset customer reads 0, unlike the nullable flags such as
    /// importado and catalog_emails. The commercial_ and dispatch_ address fields form two parallel
    /// sets with matching suffixes.
    /// </summary>
    public class Customers
    {
        public long customer_id { get; set; }
        public long? company_id { get; set; }
        public string name { get; set; }
        public string business_name { get; set; }
        public string tax_id { get; set; }
        public int? term_id { get; set; }
        public int? group_id { get; set; }
        /// <summary>
        /// A string, while percent_price_amount is a double?, so the two can't be compared without
        /// parsing.
        /// </summary>
        public string percentage_on_price { get; set; }
        public double? percent_price_amount { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string cell_phone { get; set; }
        public string notes { get; set; }
        public string commercial_address { get; set; }
        public string commercial_delivery_address { get; set; }
        public string commercial_country { get; set; }
        public string commercial_state { get; set; }
        public string commercial_city { get; set; }
        public string commercial_zone { get; set; }
        public string commercial_zip_code { get; set; }
        public string dispatch_address { get; set; }
        public string dispatch_delivery_address { get; set; }
        public string dispatch_country { get; set; }
        public string dispatch_state { get; set; }
        public string dispatch_city { get; set; }
        public string dispatch_zone { get; set; }
        public string dispatch_zip_code { get; set; }
        public string dispatch_shipping_notes { get; set; }
        public int? catalog_emails { get; set; }
        public DateTime? created_at { get; set; }
        public int status { get; set; }
        public string cust_id_kor { get; set; }
        public string commercial_country_code { get; set; }
        public string dispatch_country_code { get; set; }
        public long? id_kor { get; set; }
        public DateTime? modified_at { get; set; }
        public long? fv_id { get; set; }
        public long? hv_id { get; set; }
        public double? longitude { get; set; }
        public double? latitude { get; set; }
        public int? importado { get; set; }
        public long? country_id { get; set; }
        public string countryCode { get; set; }
        public string stripe_id { get; set; }
    }

    /// <summary>
    /// Has no order_id, company_id or status, and carries its lines under a lowercase items
    /// property of the DOrders type. The class provides no conversion to Orders.
    /// </summary>
    public class AddOrder
    {
        public string order_number { get; set; }
        public string order_comments { get; set; }
        public double? ordered_total { get; set; }
        public double? discount { get; set; }
        public long? customer_id { get; set; }
        public decimal? tax { get; set; }
        public decimal? othersfees { get; set; }
        public decimal? deliveryfeees { get; set; }
        public decimal? total { get; set; }

        public List<DOrders> items { get; set; }
    }


    /// <summary>
    /// Holds driver_id and two status fields, the Status string and the statusint nullable int, and
    /// nothing in the class keeps those two in step.
    /// </summary>
    public class AddDriver
    {

        public long driver_id { get; set; }
        public long? company_id { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public double? Rating { get; set; }
        public string Phone { get; set; }
        public string Vehicle { get; set; }
        public string Status { get; set; }
        public int? statusint { get; set; }
        public int? active { get; set; }
        public string driver_name { get; set; }
        public string driver_doc { get; set; }
        public string driver_address { get; set; }
        public double? longitude { get; set; }
        public double? latitude { get; set; }
        public double? horas { get; set; }
        public string placa { get; set; }
        public int? isBackEnd { get; set; }
        public long? country_id { get; set; }
        public string countryCode { get; set; }
        public int? acceptInvitations { get; set; }
        public int? langId { get; set; }
        public string driver_city { get; set; }
        public string driver_state { get; set; }
        public string driver_zipcode { get; set; }
        public string driver_licence { get; set; }
        public int? pin { get; set; }
        public int? tipoTransporte { get; set; }
        public int? duttyOff { get; set; }
    }
}
