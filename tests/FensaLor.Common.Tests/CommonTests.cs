/*
 * Jobs 1 to 5: the Common library.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Common;
using Xunit;

namespace FensaLor.Common.Tests
{
    /// <summary>
    /// Each fact checks one helper's normal result and also its edge case: null input, bad text or
    /// a false condition.
    /// </summary>
    public class CommonTests
    {
        [Fact]
        public void Base64PairsGiveTheTextBack()
        {
            // "Hi" is two bytes, so Base64 pads the short group with one "=" to reach four
            // characters.
            Assert.Equal("SGk=", "Hi".EncodeBase64());
            Assert.Equal("Hi", "SGk=".DecodeBase64());
            Assert.Equal("SGk=", Encoding.UTF8.GetString("Hi".EncodeBase64ToByteArray()));
            // Both directions must use the same encoding; UTF-16 here carries the accented letter
            // through the round trip.
            Assert.Equal("héllo", "héllo".EncodeBase64ToByteArray(Encoding.Unicode).DecodeBase64FromByteArray(Encoding.Unicode));
            // A null string gives a null array, not an exception.
            Assert.Null(((string)null).EncodeBase64ToByteArray());
            Assert.Throws<FormatException>(() => "not base64!".DecodeBase64());
        }

        [Fact]
        public void ParseEnumIgnoresCase()
        {
            Assert.Equal(DayOfWeek.Friday, EnumUtil.ParseEnum<DayOfWeek>("fRiDaY"));
            Assert.Throws<ArgumentException>(() => EnumUtil.ParseEnum<DayOfWeek>("Someday"));
        }

        [Fact]
        public void WhereIfFiltersOnlyWhenTheConditionHolds()
        {
            var numbers = new[] { 1, 2, 3, 4 };
            Assert.Equal(new[] { 2, 4 }, EnumerableExtension.WhereIf(numbers, true, n => n % 2 == 0));
            // The predicate throws if called, so passing shows that a false condition never runs
            // it and returns the same array instance, not a copy.
            Assert.Same(numbers, EnumerableExtension.WhereIf(numbers, false, n => throw new InvalidOperationException()));
            Assert.Equal(new[] { 2, 4 }, CDExtension.WhereIf(numbers, true, n => n % 2 == 0));
            Assert.Same(numbers, CDExtension.WhereIf(numbers, false, n => false));
        }

        [Fact]
        public void ItemFactoryGivesANewItemEachCall()
        {
            var factory = new ItemFactory<StringBuilder>();
            // NotSame shows that each call builds a new instance instead of reusing one.
            Assert.NotSame(factory.GetNewItem(), factory.GetNewItem());
        }

        [Fact]
        public void Sage100DateIsDayMonthTwoDigitYear()
        {
            // The date is first written as current-culture text, so the helper must parse it back
            // under that culture before it writes day, month and two-digit year.
            Assert.Equal("050326", new DateTime(2026, 3, 5).ToString(CultureInfo.CurrentCulture).ToSage100DateFormat());
            Assert.Equal(string.Empty, ((string)null).ToSage100DateFormat());
            Assert.Throws<FormatException>(() => "no date".ToSage100DateFormat());
            Assert.Equal(35, SageConst.Statement_Libelle_MaxSize);
        }
    }
}
