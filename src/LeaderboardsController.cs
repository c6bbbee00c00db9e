/*
 * Keeps local copies of three online leaderboards (all-time, monthly, weekly) and the logged-in
 * player's score and rank on each, talking to a web service through form posts run as coroutines.
 * LoadLeaderboards starts one staggered score fetch per board. Each successful fetch stores a
 * sorted list, marks the board Ready, and then fetches the player's rank if a player id is stored.
 * Login stores the id, token and nickname, then either posts a pending high score or fetches
 * ranks. A successful post reloads every board, so post, fetch and rank can repeat when the
 * all-time rank shows an online score below the local one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Leaderboards centralizer. Calling external APIs to retreive info.
/// </summary>
public class LeaderboardsController : TrickBehaviour2D
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other scripts reach.
    /// </summary>
    public static LeaderboardsController Instance;

    //The Leaderboards Lists
    public List<LeaderBoardEntry> AllTimeScores;
    public List<LeaderBoardEntry> WeeklyScores;
    public List<LeaderBoardEntry> MonthlyScores;

    /// <summary>
    /// Each board's status is set to NotLoaded when a fetch starts and ends as Ready or Error;
    /// IsLeaderboardReady and IsLeaderboardError read these.
    /// </summary>
    private GlobalDeclarations.ServiceStatus _allTimeStatus;
    private GlobalDeclarations.ServiceStatus _monthlyStatus;
    private GlobalDeclarations.ServiceStatus _weeklyStatus;

    /// <summary>
    /// One handle per kind of request, so a new request of the same kind stops the running one
    /// before it starts.
    /// </summary>
    private Coroutine _loginCoroutine;
    private Coroutine _alltimeCoroutine;
    private Coroutine _monthlyCoroutine;
    private Coroutine _weeklyCoroutine;
    private Coroutine _postingHighScoreCoroutine;
    private Coroutine _alltimeCoroutineRank;
    private Coroutine _monthlyCoroutineRank;
    private Coroutine _weeklyCoroutineRank;
    /// <summary>
    /// True from the moment the post request begins (after its delay) until its reply has been
    /// handled; read through IsPostingHighScore.
    /// </summary>
    private bool _postingHighScore;

    /// <summary>
    /// The player's score and rank as strings returned by the rank service; an empty score means
    /// unknown, and GetPlayerRank then falls back to the local score with rank "?".
    /// </summary>
    private string _playerSyncedAllTimeScore;
    private string _playerSyncedAllTimeRank;
    private string _playerSyncedWeeklyScore;
    private string _playerSyncedWeeklyRank;
    private string _playerSyncedMonthlyScore;
    private string _playerSyncedMonthlyRank;

    public override void Awake()
    {
        base.Awake();

        Instance = this;

        // Restores the last synced values so ranks can show right after a restart, before any
        // request completes.
        _playerSyncedAllTimeScore = PlayerPrefs.GetString(GlobalDeclarations.AllTimeScoreKey, string.Empty);
        _playerSyncedAllTimeRank = PlayerPrefs.GetString(GlobalDeclarations.AllTimeRankKey, string.Empty);
        _playerSyncedWeeklyScore = PlayerPrefs.GetString(GlobalDeclarations.WeeklyScoreKey, string.Empty);
        _playerSyncedWeeklyRank = PlayerPrefs.GetString(GlobalDeclarations.WeeklyRankKey, string.Empty);
        _playerSyncedMonthlyScore = PlayerPrefs.GetString(GlobalDeclarations.MonthlyScoreKey, string.Empty);
        _playerSyncedMonthlyRank = PlayerPrefs.GetString(GlobalDeclarations.MonthlyRankKey, string.Empty);
    }

    private void Start()
    {
        // A logged-in player with an unsynced score gets it posted after 3 seconds; the boards
        // load either way, and a successful post reloads them again.
        if (IsPlayerLoggedIn() && PinballCadetMissionManager.MustSyncHighScore())
        {
            SaveHighScore(3f);
        }

        LoadLeaderboards();
    }

    public void AttemptLogin(string userName, string password, Action<string> callback)
    {
        // Only one login runs at a time; a second attempt stops the first, whose callback then
        // never fires.
        CancelCoroutine(_loginCoroutine);
        _loginCoroutine = StartCoroutine(_LoginFromService(userName, password, callback, 0f));
    }

    public void AbortLogin()
    {
        // Once the coroutine is stopped, the callback passed to AttemptLogin is not called.
        CancelCoroutine(_loginCoroutine);
    }

    public void Logout()
    {
        //Delete's player's rank.
        PlayerPrefs.SetString(GlobalDeclarations.AllTimeScoreKey, string.Empty);
        PlayerPrefs.SetString(GlobalDeclarations.AllTimeRankKey, string.Empty);
        PlayerPrefs.SetString(GlobalDeclarations.WeeklyScoreKey, string.Empty);
        PlayerPrefs.SetString(GlobalDeclarations.WeeklyRankKey, string.Empty);
        PlayerPrefs.SetString(GlobalDeclarations.MonthlyScoreKey, string.Empty);
        PlayerPrefs.SetString(GlobalDeclarations.MonthlyRankKey, string.Empty);

        // Clearing the in-memory copies too makes GetPlayerRank fall back to "?" at once;
        // IsPlayerLoggedIn reads the player id key, which this method does not touch.
        _playerSyncedAllTimeScore = string.Empty;
        _playerSyncedAllTimeRank = string.Empty;
        _playerSyncedWeeklyScore = string.Empty;
        _playerSyncedWeeklyRank = string.Empty;
        _playerSyncedMonthlyScore = string.Empty;
        _playerSyncedMonthlyRank = string.Empty;
    }

    /// <summary>
    /// Loads all the leaderboards from a service.
    /// </summary>
    public void LoadLeaderboards()
    {
        // Statuses are reset first so IsLeaderboardReady reports false for every board until its
        // new data arrives.
        _allTimeStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
        _monthlyStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
        _weeklyStatus = GlobalDeclarations.ServiceStatus.NotLoaded;

        // Delays of 2, 4 and 8 seconds spread the three requests out; each fetch then triggers its
        // own rank request.
        LaunchScoreRetrieve(GlobalDeclarations.LeaderboardType.Alltime, 2f);
        LaunchScoreRetrieve(GlobalDeclarations.LeaderboardType.Monthly, 4f);
        LaunchScoreRetrieve(GlobalDeclarations.LeaderboardType.Weekly, 8f);
    }

    /// <summary>
    /// Check if the specified leaderboard was not loaded and loading was an error
    /// </summary>
    /// <param name="leaderboardType">Leaderboard type to check</param>
    /// <returns></returns>
    public bool IsLeaderboardError(GlobalDeclarations.LeaderboardType leaderboardType)
    {
        // NotLoaded counts as neither ready nor error, so a caller waiting on a board checks both
        // methods.
        switch (leaderboardType)
        {
            case GlobalDeclarations.LeaderboardType.Alltime:
                return (_allTimeStatus == GlobalDeclarations.ServiceStatus.Error);
            case GlobalDeclarations.LeaderboardType.Monthly:
                return (_monthlyStatus == GlobalDeclarations.ServiceStatus.Error);
            case GlobalDeclarations.LeaderboardType.Weekly:
                return (_weeklyStatus == GlobalDeclarations.ServiceStatus.Error);
        }

        return false;
    }

    /// <summary>
    /// Whether a user is logged in or not
    /// </summary>
    /// <returns>True if there's login information</returns>
    public bool IsPlayerLoggedIn()
    {
        // Login is judged only by a non-empty stored player id; the token is not checked here.
        return !(PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey, string.Empty).Equals(string.Empty));
    }

    public bool IsPostingHighScore()
    {
        return _postingHighScore;
    }

    public int GetPlayerHighScore()
    {
        // The local high score without continues; used as the fallback score and compared with the
        // online all-time score.
        return PinballCadetMissionManager.GetHighScoreWithoutContinues();
    }

    /// <summary>
    /// Determine player's rank & score on a given leaderboard (if online)
    /// </summary>
    /// <param name="leaderboardType">Leaderboard to fetch rank from</param>
    /// <returns></returns>
    public PlayerRank GetPlayerRank(GlobalDeclarations.LeaderboardType leaderboardType)
    {
        // The defaults cover an unsynced board. Example: a local high score of 1500 and no synced
        // monthly score give Rank "?" and Score "1500".
        PlayerRank pr = new PlayerRank() { Rank = "?", Score = GetPlayerHighScore().ToString() };

        switch (leaderboardType)
        {
            case GlobalDeclarations.LeaderboardType.Alltime:
                // The score string decides; a non-empty score with an empty rank still replaces
                // the "?".
                if (!_playerSyncedAllTimeScore.Equals(string.Empty))
                {
                    pr.Score = _playerSyncedAllTimeScore;
                    pr.Rank = _playerSyncedAllTimeRank;
                }
                break;
            case GlobalDeclarations.LeaderboardType.Monthly:
                if (!_playerSyncedMonthlyScore.Equals(string.Empty))
                {
                    pr.Score = _playerSyncedMonthlyScore;
                    pr.Rank = _playerSyncedMonthlyRank;
                }
                break;
            case GlobalDeclarations.LeaderboardType.Weekly:
                if (!_playerSyncedWeeklyScore.Equals(string.Empty))
                {
                    pr.Score = _playerSyncedWeeklyScore;
                    pr.Rank = _playerSyncedWeeklyRank;
                }
                break;
        }

        return pr;
    }

    public string GetPlayerName()
    {
        // The first call creates and stores a guest name such as "Guest4821"; Random.Range with
        // ints excludes the upper bound, so the number runs from 1 to 99999, and later calls
        // return the same stored name.
        if (!PlayerPrefs.HasKey(GlobalDeclarations.PlayerNameKey))
        {
            PlayerPrefs.SetString(GlobalDeclarations.PlayerNameKey, "Guest" + UnityEngine.Random.Range(1, 100000));
        }

        return PlayerPrefs.GetString(GlobalDeclarations.PlayerNameKey);
    }

    /// <summary>
    /// Is the requested Leaderboard ready to be displayed?
    /// </summary>
    /// <param name="leaderboardType">Type to check</param>
    /// <returns></returns>
    public bool IsLeaderboardReady(GlobalDeclarations.LeaderboardType leaderboardType)
    {
        switch (leaderboardType)
        {
            case GlobalDeclarations.LeaderboardType.Alltime:
                return (_allTimeStatus == GlobalDeclarations.ServiceStatus.Ready);
            case GlobalDeclarations.LeaderboardType.Monthly:
                return (_monthlyStatus == GlobalDeclarations.ServiceStatus.Ready);
            case GlobalDeclarations.LeaderboardType.Weekly:
                return (_weeklyStatus == GlobalDeclarations.ServiceStatus.Ready);
        }

        return false;
    }

    /// <summary>
    /// Retrieve a leaderboard data by type
    /// </summary>
    /// <param name="leaderboardType">Type of leaderboard to fetch</param>
    public List<LeaderBoardEntry> GetDataForLeaderBoard(GlobalDeclarations.LeaderboardType leaderboardType)
    {
        switch (leaderboardType)
        {
            case GlobalDeclarations.LeaderboardType.Alltime:
                return AllTimeScores;
            case GlobalDeclarations.LeaderboardType.Monthly:
                return MonthlyScores;
            case GlobalDeclarations.LeaderboardType.Weekly:
                return WeeklyScores;
        }

        return null;
    }

    private void SaveHighScore(float delay)
    {
        CancelCoroutine(_postingHighScoreCoroutine);
        // The stored player id and token are sent as the post's username and password fields, and
        // the score sent is the pending score rather than GetPlayerHighScore; any running post is
        // stopped first.
        _postingHighScoreCoroutine = StartCoroutine(_PostScoreToService(
            PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey),
            PlayerPrefs.GetString(GlobalDeclarations.PlayerTokenKey),
            GlobalDeclarations.APIPlatform,
            GlobalDeclarations.PostScoreLeaderboardName,
            PinballCadetMissionManager.GetPendingScore().ToString(),
            delay));
    }

    private void LaunchScoreRetrieve(GlobalDeclarations.LeaderboardType leaderboardType, float delay)
    {
        string leaderboardName = string.Empty;
        switch (leaderboardType)
        {
            case GlobalDeclarations.LeaderboardType.Alltime:
                // Status goes back to NotLoaded so the board reads as loading, and any earlier
                // fetch for the same board is stopped before the new one starts.
                _allTimeStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
                leaderboardName = GlobalDeclarations.AllTimeLeaderboardName;

                CancelCoroutine(_alltimeCoroutine);
                _alltimeCoroutine = StartCoroutine(_RetrieveScoresFromService(leaderboardName, leaderboardType, delay));
                break;
            case GlobalDeclarations.LeaderboardType.Monthly:
                _monthlyStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
                leaderboardName = GlobalDeclarations.MonthlyLeaderboardName;

                CancelCoroutine(_monthlyCoroutine);
                _monthlyCoroutine = StartCoroutine(_RetrieveScoresFromService(leaderboardName, leaderboardType, delay));
                break;
            case GlobalDeclarations.LeaderboardType.Weekly:
                _weeklyStatus = GlobalDeclarations.ServiceStatus.NotLoaded;
                leaderboardName = GlobalDeclarations.WeeklyLeaderboardName;

                CancelCoroutine(_weeklyCoroutine);
                _weeklyCoroutine = StartCoroutine(_RetrieveScoresFromService(leaderboardName, leaderboardType, delay));
                break;
        }
    }

    private void LaunchRankRetrieve(GlobalDeclarations.LeaderboardType leaderboardType, float delay)
    {
        // Without a stored player id there is nothing to rank, so the synced values are left as
        // they are.
        if (!IsPlayerLoggedIn())
        {
            return;
        }

        string leaderboardName = string.Empty;
        switch (leaderboardType)
        {
            case GlobalDeclarations.LeaderboardType.Alltime:
                // Clearing the synced values before the request makes GetPlayerRank show the local
                // fallback until the reply arrives; if the request fails they stay empty.
                _playerSyncedAllTimeScore = string.Empty;
                _playerSyncedAllTimeRank = string.Empty;
                leaderboardName = GlobalDeclarations.AllTimeLeaderboardName;

                CancelCoroutine(_alltimeCoroutineRank);
                _alltimeCoroutineRank = StartCoroutine(_GetRankFromService(
                    PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey),
                    PlayerPrefs.GetString(GlobalDeclarations.PlayerTokenKey),
                    leaderboardName,
                    leaderboardType,
                    delay));
                break;
            case GlobalDeclarations.LeaderboardType.Monthly:
                _playerSyncedMonthlyScore = string.Empty;
                _playerSyncedMonthlyRank = string.Empty;
                leaderboardName = GlobalDeclarations.MonthlyLeaderboardName;

                CancelCoroutine(_monthlyCoroutineRank);
                _monthlyCoroutineRank = StartCoroutine(_GetRankFromService(
                    PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey),
                    PlayerPrefs.GetString(GlobalDeclarations.PlayerTokenKey),
                    leaderboardName,
                    leaderboardType,
                    delay));
                break;
            case GlobalDeclarations.LeaderboardType.Weekly:
                _playerSyncedWeeklyScore = string.Empty;
                _playerSyncedWeeklyRank = string.Empty;
                leaderboardName = GlobalDeclarations.WeeklyLeaderboardName;

                CancelCoroutine(_weeklyCoroutineRank);
                _weeklyCoroutineRank = StartCoroutine(_GetRankFromService(
                    PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey),
                    PlayerPrefs.GetString(GlobalDeclarations.PlayerTokenKey),
                    leaderboardName,
                    leaderboardType,
                    delay));
                break;
        }
    }

    /// <summary>
    /// StopCoroutine is called only for a non-null handle, and any exception from it is swallowed
    /// so the caller always goes on to start its new coroutine.
    /// </summary>
    private void CancelCoroutine(Coroutine coroutine)
    {
        try
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }

            coroutine = null;
        }
        catch (Exception)
        {
            //Do nothing
        }
    }

    #region Coroutines

    private IEnumerator _LoginFromService(string username, string password, Action<string> callback, float delay)
    {
        yield return new WaitForSeconds(delay);

        string url = string.Format("{0}{1}", GlobalDeclarations.ApiEndpoint, GlobalDeclarations.ApiLoginMethod);
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);

        WWW w = new WWW(url, form);

        // Yielding the WWW resumes the coroutine when the request finishes, successfully or not.
        yield return w;

        try
        {
            // A transport error reports the generic login error to the callback.
            if (!string.IsNullOrEmpty(w.error))
            {
                //Send Error Message to the callback
                Debug.Log(w.error);
                callback(GlobalStrings.LogInError);
            }
            else
            {
                var node = JSON.Parse(w.text);
                var values = node["values"];

                var valuesArray = values.AsArray;

                // The reply's "values" holds the player id, token and nickname in that order; a
                // reply without the nickname keeps the player's name. Fewer than two entries is
                // treated as a service error, and an id or token of "0" as wrong credentials.
                if (valuesArray.Count < 2)
                {
                    //Something went wrong. Return an error msg.
                    callback(GlobalStrings.LogInError);
                }
                else if (valuesArray[0].Value.Equals("0") || valuesArray[1].Value.Equals("0"))
                {
                    //E-mail or password are incorrect.
                    callback(GlobalStrings.EmailOrPassIncorrect);
                }
                else
                {
                    //Login succesful. Save the user's credentials.
                    string playerId = valuesArray[0].Value;
                    string playerToken = valuesArray[1].Value;
                    // With no nickname in the reply, GetPlayerName supplies one, creating a guest
                    // name if none is stored yet.
                    string nickname = valuesArray.Count > 2 ? valuesArray[2].Value : GetPlayerName();

                    PlayerPrefs.SetString(GlobalDeclarations.PlayerNameKey, nickname);
                    PlayerPrefs.SetString(GlobalDeclarations.PlayerIdKey, playerId);
                    PlayerPrefs.SetString(GlobalDeclarations.PlayerTokenKey, playerToken);

                    // The empty string tells the caller the login succeeded; it is sent before the
                    // follow-up requests are started.
                    callback(string.Empty);

                    // A pending score is posted first; its success reloads the boards and each
                    // reload fetches ranks, so ranks are not requested directly in that branch.
                    if (PinballCadetMissionManager.MustSyncHighScore())
                    {
                        SaveHighScore(2f);
                    }
                    else
                    {
                        // Rank requests staggered 1, 2 and 3 seconds apart.
                        LaunchRankRetrieve(GlobalDeclarations.LeaderboardType.Alltime, 1f);
                        LaunchRankRetrieve(GlobalDeclarations.LeaderboardType.Monthly, 2f);
                        LaunchRankRetrieve(GlobalDeclarations.LeaderboardType.Weekly, 3f);
                    }
                }
            }
        }
        catch (Exception)
        {
            // Any exception raised in the try block reports the generic login error.
            callback(GlobalStrings.LogInError);
        }
    }

    private IEnumerator _RetrieveScoresFromService(string leaderboardName, GlobalDeclarations.LeaderboardType leaderboardType, float delay)
    {
        yield return new WaitForSeconds(delay);

        string url = string.Format("{0}{1}", GlobalDeclarations.ApiEndpoint, GlobalDeclarations.ApiRetrieveScoresMethod);
        WWWForm form = new WWWForm();
        form.AddField("leaderboard", leaderboardName);
        form.AddField("offset", 0);
        // Asks for the first 50 entries, starting at offset 0.
        form.AddField("count", 50);

        WWW w = new WWW(url, form);

        yield return w;

        try
        {
            if (!string.IsNullOrEmpty(w.error))
            {
                Debug.Log(w.error);
                SetLeaderboardStatus(leaderboardType, GlobalDeclarations.ServiceStatus.Error);
            }
            else
            {
                List<LeaderBoardEntry> entryList = new List<LeaderBoardEntry>();
                var node = JSON.Parse(w.text);
                var values = node["values"];

                var valuesArray = values.AsArray;

                // The reply's values form a flat list of triples: name, score, platform. Example:
                // six values give two entries, read at i = 0 and i = 3.
                for (int i = 0; i < valuesArray.Count; i += 3)
                {
                    // An entry whose fields throw while being read is skipped, and the loop
                    // continues with the next triple.
                    try
                    {
                        LeaderBoardEntry lbEntry = new LeaderBoardEntry();

                        lbEntry.UserName = (string)values[i];
                        lbEntry.Score = (string)values[i + 1];
                        lbEntry.Platform = (string)values[i + 2];

                        //Convert score to int.
                        int pScore = 0;
                        // A score that does not parse becomes 0, so it sorts to the bottom.
                        bool result = int.TryParse(lbEntry.Score, out pScore);
                        lbEntry.IntScore = result ? pScore : 0;

                        entryList.Add(lbEntry);
                    }
                    catch //MissingData, continue to next entry.
                    {
                    }
                }

                //Sort decending order.
                entryList.Sort(new LeaderBoardSort());
                // Storing the list also marks the board Ready.
                AssignListToLeaderboard(leaderboardType, entryList);

                Debug.Log("Scores retrieve succesfully for: " + leaderboardType);

                // The player's rank on this board is fetched right away; LaunchRankRetrieve
                // returns at once when no one is logged in.
                LaunchRankRetrieve(leaderboardType, 0f);
            }
        }
        catch (Exception)
        {
            // An exception while parsing marks the board Error; a list stored by an earlier load
            // is not replaced.
            SetLeaderboardStatus(leaderboardType, GlobalDeclarations.ServiceStatus.Error);
        }
    }

    private IEnumerator _PostScoreToService(string username, string password, string platform, string leaderboardName, string score, float delay)
    {
        yield return new WaitForSeconds(delay);

        // The flag is raised only after the delay, so IsPostingHighScore stays false while the
        // post is merely scheduled.
        _postingHighScore = true;

        string url = string.Format("{0}{1}", GlobalDeclarations.ApiEndpoint, GlobalDeclarations.ApiPostScoreMethod);
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);
        form.AddField("platform", platform);
        form.AddField("leaderboard", leaderboardName);
        form.AddField("score", score);

        WWW w = new WWW(url, form);

        yield return w;

        try
        {
            // An error is only logged; success is recognised by a case-insensitive search for
            // "result: valid" in the reply, and any other reply leaves the score unsynced.
            if (!string.IsNullOrEmpty(w.error))
            {
                Debug.Log(w.error);
            }
            else if (w.text.ToLower().Contains("result: VALID".ToLower()))
            {
                // Marks the score synced, then reloads the boards, which in turn refetches the
                // player's ranks with the new score.
                PinballCadetMissionManager.SetHighScoreSynced();
                LoadLeaderboards();
            }
        }
        catch (Exception)
        { }

        // Reached after any reply, error or exception, since the catch swallows exceptions.
        _postingHighScore = false;
    }

    private IEnumerator _GetRankFromService(string username, string password, string leaderboardName, GlobalDeclarations.LeaderboardType leaderboardType, float delay)
    {
        yield return new WaitForSeconds(delay);

        string url = string.Format("{0}{1}", GlobalDeclarations.ApiEndpoint, GlobalDeclarations.ApiGetRankMethod);
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);
        form.AddField("leaderboard", leaderboardName);


        WWW w = new WWW(url, form);

        yield return w;

        try
        {
            if (!string.IsNullOrEmpty(w.error))
            {
                Debug.Log(w.error);
            }
            else
            {
                var node = JSON.Parse(w.text);
                var values = node["values"];

                var valuesArray = values.AsArray;

                // The reply needs at least four values, with the score at index 1 and the rank at
                // index 2; a shorter reply leaves the synced values empty, as LaunchRankRetrieve
                // cleared them.
                if (valuesArray.Count >= 4)
                {
                    JSONNode score = valuesArray[1];
                    JSONNode rank = valuesArray[2];

                    Debug.Log("Rank retreived successfully for: " + leaderboardName);
                    
                    AssignRankToLeaderboard(leaderboardType, score.Value, rank.Value);
                }
            }
        }
        catch (Exception)
        { }
    }

    #endregion

    #region HelperMethods

    /// <summary>
    /// Stores the service's score and rank for one board both in memory and in PlayerPrefs.
    /// </summary>
    private void AssignRankToLeaderboard(GlobalDeclarations.LeaderboardType leaderboardType, string score, string rank)
    {
        switch (leaderboardType)
        {
            case GlobalDeclarations.LeaderboardType.Alltime:
                {
                    _playerSyncedAllTimeScore = score;
                    _playerSyncedAllTimeRank = rank;

                    //Save in a playerpref so we can know the rank from lower humanX calls.
                    PlayerPrefs.SetString(GlobalDeclarations.AllTimeScoreKey, score);
                    PlayerPrefs.SetString(GlobalDeclarations.AllTimeRankKey, rank);

                    //Check if the online score produced anything.
                    int resultScore = 0;
                    // Only the all-time board is compared with the local score.
                    bool result = int.TryParse(score, out resultScore);

                    if (result)
                    {
                        // An online score below the local one is marked dirty, made the pending
                        // score and posted at once. Example: online 1200 and local 1500 store a
                        // pending 1500 and post it; a successful post reloads the boards, and the
                        // next rank reply of 1500 takes the else branch.
                        if (resultScore < GetPlayerHighScore())
                        {
                            HelperMethods.SetInt(GlobalDeclarations.MaxScoreWithoutContinuesIsDirty, 1);
                            HelperMethods.SetInt(GlobalDeclarations.PendingScoreKey, GetPlayerHighScore());

                            SaveHighScore(0f);
                        }
                        else
                        {
                            // An online score equal to or above the local one is stored as the
                            // local best without continues, so a better score held by the service
                            // carries over.
                            HelperMethods.SetInt(GlobalDeclarations.MaxScoreWithoutContinues, resultScore);
                        }
                    }
                }
                break;
            case GlobalDeclarations.LeaderboardType.Monthly:
                {
                    _playerSyncedMonthlyScore = score;
                    _playerSyncedMonthlyRank = rank;

                    //Save in a playerpref so we can know the rank from lower humanX calls.
                    PlayerPrefs.SetString(GlobalDeclarations.MonthlyScoreKey, score);
                    PlayerPrefs.SetString(GlobalDeclarations.MonthlyRankKey, rank);
                }
                break;
            case GlobalDeclarations.LeaderboardType.Weekly:
                {
                    _playerSyncedWeeklyScore = score;
                    _playerSyncedWeeklyRank = rank;

                    //Save in a playerpref so we can know the rank from lower humanX calls.
                    PlayerPrefs.SetString(GlobalDeclarations.WeeklyScoreKey, score);
                    PlayerPrefs.SetString(GlobalDeclarations.WeeklyRankKey, rank);
                }
                break;
        }
    }

    /// <summary>
    /// Replaces the whole list rather than merging, then marks the board Ready.
    /// </summary>
    private void AssignListToLeaderboard(GlobalDeclarations.LeaderboardType leaderboardType, List<LeaderBoardEntry> theList)
    {
        switch (leaderboardType)
        {
            case GlobalDeclarations.LeaderboardType.Alltime:
                AllTimeScores = theList;
                break;
            case GlobalDeclarations.LeaderboardType.Monthly:
                MonthlyScores = theList;
                break;
            case GlobalDeclarations.LeaderboardType.Weekly:
                WeeklyScores = theList;
                break;
        }

        SetLeaderboardStatus(leaderboardType, GlobalDeclarations.ServiceStatus.Ready);
    }

    private void SetLeaderboardStatus(GlobalDeclarations.LeaderboardType leaderboardType, GlobalDeclarations.ServiceStatus status)
    {
        switch (leaderboardType)
        {
            case GlobalDeclarations.LeaderboardType.Alltime:
                _allTimeStatus = status;
                break;
            case GlobalDeclarations.LeaderboardType.Monthly:
                _monthlyStatus = status;
                break;
            case GlobalDeclarations.LeaderboardType.Weekly:
                _weeklyStatus = status;
                break;
        }
    }
    #endregion

    /// <summary>
    /// Sorts by IntScore, highest first, because comparing y to x reverses the order: 500 comes
    /// before 300.
    /// </summary>
    private class LeaderBoardSort : IComparer<LeaderBoardEntry>
    {
        public int Compare(LeaderBoardEntry x, LeaderBoardEntry y)
        {
            return y.IntScore.CompareTo(x.IntScore);
        }
    }
}

/// <summary>
/// One row of a board as parsed from the service; Score keeps the raw text and IntScore its parsed
/// value, or 0 when the text is not a number.
/// </summary>
public class LeaderBoardEntry
{
    public string UserName;
    public string Score;
    public int IntScore;
    public string Platform;
}

/// <summary>
/// Rank and Score are strings from the rank service, or "?" and the local high score when the board
/// is unsynced.
/// </summary>
public class PlayerRank
{
    public string Rank;
    public string Score;
}
