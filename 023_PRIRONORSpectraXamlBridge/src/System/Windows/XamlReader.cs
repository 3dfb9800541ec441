/*
 * Reads XAML text and rewrites it. Relative Source and ImageSource values are made absolute
 * against the directory of the executing assembly's first module. Dots inside dotted Binding paths
 * become '@'. The path overload opens and disposes its own reader.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Windows
{
    public sealed class XamlReader
    {
        private static readonly string Prefix = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
        /// <summary>
        /// The lookahead skips values that start with '{', so markup extensions are left as they
        /// are.
        /// </summary>
        private static readonly Regex ImageSourceLinks = new Regex(@"(ImageSource=\"")(?!\{)(.*?)(\"")");
        /// <summary>
        /// This also hits the tail of ImageSource values that were already rewritten, but combining
        /// with a rooted path leaves that path unchanged.
        /// </summary>
        private static readonly Regex SourceLinks = new Regex(@"(Source=\"")(?!\{)(.*?)(\"")");
        private static readonly Regex HierarchicalBindings = new Regex(@"(\{Binding)[^\""]*(Path=)?\w*(\.\w*)+[,\}]+");
        private static readonly MatchEvaluator Match = AbsolutifyLink;

        private XamlReader() { }

        public static string Read(string absolutePath)
        {
            using (var reader = new StreamReader(absolutePath))
            {
                return Read(reader);
            }
        }

        public static string Read(TextReader xamlStream)
        {
            var data = xamlStream.ReadToEnd();
            data = ImageSourceLinks.Replace(data, Match);
            data = SourceLinks.Replace(data, Match);
            // For example, {Binding Path=A.B} becomes {Binding Path=A@B}.
            data = HierarchicalBindings.Replace(data, (match => match.ToString().Replace(".", "@")));
            return data;
        }


        /// <summary>
        /// For example, Source="img/a.png" becomes Source="&lt;dir&gt;/img/a.png", where group 2
        /// holds the relative path.
        /// </summary>
        private static string AbsolutifyLink(Match m)
        {
            var result = new StringBuilder();
            result.Append(m.Groups[1].ToString());
            result.Append(Path.Combine(Prefix, m.Groups[2].ToString()));
            result.Append(m.Groups[3].ToString());
            return result.ToString();
        }
    }
}
