// Stand-in for kernel32.dll's GetPrivateProfileString and WritePrivateProfileString (Windows INI
// file access), which do not exist on Mono/Linux. Managed code, written from the callers: the
// settings file Config.cfg, ZaldetorMenu.ini, ZaldetorConfig.ini and the caption (.cap) files.
// Sections and keys match without regard to case, values are trimmed, a missing file or key gives
// the default, and writes keep the rest of the file as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PrivateProfile
{
    public static class Kernel32
    {
        private static readonly object m_lock = new object();

        /// <summary>
        /// Copies the value of [sect] key in file (or def when there is none) into val, cut to
        /// size - 1 characters, and returns the number of characters copied.
        /// </summary>
        public static int GetPrivateProfileString(string sect, string key, string def, StringBuilder val, int size, string file)
        {
            string result = def ?? string.Empty;

            lock (m_lock)
            {
                List<string> lines = ReadLines(file);
                int nKeyLine = FindKey(lines, FindSection(lines, sect), key);
                if (nKeyLine >= 0)
                {
                    string line = lines[nKeyLine];
                    result = line.Substring(line.IndexOf('=') + 1).Trim();
                    // A value written in quotes is returned without them.
                    if (result.Length >= 2 && (result[0] == '"' || result[0] == '\'') && result[result.Length - 1] == result[0])
                    {
                        result = result.Substring(1, result.Length - 2);
                    }
                }
            }

            if (size <= 0)
            {
                return 0;
            }
            if (result.Length > size - 1)
            {
                result = result.Substring(0, size - 1);
            }
            val.Length = 0;
            val.Append(result);
            return result.Length;
        }

        /// <summary>
        /// Sets [sect] key=val in file, creating the file and the section when missing. A null
        /// val removes the key, a null key removes the section. Returns non-zero on success.
        /// </summary>
        public static long WritePrivateProfileString(string sect, string key, string val, string file)
        {
            if (string.IsNullOrEmpty(sect) || string.IsNullOrEmpty(file))
            {
                return 0;
            }

            try
            {
                lock (m_lock)
                {
                    List<string> lines = ReadLines(file);
                    int nSection = FindSection(lines, sect);

                    if (key == null)
                    {
                        if (nSection >= 0)
                        {
                            lines.RemoveRange(nSection, SectionEnd(lines, nSection) - nSection);
                        }
                    }
                    else
                    {
                        int nKeyLine = FindKey(lines, nSection, key);
                        if (val == null)
                        {
                            if (nKeyLine >= 0)
                            {
                                lines.RemoveAt(nKeyLine);
                            }
                        }
                        else if (nKeyLine >= 0)
                        {
                            lines[nKeyLine] = key + "=" + val;
                        }
                        else if (nSection >= 0)
                        {
                            // After the section's last non-empty line.
                            int nInsert = SectionEnd(lines, nSection);
                            while (nInsert - 1 > nSection && lines[nInsert - 1].Trim().Length == 0)
                            {
                                nInsert--;
                            }
                            lines.Insert(nInsert, key + "=" + val);
                        }
                        else
                        {
                            lines.Add("[" + sect + "]");
                            lines.Add(key + "=" + val);
                        }
                    }

                    string dir = Path.GetDirectoryName(Path.GetFullPath(file));
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.WriteAllLines(file, lines.ToArray(), new UTF8Encoding(false));
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private static List<string> ReadLines(string file)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return new List<string>();
            }
            // UTF-8 unless the file carries another byte-order mark.
            return new List<string>(File.ReadAllLines(file, Encoding.UTF8));
        }

        /// <summary>The line index of "[sect]", or -1.</summary>
        private static int FindSection(List<string> lines, string sect)
        {
            if (sect == null)
            {
                return -1;
            }
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]")
                    && string.Equals(line.Substring(1, line.Length - 2).Trim(), sect.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The index of the line after the section that starts at nSection.</summary>
        private static int SectionEnd(List<string> lines, int nSection)
        {
            int i = nSection + 1;
            while (i < lines.Count && !lines[i].TrimStart().StartsWith("["))
            {
                i++;
            }
            return i;
        }

        /// <summary>The line index of "key=..." inside the section, or -1.</summary>
        private static int FindKey(List<string> lines, int nSection, string key)
        {
            if (nSection < 0 || key == null)
            {
                return -1;
            }
            int nEnd = SectionEnd(lines, nSection);
            for (int i = nSection + 1; i < nEnd; i++)
            {
                string line = lines[i];
                int nEq = line.IndexOf('=');
                if (nEq > 0 && !line.TrimStart().StartsWith(";")
                    && string.Equals(line.Substring(0, nEq).Trim(), key.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
