/*
 * Serializable name-and-time pair; LeaderboardManager builds one per parsed leaderboard line.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public struct LeaderboardData
{
    public string name;
    public float time;

    public LeaderboardData(string _name, float _time)
    {
        name = _name;
        time = _time;
    }
}
