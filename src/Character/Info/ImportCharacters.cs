/*
 * Plain data for importing FBX animation clips: each clip has a name, integer start and end, a
 * loop flag, and events naming a function and a time.
 */
using System.Collections.Generic;

namespace TypeDefs.Character.Info
{
    public class ImportFBXAnimClipData
    {
        public string name { get; set; }

        public int start { get; set; }
        public int end { get; set; }

        public bool loop { get; set; }

        public List<ImportFBXAnimEventData> events { get; set; }
    }

    public class ImportFBXAnimEventData
    {
        public double time { get; set; }
        public string functionName { get; set; }
    }
}
