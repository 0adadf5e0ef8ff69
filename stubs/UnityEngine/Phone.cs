// Stand-in for the phone's Android classes, the leaderboard (Social) and the engine's built-in ads.
// Each prints what it is asked to do; nothing is shown and no server is reached.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string className;

        protected AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            print("new " + className, args);
        }

        protected void print(string what, object[] args) => Console.WriteLine("android: " + what + "(" + string.Join(", ", args) + ")");

        public void Call(string methodName, params object[] args) => print(className + "." + methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)new AndroidJavaObject { className = className + "." + methodName + "()" };
        }

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        // A string field gives its qualified name; an object field a new stand-in object.
        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(string) ? (T)(object)(className + "." + fieldName) : (T)(object)new AndroidJavaObject { className = className + "." + fieldName };

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
        }
    }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("leaderboard: signed in");
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("leaderboard: score " + score + " reported to " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI() => Console.WriteLine("leaderboard: shown");
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // How a rewarded video ends: ADS_RESULT=Skipped or Failed in the environment, or a test, changes it.
        public static ShowResult result = Enum.TryParse(Environment.GetEnvironmentVariable("ADS_RESULT"), out ShowResult r) ? r : ShowResult.Finished;
        public static bool isInitialized = true, isSupported = true;

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady(string placementId) => true;
        public static void Show() => Console.WriteLine("ads: interstitial shown");

        // The video plays through the frame; its result comes back at the end of it.
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ads: " + placementId + " shown, " + result);
            Engine.endOfFrame.Add(() => options.resultCallback(result));
        }
    }
}
