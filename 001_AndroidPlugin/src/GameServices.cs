/*
 * Static facade for game-service features, split into nested classes for leaderboards,
 * achievements, quests, nearby messaging, events, saved state and requests. The nested data
 * classes (Score, Achievement, Quest, Milestone, Event, GameRequest) are filled field by field by
 * RawStreamReader and delivered through EventHandler's GameServices_ callbacks. The request
 * methods here have empty bodies; isSignedIn returns false and Nearby.state reports STATE_ERROR.
 */
using System;
using UnityEngine;

namespace AndroidPlugin {
  public static class GameServices {

    public static bool isSignedIn() { return false; }
    public static void signIn() { }
    public static void signOut() { }

    #region Leaderboards
    public static class Leaderboards {
      public class Score {
        /// <summary>
        /// ReadScore fills these fields in declaration order from length-prefixed UTF-8 strings,
        /// then reads timestampMillis as an Int64 and mine as a single byte, where nonzero means
        /// true.
        /// </summary>
        public string displayRank, displayScore, scoreHolderDisplayName, scoreHolderHiResImageUrl;
        public string scoreHolderIconImageUrl, scoreTag; public long timestampMillis; public bool mine;
      }
      public enum TimeSpan { TIME_SPAN_DAILY = 0, TIME_SPAN_WEEKLY = 1, TIME_SPAN_ALL_TIME = 2 };
      public enum Collection { COLLECTION_PUBLIC = 0, COLLECTION_SOCIAL = 1 };
      public static void submitScore(string itemid, long score) { }
      public static void showAll() { }
      public static void show(string leaderboardId) { }
      public static void loadPlayerCenteredScores(string leaderboardId, TimeSpan span, Collection leaderboardCollection, int maxResults) { }
    }
    #endregion

    #region Achievements
    public static class Achievements {
      public class Achievement {
        public string id;   public string name;   public string description;
        /// <summary>
        /// type and state are cast straight from Int32 values, so numbers outside the enums are
        /// kept without error.
        /// </summary>
        public Type type;   public State state;
        public int totalSteps;   public int currentSteps;
        public enum Type { TYPE_STANDARD = 0, TYPE_INCREMENTAL = 1 }
        public enum State { STATE_UNLOCKED = 0, STATE_REVEALED = 1, STATE_HIDDEN = 2 }
      }
      public static void unlock(string itemid) { }
      public static void increment(string itemid, int numSteps) { }
      public static void load() { }
      public static void show() { }
    }
    #endregion

    #region Quests
    public static class Quests {
      /// <summary>
      /// Filter codes that are passed as int arrays to show and load; 101 and 102 sit outside the 1
      /// to 6 run of the others.
      /// </summary>
      public class Select {
        public const int SELECT_UPCOMING = 1;
        public const int SELECT_OPEN = 2;
        public const int SELECT_ACCEPTED = 3;
        public const int SELECT_COMPLETED = 4;
        public const int SELECT_EXPIRED = 5;
        public const int SELECT_FAILED = 6;
        public const int SELECT_COMPLETED_UNCLAIMED = 101;
        public const int SELECT_ENDING_SOON = 102;
        /// <summary>
        /// Holds each of the eight codes once, in an order different from their values. It is
        /// static readonly, so the reference is fixed, but callers can still change its elements.
        /// </summary>
        public static readonly int[] SELECT_ALL_QUESTS = { SELECT_ACCEPTED, SELECT_COMPLETED, SELECT_COMPLETED_UNCLAIMED, SELECT_ENDING_SOON, SELECT_EXPIRED, SELECT_FAILED, SELECT_OPEN, SELECT_UPCOMING };
      }
      public class Quest {
        public string id;   public string name;   public string description;
        /// <summary>
        /// type is a plain int, unlike state, which is cast to the enum.
        /// </summary>
        public int type;   public State state;
        public bool isEndingSoon;
        /// <summary>
        /// ReadQuest always builds a Milestone, so currentMilestone is never null on a decoded
        /// quest.
        /// </summary>
        public Milestone currentMilestone;
        public long startTimeStamp, endTimeStamp, acceptedTimeStamp;
        public enum State { STATE_UNKNOWN = 0, STATE_UPCOMING = 1, STATE_OPEN = 2, STATE_ACCEPTED = 3, STATE_COMPLETED = 4, STATE_EXPIRED = 5 }
      }
      public class Milestone {
        public string milestoneId, eventId;
        public State state;
        public long targetProgress, currentProgress;
        /// <summary>
        /// Null when the payload's length prefix is zero or less, not an empty array.
        /// </summary>
        public byte[] reward;
        public enum State { STATE_UNKNOWN = 0, STATE_NOT_STARTED = 1, STATE_NOT_COMPLETED = 2, STATE_COMPLETED_NOT_CLAIMED = 3, STATE_CLAIMED = 4 }
      }
      public static void claim(string questId, string milestoneId) { }
      public static void show(int[] request) { }
      public static void load(int[] request) { }
    }
    #endregion

    #region Nearby
    public static class Nearby {
      /// <summary>
      /// Delivered as a decimal string and cast, e.g. "1025" becomes STATE_ADVERTISING.
      /// </summary>
      public enum Status { STATE_ERROR = 0, STATE_IDLE = 1023, STATE_READY = 1024, STATE_ADVERTISING = 1025, STATE_DISCOVERING = 1026, STATE_CONNECTED = 1027 };
      public static void ping() { }
      public static void startAdvertising() { }
      public static void startDiscovery() { }
      public static void sendMessage(byte[] data) { }
      public static Status state { get { return Status.STATE_ERROR; } }
    }
    #endregion

    #region Events
    public static class Events {
      public class Event {
        public string id;   public string name;   public string description;
        public long value;
      }
      public static void increment(string eventId, int incrementAmount) { }
      public static void load(bool forceReload) { }
      public static void loadByIds(bool forceReload, string[] eventIds) { }
    }
    #endregion

    #region State
    public static class AppState {
      [Obsolete("Use \"Snapshots\" instead")]
      public static void resolve(int stateKey, String resolvedVersion, byte[] mergedData) { }
      [Obsolete("Use \"Snapshots\" instead")]
      public static void load(int keyState) { }
      [Obsolete("Use \"Snapshots\" instead")]
      public static void updateImmediate(int keyState, byte[] data) { }
    }
    /// <summary>
    /// The Obsolete AppState methods compile with a warning pointing here.
    /// </summary>
    public static class Snapshots {
      public static void open(string fileName) { }
      public static void commitAndClose(long playedTimeMillis, string description, byte[] bitmap, byte[] data) { }
      public static void select(string title, bool allowAddButton, bool allowDelete) { }
    }
    #endregion

    #region Requests
    public static class Requests {
      public enum Status { STATUS_PENDING = 0, STATUS_ACCEPTED = 1 };
      /// <summary>
      /// TYPE_ALL is 65535, or 0xFFFF, which sets every one of the low 16 bits and so includes both
      /// TYPE_GIFT (1) and TYPE_WISH (2).
      /// </summary>
      public enum Type { TYPE_GIFT = 1, TYPE_WISH = 2, TYPE_ALL = 65535 };
      public class GameRequest {
        public Status status;   public Type type;
        public string requestId;
        public long creationTimestamp, expirationTimestamp;
        public byte[] data;
        public bool mine;
      }
      public static void showSend(Type type, byte[] payload, int lifetime, byte[] icon, string description) { }
      public static void showInbox() { }
    }
    #endregion

  }

}
