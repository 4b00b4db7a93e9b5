/// <summary>
/// What an alert, a chart request or a record is about: the symbol and the details of the record.
/// Its text form holds the fields in order, separated by tabs.
/// </summary>
public class AlertData
{
    public string Symbol;
    public string Name;
    public string Title;
    public string Address;
    public string Code;
    public string Email;
    public string Kind;
    public string Note;
    public string Phone;
    public string Region;
    public double Amount;
    public bool Enabled;

    /// <summary>
    /// Fields are written in a fixed order, and FromText reads them back by position, so both lists
    /// must change together. A tab inside any field would shift every field after it.
    /// </summary>
    public string ToText()
    {
        return string.Join("\t", Symbol, Name, Title, Address, Code, Email, Kind, Note, Phone, Region,
            Amount.ToString(System.Globalization.CultureInfo.InvariantCulture), Enabled.ToString());
    }

    public void FromText(string text)
    {
        string[] fields = text.Split('\t');
        // Fewer than 12 fields leaves the object unchanged; any extra fields are ignored.
        if (fields.Length < 12)
        {
            return;
        }
        Symbol = fields[0];
        Name = fields[1];
        Title = fields[2];
        Address = fields[3];
        Code = fields[4];
        Email = fields[5];
        Kind = fields[6];
        Note = fields[7];
        Phone = fields[8];
        Region = fields[9];
        // Invariant culture keeps the decimal separator the same as in ToText, whatever the user's
        // locale.
        Amount = double.Parse(fields[10], System.Globalization.CultureInfo.InvariantCulture);
        Enabled = bool.Parse(fields[11]);
    }
}
