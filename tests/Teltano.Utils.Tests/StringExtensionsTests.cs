/*
 * Checks the name-cleaning helpers. DetectInvalidChars flags characters outside an accepted set.
 * ValidateChar drops or replaces special characters unless they are allowed, and ValidateString
 * does the same across a whole string. ContainsAny matches words, and GenerateSequenceName numbers
 * repeated names.
 */
using System.Collections.Generic;
using Xunit;

namespace Teltano.Utils.Tests
{
    public class StringExtensionsTests
    {
        [Fact]
        public void DetectInvalidChars_FlagsCharsOutsideAcceptedSet()
        {
            // Accented letters, digits, underscore, spaces and parentheses are accepted, and an
            // empty string has nothing to flag.
            Assert.False("Lote_12 (São João)".DetectInvalidChars());
            Assert.True("Lote ☺".DetectInvalidChars());
            Assert.False("".DetectInvalidChars());
        }

        [Fact]
        public void ValidateChar_DropsOrReplacesSpecialCharsUnlessAllowed()
        {
            Assert.Equal('a', StringExtensions.ValidateChar('a'));
            // '\0' marks a dropped character.
            Assert.Equal('\0', StringExtensions.ValidateChar('#'));
            Assert.Equal('#', StringExtensions.ValidateChar('#', new List<string> { "#" }));
            Assert.Equal('_', StringExtensions.ValidateChar('#', '_'));
            Assert.Equal('#', StringExtensions.ValidateChar('#', '_', new List<string> { "#" }));
        }

        [Fact]
        public void ValidateString_CleansNameAndAllowsTheReplacement()
        {
            Assert.Equal("Lote12", StringExtensions.ValidateString("Lote #12"));
            Assert.Equal("Lote 12", StringExtensions.ValidateString("Lote #12", new List<string> { " " }));

            var allowed = new List<string>();
            // The space and the '#' each become '_', giving two underscores. The call also adds
            // "_" to allowed, so the replacement itself passes.
            Assert.Equal("Lote__12", StringExtensions.ValidateString("Lote #12", "_", allowed));
            Assert.Equal(new List<string> { "_" }, allowed);
            // An empty replacement drops characters, as the form without one does.
            Assert.Equal("Lote12", StringExtensions.ValidateString("Lote #12", ""));
        }

        [Fact]
        public void ContainsAny_FindsAnyWord()
        {
            // Matching ignores case, so "NÍVEL" finds "Nível".
            Assert.True("Curva de Nível".ContainsAny(new List<string> { "lote", "NÍVEL" }));
            Assert.False("Curva de Nível".ContainsAny(new List<string> { "lote" }));
            // With Ordinal, case counts, and a null string gives false.
            Assert.False("Curva".ContainsAny("curva", System.StringComparison.Ordinal));
            Assert.False(((string)null).ContainsAny("x", System.StringComparison.Ordinal));
        }

        [Fact]
        public void GenerateSequenceName_NumbersRepeatedNames()
        {
            var names = new List<string> { "Curva" };

            // The result is added to names through ref, and an empty name takes the default "Obj".
            Assert.Equal("Curva 2", "Curva".GenerateSequenceName("Obj", ref names));
            Assert.Equal("Obj", "".GenerateSequenceName("Obj", ref names));
            Assert.Equal(new List<string> { "Curva", "Curva 2", "Obj" }, names);

            names = new List<string> { "Curva", "Curva 3" };
            // The number follows the highest one in use (3 gives 4), not the free 2.
            Assert.Equal("Curva 4", "Curva".GenerateSequenceName("Obj", ref names));
        }
    }
}
