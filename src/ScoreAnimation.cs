using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score of one game, shown on the Text of the score board: popped eggs score by the group,
/// and each egg that falls adds a bonus.
/// </summary>
public class ScoreAnimation : MonoBehaviour
{
    public const int SCORE_EGG = 10;
    public const int SCORE_BONUS = 20;
    private int score;

    public void addScore(int numEgg)
    {
        score += numEgg * SCORE_EGG;
        showScore();
    }

    public void bonusScore()
    {
        score += SCORE_BONUS;
        showScore();
    }

    public int getScore()
    {
        return score;
    }

    void showScore()
    {
        GetComponent<Text>().text = score + "";
    }
}
