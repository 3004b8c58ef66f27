namespace AtomicBiz.View_Models
{
    /// <summary>
    /// One month's chart of daily word counts, known to the web API by its UniqueId.
    /// </summary>
    public class ChartViewModel
    {
        public string UniqueId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public string Caption => string.Format("{0}-{1:00}", Year, Month);
    }
}
