/*
 * Jobs 6, 7, 8 and 10 to 14: host, data reader, constants, encryption, object graphs, text,
 * number and date helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;

namespace FensaLor.Common.Tests
{
    public class Addr
    {
        public string Code { get; set; }
        public string City { get; set; }
    }

    public class Other
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// The search below is expected to follow the declared order Main, Others, Last, Tail; Others
    /// holds a null item, which the search must step over.
    /// </summary>
    public class Shipment
    {
        public Addr Main { get; set; }
        public List<Addr> Others { get; set; }
        public Addr Last { get; set; }
        public Other Tail { get; set; }
    }

    /// <summary>
    /// The property names match the DataTable column names, which is how the mapping fills each
    /// property.
    /// </summary>
    public class Row
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class HelperTests
    {
        [Fact]
        public void HostNameAndAddress()
        {
            Assert.Equal(Dns.GetHostName(), CDApplicationInformation.GetHostName());
            // GetIP must return text that parses as an IP address.
            Assert.NotNull(IPAddress.Parse(CDApplicationInformation.GetIP()));
        }

        [Fact]
        public void DataReaderRowsBecomeObjectsAndDbNullLeavesTheDefault()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(1, "one");
            table.Rows.Add(2, DBNull.Value);

            // Row 1 is fully filled, while row 2 has DBNull for Name.
            var rows = table.CreateDataReader().DataReaderMapToList<Row>();
            Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.Id));
            Assert.Equal("one", rows[0].Name);
            // DBNull leaves the property at its default, null for a string.
            Assert.Null(rows[1].Name);
        }

        [Fact]
        public void TrackerUrlAndExternalCode()
        {
            // The reference is added as the Ref query parameter at the end of the URL.
            Assert.EndsWith("?Ref=ABC", CDCwConst.GetWebTrackerUrl("ABC"));
            Assert.Matches(CDCwConst.ExternalCodeRegex, "0123456789");
            // Ten digits match and nine don't.
            Assert.DoesNotMatch(CDCwConst.ExternalCodeRegex, "012345678");
        }

        [Fact]
        public void EncryptionRoundTripsAndHashes()
        {
            // Encrypt and Decrypt must get the same pass, salt and 16-character string; the cipher
            // text must differ from the plain text.
            var encrypted = CDEncoder.Encrypt("secret text", "pass", "saltsalt", "0123456789abcdef");
            Assert.NotEqual("secret text", encrypted);
            Assert.Equal("secret text", CDEncoder.Decrypt(encrypted, "pass", "saltsalt", "0123456789abcdef"));
            var old = CDEncoder.EncryptOld("old text", "pass", "saltsalt", "0123456789abcdef");
            Assert.Equal("old text", CDEncoder.DecryptOld(old, "pass", "saltsalt", "0123456789abcdef"));
            // In the old pair, empty input to encrypt and null input to decrypt both give an empty
            // string.
            Assert.Equal(string.Empty, CDEncoder.EncryptOld(string.Empty, "pass", "saltsalt", "0123456789abcdef"));
            Assert.Equal(string.Empty, CDEncoder.DecryptOld(null, "pass", "saltsalt", "0123456789abcdef"));
            // The result is the digest as 32 lowercase hex characters.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CDEncoder.MD5Hash("abc"));
        }

        [Fact]
        public void CompareAllObjectPropertiesListsTheDifferences()
        {
            var a = new Addr { Code = "A", City = "Paris" };
            var b = new Addr { Code = "B", City = "Lyon" };
            // Differing property names come back in declaration order.
            Assert.Equal(new[] { "Code", "City" }, a.CompareAllObjectProperties(b, null));
            // The second argument names properties to skip.
            Assert.Equal(new[] { "City" }, a.CompareAllObjectProperties(b, new List<string> { "Code" }));
            // The third argument limits the comparison to the names it lists.
            Assert.Equal(new[] { "Code" }, a.CompareAllObjectProperties(b, null, new List<string> { "Code" }));
            // No differences give null here, but an empty list from the old method.
            Assert.Null(a.CompareAllObjectProperties(new Addr { Code = "A", City = "Paris" }, null));
            Assert.Equal(new[] { "City" }, a.CompareAllObjectProperties_old(b, new List<string> { "Code" }));
            // The old method is expected not to count a null value on the other object as a
            // difference.
            Assert.Empty(a.CompareAllObjectProperties_old(new Addr { Code = "A", City = null }, null));
        }

        [Fact]
        public void ObjectGraphSearchFindsValuesInPropertyOrder()
        {
            var shipment = new Shipment
            {
                Main = new Addr { Code = "M1", City = "Paris" },
                Others = new List<Addr> { new Addr { Code = "O1" }, null },
                Last = new Addr { Code = "L1" }
            };
            // The search follows property order and stops at Main, the first Addr that has a Code.
            Assert.Equal("M1", shipment.GetFirstValueByPropertyNameAndParentType("Code", "Addr"));
            shipment.Tail = new Other { Name = "T" };
            // Adding Tail, which comes later in order, doesn't change the first match.
            Assert.Equal("M1", shipment.GetFirstValueByPropertyNameAndParentType("Code", "Addr"));
            // No Other has a Code property, so the result is an empty string.
            Assert.Equal(string.Empty, shipment.GetFirstValueByPropertyNameAndParentType("Code", "Other"));

            // Matching on value finds an Addr inside the Others list, past Main.
            var found = shipment.FindAllPropertyValueNameSetByPropertyNameSetAndParentType(new[] { new CDPropertyValueName { ROPV_PropertyName = "Code", ROPV_PropertyValue = "O1" } }, "Addr").ToList();
            Assert.Equal("O1", found.Single().ROPV_PropertyValue);
            Assert.True(found.AllCompleted());
            // A null set gives null.
            Assert.Null(shipment.FindAllPropertyValueNameSetByPropertyNameSetAndParentType(null, "Addr"));
            var both = new[] { new CDPropertyValueName { ROPV_PropertyName = "Code", ROPV_PropertyValue = "L1" }, new CDPropertyValueName { ROPV_PropertyName = "Code", ROPV_PropertyValue = "M1" } };
            // Results keep the order of the input set, with L1 first, and not the order in the
            // graph.
            Assert.Equal(new[] { "L1", "M1" }, shipment.FindAllPropertyValueNameSetByPropertyNameSetAndParentType(both, "Addr").Select(p => p.ROPV_PropertyValue));
            Assert.Equal(string.Empty, new Addr().GetFirstValueByPropertyNameAndParentType("Code", "Addr"));
            // An entry with no value still comes back, once, for an Addr whose Code is null.
            Assert.Single(new Addr().FindAllPropertyValueNameSetByPropertyNameSetAndParentType(new[] { new CDPropertyValueName { ROPV_PropertyName = "Code" } }, "Addr"));
            // An entry with nothing set doesn't count as completed.
            Assert.False(new[] { new CDPropertyValueName() }.AllCompleted());
        }

        [Fact]
        public void TextNumberAndDateHelpers()
        {
            // ToStream writes UTF-8, so the accented letter takes two bytes and must decode back
            // whole.
            using (var stream = "hé".ToStream())
            using (var copy = new MemoryStream())
            {
                CDExtension.CopyTo(stream, copy);
                Assert.Equal("hé", System.Text.Encoding.UTF8.GetString(copy.ToArray()));
            }
            Assert.Null(((string)null).ToStream());
            Assert.Equal(CDConst.DefaultDBValue, ((DateTime?)null).GetValueOrDefaultDBValue());
            // Date and time parts are written without zero padding.
            Assert.Equal("2026-3-5 7:8:9", new DateTime(2026, 3, 5, 7, 8, 9).ToDBDatetime());
            Assert.Equal(string.Empty, ((DateTime?)null).ToShortDateStringFormated());
            Assert.Equal(new DateTime(2026, 3, 5).ToShortDateString(), ((DateTime?)new DateTime(2026, 3, 5)).ToShortDateStringFormated());
            // Six digits are read as day, month and two-digit year; empty text gives
            // DateTime.MinValue.
            Assert.Equal(new DateTime(2026, 3, 5), CDExtension.ConvertLaraStringToDateTime("050326"));
            Assert.Equal(DateTime.MinValue, CDExtension.ConvertLaraStringToDateTime(string.Empty));
            Assert.True("42".IsPositiveNumerical());
            Assert.False("abc".IsPositiveNumerical());
            // A minus sign, letters or empty text all fail the check.
            Assert.False("-5".IsPositiveNumerical());
            Assert.False("1a".IsPositiveNumerical());
            Assert.False(string.Empty.IsPositiveNumerical());
            // Only letters and digits are kept: the dash, space and "!" are removed.
            Assert.Equal("abc1", "a-b c!1".GetStringWithoutSpecialChar());
            Assert.Equal("AB-é", "ab-é".ToUpperCustomized());
            // Empty input gives null, not an empty string.
            Assert.Null(string.Empty.ToUpperCustomized());

            // Rounded to 3 places, 1234.5678 gives ...568, with a comma as the French decimal
            // separator.
            var rounded = 1234.5678m.ToCultureDecimalRounded(3, "fr-FR");
            Assert.EndsWith(",568", rounded);
            Assert.Equal(rounded, ((decimal?)1234.5678m).ToCultureDecimalRounded(3, "fr-FR"));
            Assert.Equal(string.Empty, ((decimal?)null).ToCultureDecimalRounded(3, "fr-FR"));
            // Text is parsed first and then formatted like a decimal, so "1234" gets one zero
            // decimal.
            Assert.Equal(1234m.ToCultureDecimalRounded(1, "fr-FR"), "1234".ToCultureDecimalRounded(1, "fr-FR"));
            Assert.EndsWith(",0", "1234".ToCultureDecimalRounded(1, "fr-FR"));
            Assert.Equal(string.Empty, string.Empty.ToCultureDecimalRounded(1, "fr-FR"));

            Assert.Equal("1,5", "1.5".ToCommaDecimal());
            Assert.Null(string.Empty.ToCommaDecimal());
            // Running totals: 1, then 1+2=3, then 3+3=6.
            Assert.Equal(new[] { 1m, 3m, 6m }, new[] { 1m, 2m, 3m }.SumSoFar());
            Assert.Equal("Original Request: " + Environment.NewLine, CDExtension.ToNoteText());
        }

        [Fact]
        public void MathParsesNumberTextUnderFrench()
        {
            // The thread culture is saved and put back in finally, so other tests on this thread
            // keep their culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                Assert.Null(CDMath.GetDouble(string.Empty));
                Assert.Null(CDMath.GetDecimal(null));
                // A dot or a comma is accepted as the separator under French, even with no leading
                // digit.
                Assert.Equal(1.5, CDMath.GetDouble("1.5"));
                Assert.Equal(0.5, CDMath.GetDouble(",5"));
                Assert.Equal(0.25m, CDMath.GetDecimal(".25"));
                // The part after E is expected to be a power of the part before it: 2 to the power
                // 0.5.
                Assert.Equal(Math.Sqrt(2), CDMath.GetDouble("2E0.5"));
                Assert.Null(CDMath.GetDouble("abc"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
