/*
 * Covers encoding detection from a file's bytes and recoding between UTF-8 and Windows-1252.
 * FileOf writes each byte array to a fresh temp file. Each assertion then pairs a byte pattern
 * with the encoding that TeltanoIO should report for it.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Teltano.Utils.Tests
{
    /// <summary>
    /// Rests on code page 1252 as Encoding.Default, which the README's test command sets.
    /// </summary>
    public class EncodingTests
    {
        static string FileOf(byte[] bytes)
        {
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, bytes);
            return file;
        }

        [Fact]
        public void DetectEncoding_ReadsBomThenTellsUtf8FromWindows1252()
        {
            var text = "Configuração";
            Assert.Equal(Encoding.UTF8, TeltanoIO.DetectEncoding(FileOf(Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(text)).ToArray())));
            // UTF-8 is expected with or without its BOM, and also for pure ASCII bytes.
            Assert.Equal(Encoding.UTF8, TeltanoIO.DetectEncoding(FileOf(Encoding.UTF8.GetBytes(text))));
            // "ç" and "ã" are single bytes in 1252 that do not form valid UTF-8, so code page 1252
            // is expected.
            Assert.Equal(1252, TeltanoIO.DetectEncoding(FileOf(Encoding.GetEncoding(1252).GetBytes(text))).CodePage);
            Assert.Equal(Encoding.UTF8, TeltanoIO.DetectEncoding(FileOf(Encoding.ASCII.GetBytes("plain"))));
            // An empty file gives Encoding.Default, which the class comment ties to 1252.
            Assert.Equal(Encoding.Default, TeltanoIO.DetectEncoding(FileOf(new byte[0])));
        }

        [Fact]
        public void GetEncoding_TellsEachBomAndAsciiWithoutOne()
        {
            Assert.Equal(Encoding.Unicode, TeltanoIO.GetEncoding(FileOf(new byte[] { 0xff, 0xfe, 0x41, 0 })));
            Assert.Equal(Encoding.BigEndianUnicode, TeltanoIO.GetEncoding(FileOf(new byte[] { 0xfe, 0xff, 0, 0x41 })));
            // FF FE 00 00 begins both the UTF-16 LE and the UTF-32 LE BOMs, so the UTF32 answer
            // here needs the four-byte mark to win.
            Assert.Equal(Encoding.UTF32, TeltanoIO.GetEncoding(FileOf(new byte[] { 0xff, 0xfe, 0, 0, 0x41, 0, 0, 0 })));
            // 00 00 FE FF is the big-endian UTF-32 BOM, which is code page 12001.
            Assert.Equal(12001, TeltanoIO.GetEncoding(FileOf(new byte[] { 0, 0, 0xfe, 0xff, 0, 0, 0, 0x41 })).CodePage);
            // A file with no BOM falls back to ASCII.
            Assert.Equal(Encoding.ASCII, TeltanoIO.GetEncoding(FileOf(new byte[] { 0x41 })));
        }

        [Fact]
        public void Recoding_BetweenUtf8AndWindows1252()
        {
            var mojibake = "aÃ§Ã£o"; // "ação" in UTF-8 bytes read as Windows-1252
            Assert.Equal("ação", mojibake.ToUTF8());
            Assert.Equal("ação", "ação".ToUTF8());
            Assert.Equal("ação", mojibake.ANSIToUTF8());
            Assert.Equal(mojibake, "ação".UTF8ToANSI());
            // The smiley has no 1252 code and becomes "?".
            Assert.Equal("ação ?", "ação ☺".ToANSI());
            Assert.Equal("", ((string)null).ToUTF8());
            // Diacritics go and the base letters stay.
            Assert.Equal("Acao Sao Joao", "Ação São João".RemoveAccents());
        }
    }
}
