// Stand-in for the GameSparks game-server client (not rebuilt): no player is logged in and no server answers.
using System;
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

// Placeholders so the scripts' usings compile.
namespace GameSparks.Api.Requests { public static class NoRequests { } }
namespace GameSparks.Api.Messages { public static class NoMessages { } }

namespace GameSparks.Core
{
    // A server answer: keys to values, where a value may itself be a nested answer.
    public class GSData
    {
        readonly Dictionary<string, object> values;

        public GSData(Dictionary<string, object> values)
        {
            this.values = values ?? new Dictionary<string, object>();
        }

        public GSData GetGSData(string key)
        {
            values.TryGetValue(key, out object value);
            return value as GSData ?? (value is Dictionary<string, object> dict ? new GSData(dict) : null);
        }

        public int? GetInt(string key)
        {
            if (!values.TryGetValue(key, out object value) || value == null) return null;
            try
            {
                return Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

public static class GSM
{
    public static bool isLogin = false;

    // What sendHighScore answers with; null (no answer) unless a test sets it.
    public static GSData answerForTests;

    public static void sendHighScore(string songId, int mode, int score, int star, Action<GSData> callback)
    {
        EngineHost.Print("server: high score " + score + " star " + star + " for " + songId + " mode " + mode + " not sent (no player logged in)");
        callback?.Invoke(answerForTests);
    }

    public static void logPlayerBuyCoinData()
    {
        EngineHost.Print("server: no server answered; the purchase log stays stored locally");
    }
}
