/*
 * Tests of the conversion helpers. They cover the DbXml round trip, the GuidPlus and IntPlus
 * fallbacks, and TypeConvertor on DBNull, nullable and Guid targets. They also cover ObjectPlus
 * copying and enum lists, and NetworkSetting.IsIPAddress.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Common;
using Xunit;

namespace Tests
{
    public class ConversionTests
    {
        public class Item
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        /// <summary>
        /// Other shares Name and Count with Item and adds Extra, which lets the test see that
        /// unmatched properties are left alone.
        /// </summary>
        public class Other
        {
            public string Name { get; set; }
            public int Count { get; set; }
            public string Extra { get; set; }
        }

        /// <summary>
        /// The values 1 and 5 are not positions, so a list item's value can be told apart from its
        /// index.
        /// </summary>
        public enum Colour
        {
            Red = 1,
            Blue = 5
        }

        [Fact]
        public void DbXmlRoundTripsAnObject()
        {
            string xml = DbXml.SerializeXml(new Item { Name = "网站", Count = 3 });
            Assert.Contains("<Name>网站</Name>", xml);
            // The output must carry the Chinese text unescaped and have no xsi namespace
            // declaration.
            Assert.DoesNotContain("xmlns:xsi", xml);
            Item back = DbXml.DeserializeXml<Item>(xml);
            Assert.Equal("网站", back.Name);
            Assert.Equal(3, back.Count);
            // An unclosed element throws InvalidOperationException, the exception CommXmlSerialize
            // turns into default(T).
            Assert.Throws<InvalidOperationException>(() => DbXml.DeserializeXml<Item>("<Item>"));
        }

        [Fact]
        public void GuidAndIntParsingFallBackOnRejectedText()
        {
            Guid id = Guid.NewGuid();
            Assert.Equal(id, GuidPlus.StringToGuid(id.ToString()));
            // Text that does not parse and null both fall back to Guid.Empty rather than throwing.
            Assert.Equal(Guid.Empty, GuidPlus.StringToGuid("not-a-guid"));
            Assert.Equal(Guid.Empty, GuidPlus.StringToGuid(null));

            // A leading + or - is accepted, but a fraction, trailing letters, a lone sign or null
            // give 0; these are the same forms PageValidate's signed-number pattern accepts or
            // rejects.
            Assert.Equal(-12, IntPlus.Parse("-12"));
            Assert.Equal(5, IntPlus.Parse("+5"));
            Assert.Equal(0, IntPlus.Parse("12a"));
            Assert.Equal(0, IntPlus.Parse("1.5"));
            Assert.Equal(0, IntPlus.Parse("+"));
            Assert.Equal(0, IntPlus.Parse(null));
        }

        [Fact]
        public void TypeConvertorHandlesDbNullNullableAndGuid()
        {
            // DBNull becomes "" for a string target but null for an int target.
            Assert.Equal("", TypeConvertor.ConvertType(DBNull.Value, typeof(string)));
            Assert.Null(TypeConvertor.ConvertType(DBNull.Value, typeof(int)));
            // For a nullable int target the text is converted to the underlying int, giving a
            // boxed 7.
            Assert.Equal(7, TypeConvertor.ConvertType("7", typeof(int?)));
            Guid id = Guid.NewGuid();
            Assert.Equal(id, TypeConvertor.ConvertType(id.ToString(), typeof(Guid)));
            Assert.Equal(2.5m, TypeConvertor.ConvertType("2.5", typeof(decimal)));
        }

        [Fact]
        public void ObjectPlusCopiesSameNamedPropertiesAndListsEnums()
        {
            var target = new Other { Extra = "kept" };
            ObjectPlus.CloneSameProperties(new Item { Name = "a", Count = 2 }, target);
            Assert.Equal("a", target.Name);
            Assert.Equal(2, target.Count);
            Assert.Equal("kept", target.Extra);

            // The list overload builds a new Other for each source item, so the two entries are
            // distinct objects.
            List<Other> list = ObjectPlus.CloneSameProperties<Other>(new[] { new Item { Name = "x" }, new Item { Name = "y" } });
            Assert.Equal(new[] { "x", "y" }, list.ConvertAll(o => o.Name));
            Assert.NotSame(list[0], list[1]);

            var items = ObjectPlus.EnumToList(typeof(Colour));
            Assert.Equal(2, items.Count);
            // Index 1 is Blue, with the member name as Text and the numeric value "5" as Value.
            Assert.Equal("Blue", ((ListItem)items[1]).Text);
            Assert.Equal("5", ((ListItem)items[1]).Value);
        }

        [Fact]
        public void IsIPAddressChecksFourPartsInRange()
        {
            // The first part may not be 0. A zero-padded last part like 010 passes, but a 00
            // middle part, three parts, 256 or a letter fail.
            Assert.True(NetworkSetting.IsIPAddress("192.168.1.254"));
            Assert.True(NetworkSetting.IsIPAddress("10.0.0.010"));
            Assert.False(NetworkSetting.IsIPAddress("0.1.2.3"));
            Assert.False(NetworkSetting.IsIPAddress("1.2.3"));
            Assert.False(NetworkSetting.IsIPAddress("1.2.3.256"));
            Assert.False(NetworkSetting.IsIPAddress("1.00.3.4"));
            Assert.False(NetworkSetting.IsIPAddress("1.a.3.4"));
        }
    }
}
