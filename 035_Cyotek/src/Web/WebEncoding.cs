/*
 * Converts text to and from HTML character references and URL escapes. A static constructor fills
 * four dictionaries once. Two of them map names to single characters and back, and two map names
 * to multi-unit code strings and back; for each character or code string, the first name
 * registered is the one the encoders write. HtmlEncode escapes '<', '>', '"' and '&' with fixed
 * strings and turns anything above U+009F into a named or decimal reference, while
 * HtmlEncodeEntities replaces every character found in the name table except the plain space.
 * HtmlDecodeEntities scans for spans from '&' to ';' and resolves each one by name, or by decimal
 * or 'x'-prefixed hex number. The URL helpers wrap Uri.EscapeDataString and
 * Uri.UnescapeDataString, and GetUrlEncodedKey extracts one decoded value from an '&'-separated
 * query string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Cyotek.Web
{
  /// <summary>
  /// All members are static and share only the four lookup tables. The static constructor fills
  /// those tables before any member runs, and nothing writes to them afterwards, because AddChar
  /// and AddDouble are private and are called only from that constructor.
  /// </summary>
  public static class WebEncoding
  {
    #region  Fields

    /// <summary>
    /// Maps each registered name, without its '&amp;' and ';', to its character; DecodeText reads
    /// it. Keys use the default ordinal, case-sensitive string comparer, so "amp" and "AMP" are
    /// separate entries and "Amp" matches neither. Every name passed to AddChar must be new here,
    /// because Dictionary.Add throws on a repeated key.
    /// </summary>
    private static readonly Dictionary<string, char> _entityToChar;

    /// <summary>
    /// The reverse of _entityToChar, holding one name per character: the first one AddChar
    /// registered for it. HtmlEncode and HtmlEncodeEntities both read it, so the order of the
    /// AddChar calls decides which spelling appears in encoded output.
    /// </summary>
    private static readonly Dictionary<char, string> _charToEntity;

    /// <summary>
    /// Maps a code string to its name, for characters that need more than one UTF-16 unit. The
    /// encoders look keys up using exactly two units taken at a surrogate pair, so only two-unit
    /// keys can ever match when encoding. As with _charToEntity, the first name registered for a
    /// key is the one kept.
    /// </summary>
    private static readonly Dictionary<string, string> _doubleToEntity;

    /// <summary>
    /// Maps a name to its code string. DecodeText consults it only after _entityToChar misses, and
    /// it appends the whole string, which may be longer than one character. It is kept apart from
    /// _entityToChar, so a name could sit in both without an exception; when decoding, the
    /// single-character mapping then takes precedence.
    /// </summary>
    private static readonly Dictionary<string, string> _entityToDouble;

    #endregion

    #region  Constructors

    /// <summary>
    /// Runs once, before the first access to any member, and registers every name. If any
    /// registration throws, for example because a name is added twice to the same name table, the
    /// type fails to initialise and every later call into the class throws
    /// TypeInitializationException. The order of calls matters for each character: the first call
    /// sets the encoded form, and later calls only add names that decode.
    /// </summary>
    static WebEncoding()
    {
      // The tables are created before the first AddChar call because AddChar writes into two of
      // them immediately.
      _entityToChar = new Dictionary<string, char>();
      _charToEntity = new Dictionary<char, string>();
      _doubleToEntity = new Dictionary<string, string>();
      _entityToDouble = new Dictionary<string, string>();

      // Tab and line feed are registered, so HtmlEncodeEntities writes them as "&Tab;" and
      // "&NewLine;", and HtmlDecodeEntities turns those names back into the control characters.
      // HtmlEncode leaves both unchanged, because they are below U+00A0 and are not among its four
      // fixed characters.
      AddChar('\x0009', "Tab");
      AddChar('\x000A', "NewLine");
      // From here the printable ASCII punctuation is registered, and HtmlEncodeEntities replaces
      // each of these characters. For example, "a!b" becomes "a&excl;b". HtmlEncode leaves all of
      // them alone except the four it handles with its own switch.
      AddChar('\x0021', "excl");
      // Uppercase "QUOT" is registered first, so HtmlEncodeEntities writes '"' as "&QUOT;", while
      // HtmlEncode writes its fixed "&quot;". Decoding accepts both spellings.
      AddChar('\x0022', "QUOT");
      AddChar('\x0022', "quot");
      // Because '#' has a name, HtmlEncodeEntities never leaves a literal '#' after an encoded
      // '&'. Encoded output therefore contains no numeric references for HtmlDecodeEntities to
      // pick up.
      AddChar('\x0023', "num");
      AddChar('\x0024', "dollar");
      // Because '%' has a name, HtmlEncodeEntities turns URL-escaped text such as "a%20b" into
      // "a&percnt;20b"; HtmlDecodeEntities restores it.
      AddChar('\x0025', "percnt");
      AddChar('\x0026', "AMP");
      AddChar('\x0026', "amp");
      // The apostrophe is named here, so HtmlEncodeEntities writes "&apos;". HtmlEncode has no
      // case for it and, since it is below U+00A0, copies it unchanged.
      AddChar('\x0027', "apos");
      AddChar('\x0028', "lpar");
      AddChar('\x0029', "rpar");
      // '*' has two names. "ast" comes first and is the one written, while "midast" only decodes.
      // The same first-wins rule applies to every character below that is registered more than
      // once.
      AddChar('\x002A', "ast");
      AddChar('\x002A', "midast");
      AddChar('\x002B', "plus");
      AddChar('\x002C', "comma");
      // '.' and ',' are named, so HtmlEncodeEntities turns "1,5." into "1&comma;5&period;".
      AddChar('\x002E', "period");
      AddChar('\x002F', "sol");
      AddChar('\x003A', "colon");
      // Because '&', '#' and ';' all have names, HtmlEncodeEntities turns the literal text "&#65;"
      // into "&AMP;&num;65&semi;". HtmlDecodeEntities makes a single pass over that and returns
      // "&#65;", not "A".
      AddChar('\x003B', "semi");
      // "LT" comes before "lt", so HtmlEncodeEntities writes "&LT;". HtmlEncode is unaffected
      // because it handles '<' with its own fixed string.
      AddChar('\x003C', "LT");
      AddChar('\x003C', "lt");
      // '=' is named, so query-string text such as "x=1" becomes "x&equals;1" under
      // HtmlEncodeEntities.
      AddChar('\x003D', "equals");
      // As with '<', "GT" comes before "gt", so '>' is written as "&GT;" by HtmlEncodeEntities and
      // as the fixed "&gt;" by HtmlEncode.
      AddChar('\x003E', "GT");
      AddChar('\x003E', "gt");
      AddChar('\x003F', "quest");
      AddChar('\x0040', "commat");
      // '[' is added with "lsqb" first and "lbrack" second, so its encoded form is "&lsqb;"; ']'
      // below follows the same pattern with "rsqb".
      AddChar('\x005B', "lsqb");
      AddChar('\x005B', "lbrack");
      AddChar('\x005C', "bsol");
      AddChar('\x005D', "rsqb");
      AddChar('\x005D', "rbrack");
      // "Hat" and "UnderBar" make HtmlEncodeEntities write "a_b" as "a&UnderBar;b".
      AddChar('\x005E', "Hat");
      AddChar('\x005F', "UnderBar");
      AddChar('\x0060', "grave");
      AddChar('\x0060', "DiacriticalGrave");
      // For '{' and '}', the "lcub" and "rcub" spellings come first and are written; "lbrace" and
      // "rbrace" only decode.
      AddChar('\x007B', "lcub");
      AddChar('\x007B', "lbrace");
      // '|' has three names. "verbar" is registered first, so "&verbar;" is written, and "&vert;"
      // and "&VerticalLine;" decode to the same character.
      AddChar('\x007C', "verbar");
      AddChar('\x007C', "vert");
      AddChar('\x007C', "VerticalLine");
      AddChar('\x007D', "rcub");
      AddChar('\x007D', "rbrace");
      // U+00A0 is the first code point HtmlEncode looks up (its test is c > 0x9F), so HtmlEncode
      // writes it as "&nbsp;". It is not the ' ' that HtmlEncodeEntities skips, so that method
      // encodes it as well.
      AddChar('\x00A0', "nbsp");
      AddChar('\x00A0', "NonBreakingSpace");
      // From U+00A1 on, every registered character also passes HtmlEncode's c > 0x9F test and is
      // named by it. For example, U+00A3 becomes "&pound;".
      AddChar('\x00A1', "iexcl");
      AddChar('\x00A2', "cent");
      AddChar('\x00A3', "pound");
      AddChar('\x00A4', "curren");
      AddChar('\x00A5', "yen");
      AddChar('\x00A6', "brvbar");
      AddChar('\x00A7', "sect");
      // Four names share U+00A8. "DoubleDot" is first, so both encoders write "&DoubleDot;", and
      // "&uml;" only decodes.
      AddChar('\x00A8', "DoubleDot");
      AddChar('\x00A8', "die");
      AddChar('\x00A8', "Dot");
      AddChar('\x00A8', "uml");
      // "COPY" precedes "copy", so both encoders write U+00A9 as "&COPY;". HtmlDecodeEntities maps
      // "&copy;" and "&COPY;" to the same character.
      AddChar('\x00A9', "COPY");
      AddChar('\x00A9', "copy");
      AddChar('\x00AA', "ordf");
      AddChar('\x00AB', "laquo");
      AddChar('\x00AC', "lnot");
      // The soft hyphen U+00AD is normally invisible; both encoders write it as the visible
      // "&shy;".
      AddChar('\x00AD', "shy");
      // "REG" is the first of three names for U+00AE and is the one written.
      AddChar('\x00AE', "REG");
      AddChar('\x00AE', "circledR");
      AddChar('\x00AE', "reg");
      // "macr" is written for U+00AF; "OverBar" and "strns" only decode.
      AddChar('\x00AF', "macr");
      AddChar('\x00AF', "OverBar");
      AddChar('\x00AF', "strns");
      AddChar('\x00B0', "deg");
      // "PlusMinus" is registered before "plusmn" and "pm", so U+00B1 encodes as "&PlusMinus;".
      AddChar('\x00B1', "PlusMinus");
      AddChar('\x00B1', "plusmn");
      AddChar('\x00B1', "pm");
      AddChar('\x00B2', "sup2");
      AddChar('\x00B3', "sup3");
      // "acute" is first for U+00B4, ahead of "DiacriticalAcute".
      AddChar('\x00B4', "acute");
      AddChar('\x00B4', "DiacriticalAcute");
      AddChar('\x00B5', "micro");
      AddChar('\x00B6', "para");
      AddChar('\x00B7', "middot");
      // This name, and every later name fetched through ResourceLookup.GetString, is resolved
      // while the static constructor runs. A failure inside that call, or a result that is null or
      // already registered, stops type initialisation as the constructor describes. "middot" was
      // registered first for U+00B7, so these two fetched names only decode.
      AddChar('\x00B7', ResourceLookup.GetString(21559));
      AddChar('\x00B7', ResourceLookup.GetString(21507));
      // "cedil" is first for U+00B8; "Cedilla" differs by more than case, but still only decodes.
      AddChar('\x00B8', "cedil");
      AddChar('\x00B8', "Cedilla");
      AddChar('\x00B9', "sup1");
      AddChar('\x00BA', "ordm");
      AddChar('\x00BB', "raquo");
      // The fractions U+00BC to U+00BE are written as "&frac14;", "&frac12;" and "&frac34;";
      // "half" is a decode-only alias of U+00BD.
      AddChar('\x00BC', "frac14");
      AddChar('\x00BD', "frac12");
      AddChar('\x00BD', "half");
      AddChar('\x00BE', "frac34");
      AddChar('\x00BF', "iquest");
      // Each Latin-1 letter from here to U+00FF has exactly one name, so encoding and decoding map
      // one-to-one. Capital and small forms differ only by case, such as "Agrave" and "agrave",
      // and the case-sensitive tables keep them apart.
      AddChar('\x00C0', "Agrave");
      AddChar('\x00C1', "Aacute");
      AddChar('\x00C2', "Acirc");
      AddChar('\x00C3', "Atilde");
      AddChar('\x00C4', "Auml");
      AddChar('\x00C5', "Aring");
      AddChar('\x00C6', "AElig");
      AddChar('\x00C7', "Ccedil");
      AddChar('\x00C8', "Egrave");
      AddChar('\x00C9', "Eacute");
      AddChar('\x00CA', "Ecirc");
      AddChar('\x00CB', "Euml");
      AddChar('\x00CC', "Igrave");
      AddChar('\x00CD', "Iacute");
      AddChar('\x00CE', "Icirc");
      AddChar('\x00CF', "Iuml");
      AddChar('\x00D0', "ETH");
      AddChar('\x00D1', "Ntilde");
      AddChar('\x00D2', "Ograve");
      AddChar('\x00D3', "Oacute");
      AddChar('\x00D4', "Ocirc");
      AddChar('\x00D5', "Otilde");
      AddChar('\x00D6', "Ouml");
      // U+00D7 and U+00F7 are the two symbols inside the letter run; both are named.
      AddChar('\x00D7', "times");
      AddChar('\x00D8', "Oslash");
      AddChar('\x00D9', "Ugrave");
      AddChar('\x00DA', "Uacute");
      AddChar('\x00DB', "Ucirc");
      AddChar('\x00DC', "Uuml");
      AddChar('\x00DD', "Yacute");
      // "THORN" and "thorn", like "ETH" and "eth", are separate keys that differ only by case.
      AddChar('\x00DE', "THORN");
      AddChar('\x00DF', "szlig");
      AddChar('\x00E0', "agrave");
      AddChar('\x00E1', "aacute");
      AddChar('\x00E2', "acirc");
      AddChar('\x00E3', "atilde");
      AddChar('\x00E4', "auml");
      AddChar('\x00E5', "aring");
      AddChar('\x00E6', "aelig");
      AddChar('\x00E7', "ccedil");
      AddChar('\x00E8', "egrave");
      AddChar('\x00E9', "eacute");
      AddChar('\x00EA', "ecirc");
      AddChar('\x00EB', "euml");
      AddChar('\x00EC', "igrave");
      AddChar('\x00ED', "iacute");
      AddChar('\x00EE', "icirc");
      AddChar('\x00EF', "iuml");
      AddChar('\x00F0', "eth");
      AddChar('\x00F1', "ntilde");
      AddChar('\x00F2', "ograve");
      AddChar('\x00F3', "oacute");
      AddChar('\x00F4', "ocirc");
      AddChar('\x00F5', "otilde");
      AddChar('\x00F6', "ouml");
      // "div" is registered before "divide", so U+00F7 encodes as "&div;".
      AddChar('\x00F7', "div");
      AddChar('\x00F7', "divide");
      AddChar('\x00F8', "oslash");
      AddChar('\x00F9', "ugrave");
      AddChar('\x00FA', "uacute");
      AddChar('\x00FB', "ucirc");
      AddChar('\x00FC', "uuml");
      AddChar('\x00FD', "yacute");
      AddChar('\x00FE', "thorn");
      AddChar('\x00FF', "yuml");
      // Latin Extended-A begins here, with capital and small forms alternating.
      AddChar('\x0100', "Amacr");
      AddChar('\x0101', "amacr");
      AddChar('\x0102', "Abreve");
      AddChar('\x0103', "abreve");
      AddChar('\x0104', "Aogon");
      AddChar('\x0105', "aogon");
      AddChar('\x0106', "Cacute");
      AddChar('\x0107', "cacute");
      AddChar('\x0108', "Ccirc");
      AddChar('\x0109', "ccirc");
      AddChar('\x010A', "Cdot");
      AddChar('\x010B', "cdot");
      AddChar('\x010C', "Ccaron");
      AddChar('\x010D', "ccaron");
      AddChar('\x010E', "Dcaron");
      AddChar('\x010F', "dcaron");
      AddChar('\x0110', "Dstrok");
      AddChar('\x0111', "dstrok");
      AddChar('\x0112', "Emacr");
      AddChar('\x0113', "emacr");
      // U+0114 and U+0115 are skipped between "emacr" and "Edot". U+0114 therefore has no entry:
      // HtmlEncode writes it as the decimal reference "&#276;" (0x114 = 276), and
      // HtmlEncodeEntities copies it unchanged.
      AddChar('\x0116', "Edot");
      AddChar('\x0117', "edot");
      AddChar('\x0118', "Eogon");
      AddChar('\x0119', "eogon");
      AddChar('\x011A', "Ecaron");
      AddChar('\x011B', "ecaron");
      AddChar('\x011C', "Gcirc");
      AddChar('\x011D', "gcirc");
      AddChar('\x011E', "Gbreve");
      AddChar('\x011F', "gbreve");
      AddChar('\x0120', "Gdot");
      AddChar('\x0121', "gdot");
      AddChar('\x0122', "Gcedil");
      // U+0123 is also skipped, so HtmlEncode falls back to "&#291;" for it (0x123 = 291).
      AddChar('\x0124', "Hcirc");
      AddChar('\x0125', "hcirc");
      AddChar('\x0126', "Hstrok");
      AddChar('\x0127', "hstrok");
      AddChar('\x0128', "Itilde");
      AddChar('\x0129', "itilde");
      AddChar('\x012A', "Imacr");
      AddChar('\x012B', "imacr");
      AddChar('\x012E', "Iogon");
      AddChar('\x012F', "iogon");
      // U+0130 and U+0131 both belong to the dotted/dotless i pair. For U+0131, "imath" comes
      // before "inodot" and is the one written.
      AddChar('\x0130', "Idot");
      AddChar('\x0131', "imath");
      AddChar('\x0131', "inodot");
      AddChar('\x0132', "IJlig");
      AddChar('\x0133', "ijlig");
      AddChar('\x0134', "Jcirc");
      AddChar('\x0135', "jcirc");
      AddChar('\x0136', "Kcedil");
      AddChar('\x0137', "kcedil");
      AddChar('\x0138', "kgreen");
      AddChar('\x0139', "Lacute");
      AddChar('\x013A', "lacute");
      AddChar('\x013B', "Lcedil");
      AddChar('\x013C', "lcedil");
      AddChar('\x013D', "Lcaron");
      AddChar('\x013E', "lcaron");
      AddChar('\x013F', "Lmidot");
      AddChar('\x0140', "lmidot");
      AddChar('\x0141', "Lstrok");
      AddChar('\x0142', "lstrok");
      AddChar('\x0143', "Nacute");
      AddChar('\x0144', "nacute");
      AddChar('\x0145', "Ncedil");
      AddChar('\x0146', "ncedil");
      AddChar('\x0147', "Ncaron");
      AddChar('\x0148', "ncaron");
      // U+0149 has a single name, so "&napos;" round-trips through both encoders and the decoder.
      AddChar('\x0149', "napos");
      AddChar('\x014A', "ENG");
      AddChar('\x014B', "eng");
      AddChar('\x014C', "Omacr");
      AddChar('\x014D', "omacr");
      AddChar('\x0150', "Odblac");
      AddChar('\x0151', "odblac");
      AddChar('\x0152', "OElig");
      AddChar('\x0153', "oelig");
      AddChar('\x0154', "Racute");
      AddChar('\x0155', "racute");
      AddChar('\x0156', "Rcedil");
      AddChar('\x0157', "rcedil");
      AddChar('\x0158', "Rcaron");
      AddChar('\x0159', "rcaron");
      AddChar('\x015A', "Sacute");
      AddChar('\x015B', "sacute");
      AddChar('\x015C', "Scirc");
      AddChar('\x015D', "scirc");
      AddChar('\x015E', "Scedil");
      AddChar('\x015F', "scedil");
      AddChar('\x0160', "Scaron");
      AddChar('\x0161', "scaron");
      AddChar('\x0162', "Tcedil");
      AddChar('\x0163', "tcedil");
      AddChar('\x0164', "Tcaron");
      AddChar('\x0165', "tcaron");
      AddChar('\x0166', "Tstrok");
      AddChar('\x0167', "tstrok");
      AddChar('\x0168', "Utilde");
      AddChar('\x0169', "utilde");
      AddChar('\x016A', "Umacr");
      AddChar('\x016B', "umacr");
      AddChar('\x016C', "Ubreve");
      AddChar('\x016D', "ubreve");
      AddChar('\x016E', "Uring");
      AddChar('\x016F', "uring");
      AddChar('\x0170', "Udblac");
      AddChar('\x0171', "udblac");
      AddChar('\x0172', "Uogon");
      AddChar('\x0173', "uogon");
      AddChar('\x0174', "Wcirc");
      AddChar('\x0175', "wcirc");
      AddChar('\x0176', "Ycirc");
      AddChar('\x0177', "ycirc");
      AddChar('\x0178', "Yuml");
      AddChar('\x0179', "Zacute");
      AddChar('\x017A', "zacute");
      AddChar('\x017B', "Zdot");
      AddChar('\x017C', "zdot");
      AddChar('\x017D', "Zcaron");
      AddChar('\x017E', "zcaron");
      // From here the characters are scattered outside the contiguous Latin blocks, and each code
      // point not listed falls back to a decimal reference in HtmlEncode.
      AddChar('\x0192', "fnof");
      AddChar('\x01B5', "imped");
      AddChar('\x01F5', "gacute");
      AddChar('\x0237', "jmath");
      // "Hacek" is the only name given to U+02C6, so both encoders write "&Hacek;" for it.
      AddChar('\x02C6', "Hacek");
      // "caron" is first for U+02C7; the fetched name after it only decodes.
      AddChar('\x02C7', "caron");
      AddChar('\x02C7', ResourceLookup.GetString(28789));
      // "breve" and "Breve" are distinct keys for the same character. The lowercase one is
      // registered first and is the one encoded.
      AddChar('\x02D8', "breve");
      AddChar('\x02D8', "Breve");
      // "DiacriticalDot" comes before "dot", and "DiacriticalTilde" before "tilde", so the longer
      // spellings are the ones written for U+02D9 and U+02DC.
      AddChar('\x02D9', "DiacriticalDot");
      AddChar('\x02D9', "dot");
      AddChar('\x02DA', "ring");
      AddChar('\x02DB', "ogon");
      AddChar('\x02DC', "DiacriticalTilde");
      AddChar('\x02DC', "tilde");
      AddChar('\x02DD', "DiacriticalDoubleAcute");
      AddChar('\x02DD', "dblac");
      AddChar('\x0311', "DownBreve");
      // U+0332 has only a fetched name, so whatever that call returns becomes the encoded form.
      AddChar('\x0332', ResourceLookup.GetString(28896));
      // The Greek capitals run from U+0391 to U+03A9. U+03A2 is skipped, so HtmlEncode writes it
      // as "&#930;" (0x3A2 = 930).
      AddChar('\x0391', "Alpha");
      AddChar('\x0392', "Beta");
      AddChar('\x0393', "Gamma");
      AddChar('\x0394', "Delta");
      AddChar('\x0395', "Epsilon");
      AddChar('\x0396', "Zeta");
      AddChar('\x0397', "Eta");
      AddChar('\x0398', "Theta");
      AddChar('\x0399', "Iota");
      AddChar('\x039A', "Kappa");
      AddChar('\x039B', "Lambda");
      AddChar('\x039C', "Mu");
      AddChar('\x039D', "Nu");
      AddChar('\x039E', "Xi");
      AddChar('\x039F', "Omicron");
      AddChar('\x03A0', "Pi");
      AddChar('\x03A1', "Rho");
      AddChar('\x03A3', "Sigma");
      AddChar('\x03A4', "Tau");
      AddChar('\x03A5', "Upsilon");
      AddChar('\x03A6', "Phi");
      AddChar('\x03A7', "Chi");
      AddChar('\x03A8', "Psi");
      AddChar('\x03A9', "Omega");
      // The Greek small letters U+03B1 to U+03C9 are all present.
      AddChar('\x03B1', "alpha");
      AddChar('\x03B2', "beta");
      AddChar('\x03B3', "gamma");
      AddChar('\x03B4', "delta");
      // "epsiv" is the first of three names for U+03B5, so the encoders write "&epsiv;" rather
      // than "&epsilon;"; all three names decode to the same letter.
      AddChar('\x03B5', "epsiv");
      AddChar('\x03B5', "varepsilon");
      AddChar('\x03B5', "epsilon");
      AddChar('\x03B6', "zeta");
      AddChar('\x03B7', "eta");
      AddChar('\x03B8', "theta");
      AddChar('\x03B9', "iota");
      AddChar('\x03BA', "kappa");
      AddChar('\x03BB', "lambda");
      AddChar('\x03BC', "mu");
      AddChar('\x03BD', "nu");
      AddChar('\x03BE', "xi");
      AddChar('\x03BF', "omicron");
      AddChar('\x03C0', "pi");
      AddChar('\x03C1', "rho");
      // "sigmaf" is the encoded form of U+03C2; "varsigma" and "sigmav" only decode.
      AddChar('\x03C2', "sigmaf");
      AddChar('\x03C2', "varsigma");
      AddChar('\x03C2', "sigmav");
      AddChar('\x03C3', "sigma");
      AddChar('\x03C4', "tau");
      // "upsi" is written for U+03C5 and "upsilon" only decodes. "Upsi", with a capital letter,
      // belongs to U+03D2 further down; the case-sensitive keys are what let both coexist.
      AddChar('\x03C5', "upsi");
      AddChar('\x03C5', "upsilon");
      // "phi" comes before "phiv" and "varphi" for U+03C6, while "straightphi" names a different
      // character, U+03D5.
      AddChar('\x03C6', "phi");
      AddChar('\x03C6', "phiv");
      AddChar('\x03C6', "varphi");
      AddChar('\x03C7', "chi");
      AddChar('\x03C8', "psi");
      AddChar('\x03C9', "omega");
      // "thetasym" is the first of three names for U+03D1.
      AddChar('\x03D1', "thetasym");
      AddChar('\x03D1', "thetav");
      AddChar('\x03D1', "vartheta");
      AddChar('\x03D2', "Upsi");
      AddChar('\x03D2', "upsih");
      AddChar('\x03D5', "straightphi");
      // "piv" is written for U+03D6; "varpi" only decodes.
      AddChar('\x03D6', "piv");
      AddChar('\x03D6', "varpi");
      AddChar('\x03DC', "Gammad");
      AddChar('\x03DD', "digamma");
      AddChar('\x03DD', ResourceLookup.GetString(30306));
      // "kappav", "rhov", "epsi" and "bepsi" are each the first name for their characters, ahead
      // of their "var", "straight" and "back" aliases.
      AddChar('\x03F0', "kappav");
      AddChar('\x03F0', "varkappa");
      AddChar('\x03F1', "rhov");
      AddChar('\x03F1', "varrho");
      AddChar('\x03F5', "epsi");
      AddChar('\x03F5', "straightepsilon");
      AddChar('\x03F6', "bepsi");
      AddChar('\x03F6', "backepsilon");
      // Cyrillic runs from U+0401 to U+045F with one name each, but some code points are skipped.
      // For example, U+0400 is not registered and HtmlEncode writes it as "&#1024;".
      AddChar('\x0401', "IOcy");
      AddChar('\x0402', "DJcy");
      AddChar('\x0403', "GJcy");
      AddChar('\x0404', "Jukcy");
      AddChar('\x0405', "DScy");
      AddChar('\x0406', "Iukcy");
      AddChar('\x0407', "YIcy");
      AddChar('\x0408', "Jsercy");
      AddChar('\x0409', "LJcy");
      AddChar('\x040A', "NJcy");
      AddChar('\x040B', "TSHcy");
      AddChar('\x040C', "KJcy");
      // U+040D is skipped between "KJcy" and "Ubrcy", and U+0450 and U+045D are skipped further
      // on.
      AddChar('\x040E', "Ubrcy");
      AddChar('\x040F', "DZcy");
      AddChar('\x0410', "Acy");
      AddChar('\x0411', "Bcy");
      AddChar('\x0412', "Vcy");
      AddChar('\x0413', "Gcy");
      AddChar('\x0414', "Dcy");
      AddChar('\x0415', "IEcy");
      AddChar('\x0416', "ZHcy");
      AddChar('\x0417', "Zcy");
      AddChar('\x0418', "Icy");
      AddChar('\x0419', "Jcy");
      AddChar('\x041A', "Kcy");
      AddChar('\x041B', "Lcy");
      AddChar('\x041C', "Mcy");
      AddChar('\x041D', "Ncy");
      AddChar('\x041E', "Ocy");
      AddChar('\x041F', "Pcy");
      AddChar('\x0420', "Rcy");
      AddChar('\x0421', "Scy");
      AddChar('\x0422', "Tcy");
      AddChar('\x0423', "Ucy");
      AddChar('\x0424', "Fcy");
      AddChar('\x0425', "KHcy");
      AddChar('\x0426', "TScy");
      AddChar('\x0427', "CHcy");
      AddChar('\x0428', "SHcy");
      AddChar('\x0429', "SHCHcy");
      AddChar('\x042A', "HARDcy");
      AddChar('\x042B', "Ycy");
      AddChar('\x042C', "SOFTcy");
      AddChar('\x042D', "Ecy");
      AddChar('\x042E', "YUcy");
      AddChar('\x042F', "YAcy");
      AddChar('\x0430', "acy");
      AddChar('\x0431', "bcy");
      AddChar('\x0432', "vcy");
      AddChar('\x0433', "gcy");
      AddChar('\x0434', "dcy");
      AddChar('\x0435', "iecy");
      AddChar('\x0436', "zhcy");
      AddChar('\x0437', "zcy");
      AddChar('\x0438', "icy");
      AddChar('\x0439', "jcy");
      AddChar('\x043A', "kcy");
      AddChar('\x043B', "lcy");
      AddChar('\x043C', "mcy");
      AddChar('\x043D', "ncy");
      AddChar('\x043E', "ocy");
      AddChar('\x043F', "pcy");
      AddChar('\x0440', "rcy");
      AddChar('\x0441', "scy");
      AddChar('\x0442', "tcy");
      AddChar('\x0443', "ucy");
      AddChar('\x0444', "fcy");
      AddChar('\x0445', "khcy");
      AddChar('\x0446', "tscy");
      AddChar('\x0447', "chcy");
      AddChar('\x0448', "shcy");
      AddChar('\x0449', "shchcy");
      AddChar('\x044A', "hardcy");
      AddChar('\x044B', "ycy");
      AddChar('\x044C', "softcy");
      AddChar('\x044D', "ecy");
      AddChar('\x044E', "yucy");
      AddChar('\x044F', "yacy");
      AddChar('\x0451', "iocy");
      AddChar('\x0452', "djcy");
      AddChar('\x0453', "gjcy");
      AddChar('\x0454', "jukcy");
      AddChar('\x0455', "dscy");
      AddChar('\x0456', "iukcy");
      AddChar('\x0457', "yicy");
      AddChar('\x0458', "jsercy");
      AddChar('\x0459', "ljcy");
      AddChar('\x045A', "njcy");
      AddChar('\x045B', "tshcy");
      AddChar('\x045C', "kjcy");
      AddChar('\x045E', "ubrcy");
      AddChar('\x045F', "dzcy");
      // Space characters start at U+2002. None of them is the ASCII space that HtmlEncodeEntities
      // skips, so U+2009, for example, becomes "&thinsp;" in both encoders. U+2006 is not
      // registered and falls back to "&#8198;" in HtmlEncode.
      AddChar('\x2002', "ensp");
      AddChar('\x2003', "emsp");
      AddChar('\x2004', "emsp13");
      AddChar('\x2005', "emsp14");
      AddChar('\x2007', "numsp");
      AddChar('\x2008', "puncsp");
      AddChar('\x2009', "thinsp");
      AddChar('\x2009', "ThinSpace");
      AddChar('\x200A', "hairsp");
      AddChar('\x200A', "VeryThinSpace");
      // Five names share U+200B. "ZeroWidthSpace" is first and is the one written.
      AddChar('\x200B', "ZeroWidthSpace");
      AddChar('\x200B', "NegativeVeryThinSpace");
      AddChar('\x200B', "NegativeThinSpace");
      AddChar('\x200B', "NegativeMediumSpace");
      AddChar('\x200B', "NegativeThickSpace");
      // The joiners and direction marks U+200C to U+200F are invisible, and both encoders turn
      // them into visible names such as "&zwnj;".
      AddChar('\x200C', "zwnj");
      AddChar('\x200D', "zwj");
      AddChar('\x200E', "lrm");
      AddChar('\x200F', "rlm");
      // "hyphen" is registered before "dash" for U+2010. U+2011 and U+2012 are not registered;
      // HtmlEncode writes U+2011 as "&#8209;".
      AddChar('\x2010', "hyphen");
      AddChar('\x2010', "dash");
      AddChar('\x2013', "ndash");
      AddChar('\x2014', "mdash");
      AddChar('\x2015', "horbar");
      AddChar('\x2016', "Vert");
      AddChar('\x2016', "Verbar");
      // "lsquo" is written for U+2018; "OpenCurlyQuote" only decodes.
      AddChar('\x2018', "lsquo");
      AddChar('\x2018', "OpenCurlyQuote");
      // "CloseCurlyQuote" is the first of three names for U+2019, so the encoders write
      // "&CloseCurlyQuote;" rather than "&rsquo;".
      AddChar('\x2019', "CloseCurlyQuote");
      AddChar('\x2019', "rsquoor");
      AddChar('\x2019', "rsquo");
      // "lsquor" comes before "sbquo" for U+201A.
      AddChar('\x201A', "lsquor");
      AddChar('\x201A', "sbquo");
      // "ldquo" is written for U+201C, while U+201D below is written as "&CloseCurlyDoubleQuote;"
      // because that name is registered first there.
      AddChar('\x201C', "ldquo");
      AddChar('\x201C', "OpenCurlyDoubleQuote");
      AddChar('\x201D', "CloseCurlyDoubleQuote");
      AddChar('\x201D', "rdquo");
      AddChar('\x201D', "rdquor");
      // "bdquo" is first for U+201E, ahead of "ldquor".
      AddChar('\x201E', "bdquo");
      AddChar('\x201E', "ldquor");
      AddChar('\x2020', "dagger");
      // "ddagger" and "Dagger" both name U+2021; the lowercase one is written.
      AddChar('\x2021', "ddagger");
      AddChar('\x2021', "Dagger");
      // "bull" is written for U+2022 and "bullet" only decodes; likewise "hellip" is written ahead
      // of "mldr" for U+2026.
      AddChar('\x2022', "bull");
      AddChar('\x2022', "bullet");
      AddChar('\x2025', "nldr");
      AddChar('\x2026', "hellip");
      AddChar('\x2026', "mldr");
      AddChar('\x2030', "permil");
      AddChar('\x2031', "pertenk");
      // "prime" and "Prime" differ only by case but name different characters, U+2032 and U+2033.
      AddChar('\x2032', "prime");
      AddChar('\x2033', "Prime");
      AddChar('\x2034', "tprime");
      AddChar('\x2035', "rprime");
      AddChar('\x2035', "backprime");
      AddChar('\x2039', "lsaquo");
      AddChar('\x203A', "rsaquo");
      AddChar('\x203E', "oline");
      // U+2041 has only a fetched name.
      AddChar('\x2041', ResourceLookup.GetString(30096));
      AddChar('\x2043', "hybull");
      AddChar('\x2044', "frasl");
      AddChar('\x204F', "bsemi");
      AddChar('\x2057', ResourceLookup.GetString(2683));
      // U+205F to U+2063 are invisible formatting characters, and both encoders turn them into
      // names such as "&MediumSpace;" and "&ApplyFunction;".
      AddChar('\x205F', "MediumSpace");
      AddChar('\x2060', "NoBreak");
      // "ApplyFunction" is registered before "af", so the long form is the one written.
      AddChar('\x2061', "ApplyFunction");
      AddChar('\x2061', "af");
      AddChar('\x2062', "InvisibleTimes");
      AddChar('\x2062', "it");
      AddChar('\x2063', "InvisibleComma");
      AddChar('\x2063', "ic");
      // U+20AC becomes "&euro;" in both encoders.
      AddChar('\x20AC', "euro");
      AddChar('\x20DB', "TripleDot");
      AddChar('\x20DB', "tdot");
      AddChar('\x20DC', "DotDot");
      // "Copf" is first for U+2102; the fetched alias only decodes.
      AddChar('\x2102', "Copf");
      AddChar('\x2102', ResourceLookup.GetString(2795));
      // "trade" is registered for U+2105 here, so HtmlEncode writes U+2105 as "&trade;", and
      // HtmlDecodeEntities maps "&trade;" to U+2105. U+2122 receives only fetched names further
      // down.
      AddChar('\x2105', "trade");
      AddChar('\x210A', "gscr");
      // "Hscr" is the first of three names for U+210B.
      AddChar('\x210B', "Hscr");
      AddChar('\x210B', "HilbertSpace");
      AddChar('\x210B', "hamilt");
      AddChar('\x210C', "Hfr");
      AddChar('\x210C', "Poincareplane");
      AddChar('\x210D', "Hopf");
      AddChar('\x210D', ResourceLookup.GetString(2726));
      AddChar('\x210E', "hslash");
      // "hbar" is the first of four names for U+210F, ahead of "planck", "plankch" and a fetched
      // name.
      AddChar('\x210F', "hbar");
      AddChar('\x210F', "planck");
      AddChar('\x210F', "plankch");
      AddChar('\x210F', ResourceLookup.GetString(2694));
      AddChar('\x2110', "imagline");
      AddChar('\x2110', "Iscr");
      // All four names for U+2111 are fetched, and the first of them is the one encoded.
      AddChar('\x2111', ResourceLookup.GetString(2925));
      AddChar('\x2111', ResourceLookup.GetString(2915));
      AddChar('\x2111', ResourceLookup.GetString(2916));
      AddChar('\x2111', ResourceLookup.GetString(2943));
      // "Lscr" is written for U+2112; "lagran" and "Laplacetrf" only decode.
      AddChar('\x2112', "Lscr");
      AddChar('\x2112', "lagran");
      AddChar('\x2112', "Laplacetrf");
      AddChar('\x2113', "ell");
      // "naturals", "primes", "rationals" and "integers" each come before their "opf" alias, so
      // the long forms are written.
      AddChar('\x2115', "naturals");
      AddChar('\x2115', "Nopf");
      AddChar('\x2116', "numero");
      AddChar('\x2117', "copysr");
      AddChar('\x2118', "weierp");
      AddChar('\x2118', "wp");
      AddChar('\x2119', "primes");
      AddChar('\x2119', "Popf");
      AddChar('\x211A', "rationals");
      AddChar('\x211A', "Qopf");
      AddChar('\x211B', "Rscr");
      AddChar('\x211B', "realine");
      // "Real" is the first of four names for U+211C.
      AddChar('\x211C', "Real");
      AddChar('\x211C', "realpart");
      AddChar('\x211C', "Re");
      AddChar('\x211C', "Ropf");
      AddChar('\x211D', "reals");
      AddChar('\x211D', ResourceLookup.GetString(3063));
      AddChar('\x211E', "rx");
      AddChar('\x2122', ResourceLookup.GetString(3023));
      AddChar('\x2122', ResourceLookup.GetString(3013));
      AddChar('\x2124', "integers");
      AddChar('\x2124', "Zopf");
      // "ohm" names U+2126 and "mho" names U+2127.
      AddChar('\x2126', "ohm");
      AddChar('\x2127', "mho");
      AddChar('\x2128', "sfrof");
      AddChar('\x2128', "Zfr");
      AddChar('\x2129', "ReverseBackSlash");
      AddChar('\x212B', "angstrom");
      // "Bscr" is written for U+212C, ahead of "bernou" and "Bernoullis".
      AddChar('\x212C', "Bscr");
      AddChar('\x212C', "bernou");
      AddChar('\x212C', "Bernoullis");
      AddChar('\x212D', "Cfr");
      AddChar('\x212D', "InvertedSmallRightCurlyQuote");
      AddChar('\x212F', "escr");
      AddChar('\x2130', "EInvertedSmallEh");
      AddChar('\x2130', "expectation");
      AddChar('\x2131', "Escr");
      AddChar('\x2131', "InvertedSmallSay");
      // "Mellintrf" is written for U+2133; "Mfr" and "oscr" only decode.
      AddChar('\x2133', "Mellintrf");
      AddChar('\x2133', "Mfr");
      AddChar('\x2133', "oscr");
      AddChar('\x2134', "ascr");
      AddChar('\x2134', ResourceLookup.GetString(2093));
      AddChar('\x2134', ResourceLookup.GetString(2085));
      // "aleph" is written for U+2135; the fetched name after it only decodes.
      AddChar('\x2135', "aleph");
      AddChar('\x2135', ResourceLookup.GetString(2096));
      AddChar('\x2136', "beth");
      AddChar('\x2137', "gimel");
      AddChar('\x2138', "daleth");
      // "DD" is registered before "CapitalDifferentialD", so U+2145 encodes as "&DD;".
      AddChar('\x2145', "DD");
      AddChar('\x2145', "CapitalDifferentialD");
      AddChar('\x2146', ResourceLookup.GetString(2272));
      AddChar('\x2146', ResourceLookup.GetString(2302));
      // "ee" and "ii" are the encoded forms of U+2147 and U+2148.
      AddChar('\x2147', "ee");
      AddChar('\x2147', "ExponentialE");
      AddChar('\x2147', ResourceLookup.GetString(2269));
      AddChar('\x2148', "ii");
      AddChar('\x2148', "ImaginaryI");
      // U+2153 to U+2155 have literal names, and the remaining fractions up to U+215E have only
      // fetched names.
      AddChar('\x2153', "frac13");
      AddChar('\x2154', "frac23");
      AddChar('\x2155', "frac15");
      AddChar('\x2156', ResourceLookup.GetString(2227));
      AddChar('\x2157', ResourceLookup.GetString(2184));
      AddChar('\x2158', ResourceLookup.GetString(2177));
      AddChar('\x2159', ResourceLookup.GetString(2182));
      AddChar('\x215A', ResourceLookup.GetString(2207));
      AddChar('\x215B', ResourceLookup.GetString(2196));
      AddChar('\x215C', ResourceLookup.GetString(2413));
      AddChar('\x215D', ResourceLookup.GetString(2402));
      AddChar('\x215E', ResourceLookup.GetString(2427));
      // "larr" is the first of five names for U+2190 and the one written; "leftarrow",
      // "LeftArrow", "slarr" and "ShortLeftArrow" all decode to the same arrow.
      AddChar('\x2190', "larr");
      AddChar('\x2190', "leftarrow");
      AddChar('\x2190', "LeftArrow");
      AddChar('\x2190', "slarr");
      AddChar('\x2190', "ShortLeftArrow");
      // "UpArrow" is written for U+2191; the short form and the fetched names only decode.
      AddChar('\x2191', "UpArrow");
      AddChar('\x2191', "ShortUpArrow");
      AddChar('\x2191', ResourceLookup.GetString(2365));
      AddChar('\x2191', ResourceLookup.GetString(2357));
      // "rightarrow" is first for U+2192, so the encoders write "&rightarrow;", and "&rarr;" only
      // decodes.
      AddChar('\x2192', "rightarrow");
      AddChar('\x2192', "RightArrow");
      AddChar('\x2192', "rarr");
      AddChar('\x2192', "srarr");
      AddChar('\x2192', "ShortRightArrow");
      // "darr" is written for U+2193, ahead of three fetched aliases.
      AddChar('\x2193', "darr");
      AddChar('\x2193', ResourceLookup.GetString(2550));
      AddChar('\x2193', ResourceLookup.GetString(2496));
      AddChar('\x2193', ResourceLookup.GetString(2522));
      // All three names for U+2194 are fetched.
      AddChar('\x2194', ResourceLookup.GetString(2475));
      AddChar('\x2194', ResourceLookup.GetString(2478));
      AddChar('\x2194', ResourceLookup.GetString(2495));
      // "varr" is written for U+2195.
      AddChar('\x2195', "varr");
      AddChar('\x2195', "updownarrow");
      AddChar('\x2195', "UpDownArrow");
      // The diagonal arrows U+2196 to U+2199 each have a short literal name first, such as
      // "nwarr", which is the one written.
      AddChar('\x2196', "nwarr");
      AddChar('\x2196', "nwarrow");
      AddChar('\x2196', "UpperLeftArrow");
      AddChar('\x2197', "nearr");
      AddChar('\x2197', "UpperRightArrow");
      AddChar('\x2197', ResourceLookup.GetString(3676));
      AddChar('\x2198', "searr");
      AddChar('\x2198', "searrow");
      AddChar('\x2198', "LowerRightArrow");
      AddChar('\x2199', "swarr");
      AddChar('\x2199', "swarrow");
      AddChar('\x2199', ResourceLookup.GetString(3584));
      AddChar('\x219A', ResourceLookup.GetString(3601));
      AddChar('\x219A', ResourceLookup.GetString(3607));
      AddChar('\x219B', "nharr");
      AddChar('\x219B', "nelarr");
      AddChar('\x219D', "rbarr");
      AddChar('\x219D', ResourceLookup.GetString(3784));
      // "Larr", "Uarr" and "Rarr" name the two-headed arrows and are distinct, case-sensitive keys
      // from "larr", "uarr" and "rarr".
      AddChar('\x219E', "Larr");
      AddChar('\x219E', "twoheadleftarrow");
      AddChar('\x219F', "Uarr");
      // "RG" is registered before "Rarr" for U+21A0, so the encoders write "&RG;".
      AddChar('\x21A0', "RG");
      AddChar('\x21A0', "Rarr");
      AddChar('\x21A1', ResourceLookup.GetString(3722));
      AddChar('\x21A2', "lbarr");
      AddChar('\x21A2', ResourceLookup.GetString(3718));
      AddChar('\x21A3', ResourceLookup.GetString(3732));
      AddChar('\x21A3', ResourceLookup.GetString(3949));
      AddChar('\x21A4', "DownArrowBar");
      AddChar('\x21A4', ResourceLookup.GetString(3913));
      AddChar('\x21A5', "UpArrowBar");
      AddChar('\x21A5', ResourceLookup.GetString(3935));
      AddChar('\x21A6', ResourceLookup.GetString(3926));
      AddChar('\x21A6', ResourceLookup.GetString(3882));
      AddChar('\x21A6', ResourceLookup.GetString(3896));
      AddChar('\x21A7', "mapstodown");
      AddChar('\x21A7', ResourceLookup.GetString(3852));
      AddChar('\x21A9', "larrhk");
      AddChar('\x21A9', "leftarrowtail");
      AddChar('\x21AA', "rarrhk");
      AddChar('\x21AA', ResourceLookup.GetString(4069));
      AddChar('\x21AB', "looparrowleft");
      AddChar('\x21AB', "larrlp");
      AddChar('\x21AC', ResourceLookup.GetString(4057));
      AddChar('\x21AC', ResourceLookup.GetString(4062));
      AddChar('\x21AD', "rarrlp");
      AddChar('\x21AD', ResourceLookup.GetString(4005));
      AddChar('\x21AE', ResourceLookup.GetString(3977));
      AddChar('\x21AE', ResourceLookup.GetString(3983));
      // "Lsh" is written for U+21B0, and "Rsh" for U+21B3.
      AddChar('\x21B0', "Lsh");
      AddChar('\x21B0', ResourceLookup.GetString(3987));
      // "sc" is the first name for U+21B1, so both encoders write "&sc;" for it.
      AddChar('\x21B1', "sc");
      AddChar('\x21B1', ResourceLookup.GetString(3179));
      AddChar('\x21B2', ResourceLookup.GetString(3183));
      AddChar('\x21B3', "Rsh");
      AddChar('\x21B5', ResourceLookup.GetString(3193));
      AddChar('\x21B6', ResourceLookup.GetString(3199));
      AddChar('\x21B6', ResourceLookup.GetString(3188));
      AddChar('\x21B7', ResourceLookup.GetString(3141));
      AddChar('\x21B7', ResourceLookup.GetString(3162));
      AddChar('\x21BA', ResourceLookup.GetString(3114));
      AddChar('\x21BA', ResourceLookup.GetString(3104));
      AddChar('\x21BB', ResourceLookup.GetString(3120));
      AddChar('\x21BB', ResourceLookup.GetString(3126));
      AddChar('\x21BC', "lharu");
      AddChar('\x21BC', ResourceLookup.GetString(3103));
      AddChar('\x21BC', ResourceLookup.GetString(3304));
      AddChar('\x21BD', "lhard");
      AddChar('\x21BD', ResourceLookup.GetString(3324));
      AddChar('\x21BD', ResourceLookup.GetString(3276));
      AddChar('\x21BE', ResourceLookup.GetString(3293));
      AddChar('\x21BE', ResourceLookup.GetString(3283));
      AddChar('\x21BE', ResourceLookup.GetString(3232));
      AddChar('\x21BF', ResourceLookup.GetString(3262));
      AddChar('\x21BF', ResourceLookup.GetString(3252));
      AddChar('\x21BF', ResourceLookup.GetString(3202));
      AddChar('\x21C0', "rhard");
      AddChar('\x21C0', "rhar");
      AddChar('\x21C0', ResourceLookup.GetString(3427));
      AddChar('\x21C1', ResourceLookup.GetString(3440));
      AddChar('\x21C1', ResourceLookup.GetString(3446));
      AddChar('\x21C1', ResourceLookup.GetString(3417));
      AddChar('\x21C2', ResourceLookup.GetString(3369));
      AddChar('\x21C2', ResourceLookup.GetString(3375));
      AddChar('\x21C2', ResourceLookup.GetString(3391));
      AddChar('\x21C3', ResourceLookup.GetString(3342));
      AddChar('\x21C3', ResourceLookup.GetString(3332));
      AddChar('\x21C3', ResourceLookup.GetString(3349));
      // "RightArrowLeftArrow" is the first of three names for U+21C4.
      AddChar('\x21C4', "RightArrowLeftArrow");
      AddChar('\x21C4', "rightleftarrows");
      AddChar('\x21C4', ResourceLookup.GetString(3531));
      AddChar('\x21C5', ResourceLookup.GetString(3551));
      AddChar('\x21C5', ResourceLookup.GetString(3541));
      AddChar('\x21C6', "lrarr");
      AddChar('\x21C6', ResourceLookup.GetString(3514));
      AddChar('\x21C6', ResourceLookup.GetString(3466));
      AddChar('\x21C7', "llarr");
      AddChar('\x21C7', ResourceLookup.GetString(3476));
      AddChar('\x21C8', ResourceLookup.GetString(613));
      AddChar('\x21C8', ResourceLookup.GetString(635));
      AddChar('\x21C9', "rrarr");
      AddChar('\x21C9', ResourceLookup.GetString(586));
      AddChar('\x21CA', ResourceLookup.GetString(605));
      AddChar('\x21CA', ResourceLookup.GetString(595));
      AddChar('\x21CB', ResourceLookup.GetString(544));
      AddChar('\x21CB', ResourceLookup.GetString(550));
      AddChar('\x21CB', ResourceLookup.GetString(523));
      // "rlhar" is written for U+21CC; "Equilibrium" and a fetched name only decode.
      AddChar('\x21CC', "rlhar");
      AddChar('\x21CC', "Equilibrium");
      AddChar('\x21CC', ResourceLookup.GetString(741));
      // "nlarr" is written for U+21CD and "nLeftarrow" only decodes.
      AddChar('\x21CD', "nlarr");
      AddChar('\x21CD', "nLeftarrow");
      AddChar('\x21CE', "nhArr");
      AddChar('\x21CE', "nLeftrightarrow");
      AddChar('\x21CF', "nrArr");
      AddChar('\x21CF', "nRightarrow");
      // "Leftarrow" with a capital names U+21D0, while "leftarrow" names U+2190. The case of the
      // name decides which arrow HtmlDecodeEntities produces.
      AddChar('\x21D0', "Leftarrow");
      AddChar('\x21D0', ResourceLookup.GetString(703));
      AddChar('\x21D0', ResourceLookup.GetString(649));
      AddChar('\x21D1', "uArr");
      AddChar('\x21D1', ResourceLookup.GetString(668));
      AddChar('\x21D1', ResourceLookup.GetString(660));
      // "rArr" is written for U+21D2 and is distinct from "rarr", which names U+2192.
      AddChar('\x21D2', "rArr");
      AddChar('\x21D2', ResourceLookup.GetString(889));
      AddChar('\x21D2', ResourceLookup.GetString(882));
      AddChar('\x21D2', ResourceLookup.GetString(842));
      AddChar('\x21D3', ResourceLookup.GetString(861));
      AddChar('\x21D3', ResourceLookup.GetString(848));
      AddChar('\x21D3', ResourceLookup.GetString(810));
      // "hArr" is the first of four names for U+21D4, ahead of "iff".
      AddChar('\x21D4', "hArr");
      AddChar('\x21D4', "iff");
      AddChar('\x21D4', ResourceLookup.GetString(782));
      AddChar('\x21D4', ResourceLookup.GetString(789));
      AddChar('\x21D5', "Updownarrow");
      AddChar('\x21D5', ResourceLookup.GetString(1004));
      AddChar('\x21D5', ResourceLookup.GetString(1016));
      AddChar('\x21D6', "nwArr");
      AddChar('\x21D7', ResourceLookup.GetString(960));
      AddChar('\x21D8', "seArr");
      AddChar('\x21D9', ResourceLookup.GetString(988));
      AddChar('\x21DA', ResourceLookup.GetString(978));
      AddChar('\x21DA', ResourceLookup.GetString(936));
      AddChar('\x21DB', ResourceLookup.GetString(933));
      AddChar('\x21DB', ResourceLookup.GetString(955));
      AddChar('\x21DD', ResourceLookup.GetString(951));
      AddChar('\x21E4', ResourceLookup.GetString(911));
      AddChar('\x21E4', ResourceLookup.GetString(901));
      AddChar('\x21E5', ResourceLookup.GetString(912));
      AddChar('\x21E5', ResourceLookup.GetString(918));
      // From here to U+21FF, the arrows have only fetched names.
      AddChar('\x21F5', ResourceLookup.GetString(100));
      AddChar('\x21F5', ResourceLookup.GetString(122));
      AddChar('\x21FD', ResourceLookup.GetString(77));
      AddChar('\x21FE', ResourceLookup.GetString(67));
      AddChar('\x21FF', ResourceLookup.GetString(89));
      // Mathematical operators begin here; "forall" is written for U+2200.
      AddChar('\x2200', "forall");
      AddChar('\x2200', ResourceLookup.GetString(84));
      // "comp" comes before "complement", "part" before its fetched alias, and "exist" before its
      // fetched alias.
      AddChar('\x2201', "comp");
      AddChar('\x2201', "complement");
      AddChar('\x2202', "part");
      AddChar('\x2202', ResourceLookup.GetString(48));
      AddChar('\x2203', "exist");
      AddChar('\x2203', ResourceLookup.GetString(1));
      // "nexist" is the first of three names for U+2204.
      AddChar('\x2204', "nexist");
      AddChar('\x2204', "nexists");
      AddChar('\x2204', ResourceLookup.GetString(233));
      AddChar('\x2205', ResourceLookup.GetString(225));
      AddChar('\x2205', ResourceLookup.GetString(231));
      AddChar('\x2205', ResourceLookup.GetString(254));
      AddChar('\x2205', ResourceLookup.GetString(247));
      // "triangle" is the first name for U+2207, so the encoders write "&triangle;". U+2206 is not
      // registered and falls back to "&#8710;" in HtmlEncode.
      AddChar('\x2207', "triangle");
      AddChar('\x2207', ResourceLookup.GetString(198));
      // "isinv" is the first of four names for U+2208, ahead of "Element".
      AddChar('\x2208', "isinv");
      AddChar('\x2208', "Element");
      AddChar('\x2208', ResourceLookup.GetString(215));
      AddChar('\x2208', ResourceLookup.GetString(175));
      AddChar('\x2209', "nisd");
      AddChar('\x2209', "notinva");
      AddChar('\x2209', ResourceLookup.GetString(179));
      // "niv" is the first of four names for U+220B.
      AddChar('\x220B', "niv");
      AddChar('\x220B', "ReverseElement");
      AddChar('\x220B', "SuchThat");
      AddChar('\x220B', ResourceLookup.GetString(145));
      AddChar('\x220C', "notni");
      AddChar('\x220C', "notniva");
      AddChar('\x220C', ResourceLookup.GetString(358));
      AddChar('\x220F', ResourceLookup.GetString(328));
      AddChar('\x220F', ResourceLookup.GetString(335));
      AddChar('\x2210', ResourceLookup.GetString(327));
      AddChar('\x2210', ResourceLookup.GetString(348));
      // "sum" is written for U+2211; U+2212 (minus) has only a fetched name.
      AddChar('\x2211', "sum");
      AddChar('\x2211', ResourceLookup.GetString(298));
      AddChar('\x2212', ResourceLookup.GetString(302));
      AddChar('\x2213', ResourceLookup.GetString(292));
      AddChar('\x2213', ResourceLookup.GetString(317));
      AddChar('\x2213', ResourceLookup.GetString(318));
      AddChar('\x2214', ResourceLookup.GetString(264));
      AddChar('\x2214', ResourceLookup.GetString(257));
      // "setminus" is the first of five names for U+2216.
      AddChar('\x2216', "setminus");
      AddChar('\x2216', ResourceLookup.GetString(287));
      AddChar('\x2216', ResourceLookup.GetString(278));
      AddChar('\x2216', ResourceLookup.GetString(480));
      AddChar('\x2216', ResourceLookup.GetString(505));
      AddChar('\x2217', ResourceLookup.GetString(503));
      // "SmallCircle" is written for U+2218.
      AddChar('\x2218', "SmallCircle");
      AddChar('\x2218', ResourceLookup.GetString(453));
      AddChar('\x221A', ResourceLookup.GetString(465));
      AddChar('\x221A', ResourceLookup.GetString(471));
      AddChar('\x221D', ResourceLookup.GetString(426));
      AddChar('\x221D', ResourceLookup.GetString(417));
      AddChar('\x221D', ResourceLookup.GetString(422));
      AddChar('\x221D', ResourceLookup.GetString(437));
      AddChar('\x221D', ResourceLookup.GetString(395));
      AddChar('\x221E', ResourceLookup.GetString(389));
      // "angle" is the only literal name for U+221F; U+2220 to U+2222 have fetched names only.
      AddChar('\x221F', "angle");
      AddChar('\x2220', ResourceLookup.GetString(401));
      AddChar('\x2220', ResourceLookup.GetString(405));
      AddChar('\x2221', ResourceLookup.GetString(1643));
      AddChar('\x2221', ResourceLookup.GetString(1632));
      AddChar('\x2222', ResourceLookup.GetString(1662));
      // "nmid" is the first name for U+2223.
      AddChar('\x2223', "nmid");
      AddChar('\x2223', ResourceLookup.GetString(1611));
      AddChar('\x2223', ResourceLookup.GetString(1607));
      AddChar('\x2223', ResourceLookup.GetString(1626));
      AddChar('\x2224', ResourceLookup.GetString(1621));
      AddChar('\x2224', ResourceLookup.GetString(1576));
      AddChar('\x2224', ResourceLookup.GetString(1593));
      AddChar('\x2224', ResourceLookup.GetString(1599));
      // "DoubleVerticalBar" is the first of five names for U+2225 and the one written.
      AddChar('\x2225', "DoubleVerticalBar");
      AddChar('\x2225', "par");
      AddChar('\x2225', "shortparallel");
      AddChar('\x2225', "spar");
      AddChar('\x2225', ResourceLookup.GetString(1773));
      // "nparallel" is written for U+2226.
      AddChar('\x2226', "nparallel");
      AddChar('\x2226', "nspar");
      AddChar('\x2226', "nshortparallel");
      AddChar('\x2226', ResourceLookup.GetString(1759));
      AddChar('\x2226', ResourceLookup.GetString(1749));
      // "wedgeq" is first for U+2227.
      AddChar('\x2227', "wedgeq");
      AddChar('\x2227', ResourceLookup.GetString(1702));
      AddChar('\x2228', ResourceLookup.GetString(1724));
      AddChar('\x2228', ResourceLookup.GetString(1713));
      AddChar('\x2229', ResourceLookup.GetString(1717));
      AddChar('\x222A', ResourceLookup.GetString(1673));
      AddChar('\x222B', ResourceLookup.GetString(1677));
      AddChar('\x222B', ResourceLookup.GetString(1665));
      // "Int" with a capital names U+222C; "tint" names U+222D.
      AddChar('\x222C', "Int");
      AddChar('\x222D', "tint");
      AddChar('\x222D', ResourceLookup.GetString(1683));
      AddChar('\x222E', ResourceLookup.GetString(1897));
      AddChar('\x222E', ResourceLookup.GetString(1902));
      AddChar('\x222E', ResourceLookup.GetString(1893));
      // "Conint" is written for U+222F.
      AddChar('\x222F', "Conint");
      AddChar('\x222F', ResourceLookup.GetString(1866));
      AddChar('\x2230', ResourceLookup.GetString(1872));
      AddChar('\x2231', ResourceLookup.GetString(1832));
      AddChar('\x2232', ResourceLookup.GetString(1838));
      AddChar('\x2232', ResourceLookup.GetString(1849));
      AddChar('\x2233', ResourceLookup.GetString(1792));
      AddChar('\x2233', ResourceLookup.GetString(1819));
      // "there4" is registered before "therefore", so U+2234 encodes as "&there4;".
      AddChar('\x2234', "there4");
      AddChar('\x2234', "therefore");
      AddChar('\x2234', ResourceLookup.GetString(1994));
      AddChar('\x2235', ResourceLookup.GetString(1988));
      AddChar('\x2235', ResourceLookup.GetString(2013));
      AddChar('\x2235', ResourceLookup.GetString(2005));
      AddChar('\x2236', ResourceLookup.GetString(1965));
      AddChar('\x2237', ResourceLookup.GetString(1955));
      AddChar('\x2237', ResourceLookup.GetString(1977));
      AddChar('\x2238', ResourceLookup.GetString(1970));
      AddChar('\x2238', ResourceLookup.GetString(1931));
      AddChar('\x223A', ResourceLookup.GetString(1922));
      AddChar('\x223B', ResourceLookup.GetString(1944));
      AddChar('\x223C', ResourceLookup.GetString(1937));
      AddChar('\x223C', ResourceLookup.GetString(1941));
      AddChar('\x223C', ResourceLookup.GetString(1131));
      AddChar('\x223C', ResourceLookup.GetString(1120));
      AddChar('\x223D', ResourceLookup.GetString(1147));
      AddChar('\x223D', ResourceLookup.GetString(1150));
      AddChar('\x223E', ResourceLookup.GetString(1142));
      AddChar('\x223E', ResourceLookup.GetString(1099));
      AddChar('\x223F', ResourceLookup.GetString(1088));
      AddChar('\x2240', ResourceLookup.GetString(1092));
      AddChar('\x2240', ResourceLookup.GetString(1117));
      AddChar('\x2240', ResourceLookup.GetString(1067));
      AddChar('\x2241', ResourceLookup.GetString(1068));
      AddChar('\x2241', ResourceLookup.GetString(1059));
      AddChar('\x2242', ResourceLookup.GetString(1082));
      AddChar('\x2242', ResourceLookup.GetString(1073));
      AddChar('\x2242', ResourceLookup.GetString(1034));
      AddChar('\x2243', ResourceLookup.GetString(1024));
      AddChar('\x2243', ResourceLookup.GetString(1031));
      AddChar('\x2243', ResourceLookup.GetString(1040));
      AddChar('\x2244', ResourceLookup.GetString(1046));
      AddChar('\x2244', ResourceLookup.GetString(1260));
      AddChar('\x2244', ResourceLookup.GetString(1253));
      AddChar('\x2245', ResourceLookup.GetString(1267));
      AddChar('\x2245', ResourceLookup.GetString(1270));
      AddChar('\x2246', ResourceLookup.GetString(1223));
      AddChar('\x2247', ResourceLookup.GetString(1245));
      AddChar('\x2247', ResourceLookup.GetString(1235));
      AddChar('\x2248', ResourceLookup.GetString(1189));
      AddChar('\x2248', ResourceLookup.GetString(1211));
      AddChar('\x2248', ResourceLookup.GetString(1212));
      AddChar('\x2248', ResourceLookup.GetString(1161));
      AddChar('\x2248', ResourceLookup.GetString(1166));
      AddChar('\x2248', ResourceLookup.GetString(1156));
      AddChar('\x2249', ResourceLookup.GetString(1168));
      AddChar('\x2249', ResourceLookup.GetString(1172));
      AddChar('\x2249', ResourceLookup.GetString(1378));
      AddChar('\x224A', ResourceLookup.GetString(1402));
      AddChar('\x224A', ResourceLookup.GetString(1406));
      AddChar('\x224B', ResourceLookup.GetString(1353));
      AddChar('\x224C', ResourceLookup.GetString(1356));
      AddChar('\x224C', ResourceLookup.GetString(1346));
      AddChar('\x224D', ResourceLookup.GetString(1373));
      AddChar('\x224D', ResourceLookup.GetString(1365));
      AddChar('\x224E', ResourceLookup.GetString(1322));
      AddChar('\x224E', ResourceLookup.GetString(1313));
      AddChar('\x224E', ResourceLookup.GetString(1340));
      AddChar('\x224F', ResourceLookup.GetString(1333));
      AddChar('\x224F', ResourceLookup.GetString(1291));
      AddChar('\x224F', ResourceLookup.GetString(1285));
      AddChar('\x2250', ResourceLookup.GetString(1306));
      AddChar('\x2250', ResourceLookup.GetString(1296));
      AddChar('\x2250', ResourceLookup.GetString(1515));
      AddChar('\x2251', ResourceLookup.GetString(1505));
      AddChar('\x2251', ResourceLookup.GetString(1508));
      AddChar('\x2252', ResourceLookup.GetString(1535));
      AddChar('\x2252', ResourceLookup.GetString(1525));
      AddChar('\x2253', ResourceLookup.GetString(1475));
      AddChar('\x2253', ResourceLookup.GetString(1497));
      AddChar('\x2254', ResourceLookup.GetString(1492));
      AddChar('\x2254', ResourceLookup.GetString(1453));
      AddChar('\x2254', ResourceLookup.GetString(1445));
      AddChar('\x2255', ResourceLookup.GetString(1466));
      AddChar('\x2255', ResourceLookup.GetString(1459));
      AddChar('\x2256', ResourceLookup.GetString(1419));
      AddChar('\x2256', ResourceLookup.GetString(1422));
      AddChar('\x2257', ResourceLookup.GetString(1415));
      AddChar('\x2257', ResourceLookup.GetString(1434));
      AddChar('\x2259', ResourceLookup.GetString(1427));
      AddChar('\x225A', ResourceLookup.GetString(6760));
      AddChar('\x225C', ResourceLookup.GetString(6766));
      AddChar('\x225C', ResourceLookup.GetString(6757));
      AddChar('\x225F', ResourceLookup.GetString(6783));
      AddChar('\x225F', ResourceLookup.GetString(6772));
      // U+2260 and the relations that follow have fetched names only; each character is written
      // with the first fetched name listed for it.
      AddChar('\x2260', ResourceLookup.GetString(6732));
      AddChar('\x2260', ResourceLookup.GetString(6721));
      AddChar('\x2261', ResourceLookup.GetString(6744));
      AddChar('\x2261', ResourceLookup.GetString(6750));
      AddChar('\x2262', ResourceLookup.GetString(6696));
      AddChar('\x2262', ResourceLookup.GetString(6689));
      AddChar('\x2264', ResourceLookup.GetString(6716));
      AddChar('\x2264', ResourceLookup.GetString(6705));
      AddChar('\x2265', ResourceLookup.GetString(6709));
      AddChar('\x2265', ResourceLookup.GetString(6710));
      AddChar('\x2265', ResourceLookup.GetString(6661));
      AddChar('\x2266', ResourceLookup.GetString(6681));
      AddChar('\x2266', ResourceLookup.GetString(6682));
      AddChar('\x2266', ResourceLookup.GetString(6888));
      AddChar('\x2267', ResourceLookup.GetString(6895));
      AddChar('\x2267', ResourceLookup.GetString(6880));
      AddChar('\x2267', ResourceLookup.GetString(6899));
      AddChar('\x2268', ResourceLookup.GetString(6902));
      AddChar('\x2268', ResourceLookup.GetString(6858));
      AddChar('\x2269', ResourceLookup.GetString(6848));
      AddChar('\x2269', ResourceLookup.GetString(6852));
      AddChar('\x226A', ResourceLookup.GetString(6874));
      AddChar('\x226A', ResourceLookup.GetString(6879));
      AddChar('\x226A', ResourceLookup.GetString(6828));
      AddChar('\x226B', ResourceLookup.GetString(6817));
      AddChar('\x226B', ResourceLookup.GetString(6818));
      AddChar('\x226B', ResourceLookup.GetString(6793));
      AddChar('\x226C', ResourceLookup.GetString(6794));
      AddChar('\x226C', ResourceLookup.GetString(6784));
      AddChar('\x226D', ResourceLookup.GetString(6808));
      AddChar('\x226E', ResourceLookup.GetString(6802));
      AddChar('\x226E', ResourceLookup.GetString(6806));
      AddChar('\x226E', ResourceLookup.GetString(7022));
      AddChar('\x226F', ResourceLookup.GetString(7012));
      AddChar('\x226F', ResourceLookup.GetString(7032));
      AddChar('\x226F', ResourceLookup.GetString(7029));
      AddChar('\x2270', ResourceLookup.GetString(6984));
      AddChar('\x2270', ResourceLookup.GetString(6988));
      AddChar('\x2270', ResourceLookup.GetString(7003));
      AddChar('\x2271', ResourceLookup.GetString(7006));
      AddChar('\x2271', ResourceLookup.GetString(6994));
      AddChar('\x2271', ResourceLookup.GetString(6946));
      AddChar('\x2272', ResourceLookup.GetString(6969));
      AddChar('\x2272', ResourceLookup.GetString(6972));
      AddChar('\x2272', ResourceLookup.GetString(6966));
      AddChar('\x2273', ResourceLookup.GetString(6926));
      AddChar('\x2273', ResourceLookup.GetString(6917));
      AddChar('\x2273', ResourceLookup.GetString(6938));
      AddChar('\x2274', ResourceLookup.GetString(7145));
      AddChar('\x2274', ResourceLookup.GetString(7151));
      AddChar('\x2275', ResourceLookup.GetString(7162));
      AddChar('\x2275', ResourceLookup.GetString(7152));
      AddChar('\x2276', ResourceLookup.GetString(7104));
      AddChar('\x2276', ResourceLookup.GetString(7109));
      AddChar('\x2276', ResourceLookup.GetString(7133));
      AddChar('\x2277', ResourceLookup.GetString(7081));
      AddChar('\x2277', ResourceLookup.GetString(7082));
      AddChar('\x2277', ResourceLookup.GetString(7074));
      AddChar('\x2278', ResourceLookup.GetString(7102));
      AddChar('\x2278', ResourceLookup.GetString(7093));
      AddChar('\x2279', ResourceLookup.GetString(7042));
      AddChar('\x2279', ResourceLookup.GetString(7065));
      AddChar('\x227A', ResourceLookup.GetString(7062));
      AddChar('\x227A', ResourceLookup.GetString(6251));
      AddChar('\x227A', ResourceLookup.GetString(6242));
      AddChar('\x227B', ResourceLookup.GetString(6265));
      AddChar('\x227B', ResourceLookup.GetString(6266));
      AddChar('\x227B', ResourceLookup.GetString(6261));
      AddChar('\x227C', ResourceLookup.GetString(6216));
      AddChar('\x227C', ResourceLookup.GetString(6222));
      AddChar('\x227C', ResourceLookup.GetString(6227));
      AddChar('\x227D', ResourceLookup.GetString(6191));
      AddChar('\x227D', ResourceLookup.GetString(6181));
      AddChar('\x227D', ResourceLookup.GetString(6198));
      AddChar('\x227E', ResourceLookup.GetString(6146));
      AddChar('\x227E', ResourceLookup.GetString(6168));
      AddChar('\x227E', ResourceLookup.GetString(6160));
      AddChar('\x227F', ResourceLookup.GetString(6382));
      AddChar('\x227F', ResourceLookup.GetString(6372));
      AddChar('\x227F', ResourceLookup.GetString(6396));
      AddChar('\x2280', ResourceLookup.GetString(6346));
      AddChar('\x2280', ResourceLookup.GetString(6350));
      AddChar('\x2280', ResourceLookup.GetString(6340));
      AddChar('\x2281', ResourceLookup.GetString(6352));
      AddChar('\x2281', ResourceLookup.GetString(6356));
      AddChar('\x2281', ResourceLookup.GetString(6314));
      AddChar('\x2282', ResourceLookup.GetString(6310));
      AddChar('\x2282', ResourceLookup.GetString(6330));
      AddChar('\x2283', ResourceLookup.GetString(6323));
      AddChar('\x2283', ResourceLookup.GetString(6327));
      AddChar('\x2283', ResourceLookup.GetString(6284));
      AddChar('\x2284', ResourceLookup.GetString(6279));
      AddChar('\x2285', ResourceLookup.GetString(6298));
      AddChar('\x2286', ResourceLookup.GetString(6289));
      AddChar('\x2286', ResourceLookup.GetString(6292));
      AddChar('\x2286', ResourceLookup.GetString(6496));
      AddChar('\x2287', ResourceLookup.GetString(6523));
      AddChar('\x2287', ResourceLookup.GetString(6526));
      AddChar('\x2287', ResourceLookup.GetString(6473));
      AddChar('\x2288', ResourceLookup.GetString(6471));
      AddChar('\x2288', ResourceLookup.GetString(6493));
      AddChar('\x2288', ResourceLookup.GetString(6487));
      AddChar('\x2289', ResourceLookup.GetString(6436));
      AddChar('\x2289', ResourceLookup.GetString(6458));
      AddChar('\x2289', ResourceLookup.GetString(6452));
      AddChar('\x228A', ResourceLookup.GetString(6407));
      AddChar('\x228A', ResourceLookup.GetString(6429));
      AddChar('\x228B', ResourceLookup.GetString(6423));
      AddChar('\x228B', ResourceLookup.GetString(6637));
      AddChar('\x228D', ResourceLookup.GetString(6631));
      AddChar('\x228E', ResourceLookup.GetString(6652));
      AddChar('\x228E', ResourceLookup.GetString(6642));
      AddChar('\x228F', ResourceLookup.GetString(6604));
      AddChar('\x228F', ResourceLookup.GetString(6594));
      AddChar('\x228F', ResourceLookup.GetString(6609));
      AddChar('\x2290', ResourceLookup.GetString(6568));
      AddChar('\x2290', ResourceLookup.GetString(6574));
      AddChar('\x2290', ResourceLookup.GetString(6591));
      AddChar('\x2291', ResourceLookup.GetString(6582));
      AddChar('\x2291', ResourceLookup.GetString(6543));
      AddChar('\x2291', ResourceLookup.GetString(6545));
      AddChar('\x2292', ResourceLookup.GetString(7786));
      AddChar('\x2292', ResourceLookup.GetString(7779));
      AddChar('\x2292', ResourceLookup.GetString(7799));
      AddChar('\x2293', ResourceLookup.GetString(7744));
      AddChar('\x2293', ResourceLookup.GetString(7750));
      AddChar('\x2294', ResourceLookup.GetString(7723));
      AddChar('\x2294', ResourceLookup.GetString(7713));
      AddChar('\x2295', ResourceLookup.GetString(7741));
      AddChar('\x2295', ResourceLookup.GetString(7731));
      AddChar('\x2296', ResourceLookup.GetString(7692));
      AddChar('\x2296', ResourceLookup.GetString(7685));
      AddChar('\x2297', ResourceLookup.GetString(7697));
      AddChar('\x2297', ResourceLookup.GetString(7702));
      AddChar('\x2298', ResourceLookup.GetString(7906));
      AddChar('\x2299', ResourceLookup.GetString(7929));
      AddChar('\x2299', ResourceLookup.GetString(7932));
      AddChar('\x229A', ResourceLookup.GetString(7926));
      AddChar('\x229A', ResourceLookup.GetString(7885));
      AddChar('\x229B', ResourceLookup.GetString(7897));
      AddChar('\x229B', ResourceLookup.GetString(7900));
      AddChar('\x229D', ResourceLookup.GetString(7849));
      AddChar('\x229D', ResourceLookup.GetString(7855));
      AddChar('\x229E', ResourceLookup.GetString(7867));
      AddChar('\x229E', ResourceLookup.GetString(7857));
      AddChar('\x229F', ResourceLookup.GetString(7817));
      AddChar('\x229F', ResourceLookup.GetString(7822));
      AddChar('\x22A0', ResourceLookup.GetString(7833));
      AddChar('\x22A0', ResourceLookup.GetString(7838));
      AddChar('\x22A1', ResourceLookup.GetString(8041));
      AddChar('\x22A1', ResourceLookup.GetString(8047));
      AddChar('\x22A2', ResourceLookup.GetString(8057));
      AddChar('\x22A2', ResourceLookup.GetString(8063));
      AddChar('\x22A3', ResourceLookup.GetString(8054));
      AddChar('\x22A3', ResourceLookup.GetString(8012));
      AddChar('\x22A4', ResourceLookup.GetString(8004));
      AddChar('\x22A4', ResourceLookup.GetString(8024));
      AddChar('\x22A5', ResourceLookup.GetString(8016));
      AddChar('\x22A5', ResourceLookup.GetString(7977));
      AddChar('\x22A5', ResourceLookup.GetString(7981));
      AddChar('\x22A5', ResourceLookup.GetString(7968));
      AddChar('\x22A7', ResourceLookup.GetString(7974));
      AddChar('\x22A8', ResourceLookup.GetString(7999));
      AddChar('\x22A8', ResourceLookup.GetString(7989));
      AddChar('\x22A9', ResourceLookup.GetString(7938));
      AddChar('\x22AA', ResourceLookup.GetString(7960));
      AddChar('\x22AB', ResourceLookup.GetString(7953));
      AddChar('\x22AC', ResourceLookup.GetString(7959));
      AddChar('\x22AD', ResourceLookup.GetString(8172));
      AddChar('\x22AE', ResourceLookup.GetString(8165));
      AddChar('\x22AF', ResourceLookup.GetString(8186));
      AddChar('\x22B0', ResourceLookup.GetString(8179));
      AddChar('\x22B2', ResourceLookup.GetString(8136));
      AddChar('\x22B2', ResourceLookup.GetString(8142));
      AddChar('\x22B2', ResourceLookup.GetString(8158));
      AddChar('\x22B3', ResourceLookup.GetString(8109));
      AddChar('\x22B3', ResourceLookup.GetString(8099));
      AddChar('\x22B3', ResourceLookup.GetString(8114));
      AddChar('\x22B4', ResourceLookup.GetString(8064));
      AddChar('\x22B4', ResourceLookup.GetString(8070));
      AddChar('\x22B4', ResourceLookup.GetString(8087));
      AddChar('\x22B5', ResourceLookup.GetString(7289));
      AddChar('\x22B5', ResourceLookup.GetString(7295));
      AddChar('\x22B5', ResourceLookup.GetString(7247));
      AddChar('\x22B6', ResourceLookup.GetString(7248));
      AddChar('\x22B7', ResourceLookup.GetString(7209));
      AddChar('\x22B8', ResourceLookup.GetString(7212));
      AddChar('\x22B8', ResourceLookup.GetString(7202));
      AddChar('\x22B9', ResourceLookup.GetString(7229));
      AddChar('\x22BA', ResourceLookup.GetString(7218));
      AddChar('\x22BA', ResourceLookup.GetString(7179));
      AddChar('\x22BB', ResourceLookup.GetString(7170));
      AddChar('\x22BD', ResourceLookup.GetString(7195));
      AddChar('\x22BE', ResourceLookup.GetString(7184));
      AddChar('\x22BF', ResourceLookup.GetString(7400));
      AddChar('\x22C0', ResourceLookup.GetString(7406));
      AddChar('\x22C0', ResourceLookup.GetString(7399));
      AddChar('\x22C0', ResourceLookup.GetString(7421));
      AddChar('\x22C1', ResourceLookup.GetString(7412));
      AddChar('\x22C1', ResourceLookup.GetString(7371));
      AddChar('\x22C1', ResourceLookup.GetString(7375));
      AddChar('\x22C2', ResourceLookup.GetString(7364));
      AddChar('\x22C2', ResourceLookup.GetString(7387));
      AddChar('\x22C2', ResourceLookup.GetString(7382));
      AddChar('\x22C3', ResourceLookup.GetString(7343));
      AddChar('\x22C3', ResourceLookup.GetString(7330));
      AddChar('\x22C3', ResourceLookup.GetString(7352));
      AddChar('\x22C4', ResourceLookup.GetString(7345));
      AddChar('\x22C4', ResourceLookup.GetString(7348));
      AddChar('\x22C4', ResourceLookup.GetString(7308));
      AddChar('\x22C5', ResourceLookup.GetString(7300));
      AddChar('\x22C6', ResourceLookup.GetString(7323));
      AddChar('\x22C6', ResourceLookup.GetString(7312));
      AddChar('\x22C7', ResourceLookup.GetString(7319));
      AddChar('\x22C7', ResourceLookup.GetString(7532));
      AddChar('\x22C8', ResourceLookup.GetString(7546));
      AddChar('\x22C9', ResourceLookup.GetString(7539));
      AddChar('\x22CA', ResourceLookup.GetString(7496));
      AddChar('\x22CB', ResourceLookup.GetString(7489));
      AddChar('\x22CB', ResourceLookup.GetString(7494));
      AddChar('\x22CC', ResourceLookup.GetString(7511));
      AddChar('\x22CC', ResourceLookup.GetString(7468));
      AddChar('\x22CD', ResourceLookup.GetString(7484));
      AddChar('\x22CD', ResourceLookup.GetString(7474));
      AddChar('\x22CE', ResourceLookup.GetString(7436));
      AddChar('\x22CE', ResourceLookup.GetString(7426));
      AddChar('\x22CF', ResourceLookup.GetString(7453));
      AddChar('\x22CF', ResourceLookup.GetString(7443));
      AddChar('\x22D0', ResourceLookup.GetString(7660));
      AddChar('\x22D0', ResourceLookup.GetString(7648));
      AddChar('\x22D1', ResourceLookup.GetString(7673));
      AddChar('\x22D1', ResourceLookup.GetString(7677));
      AddChar('\x22D2', ResourceLookup.GetString(7666));
      AddChar('\x22D3', ResourceLookup.GetString(7670));
      AddChar('\x22D4', ResourceLookup.GetString(7626));
      AddChar('\x22D4', ResourceLookup.GetString(7617));
      AddChar('\x22D5', ResourceLookup.GetString(7643));
      AddChar('\x22D6', ResourceLookup.GetString(7646));
      AddChar('\x22D6', ResourceLookup.GetString(7636));
      AddChar('\x22D7', ResourceLookup.GetString(7596));
      AddChar('\x22D7', ResourceLookup.GetString(7586));
      AddChar('\x22D8', ResourceLookup.GetString(7611));
      AddChar('\x22D9', ResourceLookup.GetString(7612));
      AddChar('\x22D9', ResourceLookup.GetString(7601));
      AddChar('\x22DA', ResourceLookup.GetString(7605));
      AddChar('\x22DA', ResourceLookup.GetString(7561));
      AddChar('\x22DA', ResourceLookup.GetString(7576));
      AddChar('\x22DB', ResourceLookup.GetString(7570));
      AddChar('\x22DB', ResourceLookup.GetString(7574));
      AddChar('\x22DB', ResourceLookup.GetString(4704));
      AddChar('\x22DE', ResourceLookup.GetString(4723));
      AddChar('\x22DE', ResourceLookup.GetString(4681));
      AddChar('\x22DF', ResourceLookup.GetString(4677));
      AddChar('\x22DF', ResourceLookup.GetString(4699));
      AddChar('\x22E0', ResourceLookup.GetString(4695));
      AddChar('\x22E0', ResourceLookup.GetString(4652));
      AddChar('\x22E1', ResourceLookup.GetString(4658));
      AddChar('\x22E1', ResourceLookup.GetString(4619));
      AddChar('\x22E2', ResourceLookup.GetString(4625));
      AddChar('\x22E2', ResourceLookup.GetString(4841));
      AddChar('\x22E3', ResourceLookup.GetString(4860));
      AddChar('\x22E3', ResourceLookup.GetString(4852));
      AddChar('\x22E6', ResourceLookup.GetString(4829));
      AddChar('\x22E7', ResourceLookup.GetString(4819));
      AddChar('\x22E8', ResourceLookup.GetString(4777));
      AddChar('\x22E8', ResourceLookup.GetString(4782));
      AddChar('\x22E9', ResourceLookup.GetString(4793));
      AddChar('\x22E9', ResourceLookup.GetString(4798));
      AddChar('\x22EA', ResourceLookup.GetString(4745));
      AddChar('\x22EA', ResourceLookup.GetString(4751));
      AddChar('\x22EA', ResourceLookup.GetString(4765));
      AddChar('\x22EB', ResourceLookup.GetString(4973));
      AddChar('\x22EB', ResourceLookup.GetString(4963));
      AddChar('\x22EB', ResourceLookup.GetString(4976));
      AddChar('\x22EC', ResourceLookup.GetString(4931));
      AddChar('\x22EC', ResourceLookup.GetString(4952));
      AddChar('\x22EC', ResourceLookup.GetString(4904));
      AddChar('\x22ED', ResourceLookup.GetString(4927));
      AddChar('\x22ED', ResourceLookup.GetString(4916));
      AddChar('\x22ED', ResourceLookup.GetString(4871));
      AddChar('\x22EE', ResourceLookup.GetString(5101));
      AddChar('\x22EF', ResourceLookup.GetString(5090));
      AddChar('\x22F0', ResourceLookup.GetString(5112));
      AddChar('\x22F1', ResourceLookup.GetString(5118));
      AddChar('\x22F2', ResourceLookup.GetString(5108));
      AddChar('\x22F3', ResourceLookup.GetString(5066));
      AddChar('\x22F4', ResourceLookup.GetString(5059));
      AddChar('\x22F5', ResourceLookup.GetString(5081));
      AddChar('\x22F6', ResourceLookup.GetString(5073));
      AddChar('\x22F7', ResourceLookup.GetString(5033));
      AddChar('\x22F9', ResourceLookup.GetString(5025));
      AddChar('\x22FA', ResourceLookup.GetString(5031));
      AddChar('\x22FB', ResourceLookup.GetString(5050));
      AddChar('\x22FC', ResourceLookup.GetString(5041));
      AddChar('\x22FD', ResourceLookup.GetString(5045));
      AddChar('\x22FE', ResourceLookup.GetString(5005));
      // From U+2305 the technical symbols and brackets again have fetched names only.
      AddChar('\x2305', ResourceLookup.GetString(4997));
      AddChar('\x2305', ResourceLookup.GetString(5018));
      AddChar('\x2306', ResourceLookup.GetString(5013));
      AddChar('\x2306', ResourceLookup.GetString(4202));
      AddChar('\x2308', ResourceLookup.GetString(4219));
      AddChar('\x2308', ResourceLookup.GetString(4209));
      AddChar('\x2309', ResourceLookup.GetString(4173));
      AddChar('\x2309', ResourceLookup.GetString(4163));
      AddChar('\x230A', ResourceLookup.GetString(4190));
      AddChar('\x230A', ResourceLookup.GetString(4183));
      AddChar('\x230B', ResourceLookup.GetString(4129));
      AddChar('\x230B', ResourceLookup.GetString(4134));
      AddChar('\x230C', ResourceLookup.GetString(4147));
      AddChar('\x230D', ResourceLookup.GetString(4104));
      AddChar('\x230E', ResourceLookup.GetString(4097));
      AddChar('\x230F', ResourceLookup.GetString(4102));
      AddChar('\x2310', ResourceLookup.GetString(4127));
      AddChar('\x2312', ResourceLookup.GetString(4114));
      AddChar('\x2313', ResourceLookup.GetString(4333));
      AddChar('\x2315', ResourceLookup.GetString(4324));
      AddChar('\x2316', ResourceLookup.GetString(4349));
      AddChar('\x231C', ResourceLookup.GetString(4338));
      AddChar('\x231C', ResourceLookup.GetString(4299));
      AddChar('\x231D', ResourceLookup.GetString(4290));
      AddChar('\x231D', ResourceLookup.GetString(4315));
      AddChar('\x231E', ResourceLookup.GetString(4306));
      AddChar('\x231E', ResourceLookup.GetString(4267));
      AddChar('\x231F', ResourceLookup.GetString(4258));
      AddChar('\x231F', ResourceLookup.GetString(4283));
      AddChar('\x2322', ResourceLookup.GetString(4274));
      AddChar('\x2322', ResourceLookup.GetString(4232));
      AddChar('\x2323', ResourceLookup.GetString(4225));
      AddChar('\x2323', ResourceLookup.GetString(4231));
      AddChar('\x232D', ResourceLookup.GetString(4252));
      AddChar('\x232E', ResourceLookup.GetString(4245));
      AddChar('\x2336', ResourceLookup.GetString(4460));
      AddChar('\x233D', ResourceLookup.GetString(4453));
      AddChar('\x233F', ResourceLookup.GetString(4475));
      AddChar('\x237C', ResourceLookup.GetString(4464));
      AddChar('\x23B0', ResourceLookup.GetString(4424));
      AddChar('\x23B0', ResourceLookup.GetString(4417));
      AddChar('\x23B1', ResourceLookup.GetString(4442));
      AddChar('\x23B1', ResourceLookup.GetString(4435));
      AddChar('\x23B4', ResourceLookup.GetString(4396));
      AddChar('\x23B4', ResourceLookup.GetString(4387));
      AddChar('\x23B5', ResourceLookup.GetString(4415));
      AddChar('\x23B5', ResourceLookup.GetString(4402));
      AddChar('\x23B6', ResourceLookup.GetString(4353));
      AddChar('\x23DC', ResourceLookup.GetString(4376));
      AddChar('\x23DD', ResourceLookup.GetString(4584));
      AddChar('\x23DE', ResourceLookup.GetString(4603));
      AddChar('\x23DF', ResourceLookup.GetString(4597));
      AddChar('\x23E2', ResourceLookup.GetString(4558));
      AddChar('\x23E7', ResourceLookup.GetString(4569));
      AddChar('\x2423', ResourceLookup.GetString(4560));
      AddChar('\x24C8', ResourceLookup.GetString(4566));
      AddChar('\x24C8', ResourceLookup.GetString(4523));
      // Box-drawing characters start here. U+2501 is not registered, so HtmlEncode writes it as
      // "&#9473;".
      AddChar('\x2500', ResourceLookup.GetString(4514));
      AddChar('\x2500', ResourceLookup.GetString(4537));
      AddChar('\x2502', ResourceLookup.GetString(4534));
      AddChar('\x250C', ResourceLookup.GetString(4493));
      AddChar('\x2510', ResourceLookup.GetString(4483));
      AddChar('\x2514', ResourceLookup.GetString(4505));
      AddChar('\x2518', ResourceLookup.GetString(4511));
      AddChar('\x251C', ResourceLookup.GetString(4501));
      AddChar('\x2524', ResourceLookup.GetString(5739));
      AddChar('\x252C', ResourceLookup.GetString(5729));
      AddChar('\x2534', ResourceLookup.GetString(5735));
      AddChar('\x253C', ResourceLookup.GetString(5757));
      AddChar('\x2550', ResourceLookup.GetString(5747));
      AddChar('\x2551', ResourceLookup.GetString(5750));
      AddChar('\x2552', ResourceLookup.GetString(5709));
      AddChar('\x2553', ResourceLookup.GetString(5699));
      AddChar('\x2554', ResourceLookup.GetString(5721));
      AddChar('\x2555', ResourceLookup.GetString(5727));
      AddChar('\x2556', ResourceLookup.GetString(5717));
      AddChar('\x2557', ResourceLookup.GetString(5675));
      AddChar('\x2558', ResourceLookup.GetString(5665));
      AddChar('\x2559', ResourceLookup.GetString(5671));
      AddChar('\x255A', ResourceLookup.GetString(5693));
      AddChar('\x255B', ResourceLookup.GetString(5683));
      AddChar('\x255C', ResourceLookup.GetString(5641));
      AddChar('\x255D', ResourceLookup.GetString(5647));
      AddChar('\x255E', ResourceLookup.GetString(5637));
      AddChar('\x255F', ResourceLookup.GetString(5659));
      AddChar('\x2560', ResourceLookup.GetString(5649));
      AddChar('\x2561', ResourceLookup.GetString(5655));
      AddChar('\x2562', ResourceLookup.GetString(5869));
      AddChar('\x2563', ResourceLookup.GetString(5859));
      AddChar('\x2564', ResourceLookup.GetString(5881));
      AddChar('\x2565', ResourceLookup.GetString(5887));
      AddChar('\x2566', ResourceLookup.GetString(5877));
      AddChar('\x2567', ResourceLookup.GetString(5835));
      AddChar('\x2568', ResourceLookup.GetString(5825));
      AddChar('\x2569', ResourceLookup.GetString(5831));
      AddChar('\x256A', ResourceLookup.GetString(5853));
      AddChar('\x256B', ResourceLookup.GetString(5843));
      AddChar('\x256C', ResourceLookup.GetString(5801));
      AddChar('\x2580', ResourceLookup.GetString(5807));
      AddChar('\x2584', ResourceLookup.GetString(5797));
      AddChar('\x2588', ResourceLookup.GetString(5819));
      AddChar('\x2591', ResourceLookup.GetString(5809));
      AddChar('\x2592', ResourceLookup.GetString(5815));
      AddChar('\x2593', ResourceLookup.GetString(5773));
      // Geometric shapes: U+25AA has four fetched names, and only the first is written.
      AddChar('\x25A1', ResourceLookup.GetString(5763));
      AddChar('\x25A1', ResourceLookup.GetString(5767));
      AddChar('\x25A1', ResourceLookup.GetString(5788));
      AddChar('\x25AA', ResourceLookup.GetString(5781));
      AddChar('\x25AA', ResourceLookup.GetString(5992));
      AddChar('\x25AA', ResourceLookup.GetString(5985));
      AddChar('\x25AA', ResourceLookup.GetString(6013));
      AddChar('\x25AB', ResourceLookup.GetString(5955));
      AddChar('\x25AD', ResourceLookup.GetString(5974));
      AddChar('\x25AE', ResourceLookup.GetString(5933));
      AddChar('\x25B1', ResourceLookup.GetString(5922));
      AddChar('\x25B3', ResourceLookup.GetString(5944));
      AddChar('\x25B3', ResourceLookup.GetString(5950));
      AddChar('\x25B4', ResourceLookup.GetString(5900));
      AddChar('\x25B4', ResourceLookup.GetString(5890));
      AddChar('\x25B5', ResourceLookup.GetString(5904));
      AddChar('\x25B5', ResourceLookup.GetString(5911));
      AddChar('\x25B8', ResourceLookup.GetString(6126));
      AddChar('\x25B8', ResourceLookup.GetString(6116));
      AddChar('\x25B9', ResourceLookup.GetString(6089));
      AddChar('\x25B9', ResourceLookup.GetString(6092));
      AddChar('\x25BD', ResourceLookup.GetString(6106));
      AddChar('\x25BD', ResourceLookup.GetString(6096));
      AddChar('\x25BE', ResourceLookup.GetString(6048));
      AddChar('\x25BE', ResourceLookup.GetString(6054));
      AddChar('\x25BF', ResourceLookup.GetString(6024));
      AddChar('\x25BF', ResourceLookup.GetString(6031));
      AddChar('\x25C2', ResourceLookup.GetString(6042));
      AddChar('\x25C2', ResourceLookup.GetString(6032));
      AddChar('\x25C3', ResourceLookup.GetString(5218));
      AddChar('\x25C3', ResourceLookup.GetString(5241));
      AddChar('\x25CA', ResourceLookup.GetString(5236));
      AddChar('\x25CA', ResourceLookup.GetString(5192));
      AddChar('\x25CB', ResourceLookup.GetString(5184));
      AddChar('\x25EC', ResourceLookup.GetString(5188));
      AddChar('\x25EF', ResourceLookup.GetString(5213));
      AddChar('\x25EF', ResourceLookup.GetString(5203));
      AddChar('\x25F8', ResourceLookup.GetString(5163));
      AddChar('\x25F9', ResourceLookup.GetString(5153));
      AddChar('\x25FA', ResourceLookup.GetString(5159));
      AddChar('\x25FB', ResourceLookup.GetString(5181));
      AddChar('\x25FC', ResourceLookup.GetString(5132));
      // Miscellaneous symbols and dingbats from U+2605 to U+2773 have fetched names.
      AddChar('\x2605', ResourceLookup.GetString(5150));
      AddChar('\x2605', ResourceLookup.GetString(5140));
      AddChar('\x2606', ResourceLookup.GetString(5356));
      AddChar('\x260E', ResourceLookup.GetString(5347));
      AddChar('\x2640', ResourceLookup.GetString(5369));
      AddChar('\x2642', ResourceLookup.GetString(5374));
      AddChar('\x2660', ResourceLookup.GetString(5365));
      AddChar('\x2660', ResourceLookup.GetString(5322));
      AddChar('\x2663', ResourceLookup.GetString(5316));
      AddChar('\x2663', ResourceLookup.GetString(5338));
      AddChar('\x2665', ResourceLookup.GetString(5333));
      AddChar('\x2665', ResourceLookup.GetString(5290));
      AddChar('\x2666', ResourceLookup.GetString(5284));
      AddChar('\x2666', ResourceLookup.GetString(5306));
      AddChar('\x266A', ResourceLookup.GetString(5302));
      AddChar('\x266D', ResourceLookup.GetString(5261));
      AddChar('\x266E', ResourceLookup.GetString(5248));
      AddChar('\x266E', ResourceLookup.GetString(5254));
      AddChar('\x266F', ResourceLookup.GetString(5278));
      AddChar('\x2713', ResourceLookup.GetString(5268));
      AddChar('\x2713', ResourceLookup.GetString(5482));
      AddChar('\x2717', ResourceLookup.GetString(5476));
      AddChar('\x2720', ResourceLookup.GetString(5498));
      AddChar('\x2720', ResourceLookup.GetString(5489));
      AddChar('\x2736', ResourceLookup.GetString(5449));
      AddChar('\x2758', ResourceLookup.GetString(5452));
      AddChar('\x2772', ResourceLookup.GetString(5470));
      AddChar('\x2773', ResourceLookup.GetString(5460));
      // Mathematical brackets and long arrows, U+27E6 to U+27FF.
      AddChar('\x27E6', ResourceLookup.GetString(5418));
      AddChar('\x27E6', ResourceLookup.GetString(5408));
      AddChar('\x27E7', ResourceLookup.GetString(5426));
      AddChar('\x27E7', ResourceLookup.GetString(5384));
      AddChar('\x27E8', ResourceLookup.GetString(5405));
      AddChar('\x27E8', ResourceLookup.GetString(5392));
      AddChar('\x27E8', ResourceLookup.GetString(5603));
      AddChar('\x27E9', ResourceLookup.GetString(5624));
      AddChar('\x27E9', ResourceLookup.GetString(5631));
      AddChar('\x27E9', ResourceLookup.GetString(5569));
      AddChar('\x27EA', ResourceLookup.GetString(5574));
      AddChar('\x27EB', ResourceLookup.GetString(5597));
      AddChar('\x27EC', ResourceLookup.GetString(5584));
      AddChar('\x27ED', ResourceLookup.GetString(5590));
      AddChar('\x27F5', ResourceLookup.GetString(5548));
      AddChar('\x27F5', ResourceLookup.GetString(5538));
      AddChar('\x27F5', ResourceLookup.GetString(5552));
      AddChar('\x27F6', ResourceLookup.GetString(5518));
      AddChar('\x27F6', ResourceLookup.GetString(5508));
      AddChar('\x27F6', ResourceLookup.GetString(5525));
      AddChar('\x27F7', ResourceLookup.GetString(10850));
      AddChar('\x27F7', ResourceLookup.GetString(10872));
      AddChar('\x27F7', ResourceLookup.GetString(10829));
      AddChar('\x27F8', ResourceLookup.GetString(10846));
      AddChar('\x27F8', ResourceLookup.GetString(10836));
      AddChar('\x27F8', ResourceLookup.GetString(10786));
      AddChar('\x27F9', ResourceLookup.GetString(10806));
      AddChar('\x27F9', ResourceLookup.GetString(10764));
      AddChar('\x27F9', ResourceLookup.GetString(10781));
      AddChar('\x27FA', ResourceLookup.GetString(10976));
      AddChar('\x27FA', ResourceLookup.GetString(10982));
      AddChar('\x27FA', ResourceLookup.GetString(10955));
      AddChar('\x27FC', ResourceLookup.GetString(10962));
      AddChar('\x27FC', ResourceLookup.GetString(10921));
      AddChar('\x27FF', ResourceLookup.GetString(10914));
      // The supplemental arrows start at U+2902. U+2900 and U+2901 are not registered; HtmlEncode
      // writes U+2901 as "&#10497;".
      AddChar('\x2902', ResourceLookup.GetString(10941));
      AddChar('\x2903', ResourceLookup.GetString(10930));
      AddChar('\x2904', ResourceLookup.GetString(10891));
      AddChar('\x2905', ResourceLookup.GetString(10880));
      AddChar('\x290C', ResourceLookup.GetString(10884));
      AddChar('\x290D', ResourceLookup.GetString(10906));
      AddChar('\x290D', ResourceLookup.GetString(10896));
      AddChar('\x290E', ResourceLookup.GetString(11113));
      AddChar('\x290F', ResourceLookup.GetString(11119));
      AddChar('\x290F', ResourceLookup.GetString(11109));
      AddChar('\x2910', ResourceLookup.GetString(11133));
      AddChar('\x2910', ResourceLookup.GetString(11123));
      AddChar('\x2911', ResourceLookup.GetString(11082));
      AddChar('\x2912', ResourceLookup.GetString(11077));
      AddChar('\x2913', ResourceLookup.GetString(11102));
      AddChar('\x2916', ResourceLookup.GetString(11053));
      AddChar('\x2919', ResourceLookup.GetString(11042));
      AddChar('\x291A', ResourceLookup.GetString(11067));
      AddChar('\x291B', ResourceLookup.GetString(11056));
      AddChar('\x291C', ResourceLookup.GetString(11017));
      AddChar('\x291D', ResourceLookup.GetString(11022));
      AddChar('\x291E', ResourceLookup.GetString(11015));
      AddChar('\x291F', ResourceLookup.GetString(11036));
      AddChar('\x2920', ResourceLookup.GetString(11028));
      AddChar('\x2923', ResourceLookup.GetString(11244));
      AddChar('\x2924', ResourceLookup.GetString(11237));
      AddChar('\x2925', ResourceLookup.GetString(11258));
      AddChar('\x2925', ResourceLookup.GetString(11251));
      AddChar('\x2926', ResourceLookup.GetString(11210));
      AddChar('\x2926', ResourceLookup.GetString(11203));
      AddChar('\x2927', ResourceLookup.GetString(11226));
      AddChar('\x2928', ResourceLookup.GetString(11219));
      AddChar('\x2928', ResourceLookup.GetString(11176));
      AddChar('\x2929', ResourceLookup.GetString(11183));
      AddChar('\x2929', ResourceLookup.GetString(11172));
      AddChar('\x292A', ResourceLookup.GetString(11195));
      AddChar('\x2933', ResourceLookup.GetString(11184));
      AddChar('\x2935', ResourceLookup.GetString(11190));
      AddChar('\x2936', ResourceLookup.GetString(11150));
      AddChar('\x2937', ResourceLookup.GetString(11141));
      AddChar('\x2938', ResourceLookup.GetString(11160));
      AddChar('\x2939', ResourceLookup.GetString(11152));
      AddChar('\x293C', ResourceLookup.GetString(10345));
      AddChar('\x293D', ResourceLookup.GetString(10337));
      AddChar('\x2945', ResourceLookup.GetString(10361));
      AddChar('\x2948', ResourceLookup.GetString(10366));
      AddChar('\x2949', ResourceLookup.GetString(10358));
      AddChar('\x294A', ResourceLookup.GetString(10305));
      AddChar('\x294B', ResourceLookup.GetString(10328));
      AddChar('\x294E', ResourceLookup.GetString(10323));
      AddChar('\x294F', ResourceLookup.GetString(10275));
      AddChar('\x2950', ResourceLookup.GetString(10293));
      AddChar('\x2951', ResourceLookup.GetString(10265));
      AddChar('\x2952', ResourceLookup.GetString(10472));
      AddChar('\x2953', ResourceLookup.GetString(10470));
      AddChar('\x2954', ResourceLookup.GetString(10487));
      AddChar('\x2955', ResourceLookup.GetString(10438));
      AddChar('\x2956', ResourceLookup.GetString(10411));
      AddChar('\x2957', ResourceLookup.GetString(10429));
      AddChar('\x2958', ResourceLookup.GetString(10382));
      AddChar('\x2959', ResourceLookup.GetString(10398));
      AddChar('\x295A', ResourceLookup.GetString(10592));
      AddChar('\x295B', ResourceLookup.GetString(10622));
      AddChar('\x295C', ResourceLookup.GetString(10575));
      AddChar('\x295D', ResourceLookup.GetString(10590));
      AddChar('\x295E', ResourceLookup.GetString(10531));
      AddChar('\x295F', ResourceLookup.GetString(10549));
      AddChar('\x2960', ResourceLookup.GetString(10502));
      AddChar('\x2961', ResourceLookup.GetString(10518));
      AddChar('\x2962', ResourceLookup.GetString(10744));
      AddChar('\x2963', ResourceLookup.GetString(10751));
      AddChar('\x2964', ResourceLookup.GetString(10738));
      AddChar('\x2965', ResourceLookup.GetString(10697));
      AddChar('\x2966', ResourceLookup.GetString(10700));
      AddChar('\x2967', ResourceLookup.GetString(10692));
      AddChar('\x2968', ResourceLookup.GetString(10716));
      AddChar('\x2969', ResourceLookup.GetString(10708));
      AddChar('\x296A', ResourceLookup.GetString(10668));
      AddChar('\x296B', ResourceLookup.GetString(10661));
      AddChar('\x296C', ResourceLookup.GetString(10682));
      AddChar('\x296D', ResourceLookup.GetString(10675));
      AddChar('\x296E', ResourceLookup.GetString(10632));
      AddChar('\x296E', ResourceLookup.GetString(10638));
      AddChar('\x296F', ResourceLookup.GetString(10652));
      AddChar('\x296F', ResourceLookup.GetString(10642));
      AddChar('\x2970', ResourceLookup.GetString(11897));
      AddChar('\x2971', ResourceLookup.GetString(11892));
      AddChar('\x2972', ResourceLookup.GetString(11850));
      AddChar('\x2973', ResourceLookup.GetString(11842));
      AddChar('\x2974', ResourceLookup.GetString(11866));
      AddChar('\x2975', ResourceLookup.GetString(11858));
      AddChar('\x2976', ResourceLookup.GetString(11819));
      AddChar('\x2978', ResourceLookup.GetString(11808));
      AddChar('\x2979', ResourceLookup.GetString(11833));
      AddChar('\x297B', ResourceLookup.GetString(11825));
      AddChar('\x297C', ResourceLookup.GetString(11785));
      AddChar('\x297D', ResourceLookup.GetString(11790));
      AddChar('\x297E', ResourceLookup.GetString(11783));
      AddChar('\x297F', ResourceLookup.GetString(11804));
      AddChar('\x2985', ResourceLookup.GetString(11797));
      AddChar('\x2986', ResourceLookup.GetString(12011));
      AddChar('\x298B', ResourceLookup.GetString(12001));
      AddChar('\x298C', ResourceLookup.GetString(12007));
      AddChar('\x298D', ResourceLookup.GetString(12029));
      AddChar('\x298E', ResourceLookup.GetString(12021));
      AddChar('\x298F', ResourceLookup.GetString(11981));
      AddChar('\x2990', ResourceLookup.GetString(11973));
      AddChar('\x2991', ResourceLookup.GetString(11997));
      AddChar('\x2992', ResourceLookup.GetString(11987));
      AddChar('\x2993', ResourceLookup.GetString(11945));
      AddChar('\x2994', ResourceLookup.GetString(11950));
      AddChar('\x2995', ResourceLookup.GetString(11943));
      AddChar('\x2996', ResourceLookup.GetString(11964));
      AddChar('\x299A', ResourceLookup.GetString(11957));
      AddChar('\x299C', ResourceLookup.GetString(11917));
      AddChar('\x299D', ResourceLookup.GetString(11906));
      AddChar('\x29A4', ResourceLookup.GetString(11933));
      AddChar('\x29A5', ResourceLookup.GetString(11920));
      AddChar('\x29A6', ResourceLookup.GetString(11926));
      AddChar('\x29A7', ResourceLookup.GetString(12142));
      AddChar('\x29A8', ResourceLookup.GetString(12134));
      AddChar('\x29A9', ResourceLookup.GetString(12145));
      AddChar('\x29AA', ResourceLookup.GetString(12104));
      AddChar('\x29AB', ResourceLookup.GetString(12099));
      AddChar('\x29AC', ResourceLookup.GetString(12122));
      AddChar('\x29AD', ResourceLookup.GetString(12117));
      AddChar('\x29AE', ResourceLookup.GetString(12076));
      AddChar('\x29AF', ResourceLookup.GetString(12071));
      AddChar('\x29B0', ResourceLookup.GetString(12094));
      AddChar('\x29B1', ResourceLookup.GetString(12086));
      AddChar('\x29B2', ResourceLookup.GetString(12046));
      AddChar('\x29B3', ResourceLookup.GetString(12038));
      AddChar('\x29B4', ResourceLookup.GetString(12049));
      AddChar('\x29B5', ResourceLookup.GetString(12264));
      AddChar('\x29B6', ResourceLookup.GetString(12270));
      AddChar('\x29B7', ResourceLookup.GetString(12261));
      AddChar('\x29B9', ResourceLookup.GetString(12280));
      AddChar('\x29BB', ResourceLookup.GetString(12286));
      AddChar('\x29BC', ResourceLookup.GetString(12278));
      AddChar('\x29BE', ResourceLookup.GetString(12239));
      AddChar('\x29BF', ResourceLookup.GetString(12229));
      AddChar('\x29C0', ResourceLookup.GetString(12251));
      AddChar('\x29C1', ResourceLookup.GetString(12255));
      AddChar('\x29C2', ResourceLookup.GetString(12243));
      AddChar('\x29C3', ResourceLookup.GetString(12203));
      AddChar('\x29C4', ResourceLookup.GetString(12206));
      AddChar('\x29C5', ResourceLookup.GetString(12197));
      AddChar('\x29C9', ResourceLookup.GetString(12219));
      AddChar('\x29CD', ResourceLookup.GetString(12208));
      AddChar('\x29CE', ResourceLookup.GetString(12214));
      AddChar('\x29CF', ResourceLookup.GetString(12161));
      AddChar('\x29D0', ResourceLookup.GetString(12177));
      AddChar('\x29DA', ResourceLookup.GetString(11360));
      AddChar('\x29DC', ResourceLookup.GetString(11367));
      AddChar('\x29DD', ResourceLookup.GetString(11388));
      AddChar('\x29DE', ResourceLookup.GetString(11383));
      AddChar('\x29E3', ResourceLookup.GetString(11343));
      AddChar('\x29E4', ResourceLookup.GetString(11332));
      AddChar('\x29E5', ResourceLookup.GetString(11359));
      AddChar('\x29EB', ResourceLookup.GetString(11350));
      AddChar('\x29EB', ResourceLookup.GetString(11309));
      AddChar('\x29F4', ResourceLookup.GetString(11320));
      AddChar('\x29F6', ResourceLookup.GetString(11316));
      // The supplemental mathematical operators from U+2A00 follow the same pattern: the first
      // name for a character is written, and all names decode.
      AddChar('\x2A00', ResourceLookup.GetString(11275));
      AddChar('\x2A00', ResourceLookup.GetString(11265));
      AddChar('\x2A01', ResourceLookup.GetString(11289));
      AddChar('\x2A01', ResourceLookup.GetString(11294));
      AddChar('\x2A02', ResourceLookup.GetString(11497));
      AddChar('\x2A02', ResourceLookup.GetString(11502));
      AddChar('\x2A04', ResourceLookup.GetString(11512));
      AddChar('\x2A04', ResourceLookup.GetString(11505));
      AddChar('\x2A06', ResourceLookup.GetString(11464));
      AddChar('\x2A06', ResourceLookup.GetString(11457));
      AddChar('\x2A0C', ResourceLookup.GetString(11480));
      AddChar('\x2A0C', ResourceLookup.GetString(11487));
      AddChar('\x2A0D', ResourceLookup.GetString(11476));
      AddChar('\x2A10', ResourceLookup.GetString(11439));
      AddChar('\x2A11', ResourceLookup.GetString(11430));
      AddChar('\x2A12', ResourceLookup.GetString(11452));
      AddChar('\x2A13', ResourceLookup.GetString(11447));
      AddChar('\x2A14', ResourceLookup.GetString(11406));
      AddChar('\x2A15', ResourceLookup.GetString(11398));
      AddChar('\x2A16', ResourceLookup.GetString(11409));
      AddChar('\x2A17', ResourceLookup.GetString(11625));
      AddChar('\x2A22', ResourceLookup.GetString(11616));
      AddChar('\x2A23', ResourceLookup.GetString(11640));
      AddChar('\x2A24', ResourceLookup.GetString(11635));
      AddChar('\x2A25', ResourceLookup.GetString(11595));
      AddChar('\x2A26', ResourceLookup.GetString(11584));
      AddChar('\x2A27', ResourceLookup.GetString(11608));
      AddChar('\x2A29', ResourceLookup.GetString(11600));
      AddChar('\x2A2A', ResourceLookup.GetString(11561));
      AddChar('\x2A2D', ResourceLookup.GetString(11553));
      AddChar('\x2A2E', ResourceLookup.GetString(11558));
      AddChar('\x2A2F', ResourceLookup.GetString(11583));
      AddChar('\x2A30', ResourceLookup.GetString(11573));
      AddChar('\x2A31', ResourceLookup.GetString(11530));
      AddChar('\x2A33', ResourceLookup.GetString(11525));
      AddChar('\x2A34', ResourceLookup.GetString(11546));
      AddChar('\x2A35', ResourceLookup.GetString(11538));
      AddChar('\x2A36', ResourceLookup.GetString(11754));
      AddChar('\x2A37', ResourceLookup.GetString(11749));
      AddChar('\x2A38', ResourceLookup.GetString(11770));
      AddChar('\x2A39', ResourceLookup.GetString(11761));
      AddChar('\x2A3A', ResourceLookup.GetString(11721));
      AddChar('\x2A3B', ResourceLookup.GetString(11712));
      AddChar('\x2A3C', ResourceLookup.GetString(11736));
      AddChar('\x2A3C', ResourceLookup.GetString(11742));
      AddChar('\x2A3F', ResourceLookup.GetString(11734));
      AddChar('\x2A40', ResourceLookup.GetString(11692));
      AddChar('\x2A42', ResourceLookup.GetString(11685));
      AddChar('\x2A43', ResourceLookup.GetString(11704));
      AddChar('\x2A44', ResourceLookup.GetString(11711));
      AddChar('\x2A45', ResourceLookup.GetString(11700));
      AddChar('\x2A46', ResourceLookup.GetString(11658));
      AddChar('\x2A47', ResourceLookup.GetString(11651));
      AddChar('\x2A48', ResourceLookup.GetString(11672));
      AddChar('\x2A49', ResourceLookup.GetString(11667));
      AddChar('\x2A4A', ResourceLookup.GetString(8810));
      AddChar('\x2A4B', ResourceLookup.GetString(8803));
      AddChar('\x2A4C', ResourceLookup.GetString(8824));
      AddChar('\x2A4D', ResourceLookup.GetString(8830));
      AddChar('\x2A50', ResourceLookup.GetString(8820));
      AddChar('\x2A53', ResourceLookup.GetString(8780));
      AddChar('\x2A54', ResourceLookup.GetString(8768));
      AddChar('\x2A55', ResourceLookup.GetString(8773));
      AddChar('\x2A56', ResourceLookup.GetString(8794));
      AddChar('\x2A57', ResourceLookup.GetString(8785));
      AddChar('\x2A58', ResourceLookup.GetString(8745));
      AddChar('\x2A5A', ResourceLookup.GetString(8736));
      AddChar('\x2A5B', ResourceLookup.GetString(8743));
      AddChar('\x2A5C', ResourceLookup.GetString(8763));
      AddChar('\x2A5D', ResourceLookup.GetString(8766));
      AddChar('\x2A5F', ResourceLookup.GetString(8754));
      AddChar('\x2A66', ResourceLookup.GetString(8715));
      AddChar('\x2A6A', ResourceLookup.GetString(8705));
      AddChar('\x2A6D', ResourceLookup.GetString(8710));
      AddChar('\x2A6E', ResourceLookup.GetString(8734));
      AddChar('\x2A6F', ResourceLookup.GetString(8727));
      AddChar('\x2A70', ResourceLookup.GetString(8940));
      AddChar('\x2A71', ResourceLookup.GetString(8928));
      AddChar('\x2A72', ResourceLookup.GetString(8934));
      AddChar('\x2A73', ResourceLookup.GetString(8956));
      AddChar('\x2A74', ResourceLookup.GetString(8947));
      AddChar('\x2A75', ResourceLookup.GetString(8904));
      AddChar('\x2A77', ResourceLookup.GetString(8910));
      AddChar('\x2A77', ResourceLookup.GetString(8900));
      AddChar('\x2A78', ResourceLookup.GetString(8924));
      AddChar('\x2A79', ResourceLookup.GetString(8916));
      AddChar('\x2A7A', ResourceLookup.GetString(8874));
      AddChar('\x2A7B', ResourceLookup.GetString(8864));
      AddChar('\x2A7C', ResourceLookup.GetString(8888));
      AddChar('\x2A7D', ResourceLookup.GetString(8880));
      AddChar('\x2A7D', ResourceLookup.GetString(8884));
      AddChar('\x2A7D', ResourceLookup.GetString(8837));
      AddChar('\x2A7E', ResourceLookup.GetString(8860));
      AddChar('\x2A7E', ResourceLookup.GetString(8848));
      AddChar('\x2A7E', ResourceLookup.GetString(9058));
      AddChar('\x2A7F', ResourceLookup.GetString(9085));
      AddChar('\x2A80', ResourceLookup.GetString(9074));
      AddChar('\x2A81', ResourceLookup.GetString(9035));
      AddChar('\x2A82', ResourceLookup.GetString(9027));
      AddChar('\x2A83', ResourceLookup.GetString(9051));
      AddChar('\x2A84', ResourceLookup.GetString(9042));
      AddChar('\x2A85', ResourceLookup.GetString(9005));
      AddChar('\x2A85', ResourceLookup.GetString(8993));
      AddChar('\x2A86', ResourceLookup.GetString(9018));
      AddChar('\x2A86', ResourceLookup.GetString(9022));
      AddChar('\x2A87', ResourceLookup.GetString(8968));
      AddChar('\x2A87', ResourceLookup.GetString(8972));
      AddChar('\x2A88', ResourceLookup.GetString(8963));
      AddChar('\x2A88', ResourceLookup.GetString(8967));
      AddChar('\x2A89', ResourceLookup.GetString(8986));
      AddChar('\x2A89', ResourceLookup.GetString(8977));
      AddChar('\x2A8A', ResourceLookup.GetString(9192));
      AddChar('\x2A8A', ResourceLookup.GetString(9199));
      AddChar('\x2A8B', ResourceLookup.GetString(9190));
      AddChar('\x2A8B', ResourceLookup.GetString(9210));
      AddChar('\x2A8C', ResourceLookup.GetString(9207));
      AddChar('\x2A8C', ResourceLookup.GetString(9163));
      AddChar('\x2A8D', ResourceLookup.GetString(9156));
      AddChar('\x2A8E', ResourceLookup.GetString(9178));
      AddChar('\x2A8F', ResourceLookup.GetString(9168));
      AddChar('\x2A90', ResourceLookup.GetString(9174));
      AddChar('\x2A91', ResourceLookup.GetString(9132));
      AddChar('\x2A92', ResourceLookup.GetString(9120));
      AddChar('\x2A93', ResourceLookup.GetString(9124));
      AddChar('\x2A94', ResourceLookup.GetString(9149));
      AddChar('\x2A95', ResourceLookup.GetString(9138));
      AddChar('\x2A95', ResourceLookup.GetString(9142));
      AddChar('\x2A96', ResourceLookup.GetString(9090));
      AddChar('\x2A96', ResourceLookup.GetString(9094));
      AddChar('\x2A97', ResourceLookup.GetString(9107));
      AddChar('\x2A98', ResourceLookup.GetString(8296));
      AddChar('\x2A99', ResourceLookup.GetString(8289));
      AddChar('\x2A9A', ResourceLookup.GetString(8290));
      AddChar('\x2A9D', ResourceLookup.GetString(8295));
      AddChar('\x2A9E', ResourceLookup.GetString(8314));
      AddChar('\x2A9F', ResourceLookup.GetString(8305));
      AddChar('\x2AA0', ResourceLookup.GetString(8311));
      AddChar('\x2AA1', ResourceLookup.GetString(8269));
      AddChar('\x2AA2', ResourceLookup.GetString(8260));
      AddChar('\x2AA4', ResourceLookup.GetString(8277));
      AddChar('\x2AA5', ResourceLookup.GetString(8233));
      AddChar('\x2AA6', ResourceLookup.GetString(8237));
      AddChar('\x2AA7', ResourceLookup.GetString(8224));
      AddChar('\x2AA8', ResourceLookup.GetString(8231));
      AddChar('\x2AA9', ResourceLookup.GetString(8253));
      AddChar('\x2AAA', ResourceLookup.GetString(8243));
      AddChar('\x2AAB', ResourceLookup.GetString(8247));
      AddChar('\x2AAC', ResourceLookup.GetString(8203));
      AddChar('\x2AAD', ResourceLookup.GetString(8206));
      AddChar('\x2AAE', ResourceLookup.GetString(8197));
      AddChar('\x2AAF', ResourceLookup.GetString(8219));
      AddChar('\x2AAF', ResourceLookup.GetString(8223));
      AddChar('\x2AAF', ResourceLookup.GetString(8212));
      AddChar('\x2AB0', ResourceLookup.GetString(8418));
      AddChar('\x2AB0', ResourceLookup.GetString(8422));
      AddChar('\x2AB0', ResourceLookup.GetString(8447));
      AddChar('\x2AB3', ResourceLookup.GetString(8397));
      AddChar('\x2AB4', ResourceLookup.GetString(8385));
      AddChar('\x2AB5', ResourceLookup.GetString(8389));
      AddChar('\x2AB5', ResourceLookup.GetString(8408));
      AddChar('\x2AB6', ResourceLookup.GetString(8403));
      AddChar('\x2AB6', ResourceLookup.GetString(8406));
      AddChar('\x2AB7', ResourceLookup.GetString(8353));
      AddChar('\x2AB7', ResourceLookup.GetString(8356));
      AddChar('\x2AB8', ResourceLookup.GetString(8369));
      AddChar('\x2AB8', ResourceLookup.GetString(8372));
      AddChar('\x2AB9', ResourceLookup.GetString(8321));
      AddChar('\x2AB9', ResourceLookup.GetString(8327));
      AddChar('\x2ABA', ResourceLookup.GetString(8339));
      AddChar('\x2ABA', ResourceLookup.GetString(8553));
      AddChar('\x2ABB', ResourceLookup.GetString(8549));
      AddChar('\x2ABC', ResourceLookup.GetString(8550));
      AddChar('\x2ABD', ResourceLookup.GetString(8571));
      AddChar('\x2ABE', ResourceLookup.GetString(8560));
      AddChar('\x2ABF', ResourceLookup.GetString(8521));
      AddChar('\x2AC0', ResourceLookup.GetString(8513));
      AddChar('\x2AC1', ResourceLookup.GetString(8537));
      AddChar('\x2AC2', ResourceLookup.GetString(8529));
      AddChar('\x2AC3', ResourceLookup.GetString(8489));
      AddChar('\x2AC4', ResourceLookup.GetString(8481));
      AddChar('\x2AC5', ResourceLookup.GetString(8505));
      AddChar('\x2AC5', ResourceLookup.GetString(8508));
      AddChar('\x2AC6', ResourceLookup.GetString(8502));
      AddChar('\x2AC6', ResourceLookup.GetString(8461));
      AddChar('\x2AC7', ResourceLookup.GetString(8455));
      AddChar('\x2AC8', ResourceLookup.GetString(8476));
      AddChar('\x2ACB', ResourceLookup.GetString(8469));
      AddChar('\x2ACB', ResourceLookup.GetString(8683));
      AddChar('\x2ACC', ResourceLookup.GetString(8676));
      AddChar('\x2ACC', ResourceLookup.GetString(8698));
      AddChar('\x2ACF', ResourceLookup.GetString(8695));
      AddChar('\x2AD0', ResourceLookup.GetString(8650));
      AddChar('\x2AD1', ResourceLookup.GetString(8641));
      AddChar('\x2AD2', ResourceLookup.GetString(8647));
      AddChar('\x2AD3', ResourceLookup.GetString(8669));
      AddChar('\x2AD4', ResourceLookup.GetString(8658));
      AddChar('\x2AD5', ResourceLookup.GetString(8619));
      AddChar('\x2AD6', ResourceLookup.GetString(8608));
      AddChar('\x2AD7', ResourceLookup.GetString(8633));
      AddChar('\x2AD8', ResourceLookup.GetString(8625));
      AddChar('\x2AD9', ResourceLookup.GetString(8585));
      AddChar('\x2ADA', ResourceLookup.GetString(8591));
      AddChar('\x2ADB', ResourceLookup.GetString(8583));
      AddChar('\x2AE4', ResourceLookup.GetString(8602));
      AddChar('\x2AE4', ResourceLookup.GetString(8592));
      AddChar('\x2AE6', ResourceLookup.GetString(9838));
      AddChar('\x2AE7', ResourceLookup.GetString(9831));
      AddChar('\x2AE8', ResourceLookup.GetString(9850));
      AddChar('\x2AE9', ResourceLookup.GetString(9841));
      AddChar('\x2AEB', ResourceLookup.GetString(9847));
      AddChar('\x2AEC', ResourceLookup.GetString(9802));
      AddChar('\x2AED', ResourceLookup.GetString(9806));
      AddChar('\x2AEE', ResourceLookup.GetString(9797));
      AddChar('\x2AEF', ResourceLookup.GetString(9819));
      AddChar('\x2AF0', ResourceLookup.GetString(9808));
      AddChar('\x2AF1', ResourceLookup.GetString(9769));
      AddChar('\x2AF2', ResourceLookup.GetString(9774));
      AddChar('\x2AF3', ResourceLookup.GetString(9764));
      AddChar('\x2AFD', ResourceLookup.GetString(9789));
      // The ligatures U+FB00 to U+FB04 are single UTF-16 units, so they go through AddChar like
      // everything above. U+FB05 is not registered and falls back to "&#64261;" in HtmlEncode.
      AddChar('\xFB00', ResourceLookup.GetString(9779));
      AddChar('\xFB01', ResourceLookup.GetString(9737));
      AddChar('\xFB02', ResourceLookup.GetString(9743));
      AddChar('\xFB03', ResourceLookup.GetString(9733));
      AddChar('\xFB04', ResourceLookup.GetString(9754));
      // From here, each pair registers a multi-unit code string (first argument) with its name
      // (second). The encoders match these only when two units at a surrogate pair equal a key,
      // while the decoder appends the whole string for the name.
      AddDouble(ResourceLookup.GetString(9747), ResourceLookup.GetString(9750));
      AddDouble(ResourceLookup.GetString(9965), ResourceLookup.GetString(9952));
      AddDouble(ResourceLookup.GetString(9959), ResourceLookup.GetString(9978));
      AddDouble(ResourceLookup.GetString(9969), ResourceLookup.GetString(9972));
      AddDouble(ResourceLookup.GetString(9931), ResourceLookup.GetString(9934));
      AddDouble(ResourceLookup.GetString(9925), ResourceLookup.GetString(9944));
      AddDouble(ResourceLookup.GetString(9951), ResourceLookup.GetString(9938));
      AddDouble(ResourceLookup.GetString(9897), ResourceLookup.GetString(9900));
      AddDouble(ResourceLookup.GetString(9891), ResourceLookup.GetString(9894));
      AddDouble(ResourceLookup.GetString(9917), ResourceLookup.GetString(9904));
      AddDouble(ResourceLookup.GetString(9911), ResourceLookup.GetString(9866));
      AddDouble(ResourceLookup.GetString(9857), ResourceLookup.GetString(9860));
      AddDouble(ResourceLookup.GetString(9883), ResourceLookup.GetString(9886));
      AddDouble(ResourceLookup.GetString(9877), ResourceLookup.GetString(10088));
      AddDouble(ResourceLookup.GetString(10095), ResourceLookup.GetString(10082));
      AddDouble(ResourceLookup.GetString(10105), ResourceLookup.GetString(10108));
      AddDouble(ResourceLookup.GetString(10099), ResourceLookup.GetString(10102));
      AddDouble(ResourceLookup.GetString(10061), ResourceLookup.GetString(10048));
      AddDouble(ResourceLookup.GetString(10055), ResourceLookup.GetString(10074));
      AddDouble(ResourceLookup.GetString(10065), ResourceLookup.GetString(10068));
      AddDouble(ResourceLookup.GetString(10027), ResourceLookup.GetString(10030));
      AddDouble(ResourceLookup.GetString(10021), ResourceLookup.GetString(10040));
      AddDouble(ResourceLookup.GetString(10047), ResourceLookup.GetString(10034));
      AddDouble(ResourceLookup.GetString(9993), ResourceLookup.GetString(9996));
      AddDouble(ResourceLookup.GetString(9987), ResourceLookup.GetString(9990));
      AddDouble(ResourceLookup.GetString(10013), ResourceLookup.GetString(10000));
      AddDouble(ResourceLookup.GetString(10007), ResourceLookup.GetString(10218));
      AddDouble(ResourceLookup.GetString(10209), ResourceLookup.GetString(10212));
      AddDouble(ResourceLookup.GetString(10235), ResourceLookup.GetString(10238));
      AddDouble(ResourceLookup.GetString(10229), ResourceLookup.GetString(10184));
      AddDouble(ResourceLookup.GetString(10191), ResourceLookup.GetString(10178));
      AddDouble(ResourceLookup.GetString(10201), ResourceLookup.GetString(10204));
      AddDouble(ResourceLookup.GetString(10195), ResourceLookup.GetString(10198));
      AddDouble(ResourceLookup.GetString(10157), ResourceLookup.GetString(10144));
      AddDouble(ResourceLookup.GetString(10151), ResourceLookup.GetString(10170));
      AddDouble(ResourceLookup.GetString(10161), ResourceLookup.GetString(10164));
      AddDouble(ResourceLookup.GetString(10123), ResourceLookup.GetString(10126));
      AddDouble(ResourceLookup.GetString(10117), ResourceLookup.GetString(10136));
      AddDouble(ResourceLookup.GetString(10143), ResourceLookup.GetString(10130));
      AddDouble(ResourceLookup.GetString(9321), ResourceLookup.GetString(9324));
      AddDouble(ResourceLookup.GetString(9315), ResourceLookup.GetString(9318));
      AddDouble(ResourceLookup.GetString(9341), ResourceLookup.GetString(9328));
      AddDouble(ResourceLookup.GetString(9332), ResourceLookup.GetString(9291));
      AddDouble(ResourceLookup.GetString(9295), ResourceLookup.GetString(9282));
      AddDouble(ResourceLookup.GetString(9286), ResourceLookup.GetString(9309));
      AddDouble(ResourceLookup.GetString(9297), ResourceLookup.GetString(9300));
      AddDouble(ResourceLookup.GetString(9256), ResourceLookup.GetString(9263));
      AddDouble(ResourceLookup.GetString(9251), ResourceLookup.GetString(9254));
      AddDouble(ResourceLookup.GetString(9274), ResourceLookup.GetString(9265));
      AddDouble(ResourceLookup.GetString(9269), ResourceLookup.GetString(9224));
      AddDouble(ResourceLookup.GetString(9228), ResourceLookup.GetString(9219));
      AddDouble(ResourceLookup.GetString(9223), ResourceLookup.GetString(9242));
      AddDouble(ResourceLookup.GetString(9246), ResourceLookup.GetString(9237));
      AddDouble(ResourceLookup.GetString(9449), ResourceLookup.GetString(9452));
      AddDouble(ResourceLookup.GetString(9440), ResourceLookup.GetString(9447));
      AddDouble(ResourceLookup.GetString(9467), ResourceLookup.GetString(9470));
      AddDouble(ResourceLookup.GetString(9458), ResourceLookup.GetString(9417));
      AddDouble(ResourceLookup.GetString(9421), ResourceLookup.GetString(9408));
      AddDouble(ResourceLookup.GetString(9412), ResourceLookup.GetString(9435));
      AddDouble(ResourceLookup.GetString(9439), ResourceLookup.GetString(9426));
      AddDouble(ResourceLookup.GetString(9430), ResourceLookup.GetString(9389));
      AddDouble(ResourceLookup.GetString(9377), ResourceLookup.GetString(9380));
      AddDouble(ResourceLookup.GetString(9400), ResourceLookup.GetString(9407));
      AddDouble(ResourceLookup.GetString(9395), ResourceLookup.GetString(9398));
      AddDouble(ResourceLookup.GetString(9354), ResourceLookup.GetString(9345));
      AddDouble(ResourceLookup.GetString(9349), ResourceLookup.GetString(9368));
      AddDouble(ResourceLookup.GetString(9372), ResourceLookup.GetString(9363));
      AddDouble(ResourceLookup.GetString(9367), ResourceLookup.GetString(9578));
      AddDouble(ResourceLookup.GetString(9582), ResourceLookup.GetString(9573));
      AddDouble(ResourceLookup.GetString(9593), ResourceLookup.GetString(9596));
      AddDouble(ResourceLookup.GetString(9584), ResourceLookup.GetString(9591));
      AddDouble(ResourceLookup.GetString(9547), ResourceLookup.GetString(9550));
      AddDouble(ResourceLookup.GetString(9538), ResourceLookup.GetString(9561));
      AddDouble(ResourceLookup.GetString(9565), ResourceLookup.GetString(9552));
      AddDouble(ResourceLookup.GetString(9556), ResourceLookup.GetString(9515));
      AddDouble(ResourceLookup.GetString(9519), ResourceLookup.GetString(9506));
      AddDouble(ResourceLookup.GetString(9510), ResourceLookup.GetString(9533));
      AddDouble(ResourceLookup.GetString(9521), ResourceLookup.GetString(9524));
      AddDouble(ResourceLookup.GetString(9480), ResourceLookup.GetString(9487));
      AddDouble(ResourceLookup.GetString(9475), ResourceLookup.GetString(9478));
      AddDouble(ResourceLookup.GetString(9498), ResourceLookup.GetString(9489));
      AddDouble(ResourceLookup.GetString(9493), ResourceLookup.GetString(9704));
      AddDouble(ResourceLookup.GetString(9708), ResourceLookup.GetString(9699));
      AddDouble(ResourceLookup.GetString(9703), ResourceLookup.GetString(9722));
      AddDouble(ResourceLookup.GetString(9726), ResourceLookup.GetString(9717));
      AddDouble(ResourceLookup.GetString(9673), ResourceLookup.GetString(9676));
      AddDouble(ResourceLookup.GetString(9664), ResourceLookup.GetString(9671));
      AddDouble(ResourceLookup.GetString(9691), ResourceLookup.GetString(9694));
      AddDouble(ResourceLookup.GetString(9682), ResourceLookup.GetString(9641));
      AddDouble(ResourceLookup.GetString(9644), ResourceLookup.GetString(9635));
      AddDouble(ResourceLookup.GetString(9638), ResourceLookup.GetString(9661));
      AddDouble(ResourceLookup.GetString(9648), ResourceLookup.GetString(9655));
      AddDouble(ResourceLookup.GetString(9610), ResourceLookup.GetString(9601));
      AddDouble(ResourceLookup.GetString(9604), ResourceLookup.GetString(9627));
      AddDouble(ResourceLookup.GetString(9630), ResourceLookup.GetString(9621));
      AddDouble(ResourceLookup.GetString(14952), ResourceLookup.GetString(14959));
      AddDouble(ResourceLookup.GetString(14946), ResourceLookup.GetString(14969));
      AddDouble(ResourceLookup.GetString(14972), ResourceLookup.GetString(14963));
      AddDouble(ResourceLookup.GetString(14966), ResourceLookup.GetString(14925));
      AddDouble(ResourceLookup.GetString(14912), ResourceLookup.GetString(14919));
      AddDouble(ResourceLookup.GetString(14938), ResourceLookup.GetString(14929));
      AddDouble(ResourceLookup.GetString(14932), ResourceLookup.GetString(14891));
      AddDouble(ResourceLookup.GetString(14894), ResourceLookup.GetString(14885));
      AddDouble(ResourceLookup.GetString(14904), ResourceLookup.GetString(14911));
      AddDouble(ResourceLookup.GetString(14898), ResourceLookup.GetString(14857));
      AddDouble(ResourceLookup.GetString(14860), ResourceLookup.GetString(14851));
      AddDouble(ResourceLookup.GetString(14854), ResourceLookup.GetString(14877));
      AddDouble(ResourceLookup.GetString(14864), ResourceLookup.GetString(14871));
      AddDouble(ResourceLookup.GetString(15082), ResourceLookup.GetString(15073));
      AddDouble(ResourceLookup.GetString(15076), ResourceLookup.GetString(15099));
      AddDouble(ResourceLookup.GetString(15102), ResourceLookup.GetString(15093));
      AddDouble(ResourceLookup.GetString(15048), ResourceLookup.GetString(15055));
      AddDouble(ResourceLookup.GetString(15042), ResourceLookup.GetString(15065));
      AddDouble(ResourceLookup.GetString(15068), ResourceLookup.GetString(15059));
      AddDouble(ResourceLookup.GetString(15062), ResourceLookup.GetString(15021));
      AddDouble(ResourceLookup.GetString(15008), ResourceLookup.GetString(15015));
      AddDouble(ResourceLookup.GetString(15034), ResourceLookup.GetString(15025));
      AddDouble(ResourceLookup.GetString(15028), ResourceLookup.GetString(14987));
      AddDouble(ResourceLookup.GetString(14990), ResourceLookup.GetString(14981));
      AddDouble(ResourceLookup.GetString(15000), ResourceLookup.GetString(15007));
      AddDouble(ResourceLookup.GetString(14994), ResourceLookup.GetString(15209));
      AddDouble(ResourceLookup.GetString(15212), ResourceLookup.GetString(15203));
      AddDouble(ResourceLookup.GetString(15206), ResourceLookup.GetString(15229));
      AddDouble(ResourceLookup.GetString(15216), ResourceLookup.GetString(15223));
      AddDouble(ResourceLookup.GetString(15178), ResourceLookup.GetString(15169));
      AddDouble(ResourceLookup.GetString(15172), ResourceLookup.GetString(15195));
      AddDouble(ResourceLookup.GetString(15198), ResourceLookup.GetString(15189));
      AddDouble(ResourceLookup.GetString(15144), ResourceLookup.GetString(15151));
      AddDouble(ResourceLookup.GetString(15138), ResourceLookup.GetString(15161));
      AddDouble(ResourceLookup.GetString(15164), ResourceLookup.GetString(15155));
      AddDouble(ResourceLookup.GetString(15158), ResourceLookup.GetString(15117));
      AddDouble(ResourceLookup.GetString(15104), ResourceLookup.GetString(15111));
      AddDouble(ResourceLookup.GetString(15130), ResourceLookup.GetString(15121));
    }

    #endregion

    #region  Public Methods

    /// <summary>
    /// Gets the URL encoded key.
    /// </summary>
    /// <param name="urlEncoded">URL encoded string.</param>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    public static string GetUrlEncodedKey(string urlEncoded, string key)
    {
      // Padding with '&' at both ends lets the search below require a '&' directly before the key,
      // so key "b" cannot match inside "ab=1". It also guarantees a '&' after the last value. A
      // null urlEncoded becomes "&&" through string concatenation and yields no match.
      urlEncoded = '&' + urlEncoded + '&';
      // The match is ordinal and case-insensitive, so key "B" matches "b=". Only the first
      // occurrence is used when a key repeats. Example: for "a=1&b=x%20y" and key "b", the padded
      // text is "&a=1&b=x%20y&" and the match is at index 4.
      int position = urlEncoded.IndexOf('&' + key + '=', StringComparison.OrdinalIgnoreCase);
      string result = "";

      if(position >= 0)
      {
        // Skips the leading '&', the key and the '='. Continuing the example: 4 + 1 + 2 = 7, the
        // index of 'x'.
        int valuePosition = position + key.Length + 2;
        // The next '&' at or after the value start ends the value. In the example it is the
        // padding '&' at index 12, which gives the five characters "x%20y"; UrlDecode turns those
        // into "x y".
        int end = urlEncoded.IndexOf('&', valuePosition);

        if(end >= 0)
        {
          // An empty value such as "b=&" gives an empty substring and so an empty result.
          result = WebEncoding.UrlDecode(urlEncoded.Substring(valuePosition, end - valuePosition));
        }
      }

      // Returns "" both for a missing key and for a key with an empty value, so the caller cannot
      // tell these apart from the result.
      return result;
    }

    /// <summary>
    /// HTML decodes the entities.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns></returns>
    public static string HtmlDecodeEntities(string text)
    {
      // The shortest span the loop can resolve, such as "&a;", is three characters long, so null
      // and anything shorter are returned unchanged.
      if(text != null && text.Length > 2)
      {
        // Unless some ';' follows the first '&', no span can close. In that case the same string
        // instance is returned without building a copy.
        int position = text.IndexOf('&');

        if(position != -1 && text.IndexOf(';', position) != -1)
        {
          // The input length is only a starting capacity; the decoded text is usually shorter, but
          // unresolved spans are written back at full length.
          StringBuilder builder = new StringBuilder(text.Length);
          // The name collected between '&' and ';' is kept in a separate buffer, obtained from
          // StringBuilderCache here and handed back by the Release call after the loop.
          StringBuilder entity = StringBuilderCache.Acquire(16);
          // True between an opening '&' and the ';' or next '&' that ends the span. While it is
          // set, characters go to entity rather than builder.
          bool capturing = false;

          for(int i = 0; i < text.Length; i++)
          {
            char c = text[i];

            // An '&' outside a span only opens a new span and is not written yet. If the name
            // cannot be resolved, DecodeText or DecodeNumeric writes it back together with the
            // name and ';'.
            if(c == '&' && !capturing)
            {
              capturing = true;
            }
            else
            {
              // A second '&' before any ';' means the first one did not start an entity. The text
              // gathered so far is written back out with its '&', and capturing continues from the
              // new '&'. For example, "&a&lt;" decodes to "&a<".
              if(capturing && c == '&')
              {
                builder.Append('&');
                builder.Append(entity.ToString());
                entity.Length = 0;
              }
              else
              {
                if(capturing && c == ';')
                {
                  // The span closes here whatever the outcome. An unresolved name is written back
                  // by the decoder with its '&' and ';', so nothing typed is lost.
                  capturing = false;

                  // A numeric reference needs '#' plus at least two more characters. "&#6;"
                  // (entity "#6") therefore goes to DecodeText, which is not in the table, so it
                  // comes back unchanged as "&#6;".
                  if(entity.Length > 2 && entity[0] == '#')
                  {
                    // Example: "&#65;" collects "#65" and appends 'A', and "&#x41;" collects
                    // "#x41" and also appends 'A'.
                    DecodeNumeric(builder, entity);
                  }
                  else
                  {
                    // Named references go here, including any '#' span of two characters or fewer.
                    // "&copy;" appends U+00A9, and a name absent from both tables is written back
                    // unchanged.
                    DecodeText(builder, entity);
                  }

                  // Resets the buffer for the next span. DecodeNumeric trims this buffer in place,
                  // so clearing it here keeps those edits from carrying into the next name.
                  entity.Length = 0;
                }
                else if(capturing)
                {
                  // Spaces and other characters do not end a span; only ';' or another '&' do. So
                  // in "a & b; c", the text " b" is looked up as a name.
                  entity.Append(c);
                }
                else
                {
                  // Characters outside any span, including a ';' with no open '&', are copied as
                  // they are.
                  builder.Append(c);
                }
              }
            }
          }

          // An entity that is still open when the text ends, with no ';', is written back as it
          // was typed. For example, "x &amp" stays "x &amp".
          if(entity.Length != 0)
          {
            builder.Append('&');
            builder.Append(entity.ToString());
          }

          // The entity buffer is released only after the tail check above has read it.
          StringBuilderCache.Release(entity);

          // A new string is produced only in this branch; in every other case the caller gets back
          // the original reference.
          text = builder.ToString();
        }
      }

      return text;
    }

    /// <summary>
    /// HTML encodes the entities.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns></returns>
    public static string HtmlEncodeEntities(string text)
    {
      // Null and empty input are returned as given.
      if(!string.IsNullOrEmpty(text))
      {
        StringBuilder builder = new StringBuilder(text.Length);

        for(int i = 0; i < text.Length; i++)
        {
          char c = text[i];
          string s;

          // NOTE: Space is (currently) excluded from output, as everything just looks far less readable when each space
          // just becomes &nbsp;
          if(c != ' ' && _charToEntity.TryGetValue(c, out s))
          {
            // A single-unit match is written as '&', the first registered name and ';'. This
            // branch is tried before the surrogate check, so a character with its own entry is
            // never treated as half of a pair.
            builder.Append('&');
            builder.Append(s);
            builder.Append(';');
          }
          else if(char.IsSurrogatePair(text, i) && _doubleToEntity.TryGetValue(text.Substring(i, 2), out s))
          {
            // char.IsSurrogatePair returns false at the last index, so Substring(i, 2) always has
            // two characters to take here. A matched pair becomes one reference, and i is advanced
            // an extra step so the low surrogate is not visited again.
            builder.Append('&');
            builder.Append(s);
            builder.Append(';');
            i++;
          }
          else
          {
            // Everything else is copied unchanged: letters, digits, the plain space, and unpaired
            // or unmatched surrogates. Unlike HtmlEncode, this method never emits a numeric
            // reference.
            builder.Append(c);
          }
        }

        text = builder.ToString();
      }

      return text;
    }

    /// <summary>
    /// Below U+00A0 only '&lt;', '&gt;', '"' and '&amp;' change; the apostrophe, control characters
    /// and the rest of that range pass through. Above it, each character becomes a named reference
    /// when registered and a decimal one otherwise, so no character above U+009F is ever copied
    /// literally.
    /// </summary>
    public static string HtmlEncode(string text)
    {
      // Null returns null; empty input returns "" through the loop below, which then does nothing.
      if(text == null)
      {
        return null;
      }

      int length = text.Length;
      StringBuilder builder = new StringBuilder(length);

      for(int i = 0; i < length; i++)
      {
        char c = text[i];

        switch(c)
        {
          case '<':
            // These four characters use fixed lowercase strings whatever the order of
            // registration, so the output differs from HtmlEncodeEntities for them; for example,
            // '>' gives "&gt;" here and "&GT;" there.
            builder.Append("&lt;");
            break;

          case '>':
            builder.Append("&gt;");
            break;

          case '"':
            builder.Append("&quot;");
            break;

          case '&':
            builder.Append("&amp;");
            break;

          default:
            // 0x9F is the last code point copied literally, and U+00A0 is the first one looked up.
            if(c > 0x9F)
            {
              // The '&' is written before the lookup because every branch below produces a
              // reference. The ';' after the branches closes it in each case.
              builder.Append('&');

              string entity;

              // The single-unit table is checked first. For example, U+00A9 yields "COPY", giving
              // "&COPY;".
              if(_charToEntity.TryGetValue(c, out entity))
              {
                builder.Append(entity);
              }
              else if(char.IsSurrogatePair(text, i) && _doubleToEntity.TryGetValue(text.Substring(i, 2), out entity))
              {
                // A matched pair takes one reference, and i skips the low surrogate.
                builder.Append(entity);
                i++;
              }
              else
              {
                // The fallback is the decimal value of this single UTF-16 unit; for example,
                // U+0114 gives "&#276;". A surrogate pair with no entry is not combined, so each
                // half gets its own reference, and a high surrogate U+D83D becomes "&#55357;".
                builder.Append('#');
                // The invariant culture keeps the digits independent of the current thread's
                // culture.
                builder.Append(((int)c).ToString(CultureInfo.InvariantCulture));
              }

              builder.Append(';');
            }
            else
            {
              builder.Append(text[i]);
            }

            break;
        }
      }

      return builder.ToString();
    }

    /// <summary>
    /// Decodes query-string text. '+' is first turned into "%20" so that Uri.UnescapeDataString,
    /// which leaves '+' alone, produces a space. Because this replacement runs before unescaping,
    /// an escaped plus survives: "a+b%2B" becomes "a%20b%2B" and then "a b+". text must not be
    /// null, because Replace is called on it directly.
    /// </summary>
    public static string UrlDecode(string text)
    {
      text = text.Replace("+", "%20");

      return Uri.UnescapeDataString(text);
    }

    /// <summary>
    /// Escapes the specified value for use as part of a URI / URL string.
    /// </summary>
    /// <param name="text">The string to escape.</param>
    /// <returns></returns>
    /// <remarks>
    /// This method escapes the specified text by replacing its illegal URI characters with escape characters.
    /// </remarks>
    public static string UrlEncode(string text)
    {
      // Uri.EscapeDataString writes a space as "%20", never '+'. UrlDecode accepts both forms.
      return Uri.EscapeDataString(text);
    }


    #endregion

    #region  Private Methods

    /// <summary>
    /// Registers one name for one character and is called only from the static constructor.
    /// </summary>
    private static void AddChar(char character, string entity)
    {
      // Add throws ArgumentException if this name was registered by an earlier AddChar call, and
      // ArgumentNullException for a null name. Either one aborts type initialisation.
      _entityToChar.Add(entity, character);

      // Only the first name added for a character is kept for encoding. Later names still decode,
      // but encoding never produces them. For example, '&' is added as "AMP" before "amp", so the
      // encoders emit "&AMP;".
      if(!_charToEntity.ContainsKey(character))
      {
        _charToEntity.Add(character, entity);
      }
    }

    /// <summary>
    /// Follows the same rules as AddChar for multi-unit code strings. Names must be unique among
    /// AddDouble calls, and only the first name for a given code string is kept for encoding.
    /// </summary>
    private static void AddDouble(string codes, string entity)
    {
      _entityToDouble.Add(entity, codes);

      if(!_doubleToEntity.ContainsKey(codes))
      {
        _doubleToEntity.Add(codes, entity);
      }
    }

    /// <summary>
    /// Resolves a collected name in two steps: single character first, then multi-unit code string.
    /// If both miss, the span is written back exactly as it was read, with its '&amp;' and ';'.
    /// </summary>
    private static void DecodeText(StringBuilder builder, StringBuilder entity)
    {
      string key = entity.ToString();
      char character;
      string entityValue;

      if(_entityToChar.TryGetValue(key, out character))
      {
        builder.Append(character);
      }
      else if(_entityToDouble.TryGetValue(key, out entityValue))
      {
        // Appends the whole registered code string, which may add two or more UTF-16 units for one
        // reference.
        builder.Append(entityValue);
      }
      else
      {
        builder.Append('&');
        builder.Append(key);
        builder.Append(';');
      }
    }

    /// <summary>
    /// Called only with a name that starts with '#' and has at least three characters, so after the
    /// '#' is removed at least two characters remain and entity[0] is safe to read. It edits entity
    /// in place, and HtmlDecodeEntities clears that buffer afterwards.
    /// </summary>
    private static void DecodeNumeric(StringBuilder builder, StringBuilder entity)
    {
      entity.Remove(0, 1);

      NumberStyles style;

      // Only a lowercase 'x' selects hex. "&#X41;" leaves "X41" here, which fails to parse as
      // decimal and is written back as "&#X41;".
      if(entity[0] == 'x')
      {
        // AllowHexSpecifier accepts hex digits only, with no "0x" prefix, sign or spaces. For
        // "&#x41;": "#x41" becomes "x41", then "41", which parses to 0x41 = 65.
        style = NumberStyles.AllowHexSpecifier;
        entity.Remove(0, 1);
      }
      else
      {
        // NumberStyles.None allows decimal digits only, with no sign, spaces or separators.
        // "&#-5;" leaves "-5", which does not parse and is written back.
        style = NumberStyles.None;
      }

      string code = entity.ToString();
      int number;

      // A value too large for an int, such as "99999999999", fails to parse and takes the
      // write-back branch.
      if(int.TryParse(code, style, null, out number))
      {
        // The parsed number is stored as a single UTF-16 unit; for values from 0 to 0xFFFF that is
        // the code unit itself, so 65 gives 'A'.
        builder.Append((char)number);
      }
      else
      {
        // Unparseable input is written back as "&#", the remaining text and ";".
        builder.Append('&');
        builder.Append('#');
        builder.Append(code);
        builder.Append(';');
      }
    }

    #endregion
  }
}
