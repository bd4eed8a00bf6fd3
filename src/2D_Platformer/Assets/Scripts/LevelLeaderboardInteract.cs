/*
 * Replaces a player's leaderboard entry: deletes any entry under the name, then, once that request
 * finishes, adds the time cut to whole units (12.9 becomes 12).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelLeaderboardInteract : MonoBehaviour
{
    const string WebURL = "http://dreamlo.com/lb/";

    public string PrivateCode;

    public void UploadRecordTime(string name, float time)
    {
        StartCoroutine(UploadNewRecordTime(name, time));
    }

    IEnumerator UploadNewRecordTime(string name, float time)
    {
        WWW deleteOldScore = new WWW(WebURL + PrivateCode + "/delete/" + WWW.EscapeURL(name));
        yield return deleteOldScore;

        WWW www = new WWW(WebURL + PrivateCode + "/add/" + WWW.EscapeURL(name) + "/" + (int)time);
        yield return www;
    }
}
