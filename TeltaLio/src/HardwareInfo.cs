/*
 * Builds a machine identifier from WMI. ReadFirstWmiValue scans the instances of one WMI class and
 * returns a string property of the first instance whose boolean property is true, with one
 * substring removed. ReadWmiObjectValue reads one property of a single WMI object addressed by a
 * built path. GetCombinedIdentifier joins the two, object value first. Every class, property and
 * path name comes from StringTable.DecodeString at run time.
 */
using System;
using System.Management;
using System.Linq.Expressions;

public sealed class HardwareInfo
{
    public HardwareInfo()
    { }

    /// <summary>
    /// Return a hardware identifier
    /// </summary>
    public string ReadFirstWmiValue()
    {
        ManagementClass managementClass = new ManagementClass(StringTable.DecodeString(-1737366865));
        ManagementObjectCollection moCollection = managementClass.GetInstances();
        string identifier = string.Empty;
        // Only the first instance whose flag converts to true is kept, but every instance is still
        // disposed.
        foreach (ManagementObject share in moCollection)
        {
            if (identifier == string.Empty)
            {
                if (Convert.ToBoolean(share[StringTable.DecodeString(-1737366841)]))
                {
                    identifier = Convert.ToString(share[StringTable.DecodeString(-1737366825)]);
                }
            }

            share.Dispose();
        }
        moCollection.Dispose();
        managementClass.Dispose();

        string result = identifier.Replace(StringTable.DecodeString(-1737366810), string.Empty);
        return result;
    }

    public string GetCombinedIdentifier()
    {
        string result = ReadWmiObjectValue(StringTable.DecodeString(-1737404841)) + this.ReadFirstWmiValue();
        return result;
    }

    /// <summary>
    /// Return an identifier read from a WMI object
    /// </summary>
    private static string ReadWmiObjectValue(string wmiClass)
    {
        // A null or empty name falls back to the same name that GetCombinedIdentifier passes.
        if (String.IsNullOrEmpty(wmiClass) == true)
        {
            wmiClass = StringTable.DecodeString(-1737404841);
        }

        ManagementObject share = new ManagementObject(StringTable.DecodeString(-1737366786) + wmiClass + StringTable.DecodeString(-1737367013));
        share.Get();
        string identifier = Convert.ToString(share[StringTable.DecodeString(-1737367022)]);
        share.Dispose();
        return identifier;
    }
}
