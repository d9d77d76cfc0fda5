/*
 * Unit checks that run without the game host. They cover Gate delivering a notification only to
 * mediators that list its id and stopping once a mediator is removed. They also cover
 * ActionBase.getSFSObject, SFSDataModelFactory mapping keys onto fields and properties, UserInfo
 * reading a balance, and Utility.Convert formats.
 */
using System.Collections.Generic;
using MVC.entrance.gate;
using MVC.interfaces;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

/// <summary>The rules that the jobs rest on: delivery, serialization both ways, money formats.</summary>
public class RuleTests
{
    /// <summary>
    /// Records the body of every notification delivered to it, and asks only for the ids passed
    /// after its own id.
    /// </summary>
    class Listener : ViewMediator
    {
        public readonly List<object> Got = new List<object>();
        readonly uint[] ids;
        public Listener(uint id, params uint[] ids) : base(id, null) { this.ids = ids; }
        public override IList<uint> listReferNotification() => ids;
        public override void handleNotification(INotification n) { Got.Add(n.body); }
    }

    [Fact]
    public void GateDeliversToListenersOfTheIdUntilRemoved()
    {
        var a = new Listener(9001, 7001);
        var b = new Listener(9002, 7002);
        Gate.instance.registerMediator(a);
        Gate.instance.registerMediator(b);
        // Only a lists 7001, so b receives nothing.
        Gate.instance.sendNotification(7001, "x");
        Gate.instance.removeMediator(9001);
        // With a removed, "y" reaches no listener.
        Gate.instance.sendNotification(7001, "y");
        // Removing b as well leaves the shared Gate.instance without this test's mediators.
        Gate.instance.removeMediator(9002);
        Assert.Equal(new object[] { "x" }, a.Got);
        Assert.Empty(b.Got);
    }

    class Move : ActionBase
    {
        /// <summary>
        /// param alternates keys and values; the uint pair is one the serializer does not send.
        /// </summary>
        public Move() { command = 20; param = new object[] { "card", (byte)3, "ids", new long[] { 1, 2 }, "raw", new byte[] { 9 }, "odd", 1u }; }
        public string name { get; set; }
        public System.DateTime when { get; set; }
        public int[] cards { get; set; }
    }

    [Fact]
    public void RequestBaseSendsInheritedPropertiesParamPairsAndSkipsNullsAndUnknownTypes()
    {
        var obj = new Move { cards = new[] { 4, 5 } }.getSFSObject();
        Assert.Equal((byte)20, obj.GetByte("command"));
        // action is sent as 0 although the test never sets it.
        Assert.Equal((byte)0, obj.GetByte("action"));
        Assert.Equal((byte)3, obj.GetByte("card"));
        Assert.Equal(new long[] { 1, 2 }, obj.GetLongArray("ids"));
        Assert.Equal(new byte[] { 9 }, ((ByteArray)obj.GetValue("raw")).Bytes);
        Assert.Equal(new[] { 4, 5 }, obj.GetIntArray("cards"));
        // name is null, when is a DateTime, odd holds a uint, and param itself is not sent as a
        // key.
        foreach (var key in new[] { "name", "when", "odd", "param" })
            Assert.False(obj.ContainsKey(key), key);
    }

    class Seat { public string name; public int chips { get; set; } }
    /// <summary>
    /// Mixes fields and properties so both kinds of member are mapped.
    /// </summary>
    class Table { public long id { get; set; } public string title; public Seat[] seats; public List<int> bets; public byte[] data; }

    [Fact]
    public void ModelFactoryMapsKeysToMembersWithNestedModelsAndArrays()
    {
        var seat = SFSObject.NewInstance();
        seat.PutUtfString("name", "bob");
        // A short value fills an int property, as the int id fills a long one.
        seat.PutShort("chips", 7);
        var seats = new SFSArray();
        seats.AddSFSObject(seat);
        var obj = SFSObject.NewInstance();
        obj.PutInt("id", 5);
        obj.PutUtfString("title", "t");
        obj.PutSFSArray("seats", seats);
        obj.PutIntArray("bets", new[] { 1, 2 });
        obj.PutByteArray("data", new ByteArray(new byte[] { 1 }));
        // A key with no matching member is ignored.
        obj.PutUtfString("unknown", "u");
        var table = SFSDataModelFactory.CreateDataModel<Table>(obj);
        Assert.Equal(5L, table.id);
        Assert.Equal("t", table.title);
        Assert.Equal("bob", table.seats[0].name);
        Assert.Equal(7, table.seats[0].chips);
        Assert.Equal(new List<int> { 1, 2 }, table.bets);
        Assert.Equal(new byte[] { 1 }, table.data);
    }

    [Fact]
    public void UserInfoKeepsTheBalanceWhenCurrenciesIsNoObject()
    {
        // With currencies null, money comes from the balance string "5".
        Assert.Equal(5, new UserInfo(new System.Collections.Hashtable { { "balance", "5" }, { "currencies", null } }).money);
    }

    [Fact]
    public void MoneyFormats()
    {
        Assert.Equal("1.234.567", Utility.Convert.Chip(1234567L));
        Assert.Equal("-1.000", Utility.Convert.Chip(-1000L));
        Assert.Equal("999", Utility.Convert.ChipToK(999));
        // Thousands use "K" and a comma decimal: 1500 becomes "1,5K".
        Assert.Equal("1,5K", Utility.Convert.ChipToK(1500));
        Assert.Equal("2M", Utility.Convert.ChipToK(2000000));
        // A string that is not a number is returned as it is.
        Assert.Equal("abc", Utility.Convert.Chip("abc"));
    }
}
