/*
 * Envelope whose data is a list of api_Orders2, each with its own nested lists.
 */
using System.Collections.Generic;

namespace ApiResponse
{
    public class ApiOrders
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public List<JalbeVel.Clases.api_Orders2> data { get; set; }
    }
}
