using System;
using System.Globalization;
using System.IO;
using System.Xml;

/// <summary>
/// Reads news feeds for SyndicationFeed without failing on what real feeds get wrong: DTDs are skipped, and
/// dates that are not in the feed format's form are rewritten into it (RFC 1123 for RSS, ISO 8601 for Atom).
/// </summary>
public class LenientXmlReader : XmlTextReader
{
    public LenientXmlReader(Stream stream) : base(stream)
    {
        // DTDs are skipped and, with no resolver, no external entity or DTD is ever fetched.
        DtdProcessing = DtdProcessing.Ignore;
        XmlResolver = null;
    }

    public override string ReadString()
    {
        // Read before the base call, which moves the reader off the element, so the element's own
        // name is used.
        string name = LocalName;
        return FixDate(name, base.ReadString());
    }

    public override string ReadElementContentAsString()
    {
        string name = LocalName;
        return FixDate(name, base.ReadElementContentAsString());
    }

    private static string FixDate(string element, string text)
    {
        // Matched by local name only, so these elements count in any namespace.
        bool rss = element == "pubDate" || element == "lastBuildDate";
        bool atom = element == "updated" || element == "published";
        if (!rss && !atom)
        {
            return text;
        }
        DateTimeOffset date;
        string value = text.Trim();
        // An RSS date already in RFC 1123 form is returned unchanged.
        if (rss && DateTimeOffset.TryParseExact(value, "r", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        {
            return value;
        }
        // RFC 822 zones (GMT, EST, +0100) are not understood by DateTimeOffset.Parse: drop a named zone, keep an offset
        string[] parts = value.Split(' ');
        // Split always yields at least one part, so an empty value is safe here.
        string last = parts[parts.Length - 1];
        if (parts.Length > 1 && last.Length > 0 && char.IsLetter(last[0]))
        {
            // With the named zone dropped, AssumeUniversal reads the time as UTC whatever zone was
            // named.
            value = value.Substring(0, value.Length - last.Length).Trim();
        }
        else if (parts.Length > 1 && (last.Length == 5) && (last[0] == '+' || last[0] == '-'))
        {
            // "+0100" becomes "+01:00": the last two digits are cut and put back after a colon.
            value = value.Substring(0, value.Length - 2) + ":" + last.Substring(3);
        }
        if (!DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out date))
        {
            // A date that still cannot be read keeps its original text.
            return text;
        }
        // RSS dates are written in UTC; Atom dates keep their offset.
        return rss ? date.UtcDateTime.ToString("r", CultureInfo.InvariantCulture) : date.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
    }
}
