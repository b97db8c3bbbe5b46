/*
 * Signs in to Play Games at start and maps the current GameState mode to a leaderboard id, which
 * each public method refreshes before using it. Scores are reported to the platform, and the best
 * one is also kept in PlayerPrefs under the leaderboard id. That local value is what gets loaded
 * into GameState.highScore after a successful sign-in.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.UI;

public class Leaderboards : MonoBehaviour
{

    GameState _gameState;

    private string currentLeaderboardId = string.Empty;

    private bool mWaitingForAuth;
    public Text status;

    void Start()
    {
        _gameState = GameState.GetInstance();
        PlayGamesPlatform.Activate();
        LoginToPlayService();
    }

    public void GetLeadID()
    {
        string output = string.Empty;
        // A mode with no matching case leaves the id empty.
        switch (GameState.GetInstance().gameMode)
        {
            case GameMode.CLASSIC:
                output = "YOUR_CLASSIC_LEADERBOARD_ID";
                break;
            case GameMode.WHEEL:
                output = "YOUR_WHEEL_LEADERBOARD_ID";
                break;
            case GameMode.CLOCKWISE:
                output = "YOUR_CLOCKWISE_LEADERBOARD_ID";
                break;
            case GameMode.COUNTERCLOCKWISE:
                output = "YOUR_COUNTERCLOCKWISE_LEADERBOARD_ID";
                break;
            case GameMode.EXPLODE:
                output = "YOUR_EXPLODE_LEADERBOARD_ID";
                break;
        }
        currentLeaderboardId = output;
    }

    public void LoginToPlayService()
    {
        // Nothing happens when the user is already signed in, so the local high score is not
        // loaded here in that case.
        if (!Social.localUser.authenticated)
        {
            mWaitingForAuth = true;
            Social.localUser.Authenticate((bool success) => {
                mWaitingForAuth = false;
                if (success)
                {
                    GetLeadID();
                    getHighestScoreOfCurrentGame();
                }
            }
            );
        }
    }

    public void ShowCurrentLeaderboard()
    {
        GetLeadID();
        PlayGamesPlatform.Instance.ShowLeaderboardUI(currentLeaderboardId);
    }

    public void UploadCurrentScore()
    {
        GetLeadID();
        int currentScore = GameState.GetInstance().score;
        // The report runs asynchronously; the local best below is updated whatever its result.
        Social.ReportScore(currentScore, currentLeaderboardId, (bool result) =>
        {
            HighScoreCheck(result);
        });
        Debug.Log("this is saved = " + PlayerPrefs.GetInt(currentLeaderboardId, -1) + " and score = " + currentScore);
        // Stored only when higher: a saved 12 with a current 9 stays 12, and a missing key counts
        // as 0.
        if (PlayerPrefs.GetInt(currentLeaderboardId, 0) < currentScore)
        {
            PlayerPrefs.SetInt(currentLeaderboardId, currentScore);
        }
    }

    private void HighScoreCheck(bool result)
    {
    }

    public void showAllLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    public void getHighestScoreOfCurrentGame()
    {
        GetLeadID();
        // Logs -1 when nothing is stored for this id, while the high score then falls back to 0.
        Debug.Log(PlayerPrefs.GetInt(currentLeaderboardId, -1));
        _gameState.highScore = PlayerPrefs.GetInt(currentLeaderboardId, 0);
    }
}
