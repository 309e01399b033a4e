using System.Globalization;

namespace Norremex.Languages
{
    /// <summary>
    /// A language the program has a file for, named by its culture ("en-US").
    /// </summary>
    public class LanguageInfo
    {
        private LanguageInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Throws ArgumentException for a name that is no culture.
        /// </summary>
        public static LanguageInfo GetLanguageInfo(string name)
        {
            return new LanguageInfo(CultureInfo.GetCultureInfo(name).Name);
        }

        public override bool Equals(object obj)
        {
            LanguageInfo other = obj as LanguageInfo;
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
