/*
 * Static score store: Init zeroes the score and reloads the saved high score, while AddScore
 * scales points by rank and raises the high score in memory only.
 */
using UnityEngine;

public class Score
{
    private static int score;
    private static int hiScore;
    private static Texture numTexture;

    public Score()
    {
    }

    public static void Init()
    {
		score = 0;
		PlayerData data = PlayerData.GetInstance();
		hiScore = data.Get( (int)PlayerData.DATA_KEY.HI_SCORE );
    }

    public static void AddScore(int score)
    {
        int tmpRank = GameManager.GetGameRank();

        // Each rank above 1 adds a tenth: 100 points at rank 3 add 100 + 10 × 2 = 120.
        Score.score += (int)(score + score / 10.0f * (tmpRank-1));
		if(Score.score > 9999999){
			Score.score = 9999999;
		}else if( Score.score < 0 ){
			Score.score = 0;
		}

        if ( Score.score > hiScore)
        {
           hiScore =  Score.score;
        }
    }

    public static int GetScore()
    {
        return score;
    }

    public static int GetHiScore()
    {
        return hiScore;
    }

    public static void SetScore( int tempScore )
    {
        score = tempScore;
    }
}
