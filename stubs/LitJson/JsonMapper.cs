// Stands in for LitJson (JsonMapper, JsonReader), handing on to Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;

namespace LitJson
{
    public class JsonReader
    {
        internal readonly TextReader textReader;

        public JsonReader(TextReader reader)
        {
            textReader = reader;
        }
    }

    public static class JsonMapper
    {
        // 与LitJson一样：只读写公共字段和属性，读入时新建集合，字符串原样保留
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None
        });

        public static T ToObject<T>(string json)
        {
            return ToObject<T>(new JsonReader(new StringReader(json)));
        }

        public static T ToObject<T>(JsonReader reader)
        {
            return serializer.Deserialize<T>(new JsonTextReader(reader.textReader));
        }

        public static string ToJson(object obj)
        {
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, obj);
            return writer.ToString();
        }
    }
}
