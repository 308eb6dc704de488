/*
 * Flat report row with driver fields followed by order fields from order_id down. destlng,
 * destlat, lastlng and lastlat are plain doubles, so an unset coordinate reads 0 and cannot be
 * told apart from a real 0,0 point. pin is int? here but a string on loginDriverModel, and the
 * Status text sits beside the numeric statusint, so moving values between these types needs
 * conversion.
 */
namespace JalbeVel.Clases
{
    public class driversCompanyReportNew_Result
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

        /// <summary>
        /// order_id is nullable, so a row can have no order, yet incourse is a plain int that reads
        /// 0 when unset.
        /// </summary>
        public long? order_id { get; set; }
        public int incourse { get; set; }
        public string order_number { get; set; }
        public string inv_no { get; set; }
        public string DeliveredTo { get; set; }
        public string DeliveredToName { get; set; }
        public double destlng { get; set; }
        public double destlat { get; set; }
        public double lastlng { get; set; }
        public double lastlat { get; set; }

    }
}
