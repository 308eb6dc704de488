/*
 * Shapes for an order and its nested detail. api_Orders2 holds the order header, money totals,
 * delivery endpoints, two coordinate pairs, timing values and five child lists typed by the other
 * classes here. Child rows point back through order_id, which is a non-nullable long on
 * getRoutesOrders_Result and getBultos_Result but nullable on getEvidencias_Result and
 * getProductos_Result. No class has logic or initializers, so every list and nullable field is
 * null until assigned, and every non-nullable number starts at 0.
 */
using System;
using System.Collections.Generic;

namespace JalbeVel.Clases
{
    /// <summary>
    /// Order header. order_id, orden and priority are plain longs, so an unset one reads 0 rather
    /// than null.
    /// </summary>
    public class api_Orders2
    {
        public long order_id { get; set; }
        public long orden { get; set; }
        public long priority { get; set; }
        public string notas { get; set; }
        public string order_number { get; set; }
        public string order_comments { get; set; }
        public string email { get; set; }
        /// <summary>
        /// Money fields mix types: ordered_total and discount are double?, while subtotal, tax, the
        /// fees and total below are decimal?. C# has no implicit conversion between double and
        /// decimal, so combining them needs an explicit cast such as (decimal?)ordered_total + tax.
        /// </summary>
        public double? ordered_total { get; set; }
        public double? discount { get; set; }
        public int? discount_type { get; set; }
        public long? customer_id { get; set; }
        /// <summary>
        /// created, fecha and updated are separate nullable timestamps; an unset one stays null
        /// instead of DateTime.MinValue.
        /// </summary>
        public DateTime? created { get; set; }
        public DateTime? fecha { get; set; }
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
        /// <summary>
        /// There are two nullable coordinate pairs, longitude/latitude and longitude1/latitude1, so
        /// a missing point is null rather than 0,0.
        /// </summary>
        public double? longitude { get; set; }
        public double? latitude { get; set; }
        public double? longitude1 { get; set; }
        public double? latitude1 { get; set; }
        public long? driver_id { get; set; }
        public int? readypickup { get; set; }
        public double? distance { get; set; }
        public int? placed { get; set; }
        /// <summary>
        /// Time is held three ways: tiempo as text, tiempoMin as a double and tiempoStamp as a
        /// TimeSpan?. Nothing here keeps them consistent; for example, setting tiempoMin to 90 does
        /// not set tiempoStamp to 01:30:00.
        /// </summary>
        public string tiempo { get; set; }
        public double? tiempoMin { get; set; }
        public double? distanceKm { get; set; }
        public TimeSpan? tiempoStamp { get; set; }
        public string urlInvoice { get; set; }
        public long? seller_id { get; set; }
        public int? intsalida { get; set; }
        public int? intllegada { get; set; }
        public int? intentrega { get; set; }
        public DateTime? datsalida { get; set; }
        public DateTime? datllegada { get; set; }
        public DateTime? datentrega { get; set; }

        /// <summary>
        /// The child lists have no initializer, so a foreach over items, bultos, evidencias, routes
        /// or customeritem throws NullReferenceException until a list is assigned.
        /// </summary>
        public List<getProductos_Result> items { get; set; }
        public List<getBultos_Result> bultos { get; set; }
        public List<getEvidencias_Result> evidencias { get; set; }
        public List<getRoutesOrders_Result> routes { get; set; }
        public List<getCustomer_Result> customeritem { get; set; }
    }
    /// <summary>
    /// Customer row with parallel commercial_* and dispatch_* field groups. status is a plain int
    /// that reads 0 when unset, unlike the nullable ids around it.
    /// </summary>
    public class getCustomer_Result
    {
        public long customer_id { get; set; }
        public long? company_id { get; set; }
        public string name { get; set; }
        public string business_name { get; set; }
        public string tax_id { get; set; }
        public int? term_id { get; set; }
        public int? group_id { get; set; }
        /// <summary>
        /// percentage_on_price is text while percent_price_amount is double?, so using one with the
        /// other needs parsing.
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
    }
    /// <summary>
    /// Route row. orden is int here but long on api_Orders2, so copying from the order needs an
    /// explicit cast, and a value such as 3000000000 exceeds int.MaxValue (2147483647).
    /// </summary>
    public class getRoutesOrders_Result
    {
        public long order_id { get; set; }
        public int orden { get; set; }
        public double? lng { get; set; }
        public double? lat { get; set; }
        public double? distance { get; set; }
        public double? tiempomin { get; set; }
        /// <summary>
        /// The strings distances and tiempo sit beside the numeric distance and tiempomin; both
        /// forms are stored, and neither is derived from the other here.
        /// </summary>
        public string address { get; set; }
        public string distances { get; set; }
        public string tiempo { get; set; }
    }
    /// <summary>
    /// Holds two nullable long/double pairs, named ume and ump, beside a non-nullable order_id.
    /// </summary>
    public class getBultos_Result
    {
        public long order_id { get; set; }
        public long? company_id { get; set; }
        public long? ume_id { get; set; }
        public double? ume_value { get; set; }
        public long? ump_id { get; set; }
        public double? ump_value { get; set; }
    }
    /// <summary>
    /// Keyed by a non-nullable long id. driver_id and order_id are nullable, so a row can carry no
    /// linked order.
    /// </summary>
    public class getEvidencias_Result
    {
        public long id { get; set; }
        public long? driver_id { get; set; }
        public long? order_id { get; set; }
        public string notas { get; set; }
        public string archivo { get; set; }
        public DateTime? fecha { get; set; }
    }
    /// <summary>
    /// Line item keyed by detail_id. Every quantity and amount is double?, and lifted arithmetic
    /// yields null when either operand is null: qty 2 times a null sale_price gives null, not 0.
    /// </summary>
    public class getProductos_Result
    {
        public long detail_id { get; set; }
        public long? order_id { get; set; }
        public string currency_type { get; set; }
        public long? product_id { get; set; }
        public string name { get; set; }
        public string sku { get; set; }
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
        /// qty_original, price_original and amount_original are separate fields, so changing qty or
        /// sale_price leaves them unchanged.
        /// </summary>
        public double? qty_original { get; set; }
        public double? price_original { get; set; }
        public double? amount_original { get; set; }
        public string urlproduct { get; set; }
    }
}
