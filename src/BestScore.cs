/*
 * Loads one saved score in Awake, shows it, updates score labels during play and saves a new
 * record according to scoreType; every score type reads and writes the same "BestScore"
 * PlayerPrefs key.
 */
using UnityEngine;

public class BestScore : MonoBehaviour
{
	public static BestScore Instance;

	[Header("Best Score")]
	public bool clearPlayerPrefs;

	public ScoreType scoreType;

	public int bestScore;

	[Header("ScoreLabels")]
	public UILabel bestScoreLabel;

	public UILabel currentScoreLabel;

	public UILabel endGameScoreLabel;

	private void Awake()
	{
		Instance = this;
		bestScore = PlayerPrefs.GetInt("BestScore", 0);
	}

	private void Start()
	{
		UpdateBestScoreLabel();
	}

	private void UpdateBestScoreLabel()
	{
		if (bestScoreLabel == null)
		{
			return;
		}
		if (scoreType == ScoreType.BestTime)
		{
			// Under BestTime a stored 0 means no time yet and shows as "--:--"; otherwise the
			// seconds split into minutes and seconds, so 125 shows as 02:05.
			if (bestScore != 0)
			{
				int seconds = bestScore % 60;
				int minutes = bestScore / 60;
				bestScoreLabel.text = $"{minutes:00}:{seconds:00}";
			}
			else
			{
				bestScoreLabel.text = "--:--";
			}
		}
		else
		{
			bestScoreLabel.text = bestScore.ToString();
		}
	}

	public void UpdateCurrentScore(int currentScore, int endGameScore = 0)
	{
		// BestTime writes only the end-game label; the other types also update the running score
		// label.
		if (scoreType == ScoreType.BestTime)
		{
			int seconds = currentScore % 60;
			int minutes = currentScore / 60;
			endGameScoreLabel.text = $"Your time: {minutes:00}:{seconds:00}";
		}
		else
		{
			currentScoreLabel.text = currentScore.ToString();
			// An endGameScore of 0 means none was passed, so the end label repeats currentScore.
			if (endGameScore == 0)
			{
				endGameScoreLabel.text = "SCORE: " + currentScore;
			}
			else
			{
				endGameScoreLabel.text = "SCORE: " + endGameScore;
			}
		}
	}

	/// <summary>
	/// BestTime keeps the lowest time, with 0 treated as empty. Score keeps the highest. TotalScore
	/// adds every result to a running sum. Each kind keeps the bestScore field equal to the saved value.
	/// </summary>
	public void SaveRecords(int currentScore)
	{
		// SaveRecords does not refresh bestScoreLabel; the stored record shows there only when
		// UpdateBestScoreLabel runs again.
		int saveBestScore = 0;
		if (scoreType == ScoreType.BestTime)
		{
			if (currentScore <= bestScore || bestScore == 0)
			{
				PlayerPrefs.SetInt("BestScore", currentScore);
				saveBestScore = currentScore;
				bestScore = currentScore;
			}
		}
		else if (scoreType == ScoreType.Score)
		{
			if (currentScore >= bestScore)
			{
				PlayerPrefs.SetInt("BestScore", currentScore);
				saveBestScore = currentScore;
				bestScore = currentScore;
			}
		}
		else if (scoreType == ScoreType.TotalScore)
		{
			bestScore += currentScore;
			PlayerPrefs.SetInt("BestScore", bestScore);
			saveBestScore = bestScore;
		}
	}
}
