/*
 * Talks to an online leaderboard over HTTP. Uploads send name–time pairs through the private code,
 * and downloads fetch all entries through the public code and parse them into highscoresList.
 * Awake starts two sample uploads and a download together. These coroutines run side by side, so
 * nothing makes the download wait for the uploads.
 */
using UnityEngine;
using System.Collections;

public class Highscores : MonoBehaviour {

    const string privateCode = "YOUR_LEADERBOARD_PRIVATE_CODE";
    const string publicCode = "YOUR_LEADERBOARD_PUBLIC_CODE";
    const string webURL = "http://dreamlo.com/lb/";

    public Highscore[] highscoresList;

    // Use this for initialization
    void Awake ()
    {
        AddNewHighScore("PlayerOne", 16.5f);
        AddNewHighScore("PlayerTwo", 95f);
        DownloadHighscores();
    }

    public void AddNewHighScore(string username, float time)
    {
        StartCoroutine(UploadNewHighscore(username, time));
    }

    IEnumerator UploadNewHighscore(string username, float time)
    {
        // Invariant culture keeps a '.' decimal point in the URL on any locale, so 16.5 is sent as
        // "16.5".
        WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(username) + "/" + time.ToString(System.Globalization.CultureInfo.InvariantCulture));
        yield return www;

        if (string.IsNullOrEmpty(www.error))
            print("Upload worked");
        else
            print("Error uploaded didn't work" + www.error);
    }

    public void DownloadHighscores()
    {
        StartCoroutine(DownloadHighscoresFromDatabase());
    }

    IEnumerator DownloadHighscoresFromDatabase()
    {
        WWW www = new WWW(webURL + publicCode + "/pipe/");
        yield return www;

        if (string.IsNullOrEmpty(www.error))
            FormatHighscore(www.text);
        else
            print("Error downloading error: " + www.error);
    }

    void FormatHighscore(string textStream)
    {
        // Each non-empty line is one entry; fields split on '|' with the name first and the time
        // second, so "PlayerTwo|95" gives PlayerTwo and 95.
        string[] entries = textStream.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
        // The list is replaced, not merged, on every download.
        highscoresList = new Highscore[entries.Length];

        for (int i = 0; i < entries.Length; i++)
        {
            string[] entryInfo = entries[i].Split(new char[] {'|'});
            string username = entryInfo[0];
            float time = float.Parse(entryInfo[1], System.Globalization.CultureInfo.InvariantCulture);
            highscoresList[i] = new Highscore(username, time);
            print(highscoresList[i].username + ": " + highscoresList[i].time);
        }
    }
}

public struct Highscore
{
    public string username;
    public float time;

    public Highscore(string _username, float _time)
    {
        username = _username;
        time = _time;
    }
}
