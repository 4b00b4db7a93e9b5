/*
 * Loads the user's stored data names from the data service and fills SymbolCombo with those
 * starting with a fixed prefix, showing them without it. If the call throws or returns null, the
 * combo keeps its previous items.
 */
using System;
using System.Windows.Forms;

public sealed partial class AlertManagerControl : UserControl, IChartOwner
{
    private void PopulateUserDataList()
    {
        string[] strArray = null;
        try {
            object[] subscriptionList = DataService.ListUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository);
            if (subscriptionList != null) {
                strArray = new string[subscriptionList.Length];
                for (int i = 0; i < subscriptionList.Length; i++)
                    strArray[i] = subscriptionList[i].ToString();
            }
        } catch (Exception e) {
            System.Diagnostics.Debug.WriteLine(e.Message);
            return;
        }

        if (strArray == null)
            return;
        SymbolCombo.Items.Clear();
        for (int i = 0; i <= strArray.Length - 1; i++) {
            if (strArray[i].StartsWith(StringTable.DecodeString(-1737400405)))
                SymbolCombo.Items.Add(strArray[i].Replace(StringTable.DecodeString(-1737400405), string.Empty));
        }
    }
}
