// Stand-in for PlayMaker's global variables (namespace HutongGames.PlayMaker): read on first use from
// Resources/PlayMakerGlobals.json beside the program, {"strings": {...}, "bools": {...}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace HutongGames.PlayMaker
{
    public class FsmVariables
    {
        static FsmVariables globalVariables;
        readonly Dictionary<string, FsmString> strings = new Dictionary<string, FsmString>();
        readonly Dictionary<string, FsmBool> bools = new Dictionary<string, FsmBool>();

        public static FsmVariables GlobalVariables => globalVariables ??= Load(Path.Combine(AppContext.BaseDirectory, "Resources", "PlayMakerGlobals.json"));

        static FsmVariables Load(string path)
        {
            FsmVariables variables = new FsmVariables();
            using JsonDocument document = JsonDocument.Parse(File.ReadAllText(path));
            foreach (JsonProperty entry in document.RootElement.GetProperty("strings").EnumerateObject())
                variables.strings[entry.Name] = new FsmString { Value = entry.Value.GetString() };
            foreach (JsonProperty entry in document.RootElement.GetProperty("bools").EnumerateObject())
                variables.bools[entry.Name] = new FsmBool { Value = entry.Value.GetBoolean() };
            return variables;
        }

        public FsmString GetFsmString(string name) => strings.GetValueOrDefault(name);
        public FsmBool GetFsmBool(string name) => bools.GetValueOrDefault(name);
    }

    public class FsmString
    {
        public string Value { get; set; }
    }

    public class FsmBool
    {
        public bool Value { get; set; }
    }
}
