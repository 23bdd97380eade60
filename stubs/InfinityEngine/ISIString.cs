// Replacement for the localization package's InfinityEngine.Localization.ISIString: a string
// key; no translations are here.
namespace InfinityEngine.Localization
{
    public class ISIString
    {
        public readonly string key;

        public ISIString(string key) { this.key = key; }
    }
}
