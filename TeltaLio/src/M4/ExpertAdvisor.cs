namespace M4
{
    /// <summary>
    /// An expert advisor: a buy and a sell TradeScript script run on a chart, and the message shown when one fires.
    /// </summary>
    public class ExpertAdvisor
    {
        /// <summary>
        /// The longest name, description or message (ExpertDetailsForm asks for 3 to 200 characters).
        /// </summary>
        public const int MaxTextLength = 200;

        /// <summary>
        /// The longest buy or sell script.
        /// </summary>
        public const int MaxScriptLength = 4000;

        public string Name;
        public string Description;
        public string BuyScript;
        public string SellScript;
        public string Message;
        /// <summary>
        /// License is the only text with no length check.
        /// </summary>
        public string License;
        public bool IsPublic;

        public enum OrderSide
        {
            Buy,
            Sell
        }

        /// <summary>
        /// Every field stays null, and no length check runs for an advisor built this way.
        /// </summary>
        public ExpertAdvisor()
        {
        }

        public ExpertAdvisor(string name, string description, string buyScript, string sellScript, string message, string license, bool isPublic)
        {
            // Null text passes every check. Only text over its limit throws, and it does so before
            // any field is assigned.
            CheckLength(name, MaxTextLength, "name");
            CheckLength(description, MaxTextLength, "description");
            CheckLength(message, MaxTextLength, "message");
            CheckLength(buyScript, MaxScriptLength, "buy script");
            CheckLength(sellScript, MaxScriptLength, "sell script");
            Name = name;
            Description = description;
            BuyScript = buyScript;
            SellScript = sellScript;
            Message = message;
            License = license;
            IsPublic = isPublic;
        }

        /// <summary>
        /// The message for a signal on the given side.
        /// </summary>
        public string GetSignalMessage(OrderSide side)
        {
            // The side comes first, as "Sell: " + Message. A null Message gives just the prefix.
            return (side == OrderSide.Buy ? "Buy: " : "Sell: ") + Message;
        }

        private static void CheckLength(string text, int limit, string what)
        {
            // Text of exactly the limit is allowed: 200 characters passes and 201 throws.
            if (text != null && text.Length > limit)
            {
                throw new TextLimitException("The " + what + " of an expert advisor can have at most " + limit + " characters.");
            }
        }
    }
}
