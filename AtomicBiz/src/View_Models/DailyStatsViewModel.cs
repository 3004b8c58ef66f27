/*
 * Holds one day's cumulative word counts for display and turns them into a daily figure by
 * subtracting the linked previous day's totals. A static switch chooses whether document, fragment
 * or combined counts are shown. Both display strings use n0 digit grouping, and negative results
 * are clamped to zero.
 */
using System;
using AtomicConst;

namespace AtomicBiz.View_Models
{
    public class DailyStatsViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so one setting applies to every instance; set it before reading the count
        /// properties.
        /// </summary>
        public static StatsType Type { get; set; }

        public DateTime Date { get; set; }
        public long DocWordCount { get; set; }
        public long FragmentsWordCount { get; set; }

        /// <summary>
        /// When null, the day's own totals are reported as its count.
        /// </summary>
        public DailyStatsViewModel PreviousDay { get; set; }

        public string DateString => AtomicConst.DateHelper.ConvertToLocalString(Date, false);

        public long WordCountInt
        {
            get
            {
                long count = 0;
                if (Type == StatsType.Document)
                {
                    count = PreviousDay == null ? DocWordCount : DocWordCount - PreviousDay.DocWordCount;
                }
                else if (Type == StatsType.Fragments)
                {
                    count = PreviousDay == null ? FragmentsWordCount : FragmentsWordCount - PreviousDay.FragmentsWordCount;
                }
                else
                {
                    // Any value other than Document or Fragments, such as All, sums both: today
                    // 1,200 + 300 against yesterday 1,000 + 200 gives 300.
                    count = PreviousDay == null ?
                        DocWordCount + FragmentsWordCount :
                        DocWordCount + FragmentsWordCount - (PreviousDay.DocWordCount + PreviousDay.FragmentsWordCount);
                }

                // A drop in totals since the previous day reports 0 rather than a negative count.
                if (count < 0)
                {
                    count = 0;
                }

                return count;
            }
        }

        public string WordCount => $"{WordCountInt:n0}";

        public string TotalWordCount
        {
            get
            {
                long count = 0;

                if (Type == StatsType.Document)
                {
                    count = DocWordCount;
                }
                else if (Type == StatsType.Fragments)
                {
                    count = FragmentsWordCount;
                }
                else
                {
                    count = DocWordCount + FragmentsWordCount;
                }

                if (count < 0)
                {
                    count = 0;
                }

                return $"{count:n0}";
            }
        }
    }

    public enum StatsType
    {
        Document = 0,
        Fragments = 1,
        All = 2
    }
}
