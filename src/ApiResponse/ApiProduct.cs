/*
 * Envelope wrapping one products record as data, beside status and messaje.
 */
namespace ApiResponse
{
    public class ApiProduct
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public JalbeVel.Clases.products data { get; set; }
    }
}
