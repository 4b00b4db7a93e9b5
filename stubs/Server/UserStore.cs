// Stand-in for the MOMS back end's trader accounts: a plain text file of users with SRP salts and verifiers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MOMS.Comm;

namespace Server
{
    /// <summary>A trader account. Salt and Verifier come from Crypto.SRP_Auth.CalculatePasswordVerifier.</summary>
    public class Account
    {
        public string Name { get; set; }

        public string Salt { get; set; }

        public string Verifier { get; set; }

        /// <summary>Balance written in the users file; Balance starts from it and moves with closed positions.</summary>
        public decimal OpeningBalance { get; set; }

        public decimal Balance { get; set; }

        public decimal RiskPercentage { get; set; }

        public DateTime CreatedAt { get; set; }
    }

    /// <summary>
    /// The users file: one account a line, tab-separated: name, salt, verifier, balance, risk percentage, created (yyyy-MM-dd).
    /// Lines starting with # are comments. Names are case-sensitive.
    /// </summary>
    public class UserStore
    {
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        private readonly string _path;

        public UserStore(string path)
        {
            _path = path;
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] f = line.Split('\t');
                decimal balance = decimal.Parse(f[3], CultureInfo.InvariantCulture);
                _accounts[f[0]] = new Account
                {
                    Name = f[0],
                    Salt = f[1],
                    Verifier = f[2],
                    OpeningBalance = balance,
                    Balance = balance,
                    RiskPercentage = decimal.Parse(f[4], CultureInfo.InvariantCulture),
                    CreatedAt = DateTime.ParseExact(f[5], "yyyy-MM-dd", CultureInfo.InvariantCulture)
                };
            }
        }

        public Account Find(string name)
        {
            lock (_accounts)
            {
                Account account;
                return name != null && _accounts.TryGetValue(name, out account) ? account : null;
            }
        }

        /// <summary>Sets a new password (new salt and verifier) for an existing user, or adds the user; saves the file.</summary>
        public void SetPassword(string name, string password)
        {
            string salt;
            string verifier = Crypto.SRP_Auth.CalculatePasswordVerifier(name, password, out salt);
            lock (_accounts)
            {
                Account account = Find(name);
                if (account == null)
                {
                    account = new Account { Name = name, OpeningBalance = 10000m, Balance = 10000m, RiskPercentage = 0.02m, CreatedAt = DateTime.Today };
                    _accounts[name] = account;
                }
                account.Salt = salt;
                account.Verifier = verifier;
                Save();
            }
        }

        private void Save()
        {
            var lines = new List<string> { "# Users of the stand-in MOMS server (SRP salt and verifier): name\tsalt\tverifier\tbalance\triskPercentage\tcreated" };
            lines.AddRange(_accounts.Values.Select(a => string.Join("\t", a.Name, a.Salt, a.Verifier,
                a.OpeningBalance.ToString(CultureInfo.InvariantCulture), a.RiskPercentage.ToString(CultureInfo.InvariantCulture),
                a.CreatedAt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))));
            string temp = _path + ".tmp";
            File.WriteAllLines(temp, lines);
            File.Copy(temp, _path, true);
            File.Delete(temp);
        }
    }
}
