using System.Collections.Generic;
using System.Linq;
using System.Text;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.Spectra.MtSics.Tests
{
    /// <summary>
    /// 018's SicsParser: a character whose bytes arrive in two reads is decoded whole.
    /// </summary>
    public sealed class SicsParserTests
    {
        private static List<string> Parse(string text, int split)
        {
            var parser = new SicsParser();
            var commands = new List<string>();
            parser.CommandComplete += (s, e) => commands.Add(e.Command.CommandName + " " + e.Command.CommandArguments);
            byte[] data = Encoding.UTF8.GetBytes(text);
            foreach (var chunk in new[] { data.Take(split).ToArray(), data.Skip(split).ToArray() })
            {
                int offset = 0;
                Assert.True(parser.HandleCommandData(chunk, ref offset));
            }

            return commands;
        }

        [Fact]
        public void ACharacterSplitAcrossReadsIsKeptWhenTheFirstReadAlsoEndsACommand()
        {
            // The first read ends inside the "µ" of the second command.
            Assert.Equal(new[] { "S ", "XU 1 µg" }, Parse("S\r\nXU 1 µg\r\n", 9));
        }

        [Fact]
        public void AFourByteCharacterSplitBeforeAFullReadIsDecoded()
        {
            string text = "XT \U0001F600" + new string('a', 200);

            // The first read ends after three of the four bytes of the emoji.
            Assert.Equal(new[] { "XT " + text.Substring(3) }, Parse(text + "\r\n", 6));
        }
    }
}
