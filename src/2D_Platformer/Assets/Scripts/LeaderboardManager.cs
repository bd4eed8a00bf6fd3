/*
 * Fetches eight level leaderboards one after another and writes up to five entries per level into
 * that level's Text slots. Meanwhile four panels, two levels each, slide between an on-screen spot
 * and an off-screen spot. LevelIndexToLoad is shared: the fetch coroutine advances it after each
 * response, and FormatLeaderboardData reads it to pick which level's texts to fill, so formatting
 * must finish before the increment. Start takes both spots from where Level1_2 and Level7_8 sit in
 * the scene. ChangeLevelsToDisplay retargets the panels, and Update moves each one toward its
 * goal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeaderboardManager : MonoBehaviour 
{
    const string WebURL = "http://dreamlo.com/lb/";

    /// <summary>
    /// Indexed by level, 0 to 7; the fetch loop reads eight public codes, so that array needs at
    /// least eight entries.
    /// </summary>
    public string[] LevelLeaderboardPrivateCodes;
    public string[] LevelLeaderboardPublicCodes;
    int LevelIndexToLoad;
    
    /// <summary>
    /// Each array needs at least five Texts: slot 0 shows the line labelled 5 and slot 4 the line
    /// labelled 1.
    /// </summary>
    public Text[] Level1RecordTexts;
    public Text[] Level2RecordTexts;
    public Text[] Level3RecordTexts;
    public Text[] Level4RecordTexts;
    public Text[] Level5RecordTexts;
    public Text[] Level6RecordTexts;
    public Text[] Level7RecordTexts;
    public Text[] Level8RecordTexts;

    public RectTransform Level1_2;
    public RectTransform Level3_4;
    public RectTransform Level5_6;
    public RectTransform Level7_8;

    /// <summary>
    /// Target each panel's MoveTowards heads for; after Start, only one goal holds DisplayPosition
    /// at a time.
    /// </summary>
    Vector2 Level1_2_GoalPos;
    Vector2 Level3_4_GoalPos;
    Vector2 Level5_6_GoalPos;
    Vector2 Level7_8_GoalPos;
    /// <summary>
    /// Which panel ChangeLevelsToDisplay treats as shown; compared by reference against the four
    /// panels.
    /// </summary>
    private RectTransform CurrentLevelsDisplayed;

    Vector2 DisplayPosition;
    Vector2 OffScreenPosition;

    public Button ReloadButton;

    LeaderboardData[] leaderboardDataList;
    /// <summary>
    /// Gains every displayed line of every level, including those with time 99 that get no text,
    /// and is never cleared here; after all eight loads it holds them all in load order.
    /// </summary>
    public List<LeaderboardData> leaderboardDataToDisplay = new List<LeaderboardData>();

    public RectTransform ConnectionProblemWindow;

	// Use this for initialization
    private void Start() 
    {
        LevelIndexToLoad = 0;
        // Started before the positions below are set; the coroutine reaches its first yield right
        // after creating the request and touches no panel field before then.
        StartCoroutine(GetLeaderboardData());

        // The shown and hidden targets are copied from where Level1_2 and Level7_8 start in the
        // scene, so those two must begin at the intended on-screen and off-screen spots.
        DisplayPosition = Level1_2.position;
        OffScreenPosition = Level7_8.position;
        CurrentLevelsDisplayed = Level1_2;
        Level1_2_GoalPos = DisplayPosition;
        Level3_4_GoalPos = OffScreenPosition;
        Level5_6_GoalPos = OffScreenPosition;
        Level7_8_GoalPos = OffScreenPosition;
    }
	
	// Update is called once per frame
    private void Update() 
    {
        MoveLevelFrames();
    }

    IEnumerator GetLeaderboardData()
    {
        // Exactly eight requests run in order, each waiting for the previous one; a failed one
        // shows the connection window, but the loop still moves on to the next level.
        for (int i = 0; i < 8; i++)
        {
            // Indexes by LevelIndexToLoad rather than i; both start at 0 and rise together, so
            // they match.
            WWW www = new WWW(WebURL + LevelLeaderboardPublicCodes[LevelIndexToLoad] + "/pipe/");
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                FormatLeaderboardData(www.text);
            }
            else
            {
                ConnectionProblemWindow.gameObject.SetActive(true);
            }

            LevelIndexToLoad++;
        }
    }

    private void FormatLeaderboardData(string textToFormat)
    {
        // Lines split on '\n' with empties removed, then each on '|', name in field 0 and time in
        // field 1; "abc|42" gives name abc and time 42.
        string[] data = textToFormat.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Replaced on each call, so it holds only the level being formatted.
        leaderboardDataList = new LeaderboardData[data.Length];

        int startVal = 0;
        // Counts displayed lines from -1, so the first shown line uses slot 0.
        int startValtemp = -1;

        if(data.Length > 6)
        {
            startVal = data.Length - 6;
        }

        for(int i = 0; i < data.Length; i++)
        {
            string[] entryInfo = data[i].Split(new char[] { '|' });
            string name = entryInfo[0];
            // Invariant parsing expects a '.' decimal point; a line with fewer than two fields
            // makes entryInfo[1] throw.
            float time = float.Parse(entryInfo[1], System.Globalization.CultureInfo.InvariantCulture);
            leaderboardDataList[i] = new LeaderboardData(name, time);

            // Later lines get better labels: the first shown line is labelled 5 and the fifth is
            // labelled 1, so the response's last line is treated as the best.
            if(i > startVal)
            {
                startValtemp++;
                leaderboardDataToDisplay.Add(leaderboardDataList[i]);

                if(LevelIndexToLoad == 0)
                {
                    // At most five lines pass the startVal test, so startValtemp never exceeds 4.
                    // A time of exactly 99 leaves its slot's text untouched even though
                    // startValtemp already advanced, so the slot keeps its old text.
                    if(startValtemp == 0 && leaderboardDataList[i].time != 99f) { Level1RecordTexts[startValtemp].text = "5 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if(startValtemp == 1 && leaderboardDataList[i].time != 99f) { Level1RecordTexts[startValtemp].text = "4 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if(startValtemp == 2 && leaderboardDataList[i].time != 99f) { Level1RecordTexts[startValtemp].text = "3 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if(startValtemp == 3 && leaderboardDataList[i].time != 99f) { Level1RecordTexts[startValtemp].text = "2 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if(startValtemp == 4 && leaderboardDataList[i].time != 99f) { Level1RecordTexts[startValtemp].text = "1 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                }
                if (LevelIndexToLoad == 1)
                {
                    if (startValtemp == 0 && leaderboardDataList[i].time != 99f) { Level2RecordTexts[startValtemp].text = "5 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 1 && leaderboardDataList[i].time != 99f) { Level2RecordTexts[startValtemp].text = "4 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 2 && leaderboardDataList[i].time != 99f) { Level2RecordTexts[startValtemp].text = "3 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 3 && leaderboardDataList[i].time != 99f) { Level2RecordTexts[startValtemp].text = "2 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 4 && leaderboardDataList[i].time != 99f) { Level2RecordTexts[startValtemp].text = "1 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                }
                if (LevelIndexToLoad == 2)
                {
                    if (startValtemp == 0 && leaderboardDataList[i].time != 99f) { Level3RecordTexts[startValtemp].text = "5 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 1 && leaderboardDataList[i].time != 99f) { Level3RecordTexts[startValtemp].text = "4 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 2 && leaderboardDataList[i].time != 99f) { Level3RecordTexts[startValtemp].text = "3 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 3 && leaderboardDataList[i].time != 99f) { Level3RecordTexts[startValtemp].text = "2 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 4 && leaderboardDataList[i].time != 99f) { Level3RecordTexts[startValtemp].text = "1 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                }
                if (LevelIndexToLoad == 3)
                {
                    if (startValtemp == 0 && leaderboardDataList[i].time != 99f) { Level4RecordTexts[startValtemp].text = "5 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 1 && leaderboardDataList[i].time != 99f) { Level4RecordTexts[startValtemp].text = "4 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 2 && leaderboardDataList[i].time != 99f) { Level4RecordTexts[startValtemp].text = "3 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 3 && leaderboardDataList[i].time != 99f) { Level4RecordTexts[startValtemp].text = "2 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 4 && leaderboardDataList[i].time != 99f) { Level4RecordTexts[startValtemp].text = "1 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                }
                if (LevelIndexToLoad == 4)
                {
                    if (startValtemp == 0 && leaderboardDataList[i].time != 99f) { Level5RecordTexts[startValtemp].text = "5 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 1 && leaderboardDataList[i].time != 99f) { Level5RecordTexts[startValtemp].text = "4 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 2 && leaderboardDataList[i].time != 99f) { Level5RecordTexts[startValtemp].text = "3 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 3 && leaderboardDataList[i].time != 99f) { Level5RecordTexts[startValtemp].text = "2 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 4 && leaderboardDataList[i].time != 99f) { Level5RecordTexts[startValtemp].text = "1 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                }
                if (LevelIndexToLoad == 5)
                {
                    if (startValtemp == 0 && leaderboardDataList[i].time != 99f) { Level6RecordTexts[startValtemp].text = "5 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 1 && leaderboardDataList[i].time != 99f) { Level6RecordTexts[startValtemp].text = "4 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 2 && leaderboardDataList[i].time != 99f) { Level6RecordTexts[startValtemp].text = "3 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 3 && leaderboardDataList[i].time != 99f) { Level6RecordTexts[startValtemp].text = "2 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 4 && leaderboardDataList[i].time != 99f) { Level6RecordTexts[startValtemp].text = "1 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                }
                if (LevelIndexToLoad == 6)
                {
                    if (startValtemp == 0 && leaderboardDataList[i].time != 99f) { Level7RecordTexts[startValtemp].text = "5 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 1 && leaderboardDataList[i].time != 99f) { Level7RecordTexts[startValtemp].text = "4 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 2 && leaderboardDataList[i].time != 99f) { Level7RecordTexts[startValtemp].text = "3 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 3 && leaderboardDataList[i].time != 99f) { Level7RecordTexts[startValtemp].text = "2 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 4 && leaderboardDataList[i].time != 99f) { Level7RecordTexts[startValtemp].text = "1 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                }
                if (LevelIndexToLoad == 7)
                {
                    if (startValtemp == 0 && leaderboardDataList[i].time != 99f) { Level8RecordTexts[startValtemp].text = "5 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 1 && leaderboardDataList[i].time != 99f) { Level8RecordTexts[startValtemp].text = "4 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 2 && leaderboardDataList[i].time != 99f) { Level8RecordTexts[startValtemp].text = "3 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 3 && leaderboardDataList[i].time != 99f) { Level8RecordTexts[startValtemp].text = "2 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                    if (startValtemp == 4 && leaderboardDataList[i].time != 99f) { Level8RecordTexts[startValtemp].text = "1 . " + leaderboardDataList[i].name + ": " + leaderboardDataList[i].time; }
                }
            }
        }
    }

    /// <summary>
    /// Cycles the panels 1_2 → 3_4 → 5_6 → 7_8 → 1_2: the shown panel's goal becomes off-screen and
    /// the next one's becomes the display spot, so one call slides one panel out and the next in at
    /// once.
    /// </summary>
    public void ChangeLevelsToDisplay()
    {
        if(CurrentLevelsDisplayed == Level1_2)
        {
            Level1_2_GoalPos = OffScreenPosition;
            Level3_4_GoalPos = DisplayPosition;
            CurrentLevelsDisplayed = Level3_4; 
        }
        else if(CurrentLevelsDisplayed == Level3_4)
        {
            Level3_4_GoalPos = OffScreenPosition;
            Level5_6_GoalPos = DisplayPosition;
            CurrentLevelsDisplayed = Level5_6; 
        }
        else if (CurrentLevelsDisplayed == Level5_6)
        {
            Level5_6_GoalPos = OffScreenPosition;
            Level7_8_GoalPos = DisplayPosition;
            CurrentLevelsDisplayed = Level7_8;
        }
        else if (CurrentLevelsDisplayed == Level7_8)
        {
            Level7_8_GoalPos = OffScreenPosition;
            Level1_2_GoalPos = DisplayPosition;
            CurrentLevelsDisplayed = Level1_2;  
        }  
    }
    
    /// <summary>
    /// Each panel moves at most 600 units per second toward its goal and stops exactly on it, so
    /// changing a goal mid-slide just redirects the panel.
    /// </summary>
    private void MoveLevelFrames()
    {
        Level1_2.position = Vector2.MoveTowards(Level1_2.position, Level1_2_GoalPos, 600 * Time.deltaTime);
        Level3_4.position = Vector2.MoveTowards(Level3_4.position, Level3_4_GoalPos, 600 * Time.deltaTime);
        Level5_6.position = Vector2.MoveTowards(Level5_6.position, Level5_6_GoalPos, 600 * Time.deltaTime);
        Level7_8.position = Vector2.MoveTowards(Level7_8.position, Level7_8_GoalPos, 600 * Time.deltaTime);
    }
    public void ReloadLeaderboard()
    {
        // Reloads the current scene by index, which reruns Start and fetches all eight
        // leaderboards again.
        UnityEngine.SceneManagement.SceneManager.LoadScene(Application.loadedLevel);
    }
    public void LoadMenu()
    {
        // Needs a scene named "Menu" in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
    }
}
