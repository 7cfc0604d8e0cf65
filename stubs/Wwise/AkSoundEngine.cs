// Stand-in for Wwise's AkSoundEngine: posting and stopping sound events.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    // One posted event; the host and the tests read these to see what was played.
    public class PostedEvent
    {
        internal PostedEvent(uint eventId, string eventName, GameObject gameObject, uint playingId)
        {
            this.eventId = eventId;
            this.eventName = eventName;
            this.gameObject = gameObject;
            this.playingId = playingId;
            playing = true;
        }

        // 0 when posted by name.
        public uint eventId { get; }

        // null when posted by id.
        public string eventName { get; }

        public GameObject gameObject { get; }

        public uint playingId { get; }

        public bool playing { get; internal set; }
    }

    // Every event posted, in order.
    public static readonly List<PostedEvent> Posted = new List<PostedEvent>();

    private static uint lastPlayingId;

    public static uint PostEvent(uint eventId, GameObject gameObject)
    {
        // Id 0 is no event at all: nothing plays and the playing id is the invalid 0.
        if (eventId == 0)
        {
            return 0;
        }
        return Record(eventId, null, gameObject, eventId.ToString());
    }

    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        if (string.IsNullOrEmpty(eventName))
        {
            return 0;
        }
        return Record(0, eventName, gameObject, eventName);
    }

    public static void StopPlayingID(uint playingId)
    {
        foreach (PostedEvent posted in Posted)
        {
            if (posted.playingId == playingId && posted.playing)
            {
                posted.playing = false;
                Debug.Log("sound " + Describe(posted) + " stopped on " + NameOf(posted.gameObject));
            }
        }
    }

    private static uint Record(uint eventId, string eventName, GameObject gameObject, string label)
    {
        PostedEvent posted = new PostedEvent(eventId, eventName, gameObject, ++lastPlayingId);
        Posted.Add(posted);
        Debug.Log("sound " + label + " on " + NameOf(gameObject));
        return posted.playingId;
    }

    private static string Describe(PostedEvent posted)
    {
        return posted.eventName ?? posted.eventId.ToString();
    }

    private static string NameOf(GameObject gameObject)
    {
        return gameObject ? gameObject.name : "no object";
    }
}
