/*
 * Exception type whose only member passes a message to Exception.
 */
using System;

internal sealed class OrderEntryException:Exception
{
    public OrderEntryException(string message)
        : base(message)
    { }
}
