using UnityEngine;

public class FriendInfo
{
    [System.Obsolete("Use UserId.")]
    public string Name
    {
        get
        {
            return this.UserId;
        }
    }

    /// <summary>The unique userId of a player.</summary>
    public string UserId { get; protected internal set; }

    /// <summary>True if this user is online.</summary>
    public bool IsOnline { get; protected internal set; }

    /// <summary>The room a user is in.</summary>
    public string Room { get; protected internal set; }

    /// <summary>
    /// Is true if the user is online and in a room.
    /// </summary>
    public bool IsInRoom
    {
        // An empty room name counts as not being in a room.
        get { return this.IsOnline && !string.IsNullOrEmpty(this.Room); }
    }

    public override string ToString()
    {
        // Output looks like "id42\t is: playing". Being offline takes precedence over the room
        // check.
        return string.Format("{0}\t is: {1}", this.UserId, !IsOnline?"offline":this.IsInRoom?"playing":"on master");
    }
}
