/*
 * Response envelope: int status, string messaje, and an untyped object data payload.
 */
namespace ApiResponse
{
    public class ApiData
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public object data { get; set; }
    }
}
