/*
 * Checks RawStreamReader against records built with Packer. Packer writes ints, longs, bools, byte
 * arrays and length-prefixed UTF-8 strings in the layout the native side sends, and returns them
 * as base64 text. Quest builds a whole quest record with one milestone and is shared with
 * PlatformCallbacksTests.
 */
using System;
using System.IO;
using System.Text;
using AndroidPlugin;
using Xunit;

public class PlatformRecordsTests
{
    /// <summary>Writes fields as the native side packs them: little-endian, strings length-prefixed UTF-8.</summary>
    internal sealed class Packer
    {
        readonly MemoryStream stream = new MemoryStream();
        /// <summary>
        /// BitConverter follows the machine's byte order, so these bytes are little-endian only on
        /// little-endian hosts.
        /// </summary>
        public Packer Int(int v) { stream.Write(BitConverter.GetBytes(v), 0, 4); return this; }
        public Packer Long(long v) { stream.Write(BitConverter.GetBytes(v), 0, 8); return this; }
        public Packer Bool(bool v) { stream.WriteByte(v ? (byte)1 : (byte)0); return this; }
        /// <summary>
        /// The prefix is the UTF-8 byte count, not the character count.
        /// </summary>
        public Packer Str(string s) { byte[] b = Encoding.UTF8.GetBytes(s); Int(b.Length); stream.Write(b, 0, b.Length); return this; }
        public Packer Bytes(byte[] b) { Int(b.Length); stream.Write(b, 0, b.Length); return this; }
        public string Base64() { return Convert.ToBase64String(stream.ToArray()); }
    }

    internal static Packer Quest(string id, GameServices.Quests.Quest.State state, GameServices.Quests.Milestone.State milestone, byte[] reward)
    {
        // Field order is id, name, description, an int, the state, a bool and three longs, then
        // the milestone's id, event id, state, two longs and reward bytes. The middle long,
        // 0x1_0000_0000 + 5, needs all 8 bytes, so reading it back checks that the reader keeps
        // the full 64 bits.
        return new Packer().Str(id).Str("Bake").Str("Bake 10 cupcakes").Int(1).Int((int)state).Bool(false)
            .Long(1000).Long(0x1_0000_0000L + 5).Long(-1)
            .Str("m1").Str("evt_bake").Int((int)milestone).Long(10).Long(10).Bytes(reward);
    }

    [Fact]
    public void QuestWithItsMilestoneIsDecoded()
    {
        var q = new RawStreamReader(Quest("q1", GameServices.Quests.Quest.State.STATE_COMPLETED,
            GameServices.Quests.Milestone.State.STATE_COMPLETED_NOT_CLAIMED, new byte[] { 7, 8 }).Base64()).ReadQuest();
        Assert.Equal("q1", q.id);
        Assert.Equal("Bake 10 cupcakes", q.description);
        Assert.Equal(GameServices.Quests.Quest.State.STATE_COMPLETED, q.state);
        Assert.Equal(0x1_0000_0005L, q.endTimeStamp);
        Assert.Equal(-1L, q.acceptedTimeStamp);
        Assert.Equal("evt_bake", q.currentMilestone.eventId);
        Assert.Equal(GameServices.Quests.Milestone.State.STATE_COMPLETED_NOT_CLAIMED, q.currentMilestone.state);
        Assert.Equal(new byte[] { 7, 8 }, q.currentMilestone.reward);
    }

    [Fact]
    public void IncrementalAchievementCarriesItsStepsAndStandardOneDoesNot()
    {
        // The incremental record is followed by state 0, total 10 and current 3. The standard
        // record stops after its state, 1, so the second read only comes out right if the reader
        // skips step fields for that type.
        string packed = new Packer()
            .Str("a1").Str("Fast").Str("d").Int((int)GameServices.Achievements.Achievement.Type.TYPE_INCREMENTAL).Int(0).Int(10).Int(3)
            .Str("a2").Str("Green").Str("d").Int((int)GameServices.Achievements.Achievement.Type.TYPE_STANDARD).Int(1)
            .Base64();
        var reader = new RawStreamReader(packed);
        var incremental = reader.ReadAchievement();
        var standard = reader.ReadAchievement();
        Assert.Equal(3, incremental.currentSteps);
        Assert.Equal("a2", standard.id);
        Assert.Equal(GameServices.Achievements.Achievement.State.STATE_REVEALED, standard.state);
    }
}
