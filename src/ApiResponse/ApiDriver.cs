/*
 * Same status and messaje envelope, carrying a single ApisEntity.AddDriver as data.
 */
namespace ApiResponse
{
    public class ApiDriver
    {
        public int status { get; set; }
        public string messaje { get; set; }
        public ApisEntity.AddDriver data { get; set; }
    }
}
