/*
 * Holds the title, description, time, type and duration of a mini-game event.
 */
using UnityEngine;
using System;

public class MiniGameEvent
{
    public string Title;
    public string Desc;
    public DateTime dateTime;
    public int GameType = -1;
    public int MiniGameDuration;
}
