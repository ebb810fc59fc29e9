/*
 * Serves strings from a text table embedded in the assembly as the resource "va.apa.tsv". Each
 * public static accessor is tied to one fixed table index. It first checks the gte cache array; on
 * a miss it calls gtf. On its first use, gtf reads the whole resource into the texts dictionary,
 * then looks up the index and writes the result back into gte. After that the dictionary and the
 * filled slot serve later calls, so the resource is read once per successful load and each
 * accessor resolves its entry once.
 */
using System.Runtime.InteropServices;

namespace va
{
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal partial class apa
{
  /// <summary>
  /// Every accessor has this same shape, and the first argument to gtf repeats the gte index it
  /// reads, so the two must change together. With a mismatch, gtf would fill a different slot, and
  /// the slot read here would stay null and miss on every call.
  /// </summary>
  public static string pO()
  {
    // The null-coalescing check is what makes the cache work. A slot stays null until gtf fills
    // it, and gtf always stores a non-null value, so after one miss this returns straight from the
    // array.
    return apa.gte[1640] ?? apa.gtf(1640, 48175, 4);
  }

  public static string QJ()
  {
    return apa.gte[1682] ?? apa.gtf(1682, 49609, 3);
  }

  public static string QP()
  {
    return apa.gte[1694] ?? apa.gtf(1694, 49996, 5);
  }

  public static string Qp()
  {
    return apa.gte[1695] ?? apa.gtf(1695, 50001, 104);
  }

  public static string QQ()
  {
    return apa.gte[1696] ?? apa.gtf(1696, 50105, 7);
  }

  public static string Qq()
  {
    return apa.gte[1697] ?? apa.gtf(1697, 50112, 6);
  }

  public static string QR()
  {
    return apa.gte[1698] ?? apa.gtf(1698, 50118, 47);
  }

  public static string Qr()
  {
    return apa.gte[1699] ?? apa.gtf(1699, 50165, 27);
  }

  public static string QS()
  {
    return apa.gte[1700] ?? apa.gtf(1700, 50192, 45);
  }

  public static string Qs()
  {
    return apa.gte[1701] ?? apa.gtf(1701, 50237, 46);
  }

  public static string QT()
  {
    return apa.gte[1702] ?? apa.gtf(1702, 50283, 10);
  }

  public static string Qt()
  {
    return apa.gte[1703] ?? apa.gtf(1703, 50293, 11);
  }

  public static string QU()
  {
    return apa.gte[1704] ?? apa.gtf(1704, 50304, 17);
  }

  public static string Qu()
  {
    return apa.gte[1705] ?? apa.gtf(1705, 50321, 5);
  }

  public static string QV()
  {
    return apa.gte[1706] ?? apa.gtf(1706, 50326, 5);
  }

  /// <summary>
  /// Indices are not contiguous across accessors, as with the jump from 1706 to 1724 here. gte is
  /// sized past the highest index, so slots in the gaps just stay null unless something reads them.
  /// </summary>
  public static string qE()
  {
    return apa.gte[1724] ?? apa.gtf(1724, 50925, 2);
  }

  public static string qK()
  {
    return apa.gte[1736] ?? apa.gtf(1736, 51311, 8);
  }

  public static string qk()
  {
    return apa.gte[1737] ?? apa.gtf(1737, 51319, 13);
  }

  public static string qL()
  {
    return apa.gte[1738] ?? apa.gtf(1738, 51332, 5);
  }

  public static string ql()
  {
    return apa.gte[1739] ?? apa.gtf(1739, 51337, 5);
  }

  public static string qM()
  {
    return apa.gte[1740] ?? apa.gtf(1740, 51342, 4);
  }

  public static string qm()
  {
    return apa.gte[1741] ?? apa.gtf(1741, 51346, 7);
  }

  public static string qN()
  {
    return apa.gte[1742] ?? apa.gtf(1742, 51353, 6);
  }

  public static string qV()
  {
    return apa.gte[1758] ?? apa.gtf(1758, 51882, 4);
  }

  public static string Ro()
  {
    return apa.gte[1797] ?? apa.gtf(1797, 53212, 20);
  }

  public static string RP()
  {
    return apa.gte[1798] ?? apa.gtf(1798, 53232, 26);
  }

  public static string Rp()
  {
    return apa.gte[1799] ?? apa.gtf(1799, 53258, 9);
  }

  public static string RQ()
  {
    return apa.gte[1800] ?? apa.gtf(1800, 53267, 5);
  }

  public static string Rq()
  {
    return apa.gte[1801] ?? apa.gtf(1801, 53272, 23);
  }

  public static string RR()
  {
    return apa.gte[1802] ?? apa.gtf(1802, 53295, 26);
  }

  public static string Rr()
  {
    return apa.gte[1803] ?? apa.gtf(1803, 53321, 21);
  }

  public static string RS()
  {
    return apa.gte[1804] ?? apa.gtf(1804, 53342, 9);
  }

  public static string Rs()
  {
    return apa.gte[1805] ?? apa.gtf(1805, 53351, 34);
  }

  public static string rQ()
  {
    return apa.gte[1852] ?? apa.gtf(1852, 54991, 10);
  }

  public static string rq()
  {
    return apa.gte[1853] ?? apa.gtf(1853, 55001, 19);
  }

  public static string rr()
  {
    return apa.gte[1855] ?? apa.gtf(1855, 55055, 28);
  }

  public static string rs()
  {
    return apa.gte[1857] ?? apa.gtf(1857, 55117, 4);
  }

  public static string rt()
  {
    return apa.gte[1859] ?? apa.gtf(1859, 55156, 29);
  }

  public static string rU()
  {
    return apa.gte[1860] ?? apa.gtf(1860, 55185, 71);
  }

  public static string ru()
  {
    return apa.gte[1861] ?? apa.gtf(1861, 55256, 77);
  }

  public static string SA()
  {
    return apa.gte[1872] ?? apa.gtf(1872, 55682, 17);
  }

  public static string sK()
  {
    return apa.gte[1944] ?? apa.gtf(1944, 58177, 12);
  }

  public static string sk()
  {
    return apa.gte[1945] ?? apa.gtf(1945, 58189, 7);
  }

  public static string sL()
  {
    return apa.gte[1946] ?? apa.gtf(1946, 58196, 6);
  }

  public static string sv()
  {
    return apa.gte[1967] ?? apa.gtf(1967, 58900, 22);
  }

  /// <summary>
  /// A key absent from the resource does not throw: gtf caches an empty string, so this returns ""
  /// rather than null.
  /// </summary>
  public static string Um()
  {
    return apa.gte[2105] ?? apa.gtf(2105, 63704, 11);
  }

  public static string UN()
  {
    return apa.gte[2106] ?? apa.gtf(2106, 63715, 45);
  }

  public static string UV()
  {
    return apa.gte[2122] ?? apa.gtf(2122, 64283, 20);
  }

  public static string Uv()
  {
    return apa.gte[2123] ?? apa.gtf(2123, 64303, 39);
  }

  public static string UW()
  {
    return apa.gte[2124] ?? apa.gtf(2124, 64342, 59);
  }

  public static string Uw()
  {
    return apa.gte[2125] ?? apa.gtf(2125, 64401, 64);
  }

  public static string UX()
  {
    return apa.gte[2126] ?? apa.gtf(2126, 64465, 33);
  }

  public static string Ux()
  {
    return apa.gte[2127] ?? apa.gtf(2127, 64498, 20);
  }

  public static string UY()
  {
    return apa.gte[2128] ?? apa.gtf(2128, 64518, 32);
  }

  public static string Uy()
  {
    return apa.gte[2129] ?? apa.gtf(2129, 64550, 33);
  }

  public static string UZ()
  {
    return apa.gte[2130] ?? apa.gtf(2130, 64583, 83);
  }

  public static string Uz()
  {
    return apa.gte[2131] ?? apa.gtf(2131, 64666, 94);
  }

  public static string uA()
  {
    return apa.gte[2132] ?? apa.gtf(2132, 64760, 44);
  }

  public static string ua()
  {
    return apa.gte[2133] ?? apa.gtf(2133, 64804, 51);
  }

  public static string uB()
  {
    return apa.gte[2134] ?? apa.gtf(2134, 64855, 58);
  }

  public static string ub()
  {
    return apa.gte[2135] ?? apa.gtf(2135, 64913, 13);
  }

  public static string uC()
  {
    return apa.gte[2136] ?? apa.gtf(2136, 64926, 8);
  }

  public static string uc()
  {
    return apa.gte[2137] ?? apa.gtf(2137, 64934, 13);
  }

  public static string uD()
  {
    return apa.gte[2138] ?? apa.gtf(2138, 64947, 8);
  }

  public static string ud()
  {
    return apa.gte[2139] ?? apa.gtf(2139, 64955, 7);
  }

  public static string uE()
  {
    return apa.gte[2140] ?? apa.gtf(2140, 64962, 9);
  }

  public static string ue()
  {
    return apa.gte[2141] ?? apa.gtf(2141, 64971, 8);
  }

  /// <summary>
  /// Long or short, every entry comes from one line of the resource, so text spanning several lines
  /// must be stored there with \n escapes, which gtf expands.
  /// </summary>
  public static string uF()
  {
    return apa.gte[2142] ?? apa.gtf(2142, 64979, 226);
  }

  public static string uf()
  {
    return apa.gte[2143] ?? apa.gtf(2143, 65205, 56);
  }

  public static string uG()
  {
    return apa.gte[2144] ?? apa.gtf(2144, 65261, 10);
  }

  public static string ug()
  {
    return apa.gte[2145] ?? apa.gtf(2145, 65271, 28);
  }

  public static string uH()
  {
    return apa.gte[2146] ?? apa.gtf(2146, 65299, 66);
  }

  public static string uh()
  {
    return apa.gte[2147] ?? apa.gtf(2147, 65365, 55);
  }

  public static string uI()
  {
    return apa.gte[2148] ?? apa.gtf(2148, 65420, 82);
  }

  public static string ui()
  {
    return apa.gte[2149] ?? apa.gtf(2149, 65502, 52);
  }

  public static string uJ()
  {
    return apa.gte[2150] ?? apa.gtf(2150, 65554, 18);
  }

  public static string uj()
  {
    return apa.gte[2151] ?? apa.gtf(2151, 65572, 18);
  }

  public static string uK()
  {
    return apa.gte[2152] ?? apa.gtf(2152, 65590, 9);
  }

  public static string uk()
  {
    return apa.gte[2153] ?? apa.gtf(2153, 65599, 20);
  }

  public static string uL()
  {
    return apa.gte[2154] ?? apa.gtf(2154, 65619, 13);
  }

  public static string ul()
  {
    return apa.gte[2155] ?? apa.gtf(2155, 65632, 34);
  }

  public static string uM()
  {
    return apa.gte[2156] ?? apa.gtf(2156, 65666, 5);
  }

  public static string um()
  {
    return apa.gte[2157] ?? apa.gtf(2157, 65671, 6);
  }

  public static string uN()
  {
    return apa.gte[2158] ?? apa.gtf(2158, 65677, 34);
  }

  public static string un()
  {
    return apa.gte[2159] ?? apa.gtf(2159, 65711, 44);
  }

  public static string uO()
  {
    return apa.gte[2160] ?? apa.gtf(2160, 65755, 18);
  }

  public static string uo()
  {
    return apa.gte[2161] ?? apa.gtf(2161, 65773, 19);
  }

  public static string uP()
  {
    return apa.gte[2162] ?? apa.gtf(2162, 65792, 17);
  }

  public static string up()
  {
    return apa.gte[2163] ?? apa.gtf(2163, 65809, 23);
  }

  public static string uQ()
  {
    return apa.gte[2164] ?? apa.gtf(2164, 65832, 52);
  }

  public static string uq()
  {
    return apa.gte[2165] ?? apa.gtf(2165, 65884, 16);
  }

  public static string uR()
  {
    return apa.gte[2166] ?? apa.gtf(2166, 65900, 12);
  }

  public static string ur()
  {
    return apa.gte[2167] ?? apa.gtf(2167, 65912, 9);
  }

  public static string uS()
  {
    return apa.gte[2168] ?? apa.gtf(2168, 65921, 12);
  }

  public static string us()
  {
    return apa.gte[2169] ?? apa.gtf(2169, 65933, 3);
  }

  public static string uT()
  {
    return apa.gte[2170] ?? apa.gtf(2170, 65936, 5);
  }

  public static string ut()
  {
    return apa.gte[2171] ?? apa.gtf(2171, 65941, 33);
  }

  public static string uU()
  {
    return apa.gte[2172] ?? apa.gtf(2172, 65974, 21);
  }

  public static string uu()
  {
    return apa.gte[2173] ?? apa.gtf(2173, 65995, 13);
  }

  public static string uV()
  {
    return apa.gte[2174] ?? apa.gtf(2174, 66008, 12);
  }

  public static string uv()
  {
    return apa.gte[2175] ?? apa.gtf(2175, 66020, 11);
  }

  public static string uW()
  {
    return apa.gte[2176] ?? apa.gtf(2176, 66031, 7);
  }

  public static string uw()
  {
    return apa.gte[2177] ?? apa.gtf(2177, 66038, 34);
  }

  public static string uX()
  {
    return apa.gte[2178] ?? apa.gtf(2178, 66072, 11);
  }

  public static string ux()
  {
    return apa.gte[2179] ?? apa.gtf(2179, 66083, 13);
  }

  public static string uY()
  {
    return apa.gte[2180] ?? apa.gtf(2180, 66096, 13);
  }

  public static string uy()
  {
    return apa.gte[2181] ?? apa.gtf(2181, 66109, 14);
  }

  public static string uZ()
  {
    return apa.gte[2182] ?? apa.gtf(2182, 66123, 34);
  }

  /// <summary>
  /// Accessors may be called in any order; whichever runs first triggers the resource load that all
  /// of them then share.
  /// </summary>
  public static string uz()
  {
    return apa.gte[2183] ?? apa.gtf(2183, 66157, 210);
  }

  public static string VA()
  {
    return apa.gte[2184] ?? apa.gtf(2184, 66367, 23);
  }

  public static string Va()
  {
    return apa.gte[2185] ?? apa.gtf(2185, 66390, 9);
  }

  public static string VB()
  {
    return apa.gte[2186] ?? apa.gtf(2186, 66399, 19);
  }

  public static string Vb()
  {
    return apa.gte[2187] ?? apa.gtf(2187, 66418, 10);
  }

  public static string VC()
  {
    return apa.gte[2188] ?? apa.gtf(2188, 66428, 11);
  }

  public static string Vc()
  {
    return apa.gte[2189] ?? apa.gtf(2189, 66439, 106);
  }

  public static string VD()
  {
    return apa.gte[2190] ?? apa.gtf(2190, 66545, 4);
  }

  public static string Vd()
  {
    return apa.gte[2191] ?? apa.gtf(2191, 66549, 40);
  }

  public static string VE()
  {
    return apa.gte[2192] ?? apa.gtf(2192, 66589, 30);
  }

  public static string Ve()
  {
    return apa.gte[2193] ?? apa.gtf(2193, 66619, 13);
  }

  public static string VF()
  {
    return apa.gte[2194] ?? apa.gtf(2194, 66632, 15);
  }

  public static string Vf()
  {
    return apa.gte[2195] ?? apa.gtf(2195, 66647, 12);
  }

  public static string VG()
  {
    return apa.gte[2196] ?? apa.gtf(2196, 66659, 5);
  }

  public static string Vg()
  {
    return apa.gte[2197] ?? apa.gtf(2197, 66664, 37);
  }

  public static string VH()
  {
    return apa.gte[2198] ?? apa.gtf(2198, 66701, 3);
  }

  public static string Vh()
  {
    return apa.gte[2199] ?? apa.gtf(2199, 66704, 8);
  }

  public static string VI()
  {
    return apa.gte[2200] ?? apa.gtf(2200, 66712, 31);
  }

  public static string Vi()
  {
    return apa.gte[2201] ?? apa.gtf(2201, 66743, 63);
  }

  public static string VJ()
  {
    return apa.gte[2202] ?? apa.gtf(2202, 66806, 76);
  }

  public static string Vj()
  {
    return apa.gte[2203] ?? apa.gtf(2203, 66882, 25);
  }

  public static string VK()
  {
    return apa.gte[2204] ?? apa.gtf(2204, 66907, 21);
  }

  public static string Vk()
  {
    return apa.gte[2205] ?? apa.gtf(2205, 66928, 9);
  }

  /// <summary>
  /// Index 2206 is the last slot gte can hold, since the array is created with 2207 entries; an
  /// accessor using a higher index would throw IndexOutOfRangeException at the gte read.
  /// </summary>
  public static string VL()
  {
    return apa.gte[2206] ?? apa.gtf(2206, 66937, 19);
  }

  /// <summary>
  /// Per-index result cache, one slot for each key from 0 to 2206. A null slot means not yet
  /// resolved; an empty string means resolved but not found in the resource.
  /// </summary>
  private static readonly string[] gte = new string[2207];
  /// <summary>
  /// Whole parsed table, keyed by the numeric first column of the resource; it stays null until gtf
  /// has read every line.
  /// </summary>
  private static System.Collections.Generic.Dictionary<int, string> texts;

  /// <summary>
  /// Resolves a table entry on a cache miss and returns the value it stores into gte[index]. The
  /// first call parses the resource; later calls only do a dictionary lookup.
  /// </summary>
  private static string gtf(int index, int offset, int length)
  {
    // Loading runs only while texts is null. Because texts is assigned only after the loop
    // completes, an exception during reading leaves it null and the next call starts the load
    // again.
    if (apa.texts == null)
    {
      // Entries collect in a local dictionary first, so texts never points at a half-filled table.
      var loaded = new System.Collections.Generic.Dictionary<int, string>();
      // If no embedded resource has this name, GetManifestResourceStream returns null and the
      // StreamReader constructor throws ArgumentNullException. The using block disposes the
      // reader, and with it the stream, even if parsing throws.
      using (var reader = new System.IO.StreamReader(typeof(apa).Assembly.GetManifestResourceStream("va.apa.tsv")))
      {
        string line;
        // Reads until ReadLine returns null at the end of the stream. Each line is expected to
        // hold a decimal key, a tab, then the escaped text.
        while ((line = reader.ReadLine()) != null)
        {
          // Only the first tab splits the line, so any later tabs stay part of the text.
          var tab = line.IndexOf('\t');
          // Lines with no tab, or with a tab at position 0 and so an empty key, are skipped. A
          // non-numeric key makes int.Parse throw, and a repeated key keeps the value from its
          // last line. In the text, a backslash plus the next character become one character: \n
          // gives a newline, \t a tab, and any other pair gives just its second character. For
          // example, raw text x, two backslashes, y, backslash, n, z becomes x, one backslash, y,
          // a newline, z. A lone trailing backslash is left unchanged.
          if (tab > 0)
            loaded[int.Parse(line.Substring(0, tab))] = System.Text.RegularExpressions.Regex.Replace(line.Substring(tab + 1), @"\\(.)",
              m => m.Value == @"\n" ? "\n" : m.Value == @"\t" ? "\t" : m.Groups[1].Value);
        }
      }
      // The table is published only here, once complete, so every later call skips parsing.
      apa.texts = loaded;
    }
    string text;
    // TryGetValue leaves text null when the key is absent.
    apa.texts.TryGetValue(index, out text);
    // Absent keys are cached as an empty string, not null, so the accessor's ?? check treats them
    // as resolved and gtf is not called again for that index.
    return apa.gte[index] = text ?? string.Empty;
  }
}
}
