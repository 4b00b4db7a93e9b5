using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using M4;

/// <summary>
/// The expert advisors of this computer, kept in ExpertAdvisors.xml next to the program.
/// </summary>
public class AdvisorStore
{
    private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<ExpertAdvisor>));

    /// <summary>
    /// Lives in the program folder. If that folder cannot be written, saving fails with an
    /// InstallException.
    /// </summary>
    public static string FilePath = Path.Combine(Application.StartupPath, "ExpertAdvisors.xml");

    public List<ExpertAdvisor> LoadAll()
    {
        // A missing file means no advisors yet, not an error.
        if (!File.Exists(FilePath))
        {
            return new List<ExpertAdvisor>();
        }
        try
        {
            using (FileStream stream = File.OpenRead(FilePath))
            {
                return (List<ExpertAdvisor>)Serializer.Deserialize(stream);
            }
        }
        catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
        {
            throw new InstallException("The expert advisors could not be read from " + FilePath + ": " + ex.Message);
        }
    }

    /// <summary>
    /// Installs a bought advisor; refused unless its licence is one of TradingSession.Licenses.
    /// </summary>
    public void Install(ExpertAdvisor advisor)
    {
        // A null licence is refused before any lookup in Licenses.
        if (advisor.License == null || !TradingSession.Licenses.Contains(advisor.License))
        {
            throw new InstallException("There is no licence for the expert advisor " + advisor.Name + ".");
        }
        SaveEXRecord(advisor);
    }

    /// <summary>
    /// Adds the advisor, or replaces the one with the same name.
    /// </summary>
    public void SaveEXRecord(ExpertAdvisor advisor)
    {
        // Reads, changes and rewrites the whole file. A read failure stops the save before the
        // file is touched.
        List<ExpertAdvisor> advisors = LoadAll();
        // Names compare without case, so each name keeps a single entry.
        advisors.RemoveAll(item => string.Equals(item.Name, advisor.Name, StringComparison.OrdinalIgnoreCase));
        advisors.Add(advisor);
        try
        {
            // File.Create truncates an existing file before the new list is written.
            using (FileStream stream = File.Create(FilePath))
            {
                Serializer.Serialize(stream, advisors);
            }
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
            throw new InstallException("The expert advisor " + advisor.Name + " could not be saved: " + ex.Message);
        }
    }
}

/// <summary>
/// An advisor could not be read, saved or installed.
/// </summary>
public class InstallException : Exception
{
    public InstallException(string message) : base(message)
    {
    }
}

/// <summary>
/// A text of an expert advisor is longer than allowed.
/// </summary>
public class TextLimitException : Exception
{
    public TextLimitException(string message) : base(message)
    {
    }
}

/// <summary>
/// What holds a selection of expert advisors (a chart, the advisor run); ExpertAdvisorListForm edits it.
/// </summary>
public interface AdvisorBase
{
    void AddAdvisor(ExpertAdvisor advisor);

    void ClearAdvisors();

    bool HasAdvisor(string name);
}
