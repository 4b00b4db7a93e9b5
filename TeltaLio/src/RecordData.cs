/// <summary>
/// Holds ten strings in numbered slots. Each slot has a matching property that reads and writes its
/// own field with no conversion or checks, so every slot is null until assigned and setting one
/// never touches another.
/// </summary>
public sealed class RecordData
{
    /// <summary>
    /// The fields are private and reached only through Slot1 to Slot10, in matching order: _slot1
    /// through Slot1, and so on.
    /// </summary>
    string _slot1;
    string _slot2;
    string _slot3;
    string _slot4;
    string _slot5;
    string _slot6;
    string _slot7;
    string _slot8;
    string _slot9;
    string _slot10;

    /// <summary>
    /// Any string, null or empty included, is stored as given and read back unchanged.
    /// </summary>
    public string Slot1
    {
        get
        {
            return _slot1;
        }
        set
        {
            _slot1 = value;
        }
    }

    public string Slot2
    {
        get
        {
            return _slot2;
        }
        set
        {
            _slot2 = value;
        }
    }

    public string Slot3
    {
        get
        {
            return _slot3;
        }
        set
        {
            _slot3 = value;
        }
    }

    public string Slot4
    {
        get
        {
            return _slot4;
        }
        set
        {
            _slot4 = value;
        }
    }

    public string Slot5
    {
        get
        {
            return _slot5;
        }
        set
        {
            _slot5 = value;
        }
    }

    public string Slot6
    {
        get
        {
            return _slot6;
        }
        set
        {
            _slot6 = value;
        }
    }

    public string Slot7
    {
        get
        {
            return _slot7;
        }
        set
        {
            _slot7 = value;
        }
    }

    public string Slot8
    {
        get
        {
            return _slot8;
        }
        set
        {
            _slot8 = value;
        }
    }

    public string Slot9
    {
        get
        {
            return _slot9;
        }
        set
        {
            _slot9 = value;
        }
    }

    public string Slot10
    {
        get
        {
            return _slot10;
        }
        set
        {
            _slot10 = value;
        }
    }
}
