namespace DORREVIK.Models
{
    /// <summary>
    /// The subscriber's account as the userstat API returns it; status and uID are set by AuthPage.
    /// </summary>
    public class UAcc
    {
        public string status { get; set; }
        public string uID { get; set; }
        public string Su_Id { get; set; }
        public string userFullName { get; set; }
        public string userBalance { get; set; }
        public string userState { get; set; }
        public string tarifName { get; set; }
        public string tarifPrice { get; set; }
        public string tarifEnd { get; set; }
        public string tarifEndDay { get; set; }
    }
}
