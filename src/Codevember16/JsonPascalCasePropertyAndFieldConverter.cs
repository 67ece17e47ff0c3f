using System;
using System.Reflection;
using Newtonsoft.Json;

namespace Codevember16 {
  /// <summary>
  /// Writes an object's public instance fields and properties whose names begin with a capital
  /// letter, less the JsonIgnore'd ones, so that the engine's camelCase members stay out. It does
  /// not read.
  /// </summary>
  public class JsonPascalCasePropertyAndFieldConverter : JsonConverter {
    public override bool CanRead {
      get {
        return false;
      }
    }

    public override bool CanConvert(Type objectType) {
      return true;
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
      throw new NotSupportedException();
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
      writer.WriteStartObject();
      foreach (var member in value.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)) {
        var field = member as FieldInfo;
        var property = member as PropertyInfo;
        if ((field != null || property != null && property.GetIndexParameters().Length == 0) &&
            char.IsUpper(member.Name[0]) && !member.IsDefined(typeof(JsonIgnoreAttribute), true)) {
          writer.WritePropertyName(member.Name);
          serializer.Serialize(writer, field != null ? field.GetValue(value) : property.GetValue(value));
        }
      }
      writer.WriteEndObject();
    }
  }
}
