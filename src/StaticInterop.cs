/*
 * Opens the store page, signs the local user in before reporting a score and opening the
 * leaderboard, and shows a short Android toast through Unity's Java bridge.
 */
using UnityEngine;

/// <summary>
/// The phone's services that the menu and the shop reach: the store page, the leaderboard and
/// Android toasts.
/// </summary>
public static class StaticInterop
{
    public const string STORE_URL = "market://details?id=com.eggshooter.game";
    public const string LEADERBOARD_ID = "leaderboard_best_score";

    public static void gotoStore()
    {
        Application.OpenURL(STORE_URL);
    }

    public static void gotoLeaderBoard(int score)
    {
        // Reporting and showing happen only in the sign-in callback; a failed sign-in shows
        // nothing, and the report's result is not checked.
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                Social.ReportScore(score, LEADERBOARD_ID, reported => { });
                Social.ShowLeaderboardUI();
            }
        });
    }

    public static void showToast(string text)
    {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
        // Duration 0 is Android's Toast.LENGTH_SHORT.
        AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", currentActivity, text, 0);
        toast.Call("show");
    }
}
