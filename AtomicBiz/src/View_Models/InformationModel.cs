/*
 * Holds word and character counts as plain settable long properties.
 */
namespace AtomicBiz.View_Models
{
    public class InformationModel
    {
        public long WordCount { get; set; }
        public long CharacterCount { get; set; }
    }
}
