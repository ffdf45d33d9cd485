/*
 * Pins Unitxt's binary layout through Set and Get, its item lookups and its JSON form, which holds
 * only the strings tables. A binary built by Get gives the same tables back through Set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Tormenia.Unitxt;
using Xunit;

namespace Tests
{
	public class UnitxtTests
	{
		[Fact]
		public void SetReadsTheTables()
		{
			// The layout is the table count, each table's size, then one absolute offset per
			// string (12 header bytes plus 12 offset bytes puts the first string at 24), then
			// zero-terminated UTF-16 strings.
			byte[] data = {
				2, 0, 0, 0, 1, 0, 0, 0, 2, 0, 0, 0,
				24, 0, 0, 0, 28, 0, 0, 0, 34, 0, 0, 0,
				0x41, 0, 0, 0,
				0x42, 0, 0x43, 0, 0, 0,
				0, 0 };
			Unitxt unitxt = new Unitxt();
			unitxt.Set(data);
			Assert.Equal(new[] { new List<string> { "A" }, new List<string> { "BC", "" } }, unitxt.strings);
		}

		[Fact]
		public void GetBuildsThePaddedBinary()
		{
			Unitxt unitxt = new Unitxt();
			unitxt.strings.Add(new List<string> { "A\r\nB", "CD" });
			// CRLF is stored as a lone LF, and the binary is padded with zeros to a multiple of
			// four bytes, here from 30 to 32.
			byte[] expected = {
				1, 0, 0, 0, 2, 0, 0, 0, 16, 0, 0, 0, 24, 0, 0, 0,
				0x41, 0, 0x0A, 0, 0x42, 0, 0, 0,
				0x43, 0, 0x44, 0, 0, 0, 0, 0 };
			Assert.Equal(expected, unitxt.Get());
		}

		[Fact]
		public void ItemLookups()
		{
			Unitxt unitxt = new Unitxt();
			unitxt.strings.Add(new List<string> { "Yes" });
			unitxt.strings.Add(new List<string> { "Sword" });
			unitxt.strings.Add(new List<string>());
			unitxt.strings.Add(new List<string> { "A light blade." });
			// Names come from table 1 and descriptions from table 3; an index past either list
			// gives ???.
			Assert.Equal("Sword", unitxt.GetItemName(0));
			Assert.Equal("A light blade.", unitxt.GetItemDescription(0));
			Assert.Equal("???", unitxt.GetItemName(1));
			Assert.Equal("???", unitxt.GetItemDescription(1));
		}

		[Fact]
		public void JsonRoundTripBuildsTheSameBinary()
		{
			Unitxt unitxt = new Unitxt();
			unitxt.strings.Add(new List<string> { "Sword", "Two\nlines" });
			unitxt.strings.Add(new List<string> { "" });
			string json = JsonConvert.SerializeObject(unitxt);
			Assert.Equal("{\"strings\":[[\"Sword\",\"Two\\nlines\"],[\"\"]]}", json);
			Unitxt back = JsonConvert.DeserializeObject<Unitxt>(json);
			Assert.Equal(unitxt.Get(), back.Get());

			Unitxt read = new Unitxt();
			read.Set(back.Get());
			Assert.Equal(unitxt.strings, read.strings);
		}
	}
}
