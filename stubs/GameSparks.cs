// Stand-in for the GameSparks game-server client (not rebuilt): no player is logged in and no server answers.
using System;
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Api.Requests
{
    /// <summary>Placeholder so the scripts' using compiles; they send no request through it.</summary>
    public static class NoRequests { }
}

namespace GameSparks.Api.Messages
{
    /// <summary>Placeholder so the scripts' using compiles; no server message arrives.</summary>
    public static class NoMessages { }
}

namespace GameSparks.Core
{
    /// <summary>A server answer: keys to values, where a value may itself be a nested answer.</summary>
    public class GSData
    {
        readonly Dictionary<string, object> values;

        public GSData(Dictionary<string, object> values)
        {
            this.values = values ?? new Dictionary<string, object>();
        }

        /// <summary>The nested answer under key, or null.</summary>
        public GSData GetGSData(string key)
        {
            if (!values.TryGetValue(key, out object value)) return null;
            if (value is GSData data) return data;
            if (value is Dictionary<string, object> dict) return new GSData(dict);
            return null;
        }

        /// <summary>The number under key, or null.</summary>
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

/// <summary>The game's server client: nobody is logged in, so nothing reaches a server.</summary>
public static class GSM
{
    public static bool isLogin = false;

    /// <summary>What sendHighScore answers with; null (no answer) unless a test sets it.</summary>
    public static GSData answerForTests;

    public static void sendHighScore(string songId, int mode, int score, int star, Action<GSData> callback)
    {
        EngineHost.Print("server: high score " + score + " star " + star + " for " + songId + " mode " + mode + " not sent (no player logged in)");
        if (callback != null) callback(answerForTests);
    }

    public static void logPlayerBuyCoinData()
    {
        EngineHost.Print("server: no server answered; the purchase log stays stored locally");
    }
}
