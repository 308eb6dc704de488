/*
 * Two envelopes for ApisEntity.Customers: ApiCustomers carries a list and ApiCustomer a single
 * record, both beside status and messaje.
 */
using ApisEntity;
using System.Collections.Generic;

namespace ApiResponse
{
    public class ApiCustomers
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public List<Customers> data { get; set; }
    }

    public class ApiCustomer
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public ApisEntity.Customers data { get; set; }
    }
}
