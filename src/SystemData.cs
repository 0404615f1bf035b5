/*
 * Settings record stored as JSON by fileManager: version, timestamp, mute flags, review.
 */
using System;

public class SystemData
{
    public string version;
    public DateTime datetime;
    public bool mutebgm;
    public bool mutese;
    public int review;
}
