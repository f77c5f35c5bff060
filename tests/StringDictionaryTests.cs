/*
 * Checks that StringDictionary survives an XmlSerializer write and read with its entries intact,
 * including when it is empty.
 */
using System.IO;
using System.Xml.Serialization;
using Xunit;

namespace Brarovo.Front.ConfigManagement.Common.Tests
{
	public class StringDictionaryTests
	{
		private static StringDictionary RoundTrip(StringDictionary dictionary)
		{
			var serializer = new XmlSerializer(typeof(StringDictionary));
			var writer = new StringWriter();
			serializer.Serialize(writer, dictionary);
			return (StringDictionary)serializer.Deserialize(new StringReader(writer.ToString()));
		}

		[Fact]
		public void ReadsBackTheEntriesItWroteAndEmptyAsEmpty()
		{
			var dictionary = new StringDictionary { ["host"] = "localhost", ["port"] = "8080" };
			Assert.Equal(dictionary, RoundTrip(dictionary));
			// An empty dictionary must also read back as an empty one.
			Assert.Empty(RoundTrip(new StringDictionary()));
		}
	}
}
