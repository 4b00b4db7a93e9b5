using System.Windows.Forms;

/// <summary>
/// A view that edits the record data of an alert; docked into the alert-script and results panels.
/// </summary>
public abstract class EditableView : UserControl
{
    protected MarketDataView MarketView;

    /// <summary>
    /// The new modifier hides Control.Validate. A call through a Control or ContainerControl
    /// reference reaches the base method, not this one.
    /// </summary>
    public new abstract bool Validate();

    public abstract void ReadValues();

    public abstract void BuildRecord(ProductRecord.Dimensions side);

    public abstract void LoadFromData(AlertData data);

    public abstract string GetSettings();

    public abstract void FromText(string text);
}
