/*
 * Groups static helpers for a Windows desktop program: emptying a folder tree, writing a status
 * file under a fixed data folder, launching URLs, files, folders and executables, guessing a text
 * file's encoding, and string extensions. The launch methods share one pattern: they start with
 * shell execute, and on any exception they retry once without it, so a second failure reaches the
 * caller. DetectEncoding relies on GetEncoding's BOM check and, when no BOM is found, on
 * ANSIToUTF8 to test whether the bytes form valid UTF-8. The character filters share one
 * punctuation list. ValidateChar treats that list as forbidden, while DetectInvalidChars treats it
 * as accepted, along with digits, ASCII letters and code points 192 to 255.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Teltano.Utils
{
    public static class TeltanoIO
    {
        /// <summary>
        /// GravaStatus writes into this folder. As a public static field, any caller can point it
        /// elsewhere before writing.
        /// </summary>
        public static string _DadosPath = "C:\\Teltano\\AgroCAD\\Data";

        /// <summary>
        /// Deletes every file and subfolder below folder but leaves folder itself in place.
        /// </summary>
        public static void ExcluiPastasRecursivo(string folder)
        {
            try
            {
                var files = Directory.GetFiles(folder);

                foreach (var file in files)
                    File.Delete(file);

                var folders = Directory.GetDirectories(folder);

                foreach (var subfolder in folders)
                {
                    ExcluiPastasRecursivo(subfolder);
                    // Directory.Delete without the recursive flag needs an empty folder, which the
                    // recursive call above has just produced.
                    Directory.Delete(subfolder);
                }
            }
            catch
            {
                // Any exception ends the call silently. The recursive call swallows its own
                // failure, so the parent's Directory.Delete then meets a non-empty subfolder,
                // throws, and the parent stops too. One undeletable file therefore halts the whole
                // traversal and leaves the rest on disk.
                return;
            }
        }
        public static void GravaStatus(string status)
        {
            // Passing false overwrites retorno.txt on each call instead of appending. The folder
            // must already exist, or the writer throws.
            using (var swdata = new StreamWriter(_DadosPath + "\\retorno.txt", false)) { swdata.Write(status); }
        }

        public static void OpenURL(string url)
        {
            ProcessStartInfo psi = new ProcessStartInfo { FileName = url, UseShellExecute = true };

            try
            {
                Process.Start(psi);
            }
            catch
            {
                // Retries without shell execute. If this second start also fails, its exception
                // reaches the caller.
                psi.UseShellExecute = false;

                Process.Start(psi);
            }
        }

        public static void OpenFileOrFolder(String spath, String sargs = "")
        {
            ProcessStartInfo psi = new ProcessStartInfo { FileName = spath, UseShellExecute = true };

            try
            {
                // File.GetAttributes throws for a path that does not exist. Control then goes to
                // the catch block, where the same call throws again and propagates.
                if ((File.GetAttributes(spath) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    // Folders are opened without arguments; sargs applies only to files.
                    Process.Start(psi);
                }
                else
                {
                    // Arguments that are blank or only whitespace are left unset.
                    if (sargs.Trim().Length > 0)
                        psi.Arguments = sargs;

                    Process.Start(psi);
                }
            }
            catch
            {
                psi.UseShellExecute = false;

                if ((File.GetAttributes(spath) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    Process.Start(psi);
                }
                else
                {
                    if (sargs.Trim().Length > 0)
                        psi.Arguments = sargs;

                    Process.Start(psi);
                }
            }
        }

        public static Int32 OpenEXE(String spath, String sargs = "", Boolean waitForExit = false)
        {
            Process p = null;
            var psi = new ProcessStartInfo { FileName = spath, UseShellExecute = true };

            try
            {
                if ((File.GetAttributes(spath) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    // With shell execute, starting a folder or document may return null. There is
                    // then no process to wait for, and -1 is returned.
                    p = Process.Start(psi);

                    if (waitForExit)
                        p?.WaitForExit();
                }
                else
                {
                    if (sargs.Trim().Length > 0)
                        psi.Arguments = sargs;

                    p = Process.Start(psi);

                    if (waitForExit)
                        p?.WaitForExit();
                }
            }
            catch
            {
                psi.UseShellExecute = false;

                if ((File.GetAttributes(spath) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    p = Process.Start(psi);

                    if (waitForExit)
                        p.WaitForExit();
                }
                else
                {
                    if (sargs.Trim().Length > 0)
                        psi.Arguments = sargs;

                    p = Process.Start(psi);

                    if (waitForExit)
                        p.WaitForExit();
                }
            }

            // using accepts a null p. When waiting, the result is the exit code, or -1 if no
            // process object came back. When not waiting, the result is 0 if a process object came
            // back and -1 otherwise, so 0 means only that something started.
            using (p)
            {
                if (waitForExit)
                    return p != null ? p.ExitCode : -1;
                else
                {
                    if (p != null)
                        return 0;
                    else
                        return -1;
                }
            }
        }

        #region encoding
        public static Encoding GetEncoding(string filename)
        {
            // Read the BOM
            var bom = new byte[4];
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                // Reads at most four bytes. A shorter file leaves the rest of bom as zero, so a
                // two-byte file FF FE still matches UTF-16LE below.
                file.Read(bom, 0, 4);
            }

            // Analyze the BOM
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
            // UTF-32LE must be tested before UTF-16LE, because its BOM FF FE 00 00 begins with the
            // UTF-16LE BOM FF FE.
            if (bom[0] == 0xff && bom[1] == 0xfe && bom[2] == 0 && bom[3] == 0) return Encoding.UTF32; //UTF-32LE
            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return new UTF32Encoding(true, true); //UTF-32BE

            // We actually have no idea what the encoding is if we reach this point, so
            // you may wish to return null instead of defaulting to ASCII
            return Encoding.ASCII;
        }

        public static Encoding DetectEncoding(string file)
        {
            // Attempt to detect encoding by BOM
            Encoding encoding = GetEncoding(file);
            // Encoding.ASCII doubles as "no BOM found", so a file with a recognised BOM returns
            // here without being read further.
            if (encoding != Encoding.ASCII)
                return encoding;

            // Default charset encoding to Windows-1252
            Encoding charset = Encoding.GetEncoding(1252);

            // Read the whole file
            var buf = File.ReadAllText(file, charset);
            // An empty file yields Encoding.Default.
            if (string.IsNullOrEmpty(buf))
                return Encoding.Default;

            // Case: ASCII
            if (!buf.Any(ch => ch == '\uFFFD'))
            {
                // Encoding the text to Windows-1252 bytes and decoding them as UTF-8 yields U+FFFD
                // wherever the bytes are not valid UTF-8. A file holding C3 A9 reads as "Ã©" and
                // decodes back to "é", so UTF-8 is returned. A lone E9 ("é" in 1252) is invalid
                // UTF-8, so Windows-1252 is returned. Pure ASCII passes both ways and gives UTF-8.
                var utf8Text = buf.ANSIToUTF8();
                if (utf8Text.Any(ch => ch == '\uFFFD'))
                    return charset;

                return Encoding.UTF8;
            }
            else
                return Encoding.UTF8;
        }
        #endregion
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Only text that DetectInvalidChars flags is changed: its bytes under Encoding.Default are
        /// reread as UTF-8. With Encoding.Default as Windows-1252, "Ã©" is flagged by '©' (169,
        /// outside the accepted ranges) and becomes "é". Text made only of letters and listed
        /// punctuation comes back unchanged.
        /// </summary>
        public static string ToUTF8(this string texto)
        {
            if (String.IsNullOrEmpty(texto))
                return "";

            string texto2 = texto;

            if (texto.DetectInvalidChars())
                texto2 = Encoding.UTF8.GetString(Encoding.Default.GetBytes(texto));

            return texto2;
        }

        /// <summary>
        /// Treats each character as one Windows-1252 byte and reads those bytes as UTF-8, so "Ã©"
        /// becomes "é". Invalid sequences come back as U+FFFD, which DetectEncoding relies on.
        /// </summary>
        public static string ANSIToUTF8(this string texto)
        {
            if (String.IsNullOrEmpty(texto))
                return "";

            Encoding ansiEncoding = Encoding.GetEncoding(1252);
            return Encoding.UTF8.GetString(ansiEncoding.GetBytes(texto));
        }

        public static string ToANSI(this string texto)
        {
            if (String.IsNullOrEmpty(texto))
                return "";

            // Rereads the text's Encoding.Default bytes as Windows-1252. Where Encoding.Default is
            // Windows-1252 itself, the text comes back the same.
            return Encoding.GetEncoding(1252).GetString(Encoding.Default.GetBytes(texto));
        }

        public static string UTF8ToANSI(this string texto)
        {
            if (String.IsNullOrEmpty(texto))
                return "";

            // Reverses ANSIToUTF8: "é" gives UTF-8 bytes C3 A9, which read as Windows-1252 become
            // "Ã©".
            return Encoding.GetEncoding(1252).GetString(Encoding.UTF8.GetBytes(texto));
        }


        public static string RemoveAccents(this string text)
        {
            StringBuilder sbReturn = new StringBuilder();
            // FormD splits a letter such as "é" into "e" plus a combining acute accent. The accent
            // is a NonSpacingMark and is dropped below, giving "e". Letters with no decomposition,
            // such as "ß", pass through unchanged.
            var arrayText = text.Normalize(NormalizationForm.FormD).ToCharArray();
            foreach (char letter in arrayText)
            {
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(letter) != System.Globalization.UnicodeCategory.NonSpacingMark)
                    sbReturn.Append(letter);
            }
            return sbReturn.ToString();
        }

        public static bool DetectInvalidChars(this string s)
        {
            if (String.IsNullOrEmpty(s)) return false;

            // True when any character falls outside the listed punctuation, ASCII digits and
            // letters, and code points 192 to 255; that range also takes in × and ÷. "Ação" gives
            // false, since ç and ã fall in that range, while "©" gives true.
            return s.Any(ch => !"\r\n\t .,;:-_!\"'?()[]{}&%$§=*+~#@|<>äöüÄÖÜß/\\^€".Contains(ch) &&
                              (!(ch >= '0' && ch <= '9') && !(ch >= 192 && ch <= 255) && !(ch >= 'a' && ch <= 'z') && !(ch >= 'A' && ch <= 'Z')));
        }

        public static char ValidateChar(char ch, List<string> allowed = null)
        {
            char newCh = ch;

            // Here the punctuation list is the set to remove. A character found in it, unless it
            // is a digit, ASCII letter or code point 192 to 255, gives '\0'; any other character
            // comes back as is.
            var specialChars = "\r\n\t .,;:-_!\"'?()[]{}&%$§=*+~#@|<>äöüÄÖÜß/\\^€";

            if (allowed != null)
            {
                foreach (var item in allowed)
                {
                    // Each allowed entry is cut from the list as a substring, so allowed ["-"]
                    // keeps hyphens. A multi-character entry takes effect only where it appears
                    // contiguously in the list.
                    specialChars = specialChars.Replace(item, "");
                }
            }

            if (!specialChars.Contains(ch) ||
                (ch >= '0' && ch <= '9') ||
                (ch >= 192 && ch <= 255) ||
                (ch >= 'a' && ch <= 'z') ||
                (ch >= 'A' && ch <= 'Z'))
                newCh = ch;
            else
                newCh = '\0';

            return newCh;
        }

        public static char ValidateChar(char ch, char replace, List<string> allowed = null)
        {
            char newCh = ch;

            var specialChars = "\r\n\t .,;:-_!\"'?()[]{}&%$§=*+~#@|<>äöüÄÖÜß/\\^€";

            if (allowed != null)
            {
                foreach (var item in allowed)
                {
                    specialChars = specialChars.Replace(item, "");
                }
            }

            // Same test as the other overload, but forbidden characters become replace instead of
            // '\0'.
            if (!specialChars.Contains(ch) ||
                (ch >= '0' && ch <= '9') ||
                (ch >= 192 && ch <= 255) ||
                (ch >= 'a' && ch <= 'z') ||
                (ch >= 'A' && ch <= 'Z'))
                newCh = ch;
            else if (!String.IsNullOrEmpty(replace.ToString()))
                newCh = replace;
            else
                newCh = '\0';

            return newCh;
        }

        public static string ValidateString(string str, List<string> allowed = null)
        {
            string newStr = String.Empty;

            // Builds the result by dropping each character that ValidateChar maps to '\0'. A null
            // str throws here.
            foreach (char ch in str)
            {
                var newCh = ValidateChar(ch, allowed);

                if (newCh != '\0')
                    newStr += newCh;
            }

            return newStr;
        }

        public static string ValidateString(string str, string replace, List<string> allowed = null)
        {
            if (!String.IsNullOrEmpty(replace))
            {
                // Only the first character of replace is used. It is added to allowed, which keeps
                // that character's own occurrences in str unchanged. When a list is passed in, the
                // caller's list itself gains the entry.
                var replaceChar = replace.Substring(0, 1);

                if (allowed != null)
                {
                    if (!allowed.Contains(replaceChar))
                        allowed.Add(replaceChar);
                }
                else
                    allowed = new List<string> { replaceChar };
            }

            string newStr = String.Empty;

            foreach (char ch in str)
            {
                // With a replacement, forbidden characters become replace[0] instead of being
                // dropped.
                var newCh = String.IsNullOrEmpty(replace) ? ValidateChar(ch, allowed) : ValidateChar(ch, replace[0], allowed);

                if (newCh != '\0')
                    newStr += newCh;
            }

            return newStr;
        }

        public static bool ContainsAny(this string source, string toCheck, StringComparison comp)
        {
            // With a null source, the lifted comparison null >= 0 is false, so the result is
            // false. An empty toCheck matches at index 0 and gives true.
            return source?.IndexOf(toCheck, comp) >= 0;
        }

        public static bool ContainsAny(this string source, List<string> toCheck, StringComparison comp = StringComparison.CurrentCultureIgnoreCase)
        {
            // Returns true at the first entry found; an empty list gives false.
            foreach (var item in toCheck)
            {
                if (source.ContainsAny(item, comp))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Whatever name is returned has been added to LCurvesNames, so a later call with the same
        /// name gets a numbered variant. A null or empty objName takes baseName.
        /// </summary>
        public static string GenerateSequenceName(this string objName, string baseName, ref List<string> LCurvesNames)
        {
            if (String.IsNullOrEmpty(objName))
                objName = baseName;

            if (!LCurvesNames.Contains(objName))
                LCurvesNames.Add(objName);
            else
            {
                // Counts every name that starts with objName, not only earlier numbered copies.
                // With ["Curve", "Curve 2"] a second "Curve" becomes "Curve 3". An unrelated
                // "Curves" also raises the count; a number already in the list is passed over.
                var count = LCurvesNames.FindAll(x => x.StartsWith(objName)).Count;
                while (LCurvesNames.Contains(objName + " " + (count + 1).ToString()))
                    count++;

                objName += " " + (count + 1).ToString();

                LCurvesNames.Add(objName);
            }

            return objName;
        }
    }
}
