/*
 * Holds two settable 64-bit counts, for words and characters, without validation.
 */
namespace Scribbler.Code.Common
{
    public class InformationModel
    {
        public long WordCount { get; set; }
        public long CharacterCount { get; set; }
    }
}
