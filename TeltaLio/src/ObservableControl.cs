/*
 * A user-control base that keeps two multicast callback lists, one taking a ProductRecord and one
 * with no arguments. Handlers are added and removed without locks, and the Raise methods invoke
 * them. A level value is readable by anyone but settable only by subclasses. OnDataReceived is an
 * empty hook for subclasses to override.
 */
using System;
using System.Windows.Forms;

public class ObservableControl : System.Windows.Forms.UserControl
{
    private Action<ProductRecord> _sendMessage;
    private Action _chartSendMessage;

    private int level = 0;
    public ObservableControl()
    {

    }

    public void AddActionHandler(Action<ProductRecord> value)
    {
        // Compare-and-swap loop: build the combined delegate from the value just read, and publish
        // it only if the field still holds that value. Otherwise retry with the newer value, so a
        // handler added at the same time on another thread is not lost.
        var initialValue = _sendMessage;
        Action<ProductRecord> assumed;
        do
        {
            assumed = initialValue;
            var combined = (Action<ProductRecord>)Delegate.Combine(assumed, value);
            initialValue = System.Threading.Interlocked.CompareExchange(ref _sendMessage, combined, assumed);
        } while (initialValue != assumed);
    }

    public void RemoveActionHandler(Action<ProductRecord> value)
    {
        var initialValue = _sendMessage;
        Action<ProductRecord> assumed;
        do
        {
            assumed = initialValue;
            // Delegate.Remove drops the last matching entry and yields null once the list is
            // empty, so the Raise methods then skip the call.
            var combined = (Action<ProductRecord>)Delegate.Remove(assumed, value);
            initialValue = System.Threading.Interlocked.CompareExchange(ref _sendMessage, combined, assumed);
        } while (initialValue != assumed);
    }

    public void AddActionHandler(Action value)
    {
        var initialValue = _chartSendMessage;
        Action assumed;
        do
        {
            assumed = initialValue;
            var combined = (Action)Delegate.Combine(assumed, value);
            initialValue = System.Threading.Interlocked.CompareExchange(ref _chartSendMessage, combined, assumed);
        } while (initialValue != assumed);
    }

    public void RemoveActionHandler(Action value)
    {
        var initialValue = _chartSendMessage;
        Action assumed;
        do
        {
            assumed = initialValue;
            var combined = (Action)Delegate.Remove(assumed, value);
            initialValue = System.Threading.Interlocked.CompareExchange(ref _chartSendMessage, combined, assumed);
        } while (initialValue != assumed);
    }

    public int GetLevel()
    {
        return level;
    }

    protected void SetLevel(int value)
    {
        level = value;
    }

    public virtual void OnDataReceived(AlertData alert, ProductRecord.Dimensions side)
    {
    }

    public virtual void RaiseSimpleHandlers()
    {
        // Does nothing while no handler is registered.
        if (_chartSendMessage != null)
            _chartSendMessage();
    }

    public virtual void RaiseActionHandlers(ProductRecord record)
    {
        if (_sendMessage != null)
            _sendMessage(record);
    }
}
