/*
 * Checks the Enums helpers that read member texts from the ToString attribute, plus extension
 * methods for conversions, null-or-empty checks, reader defaults and GUID shortening. Color gives
 * two members two texts each, picked by index with 0 as the default, and one member with no
 * attribute.
 */
using System;
using System.Data;
using Utils;
using Xunit;

namespace Utils.Tests
{
    public enum Color
    {
        [ToString("Red", "Rouge")]
        Red = 1,
        [ToString("Blue", "Bleu")]
        Blue = 2,
        /// <summary>
        /// Without the attribute, lookups give an empty string.
        /// </summary>
        Plain = 3
    }

    public class EnumsTests
    {
        [Fact]
        public void ToString_ReadsTheTextsOfTheMember()
        {
            Assert.Equal("Blue", Enums.ToString(Color.Blue));
            Assert.Equal("Bleu", Enums.ToString(Color.Blue, 1));
            Assert.Equal("Red", Enums.ToString(typeof(Color), 1));
            Assert.Equal("Rouge", Enums.ToString(typeof(Color), 1, 1));
            Assert.Equal(string.Empty, Enums.ToString(Color.Plain));
            // Maps the text at index 1 to each member's numeric value; Plain is keyed by the empty
            // string.
            var pairs = Enums.ToNameKeyPaires(typeof(Color), 1);
            Assert.Equal(2, pairs["Bleu"]);
            Assert.Equal(3, pairs[string.Empty]);
        }

        [Fact]
        public void ToString_OfAnUndefinedValueThrows()
        {
            // A value that is no member throws a plain Exception, with or without a text index.
            var e = Assert.Throws<Exception>(() => Enums.ToString(typeof(Color), 9));
            Assert.Equal("Enum value not supported in this enum", e.Message);
            Assert.Throws<Exception>(() => Enums.ToString(typeof(Color), 9, 1));
        }
    }

    public class ExtentionsTests
    {
        [Fact]
        public void Conversions()
        {
            Assert.Equal(42, "42".ToInt32());
            // Null gives null and strings are parsed, but DBNull is not treated as null and throws
            // FormatException.
            Assert.Null(((object)null).ToDefaultInt32());
            Assert.Equal(7, ((object)"7").ToDefaultInt32());
            Assert.Throws<FormatException>(() => ((object)DBNull.Value).ToDefaultInt32());
            Assert.True(((string)null).IsNullOrEmpty());
            Assert.False("a".IsNullOrEmpty());
            // The same check works on arrays, treating both null and zero length as empty.
            Assert.True(((int[])null).IsNullOrEmpty());
            Assert.True(new int[0].IsNullOrEmpty());
            Assert.False(new[] { 1 }.IsNullOrEmpty());
        }

        [Fact]
        public void GetObjectOrDefault_GivesTheDefaultForNull()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("Ann");
            table.Rows.Add(DBNull.Value);
            using (IDataReader reader = table.CreateDataReader())
            {
                reader.Read();
                // Returns the column value, or the given default when the column holds DBNull.
                Assert.Equal("Ann", reader.GetObjectOrDefault<string>("Name", "none"));
                reader.Read();
                Assert.Equal("none", reader.GetObjectOrDefault<string>("Name", "none"));
            }
        }

        [Fact]
        public void Guid_ShrinkAndIsEmpty()
        {
            var guid = new Guid("fbfffbff-ffff-ffff-ffff-ffffffffffff");
            string shrunk = guid.Shrink();
            Assert.Equal(22, shrunk.Length);
            // The 16 GUID bytes give 24 base64 characters whose last two are padding, so 22 are
            // kept, with / changed to _ and + to -.
            Assert.Equal(Convert.ToBase64String(guid.ToByteArray()).Substring(0, 22).Replace("/", "_").Replace("+", "-"), shrunk);
            Assert.DoesNotContain("/", shrunk);
            Assert.DoesNotContain("+", shrunk);
            Assert.True(Guid.Empty.IsEmpty());
            Assert.False(guid.IsEmpty());
        }
    }
}
