// Stand-in for JsonFx's reader and writer; hands on to System.Text.Json, public fields included.
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace JsonFx.Json
{
	static class Options
	{
		internal static readonly JsonSerializerOptions Value = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { LeaveOutIgnored } },
		};

		static void LeaveOutIgnored(JsonTypeInfo info)
		{
			for (int i = info.Properties.Count - 1; i >= 0; i--)
				if (info.Properties[i].AttributeProvider?.IsDefined(typeof(JsonIgnoreAttribute), true) == true) info.Properties.RemoveAt(i);
		}
	}

	/// <summary>A member that is neither written nor read.</summary>
	[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
	public class JsonIgnoreAttribute : System.Attribute { }

	public static class JsonWriter
	{
		public static string Serialize(object value) { return JsonSerializer.Serialize(value, value.GetType(), Options.Value); }
	}

	public static class JsonReader
	{
		public static T Deserialize<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options.Value); }
	}
}
