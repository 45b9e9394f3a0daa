/*
 * Four command handlers share the workbook handle AeJkqJ and the table dictionary Ae7xW7w0w.
 * AeQbqk and Aeq4kkq save the workbook and follow the same path: check the source path, pick an
 * output folder, build a cleaned file name with an optional date suffix, delete any file already
 * at that path, write through AeJkqJ, and then optionally mail the file through MailAccounts or
 * AlternateMailAccounts. Ae5kBJQ and Aek2gZ5q read the table stored under "ᴁ Current Table", first
 * adding an empty aeTable there if the key is missing. Each replaces that entry with a new table
 * built from the old one. Every handler reports problems by returning a message string.
 */
namespace PririTia
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    public partial class CommandEngine
    {
        /// <summary>
        /// Attempts to save the table to a file.
        /// </summary>
        private async Task<string> AeQbqk(string p, CancellationTokenSource cts)
        {
            // A cancelled request returns null, the same value as a save that ends with no
            // message, and nothing is written.
            if (cts.IsCancellationRequested) return null;
            string err = null;
            string sourcePath = Ae1jZXg;
            // A Google Sheets workbook does not use Ae1jZXg as its path; a path is built under
            // aeCore.AeqJ5jx from AeJkqJ.AekvKk and a fixed suffix, so the name and extension
            // steps below have a file path to work from.
            if (AeJkqJ.AeKVKV == WorkbookHandle.WorkbookKind.GoogleSheets)
            {
                sourcePath = Path.Combine(aeCore.AeqJ5jx, AeJkqJ.AekvKk + aeCore.g[710]);
            }
            // The path must be non-empty, contain a directory separator, not end with one, contain
            // a dot and not end with a dot; on Windows "C:\data\report.xlsx" passes, while
            // "report.xlsx" and "C:\data\report." return the message.
            if (!(!string.IsNullOrEmpty(sourcePath) && sourcePath.Contains(Path.DirectorySeparatorChar) && !sourcePath.EndsWith(Path.DirectorySeparatorChar) && sourcePath.Contains('.')) || sourcePath.EndsWith('.'))
            {
                // Cannot write file.  No or bad path.
                return aeCore.g[711];
            }
            // Two setting values are special: g[713] means the folder of Ae1jZXg, and g[714] asks
            // AekvXk.AeXkq8x for a folder; any other value is taken as the folder itself.
            string outputDirectory = Ae2x1kQv(aeCore.g[712]);
            if (outputDirectory == aeCore.g[713])
            {
                // Ae1jZXg is used here, not sourcePath. The kept part includes the trailing
                // separator, so "C:\data\report.xlsx" gives "C:\data\". A value with no separator
                // gives LastIndexOf -1, plus 1 is 0, which yields an empty string that falls back
                // to AeqJ5jx below.
                outputDirectory = Ae1jZXg.Substring(0, Ae1jZXg.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }
            else if (outputDirectory == aeCore.g[714])
            {
                outputDirectory = AekvXk.AeXkq8x(aeCore.g[715]);
            }
            if (string.IsNullOrEmpty(outputDirectory))
            {
                outputDirectory = aeCore.AeqJ5jx;
            }
            // A missing folder stops the save, with the folder appended to the message, before any
            // file is touched.
            if (!Directory.Exists(outputDirectory)) return aeCore.g[716] + outputDirectory;
            // The room left for the name when a date suffix is added, for example 213 - 8 = 205
            // for "C:\data\"; the full path is checked on its own against 218 after the name is
            // built.
            int maxNameLength = 213 - outputDirectory.Length;
            // The default suffix is a dash plus today's date in yyyy-MM-dd form, 11 characters in
            // all.
            string dateSuffix = "-" + DateTime.Today.ToString("yyyy-MM-dd");

            // Get the outfile name.
            string outputName = Ae2x1kQv(aeCore.g[670]);
            string sourceFileName = Path.GetFileName(sourcePath);
            string extension = Path.GetExtension(sourcePath);
            if (outputName == aeCore.g[713])
            {
                // The g[713] value used for the name means the source file name without its last
                // extension plus the default suffix, so "report.xlsx" becomes "report-" followed
                // by the date. This branch does no truncation.
                outputName = sourceFileName.Substring(0, sourceFileName.LastIndexOf('.')) + dateSuffix;
            }
            else
            {
                // An empty setting falls back to the same default. The rest of this branch still
                // runs, so with the date option on, this name gets a second suffix at 65.
                if (string.IsNullOrEmpty(outputName)) outputName = sourceFileName.Substring(0, sourceFileName.LastIndexOf('.')) + dateSuffix;
                // Cuts at the first place the extension appears, so "summary.xlsx" with extension
                // ".xlsx" becomes "summary".
                if (outputName.EndsWith(extension)) outputName = outputName.Substring(0, outputName.IndexOf(extension));
                if (Ae1qZK0x(aeCore.g[717]))
                {
                    string dateFormat = Ae2x1kQv(aeCore.g[718]);
                    if (string.IsNullOrEmpty(dateFormat)) dateFormat = "yyyy-MM-dd";
                    dateSuffix = "-" + DateTime.Today.ToString(dateFormat);
                    // Truncates so that name plus suffix fits maxNameLength; with 205 and an
                    // 11-character suffix, the name is cut to 194 characters before the suffix is
                    // added.
                    if (outputName.Length > maxNameLength - dateSuffix.Length) outputName = outputName.Substring(0, maxNameLength - dateSuffix.Length);
                    outputName = outputName + dateSuffix;
                }
            }
            // Each listed character becomes a space, then the ends are trimmed. "Q1: sales/east"
            // becomes "Q1  sales east", with a double space kept after "Q1".
            outputName = outputName.Replace('\'', ' ').Replace('$', ' ').Replace(':', ' ').Replace(';', ' ').Replace(',', ' ').Replace('/', ' ').Replace('\\', ' ').Replace('[', ' ').Replace(']', ' ').Replace('!', ' ').Trim();
            // The extension is the fixed g[719], not the extension of the source file; Aeq4kkq
            // keeps the source extension instead.
            string outputPath = Path.Combine(outputDirectory, outputName + aeCore.g[719]);
            // Paths longer than 218 characters return a message before any delete or write.
            if (outputPath.Length > 218) return aeCore.g[720];

            // Both options are read before the write and passed straight to AejyYX.
            bool firstSaveOption = Ae1qZK0x(aeCore.g[721]);
            bool secondSaveOption = Ae1qZK0x(aeCore.g[722]);
            // The one-millisecond delay makes the method yield to its caller before the delete and
            // write start.
            await Task.Delay(1);
            try
            {
                // Any old file is deleted before the write. If AejyYX then throws, the old file is
                // already gone, and the caught message is returned without mailing.
                if (File.Exists(outputPath))
                {
                    File.Delete(outputPath);
                }
                await AeJkqJ.AejyYX(outputPath, firstSaveOption, secondSaveOption, cts);
            }
            catch (Exception e)
            {
                return aeCore.g[723] + e.Message;
            }
            // A non-empty primary sender takes the MailAccounts branch; only when it is empty are
            // the alternate sender and AlternateMailAccounts used.
            string alternateSender = Ae2x1kQv(aeCore.g[724]);
            string primarySender = Ae2x1kQv(aeCore.g[725]);
            string recipientsText = Ae3qBkz(aeCore.g[726]);

            if (!string.IsNullOrEmpty(primarySender))
            {
                // Entries are trimmed, and only those that are non-empty and contain '@' are kept,
                // so "a@b, ,c" yields just "a@b".
                string[] recipientEntries = recipientsText.Split(',', StringSplitOptions.None);
                string senderName = null;
                // With option g[727] on, the display name starts as the sender address and is
                // replaced by the stored value for the sender plus g[20], after aeCore.Ae0x3q3jY
                // processes it; with the option off it stays null.
                if (Ae1qZK0x(aeCore.g[727]))
                {
                    senderName = primarySender;
                    string storedName = MailAccounts.AeQJqV(primarySender + aeCore.g[20]);
                    if (!string.IsNullOrEmpty(storedName)) senderName = aeCore.Ae0x3q3jY(storedName);
                }
                List<string> recipients = new List<string>();
                foreach (string entry in recipientEntries)
                {
                    if (!string.IsNullOrEmpty(entry.Trim()) && entry.Contains('@')) recipients.Add(entry.Trim());
                }
                string subject = Ae2x1kQv(aeCore.g[728]);
                // Every body line is followed by Environment.NewLine, so the body ends with a line
                // break, and an empty list gives an empty body.
                List<string> bodyLines = Aeq7k3bZ(aeCore.g[729]);
                string body = string.Empty;
                foreach (string line in bodyLines)
                {
                    body = body + line + Environment.NewLine;
                }
                bool mailOption = Ae1qZK0x(aeCore.g[730]);
                // When Aexw6g1y is set, no mail is sent. The recipient list, one address per line
                // after g[731], is passed to AekvXk.AejkKZ instead.
                if (Aexw6g1y)
                {
                    StringBuilder msg = new StringBuilder();
                    msg.Append(aeCore.g[731]);
                    foreach (string entry in recipients)
                    {
                        msg.Append(Environment.NewLine).Append(entry);
                    }
                    AekvXk.AejkKZ(aeCore.g[732] + msg.ToString());
                }
                else
                {
                    // By this point the file has already been written, so cancellation here only
                    // skips the mailing.
                    if (cts.IsCancellationRequested)
                    {
                        return aeCore.g[47];
                    }

                    AekvXk.AejkKZ(aeCore.g[733]);
                    if (string.IsNullOrEmpty(primarySender))
                    {
                        err = aeCore.g[734];
                    }
                    else
                    {
                        // Cancellation during the token request wins over an empty token; an empty
                        // token without cancellation gives a message naming the sender.
                        string accessToken = await MailAccounts.Ae8bKb(primarySender, false, cts);
                        if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                        else if (string.IsNullOrEmpty(accessToken))
                        {
                            err = aeCore.g[735] + primarySender;
                        }
                        else
                        {
                            // Only a result that starts with "!" becomes the returned error; any
                            // other non-null result is dropped and the method returns null.
                            string sendResult = await Ae4qZ4x(accessToken, primarySender, recipients, senderName, subject, body, outputPath, mailOption, cts);
                            if (sendResult != null && sendResult.StartsWith("!")) err = sendResult;
                        }
                    }
                }
            }
            else
            {
                // With no alternate sender and no recipients, the g[736] value marks that nothing
                // is mailed, and the method returns null. With recipients but no alternate sender,
                // it goes on and ends with the g[737] message at 201.
                if (string.IsNullOrEmpty(alternateSender))
                {
                    if (string.IsNullOrEmpty(recipientsText)) alternateSender = aeCore.g[736];
                }
                if (alternateSender != aeCore.g[736])
                {
                    string[] recipientEntries = recipientsText.Split(',', StringSplitOptions.None);
                    string senderName = null;
                    if (Ae1qZK0x(aeCore.g[727]))
                    {
                        senderName = alternateSender;
                        string storedName = AlternateMailAccounts.AeQJqV(alternateSender + aeCore.g[20]);
                        if (!string.IsNullOrEmpty(storedName)) senderName = aeCore.Ae0x3q3jY(storedName);
                    }
                    List<string> recipients = new List<string>();
                    foreach (string entry in recipientEntries)
                    {
                        if (!string.IsNullOrEmpty(entry.Trim()) && entry.Contains('@')) recipients.Add(entry.Trim());
                    }
                    string subject = Ae2x1kQv(aeCore.g[728]);
                    List<string> bodyLines = Aeq7k3bZ(aeCore.g[729]);
                    string body = string.Empty;
                    foreach (string line in bodyLines)
                    {
                        body = body + line + Environment.NewLine;
                    }
                    bool mailOption = Ae1qZK0x(aeCore.g[730]);
                    if (Aexw6g1y)
                    {
                        StringBuilder msg = new StringBuilder();
                        msg.Append(aeCore.g[731]);
                        foreach (string entry in recipients)
                        {
                            msg.Append(Environment.NewLine).Append(entry);
                        }
                        AekvXk.AejkKZ(aeCore.g[732] + msg.ToString());
                    }
                    else
                    {
                        if (cts.IsCancellationRequested)
                        {
                            return aeCore.g[47];
                        }

                        AekvXk.AejkKZ(aeCore.g[733]);
                        if (string.IsNullOrEmpty(alternateSender))
                        {
                            err = aeCore.g[737];
                        }
                        else
                        {
                            // The alternate account gets its token from AlternateMailAccounts, and
                            // the mail is sent through AeBkz rather than Ae4qZ4x. The rest of the
                            // flow matches the primary branch.
                            string accessToken = await AlternateMailAccounts.Ae8bKb(alternateSender, false, cts);
                            if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                            else if (string.IsNullOrEmpty(accessToken))
                            {
                                // The message joins g[738], the aeCore.Ae3kQKK separator and the
                                // sender address.
                                err = aeCore.g[738] + aeCore.Ae3kQKK + alternateSender;
                            }
                            else
                            {
                                string sendResult = await AeBkz(accessToken, alternateSender, recipients, senderName, subject, body, outputPath, mailOption, cts);
                                if (sendResult != null && sendResult.StartsWith("!")) err = sendResult;
                            }
                        }
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// Attempts to save the table to a file.
        /// </summary>
        private async Task<string> Aeq4kkq(string p, CancellationTokenSource cts)
        {
            // Follows the same steps as AeQbqk but writes through AeJkqJ.AeQwkW. The saved file
            // keeps the source file's own extension, and a non-empty result from the write is
            // returned before any mailing.
            if (cts.IsCancellationRequested) return null;
            string sourcePath = Ae1jZXg;
            if (AeJkqJ.AeKVKV == WorkbookHandle.WorkbookKind.GoogleSheets)
            {
                sourcePath = Path.Combine(aeCore.AeqJ5jx, AeJkqJ.AekvKk + aeCore.g[710]);
            }
            if (!(!string.IsNullOrEmpty(sourcePath) && sourcePath.Contains(Path.DirectorySeparatorChar) && !sourcePath.EndsWith(Path.DirectorySeparatorChar) && sourcePath.Contains('.')) || sourcePath.EndsWith('.'))
            {
                // Cannot write file.  No or bad path.
                return aeCore.g[711];
            }

            string outputDirectory = Ae2x1kQv(aeCore.g[712]);
            if (outputDirectory == aeCore.g[713])
            {
                outputDirectory = Ae1jZXg.Substring(0, Ae1jZXg.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }
            else if (outputDirectory == aeCore.g[714])
            {
                outputDirectory = AekvXk.AeXkq8x(aeCore.g[715]);
            }
            if (string.IsNullOrEmpty(outputDirectory))
            {
                outputDirectory = aeCore.AeqJ5jx;
            }
            if (!Directory.Exists(outputDirectory)) return aeCore.g[716] + outputDirectory;
            int maxNameLength = 213 - outputDirectory.Length;
            string dateSuffix = "-" + DateTime.Today.ToString("yyyy-MM-dd");

            // Get the outfile name.
            string outputName = Ae2x1kQv(aeCore.g[670]);
            string sourceFileName = Path.GetFileName(sourcePath);
            // The extension includes its dot and keeps its case, so "Report.XLSX" gives ".XLSX".
            string extension = sourceFileName.Substring(sourceFileName.LastIndexOf('.'));
            if (outputName == aeCore.g[713])
            {
                outputName = sourceFileName.Substring(0, sourceFileName.LastIndexOf('.')) + dateSuffix;
            }
            else
            {
                if (string.IsNullOrEmpty(outputName)) outputName = sourceFileName.Substring(0, sourceFileName.LastIndexOf('.')) + dateSuffix;
                // The name is lowercased before the search but the extension is not. With ".xlsx",
                // "summary.XLSX" gives index 7 and becomes "summary". Index 0, a name made only of
                // the extension, leaves the name unchanged. The cut falls at the first match
                // anywhere, so "a.xlsx-copy" becomes "a".
                int extensionIndex = outputName.ToLower().IndexOf(extension);
                if (extensionIndex > 0) outputName = outputName.Substring(0, extensionIndex);
                if (Ae1qZK0x(aeCore.g[717]))
                {
                    string dateFormat = Ae2x1kQv(aeCore.g[718]);
                    if (string.IsNullOrEmpty(dateFormat)) dateFormat = "yyyy-MM-dd";
                    dateSuffix = "-" + DateTime.Today.ToString(dateFormat);
                    if (outputName.Length > maxNameLength - dateSuffix.Length) outputName = outputName.Substring(0, maxNameLength - dateSuffix.Length);
                    outputName = outputName + dateSuffix;
                }
            }
            outputName = outputName.Replace('\'', ' ').Replace('$', ' ').Replace(':', ' ').Replace(';', ' ').Replace(',', ' ').Replace('/', ' ').Replace('\\', ' ').Replace('[', ' ').Replace(']', ' ').Replace('!', ' ').Trim();
            // Unlike AeQbqk, the source file's extension is put back on the cleaned name.
            string outputPath = Path.Combine(outputDirectory, outputName + extension);
            if (outputPath.Length > 218) return aeCore.g[720];

            await Task.Delay(1);
            string err;
            try
            {
                if (File.Exists(outputPath))
                {
                    File.Delete(outputPath);
                }
                // A non-empty result from the write stops here, and that message is the return
                // value.
                err = await AeJkqJ.AeQwkW(outputPath, cts);
                if (!string.IsNullOrEmpty(err)) return err;
            }
            catch (Exception e)
            {
                return aeCore.g[723] + e.Message;
            }
            string alternateSender = Ae2x1kQv(aeCore.g[724]);
            string primarySender = Ae2x1kQv(aeCore.g[725]);
            string recipientsText = Ae3qBkz(aeCore.g[726]);

            // The mailing steps are the same as in AeQbqk, including the g[736] case that skips
            // mailing and the rule that only results starting with "!" are returned.
            if (!string.IsNullOrEmpty(primarySender))
            {
                string[] recipientEntries = recipientsText.Split(',', StringSplitOptions.None);
                string senderName = null;
                if (Ae1qZK0x(aeCore.g[727]))
                {
                    senderName = primarySender;
                    string storedName = MailAccounts.AeQJqV(primarySender + aeCore.g[20]);
                    if (!string.IsNullOrEmpty(storedName)) senderName = aeCore.Ae0x3q3jY(storedName);
                }
                List<string> recipients = new List<string>();
                foreach (string entry in recipientEntries)
                {
                    if (!string.IsNullOrEmpty(entry.Trim()) && entry.Contains('@')) recipients.Add(entry.Trim());
                }
                string subject = Ae2x1kQv(aeCore.g[728]);
                List<string> bodyLines = Aeq7k3bZ(aeCore.g[729]);
                string body = string.Empty;
                foreach (string line in bodyLines)
                {
                    body = body + line + Environment.NewLine;
                }
                bool mailOption = Ae1qZK0x(aeCore.g[730]);
                if (Aexw6g1y)
                {
                    StringBuilder msg = new StringBuilder();
                    msg.Append(aeCore.g[731]);
                    foreach (string entry in recipients)
                    {
                        msg.Append(Environment.NewLine).Append(entry);
                    }
                    AekvXk.AejkKZ(aeCore.g[732] + msg.ToString());
                }
                else
                {
                    if (cts.IsCancellationRequested)
                    {
                        return aeCore.g[47];
                    }

                    AekvXk.AejkKZ(aeCore.g[733]);
                    if (string.IsNullOrEmpty(primarySender))
                    {
                        err = aeCore.g[734];
                    }
                    else
                    {
                        string accessToken = await MailAccounts.Ae8bKb(primarySender, false, cts);
                        if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                        else if (string.IsNullOrEmpty(accessToken))
                        {
                            err = aeCore.g[735] + primarySender;
                        }
                        else
                        {
                            string sendResult = await Ae4qZ4x(accessToken, primarySender, recipients, senderName, subject, body, outputPath, mailOption, cts);
                            if (sendResult != null && sendResult.StartsWith("!")) err = sendResult;
                        }
                    }
                }
            }
            else
            {
                if (string.IsNullOrEmpty(alternateSender))
                {
                    if (string.IsNullOrEmpty(recipientsText)) alternateSender = aeCore.g[736];
                }
                if (alternateSender != aeCore.g[736])
                {
                    string[] recipientEntries = recipientsText.Split(',', StringSplitOptions.None);
                    string senderName = null;
                    if (Ae1qZK0x(aeCore.g[727]))
                    {
                        senderName = alternateSender;
                        string storedName = AlternateMailAccounts.AeQJqV(alternateSender + aeCore.g[20]);
                        if (!string.IsNullOrEmpty(storedName)) senderName = aeCore.Ae0x3q3jY(storedName);
                    }
                    List<string> recipients = new List<string>();
                    foreach (string entry in recipientEntries)
                    {
                        if (!string.IsNullOrEmpty(entry.Trim()) && entry.Contains('@')) recipients.Add(entry.Trim());
                    }
                    string subject = Ae2x1kQv(aeCore.g[728]);
                    List<string> bodyLines = Aeq7k3bZ(aeCore.g[729]);
                    string body = string.Empty;
                    foreach (string line in bodyLines)
                    {
                        body = body + line + Environment.NewLine;
                    }
                    bool mailOption = Ae1qZK0x(aeCore.g[730]);
                    if (Aexw6g1y)
                    {
                        StringBuilder msg = new StringBuilder();
                        msg.Append(aeCore.g[731]);
                        foreach (string entry in recipients)
                        {
                            msg.Append(Environment.NewLine).Append(entry);
                        }
                        AekvXk.AejkKZ(aeCore.g[732] + msg.ToString());
                    }
                    else
                    {
                        if (cts.IsCancellationRequested)
                        {
                            return aeCore.g[47];
                        }

                        AekvXk.AejkKZ(aeCore.g[733]);
                        if (string.IsNullOrEmpty(alternateSender))
                        {
                            err = aeCore.g[737];
                        }
                        else
                        {
                            string accessToken = await AlternateMailAccounts.Ae8bKb(alternateSender, false, cts);
                            if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                            else if (string.IsNullOrEmpty(accessToken))
                            {
                                err = aeCore.g[738] + aeCore.Ae3kQKK + alternateSender;
                            }
                            else
                            {
                                string sendResult = await AeBkz(accessToken, alternateSender, recipients, senderName, subject, body, outputPath, mailOption, cts);
                                if (sendResult != null && sendResult.StartsWith("!")) err = sendResult;
                            }
                        }
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// Transposes the current table.
        /// </summary>
        private string Ae5kBJQ(string p)
        {
            // Adding an empty table when the key is missing lets the lookup below always succeed.
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            string err = null;
            aeTable table = Ae7xW7w0w["ᴁ Current Table"];
            Dictionary<int, string> columnNames = table.Aejk8zw;

            // The key column comes either from column letters turned into an index by
            // aeCore.Ae4j7y0j4j or from an exact, case-sensitive match on a name in Aejk8zw; -1
            // marks that none was found.
            bool useColumnLetter = Ae1qZK0x(aeCore.g[509]);
            bool firstOption = Ae1qZK0x(aeCore.g[607]);
            bool secondOption = Ae1qZK0x(aeCore.g[739]);
            bool thirdOption = Ae1qZK0x(aeCore.g[740]);
            string mode = Ae2x1kQv(aeCore.g[675]);
            string columnList = Ae3qBkz(aeCore.g[678]);
            string separator = Ae2x1kQv(aeCore.g[609]);
            // A separator equal to g[610], ignoring case, is replaced by the value of setting
            // g[679]. Named values then map to a space, a comma, a tab, a newline or
            // g[617]/g[620]; any other text is used as the separator as it stands.
            if (separator.Equals(aeCore.g[610], StringComparison.OrdinalIgnoreCase)) separator = Ae2x1kQv(aeCore.g[679]);
            if (separator.Equals(aeCore.g[613], StringComparison.OrdinalIgnoreCase)) separator = " ";
            else if (separator.Equals(aeCore.g[614], StringComparison.OrdinalIgnoreCase)) separator = ",";
            else if (separator.Equals(aeCore.g[615], StringComparison.OrdinalIgnoreCase)) separator = "\t";
            else if (separator.Equals(aeCore.g[616], StringComparison.OrdinalIgnoreCase)) separator = aeCore.g[617];
            else if (separator.Equals(aeCore.g[618], StringComparison.OrdinalIgnoreCase)) separator = "\n";
            else if (separator.Equals(aeCore.g[619], StringComparison.OrdinalIgnoreCase)) separator = aeCore.g[620];
            int keyColumn = -1, columnCount = table.Aejk8zw.Count;
            if (useColumnLetter)
            {
                string columnLetters = Ae2x1kQv(aeCore.g[512]);
                keyColumn = aeCore.Ae4j7y0j4j(columnLetters);
                // Only the upper bound is checked here; an index at or past the column count
                // returns the g[540] message.
                if (keyColumn >= columnCount) return aeCore.g[540];
            }
            else
            {
                string columnName = Ae2x1kQv(aeCore.g[539]);
                int nameCount = columnNames.Count;
                // The loop reads columnNames[0] up to columnNames[count - 1], so it needs Aejk8zw
                // keyed by consecutive indexes from 0; on a match it keeps the first matching
                // column.
                for (int i = 0; i < nameCount; i++){
                    if (columnName == columnNames[i]) {
                        keyColumn = i;
                        break;
                    }
                }
            }
            if (keyColumn == -1) return aeCore.g[540];

            List<int> selectedColumns = new List<int>();
            if (!string.IsNullOrEmpty(columnList))
            {
                // int.TryParse accepts leading and trailing spaces, so "1, 2,x" gives columns 1
                // and 2, and entries that are not whole numbers are dropped.
                string[] parts = columnList.Split(',', StringSplitOptions.None);
                foreach (string part in parts)
                {
                    int value = 0;
                    bool parsed = int.TryParse(part, out value);
                    if (parsed) selectedColumns.Add(value);
                }
            }
            // Ordinal comparison picks one of three Aej3yzB overloads. Only the g[687] mode uses
            // the selected columns, and only the first two use the separator and all three
            // options. A mode that matches none leaves the table unchanged.
            if (mode.Equals(aeCore.g[609], StringComparison.Ordinal))
            {
                aeTable result = table.Aej3yzB(keyColumn, separator, firstOption, secondOption, thirdOption);
                Ae7xW7w0w["ᴁ Current Table"] = result;
            }
            else if (mode.Equals(aeCore.g[687], StringComparison.Ordinal))
            {
                aeTable result = table.Aej3yzB(keyColumn, separator, selectedColumns, firstOption, secondOption, thirdOption);
                Ae7xW7w0w["ᴁ Current Table"] = result;
            }
            else if (mode.Equals(aeCore.g[741], StringComparison.Ordinal))
            {
                aeTable result = table.Aej3yzB(keyColumn, firstOption);
                Ae7xW7w0w["ᴁ Current Table"] = result;
            }
            // err is never reassigned in this method, so it returns null unless the key column
            // lookup failed above.
            return err;
        }

        /// <summary>
        /// Reorders the rows of the current table.
        /// </summary>
        private string Aek2gZ5q(string p, bool applyDefaults)
        {
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            // With applyDefaults false, the order and direction options are not read, so criteria
            // keep their order and direction stays g[745].
            string sortMode = Ae2x1kQv(aeCore.g[576]) ?? string.Empty;
            List<string> sortSpecs = Aeq7k3bZ(aeCore.g[742]);
            bool appendCriteria = false;
            if (applyDefaults) appendCriteria = Ae1qZK0x(aeCore.g[743]);
            bool descending = false;
            if (applyDefaults) descending = Ae1qZK0x(aeCore.g[744]);
            string direction = aeCore.g[745];
            if (descending) direction = aeCore.g[746];
            aeTable table = Ae7xW7w0w["ᴁ Current Table"];

            // A table with no rows is left as it is and null is returned.
            if (table.Ae2xw3gb == 0) return null;
            List<string> criteria = new List<string>();
            if (sortMode.StartsWith(aeCore.g[747], StringComparison.OrdinalIgnoreCase))
            {
                if (applyDefaults)
                {
                    int columnTotal = table.Aejk8zw.Count;
                    for (int i = 0; i < columnTotal; i++)
                    {
                        // Each column of type code 2, read below as double?[], gets one criterion
                        // built from its letters, g[748], the direction and g[749], joined by
                        // aeCore.Ae3kQKK. If applyDefaults is false in this mode, no criteria are
                        // built.
                        if (table.Aej5wg1b(i) == 2)
                        {
                            if (appendCriteria)
                            {
                                criteria.Add(aeCore.IndexToLetters(i) + aeCore.Ae3kQKK + aeCore.g[748] + aeCore.Ae3kQKK + direction + aeCore.Ae3kQKK + aeCore.g[749]);
                            }
                            else
                            {
                                // Inserting at the front reverses column order, so numeric columns
                                // B and D yield D's criterion first, then B's; appending keeps B
                                // first.
                                criteria.Insert(0, aeCore.IndexToLetters(i) + aeCore.Ae3kQKK + aeCore.g[748] + aeCore.Ae3kQKK + direction + aeCore.Ae3kQKK + aeCore.g[749]);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (string spec in sortSpecs) criteria.Add(spec);
            }
            List<int> rowOrder = new List<int>();
            // AeXw8k4w fills rowOrder with source row indexes in their new order; an error returns
            // before the stored table is changed.
            string error = AeXw8k4w(criteria, 0, null, table, ref rowOrder);
            if (!string.IsNullOrEmpty(error)) return error;

            // The new table is built column by column. Types 1, 2 and 3 are copied as text,
            // numbers and dates, and every column keeps Aexyjg(i). Any other type is added through
            // Aej1wqy with Aexyjg(i) alone and no cell data.
            aeTable sorted = new aeTable(this);
            int rowCount = table.Ae2xw3gb;
            int columnCount = table.Aejk8zw.Count;
            for (int i = 0; i < columnCount; i++)
            {
                int columnType = table.Aej5wg1b(i);
                if (columnType == 1)
                {
                    string[] sourceTexts = table.AeJ3g5zZ(i);
                    string[] texts = new string[rowCount];
                    int target = 0;
                    // Row k of the result takes source row rowOrder[k], so [2, 0, 1] gives rows 2,
                    // 0, 1. rowOrder may hold at most rowCount entries; any slots it does not fill
                    // stay null.
                    foreach (int rowIndex in rowOrder)
                    {
                        texts[target] = sourceTexts[rowIndex];
                        target++;
                    }
                    sorted.addColumn(texts, table.Aexyjg(i));
                }
                else if (columnType == 2)
                {
                    double?[] sourceNumbers = table.AeJx7qJ(i);
                    double?[] numbers = new double?[rowCount];
                    int target = 0;
                    foreach (int rowIndex in rowOrder)
                    {
                        numbers[target] = sourceNumbers[rowIndex];
                        target++;
                    }
                    sorted.addColumn(numbers, table.Aexyjg(i));
                }
                else if (columnType == 3)
                {
                    DateTime?[] sourceDates = table.AeJWGY(i);
                    DateTime?[] dates = new DateTime?[rowCount];
                    int target = 0;
                    foreach (int rowIndex in rowOrder)
                    {
                        dates[target] = sourceDates[rowIndex];
                        target++;
                    }
                    sorted.addColumn(dates, table.Aexyjg(i));
                }
                else sorted.Aej1wqy(table.Aexyjg(i));
            }
            // Sorted output replaces the stored table only after every column is copied, so an
            // early return leaves the old table in place.
            Ae7xW7w0w["ᴁ Current Table"] = sorted;
            return null;
        }
    }
}
