using System;
using System.Collections.Generic;
using System.Linq;

namespace PririTia
{
    // The working tables and workspace options SortTable reads: the engine keeps the same as Ae7xW7w0w / Ae6jbjG.
    public partial class Parser
    {
        internal Dictionary<string, aeTable> aeData = new Dictionary<string, aeTable>();
        internal Dictionary<string, object> memory = new Dictionary<string, object>();

        // The option's text; empty when it is not set.
        internal string readInWorkspace(string key)
        {
            return memory.TryGetValue(key, out object value) && value != null ? value.ToString() : string.Empty;
        }

        // True only when the option holds the yes word, in any letter case.
        internal bool readInWorkspaceBoolean(string key)
        {
            return string.Equals(readInWorkspace(key), aeCore.strings[107], StringComparison.InvariantCultureIgnoreCase);
        }

        // The option's comma-separated items, trimmed, empty items dropped.
        internal List<string> SplitAndClean(string key)
        {
            return readInWorkspace(key).Split(',').Select(item => item.Trim()).Where(item => item.Length > 0).ToList();
        }
    }
}
