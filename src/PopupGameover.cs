using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game-over and win popups: the score, the best score of the level (endless play is level 0,
/// kept under "best0") and, on a win, the stars earned.
/// </summary>
public class PopupGameover : MonoBehaviour
{
    public Text txtScore;
    public Text txtBest;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public void setScore(int score, int level)
    {
        int best = PlayerPrefs.GetInt("best" + level, 0);
        if (score > best)
        {
            best = score;
            PlayerPrefs.SetInt("best" + level, best);
        }
        txtScore.text = score + "";
        txtBest.text = "Best: " + best;
    }

    public void setStar(int numStar)
    {
        star1.SetActive(numStar >= 1);
        star2.SetActive(numStar >= 2);
        star3.SetActive(numStar >= 3);
    }
}
