// Plain stand-in for the Origin store platform's client SDK: no network and no account. It starts,
// pumps its callbacks on Update and keeps the achievement ids it was asked to grant, so a run can
// see them.
using System;
using System.Collections.Generic;

namespace Origin
{
    public delegate void ResponseCallbackT<T>(T data, Data.OriginErrorT error);

    public class SDK
    {
        public class StartupInputT
        {
            public string ContentId;
            public string MultiplayerId;
            public string Language;
            public string Title;
        }

        public class StartupOutputT { }

        bool started;
        List<Action> pendingCallbacks = new List<Action>();

        public List<string> GrantedAchievements = new List<string>();
        public ulong DefaultUser;
        public ulong DefaultPersona;

        public event Action Disconnected;

        public Data.OriginErrorT Startup(int flags, string secret, StartupInputT input, out StartupOutputT output)
        {
            output = new StartupOutputT();
            started = true;
            DefaultUser = 1;
            DefaultPersona = 1;
            return Data.OriginErrorT.Success;
        }

        // Delivers the answers to the requests made since the last update.
        public void Update()
        {
            Action[] callbacks = pendingCallbacks.ToArray();
            pendingCallbacks.Clear();
            foreach (Action callback in callbacks) callback();
        }

        public void Shutdown()
        {
            started = false;
        }

        public Data.OriginErrorT GrantAchievement(ulong user, ulong persona, string achievementId, string achievementSet, int progress, int timeout, ResponseCallbackT<Data.AchievementT> callback)
        {
            if (!started) return Data.OriginErrorT.NotStarted;
            GrantedAchievements.Add(achievementId);
            Data.AchievementT achievement = new Data.AchievementT { Id = achievementId, Progress = progress };
            pendingCallbacks.Add(() => callback(achievement, Data.OriginErrorT.Success));
            return Data.OriginErrorT.Success;
        }
    }
}

namespace Origin.Data
{
    public enum OriginErrorT { Success, NotStarted }

    public class AchievementT
    {
        public string Id;
        public int Progress;
    }
}
