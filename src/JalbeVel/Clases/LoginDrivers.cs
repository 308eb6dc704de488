/*
 * Models a driver login result: loginDriver pairs a token string with a loginDriverModel in
 * usuario, which holds profile, company, country and vehicle fields. Neither class has
 * initializers, so usuario is null until it is set, and callers must check it before reading any
 * profile value.
 */
namespace JalbeVel.Clases
{
    public class loginDriver
    {
        public string token { get; set; }
        public loginDriverModel usuario { get; set; }
    }
    /// <summary>
    /// langId, isBackend, company_id, country_id and rating are nullable and can be absent, while
    /// active and tipoTransporte read 0 when unset. This token is a separate field from
    /// loginDriver.token, so setting one does not update the other.
    /// </summary>
    public class loginDriverModel
    {
        public long id { get; set; }
        public int? langId { get; set; }
        public int? isBackend { get; set; }
        public long? company_id { get; set; }
        public long? country_id { get; set; }
        public double? rating { get; set; }
        public string country_icon { get; set; }
        public string country_name { get; set; }
        public string company_name { get; set; }
        public string company_address { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zipcode { get; set; }
        public string name { get; set; }
        public string token { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public int active { get; set; }
        public string phone { get; set; }
        public string cell { get; set; }
        public string logo { get; set; }
        public string pin { get; set; }
        public string vehicle { get; set; }
        public string placa { get; set; }
        public string licence { get; set; }
        public string document { get; set; }
        public int tipoTransporte { get; set; }
        public string azuremap { get; set; }
    }
}
