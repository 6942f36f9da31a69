// Stand-in for the TalkingData game analytics SDK (TalkingDataGA): nothing leaves the machine;
// every call it receives is recorded in order in TalkingDataGA.calls, where tests read it.
using System.Collections.Generic;

public static class TalkingDataGA
{
    internal sealed class Call
    {
        internal string method;
        internal object[] args;

        public override string ToString() { return method + "(" + string.Join(", ", args) + ")"; }
    }

    internal static readonly List<Call> calls = new List<Call>();

    internal static void Record(string method, params object[] args)
    {
        lock (calls) calls.Add(new Call { method = method, args = args });
    }

    public static void OnStart(string appId, string channelId) { Record("TalkingDataGA.OnStart", appId, channelId); }

    public static void OnEnd() { Record("TalkingDataGA.OnEnd"); }

    public static void OnKill() { Record("TalkingDataGA.OnKill"); }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Record("TalkingDataGA.OnEvent", actionId, parameters == null ? null : new Dictionary<string, object>(parameters));
    }
}
