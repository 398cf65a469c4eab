namespace DORREVIK.Models
{
    /// <summary>
    /// The billing server's reply to an MKB order; status is set by paymkb.
    /// </summary>
    public class MKBCL
    {
        public string status { get; set; }
        public string amount { get; set; }
        public string signature { get; set; }
        public string oid { get; set; }
    }
}
