/*
 * Dictionary of string keys and string values that uses the XML item layout.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Brarovo.Front.ConfigManagement.Common
{
	public class StringDictionary : SerializableDictionary<string, string>
	{
	}
}
