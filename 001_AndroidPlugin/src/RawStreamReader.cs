/*
 * Decodes the binary payloads behind PrivateHandler's structured messages. The class is a
 * MemoryStream over the decoded bytes and reads them in order from the current position. Integers
 * are little-endian, strings and byte arrays carry an Int32 length prefix, and each record reader
 * pulls its fields in a fixed order. A reader therefore has to consume fields in exactly the order
 * the sender wrote them.
 */
using System;
using System.Text;
using System.IO;

namespace AndroidPlugin {
  internal class RawStreamReader : MemoryStream {

    /// <summary>
    /// Wraps the given array directly, with no base64 step.
    /// </summary>
    public RawStreamReader(byte[] input) : base(input) {}
    /// <summary>
    /// Used by PrivateHandler, whose message text is base64; Convert.FromBase64String throws
    /// FormatException on invalid input.
    /// </summary>
    public RawStreamReader(String base64) : base(Convert.FromBase64String(base64)) {}

    /// <summary>
    /// Reads one byte; any nonzero value is true.
    /// </summary>
    public bool ReadBoolean() {
      return ReadByte() != 0;
    }
    public int Read() {
      return ReadByte();
    }
    public Int16 ReadInt16() {
      int lower = ReadByte() & 0xFF;
      int upper = ReadByte() << 8;
      return (Int16) (lower | upper);
    }
    /// <summary>
    /// The first byte is the lowest, e.g. bytes 01 02 00 00 give 0x0201 = 513. A last byte of 0x80
    /// or higher gives a negative value, because it shifts into the sign bit.
    /// </summary>
    public Int32 ReadInt32() {
      int b1 = ReadByte() & 0xFF;
      int b2 = ReadByte() << 8;
      int b3 = ReadByte() << 16;
      int b4 = ReadByte() << 24;
      return b1 | b2 | b3 | b4;
    }
    /// <summary>
    /// Reads two little-endian 32-bit halves, low half first. Casting each half to uint before
    /// combining stops sign extension, e.g. 01 00 00 00 01 00 00 00 gives 2^32 + 1 = 4294967297.
    /// </summary>
    public Int64 ReadInt64() {
      int b1 = ReadByte() & 0xFF;
      int b2 = ReadByte() << 8;
      int b3 = ReadByte() << 16;
      int b4 = ReadByte() << 24;
      int b5 = ReadByte() & 0xFF;
      int b6 = ReadByte() << 8;
      int b7 = ReadByte() << 16;
      int b8 = ReadByte() << 24;
      uint low = (uint) (b1 | b2 | b3 | b4);
      uint high = (uint) (b5 | b6 | b7 | b8);
      return ((long)high << 32) | low;
    }
    public UInt64 ReadUInt64() {
      int b1 = ReadByte() & 0xFF;
      int b2 = ReadByte() << 8;
      int b3 = ReadByte() << 16;
      int b4 = ReadByte() << 24;
      int b5 = ReadByte() & 0xFF;
      int b6 = ReadByte() << 8;
      int b7 = ReadByte() << 16;
      int b8 = ReadByte() << 24;
      uint low = (uint) (b1 | b2 | b3 | b4);
      uint high = (uint) (b5 | b6 | b7 | b8);
      return ((ulong)high << 32) | low;
    }
    /// <summary>
    /// Reads an Int32 byte count, then that many UTF-8 bytes; a count of zero or less returns an
    /// empty string and reads nothing further.
    /// </summary>
    public String ReadString() {
      int size = ReadInt32();
      if (size > 0) {
        byte[] buffer = new byte[size];
        Read(buffer, 0, size);
        return Encoding.UTF8.GetString(buffer);
      }
      return "";
    }
    public byte[] ReadByteArray() {
      int size = ReadInt32();
      return ReadBytes(size);
    }
    /// <summary>
    /// Returns null, not an empty array, when size is zero or less; ReadByteArray inherits this.
    /// </summary>
    public byte[] ReadBytes(int size) {
      if (size > 0) {
        byte[] buffer = new byte[size];
        Read(buffer, 0, size);
        return buffer;
      }
      return null;
    }

    public Alerts.Alert ReadAlert() {
      Alerts.Alert v = new Alerts.Alert();
      v.time = ReadInt64();
      v.title = ReadString();
      v.content = ReadString();
      v.trackPage = ReadString();
      return v;
    }
    public Inapp.ProductDetails ReadSkuDetails() {
      Inapp.ProductDetails v = new Inapp.ProductDetails();
      v.productId = ReadString();
      v.type = ReadString();
      v.price = ReadString();
      v.price_amount_micros = ReadString();
      v.price_currency_code = ReadString();
      v.title = ReadString();
      v.description = ReadString();
      return v;
    }
    public Inapp.PurchaseDetails ReadPurchaseDetails() {
      Inapp.PurchaseDetails v = new Inapp.PurchaseDetails();
      v.autoRenewing = ReadString();
      v.orderId = ReadString();
      v.packageName = ReadString();
      v.productId = ReadString();
      v.purchaseTime = ReadString();
      v.purchaseState = ReadString();
      v.developerPayload = ReadString();
      v.purchaseToken = ReadString();
      // The record ends with one boolean byte after the eight strings.
      v.verified = ReadBoolean();
      return v;
    }
    public GameServices.Achievements.Achievement ReadAchievement() {
      GameServices.Achievements.Achievement v = new GameServices.Achievements.Achievement();
      v.id = ReadString();
      v.name = ReadString();
      v.description = ReadString();
      v.type = (GameServices.Achievements.Achievement.Type)ReadInt32();
      v.state = (GameServices.Achievements.Achievement.State)ReadInt32();
      // Step counts are present only for incremental achievements, so standard ones leave both at
      // 0 and the next record starts right after state.
      if (v.type == GameServices.Achievements.Achievement.Type.TYPE_INCREMENTAL) {
        v.totalSteps = ReadInt32();
        v.currentSteps = ReadInt32();
      }
      return v;
    }
    public GameServices.Events.Event ReadEvent() {
      GameServices.Events.Event v = new GameServices.Events.Event();
      v.id = ReadString();
      v.name = ReadString();
      v.description = ReadString();
      v.value = ReadInt64();
      return v;
    }
    public GameServices.Requests.GameRequest ReadGameRequest() {
      GameServices.Requests.GameRequest v = new GameServices.Requests.GameRequest();
      v.status = (GameServices.Requests.Status)ReadInt32();
      v.type = (GameServices.Requests.Type)ReadInt32();
      v.requestId = ReadString();
      v.creationTimestamp = ReadInt64();
      v.expirationTimestamp = ReadInt64();
      v.data = ReadByteArray();
      v.mine = ReadBoolean();
      return v;
    }
    public GameServices.Leaderboards.Score ReadScore() {
      GameServices.Leaderboards.Score v = new GameServices.Leaderboards.Score();
      v.displayRank = ReadString();
      v.displayScore = ReadString();
      v.scoreHolderDisplayName = ReadString();
      v.scoreHolderHiResImageUrl = ReadString();
      v.scoreHolderIconImageUrl = ReadString();
      v.scoreTag = ReadString();
      v.timestampMillis = ReadInt64();
      v.mine = ReadBoolean();
      return v;
    }
    public GameServices.Quests.Quest ReadQuest() {
      GameServices.Quests.Quest v = new GameServices.Quests.Quest();
      v.id = ReadString();
      v.name = ReadString();
      v.description = ReadString();
      v.type = ReadInt32();
      v.state = (GameServices.Quests.Quest.State)ReadInt32();
      v.isEndingSoon = ReadBoolean();
      v.startTimeStamp = ReadInt64();
      v.endTimeStamp = ReadInt64();
      v.acceptedTimeStamp = ReadInt64();
      // Each quest carries exactly one milestone, read right after the three timestamps.
      GameServices.Quests.Milestone m = new GameServices.Quests.Milestone();
      m.milestoneId = ReadString();
      m.eventId = ReadString();
      m.state = (GameServices.Quests.Milestone.State)ReadInt32();
      m.targetProgress = ReadInt64();
      m.currentProgress = ReadInt64();
      m.reward = ReadByteArray();
      v.currentMilestone = m;
      return v;
    }

  }
}
