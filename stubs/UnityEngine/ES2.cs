// Stand-in for the ES2 save library: ES2, ES2Writer, ES2Reader, ES2Data. Written from
// its callers in src/ (SaveLoad.cs, LoadGameMenu.cs). Saves are real files: a path is "file" or
// "file?tag=name"; a relative file lies under Application.persistentDataPath. A file holds its tagged
// values as one JSON object (one tag a line): numbers, booleans and strings as they are, enums as
// numbers, structs (Vector3, Quaternion, ...) as objects of their public fields, one-dimensional
// arrays and lists as arrays, other arrays as {"dims": [...], "items": [...]} in row order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;

public class ES2
{
    public static bool Exists(string path)
    {
        ES2Path p = new ES2Path(path);
        if (p.tag == null) return File.Exists(p.file);
        ES2File file = ES2File.TryRead(p.file);
        return file != null && file.Has(p.tag);
    }

    public static T Load<T>(string path)
    {
        ES2Path p = new ES2Path(path);
        return ES2File.Read(p.file).Get<T>(p.TagOrThrow());
    }

    public static void Save<T>(T value, string path)
    {
        ES2Path p = new ES2Path(path);
        ES2File file = ES2File.TryRead(p.file) ?? new ES2File(p.file);
        file.Set(p.TagOrThrow(), value);
        file.Write();
    }

    // Deletes the file, or only the tag when the path names one.
    public static void Delete(string path)
    {
        ES2Path p = new ES2Path(path);
        if (p.tag == null)
        {
            if (File.Exists(p.file)) File.Delete(p.file);
            return;
        }
        ES2File file = ES2File.TryRead(p.file);
        if (file != null && file.Remove(p.tag)) file.Write();
    }

    public static ES2Data LoadAll(string path)
    {
        return new ES2Data(ES2File.Read(new ES2Path(path).file));
    }
}

// All the tags of one file, read at once.
public class ES2Data
{
    private readonly ES2File file;

    internal ES2Data(ES2File file) { this.file = file; }

    public bool TagExists(string tag) { return file.Has(tag); }

    public T Load<T>(string tag) { return file.Get<T>(tag); }

    public T[] LoadArray<T>(string tag) { return file.Get<T[]>(tag); }
}

// Collects written values; Save puts them into the file (other tags of the file stay).
public class ES2Writer : IDisposable
{
    private readonly ES2File file;

    private ES2Writer(ES2File file) { this.file = file; }

    public static ES2Writer Create(string path)
    {
        ES2Path p = new ES2Path(path);
        return new ES2Writer(ES2File.TryRead(p.file) ?? new ES2File(p.file));
    }

    public void Write<T>(T value, string tag) { file.Set(tag, value); }

    public void Save() { file.Write(); }

    public void Dispose() { }
}

public class ES2Reader : IDisposable
{
    private readonly ES2File file;

    private ES2Reader(ES2File file) { this.file = file; }

    public static ES2Reader Create(string path)
    {
        return new ES2Reader(ES2File.Read(new ES2Path(path).file));
    }

    public T[,] Read2DArray<T>(string tag) { return file.Get<T[,]>(tag); }

    public void Dispose() { }
}

// "file?tag=name": the full file path and the tag (null when there is none).
internal struct ES2Path
{
    public string file;
    public string tag;

    public ES2Path(string path)
    {
        string filePart = path;
        tag = null;
        int query = path.IndexOf('?');
        if (query >= 0)
        {
            filePart = path.Substring(0, query);
            // Only the tag parameter is read and any other parameter in the query is ignored,
            // while ES2 itself acts on parameters such as encrypt and password.
            foreach (string parameter in path.Substring(query + 1).Split('&'))
                if (parameter.StartsWith("tag=", StringComparison.Ordinal)) tag = parameter.Substring(4);
        }
        file = Path.IsPathRooted(filePart) ? filePart : Path.Combine(UnityEngine.Application.persistentDataPath, filePart);
    }

    public string TagOrThrow()
    {
        if (tag == null) throw new ArgumentException("ES2: no tag given for " + file);
        return tag;
    }
}

internal class ES2File
{
    private readonly string path;
    private readonly JsonObject values;

    public ES2File(string path) : this(path, new JsonObject()) { }

    private ES2File(string path, JsonObject values)
    {
        this.path = path;
        this.values = values;
    }

    // The file's tags, or null when there is no such file or it holds no ES2 data.
    public static ES2File TryRead(string path)
    {
        if (!File.Exists(path)) return null;
        try
        {
            // Text that is not a JSON object, such as a file in ES2's own binary format, counts as
            // holding no data, so Exists with a tag gives false for it and Load, LoadAll and
            // ES2Reader.Create throw FileNotFoundException.
            JsonObject values = JsonNode.Parse(File.ReadAllText(path, Encoding.UTF8)) as JsonObject;
            return values == null ? null : new ES2File(path, values);
        }
        catch (System.Text.Json.JsonException)
        {
            return null;
        }
    }

    public static ES2File Read(string path)
    {
        ES2File file = TryRead(path);
        if (file == null) throw new FileNotFoundException("ES2: no save data in " + path, path);
        return file;
    }

    public bool Has(string tag) { return values.ContainsKey(tag); }

    public bool Remove(string tag) { return values.Remove(tag); }

    public void Set(string tag, object value)
    {
        values.Remove(tag);
        values[tag] = ES2Format.Encode(value);
    }

    public T Get<T>(string tag)
    {
        JsonNode node;
        if (!values.TryGetPropertyValue(tag, out node))
            throw new KeyNotFoundException("ES2: tag \"" + tag + "\" not found in " + path);
        return (T)ES2Format.Decode(node, typeof(T));
    }

    private static readonly System.Text.Json.JsonSerializerOptions Options =
        new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public void Write()
    {
        StringBuilder text = new StringBuilder("{\n");
        int i = 0;
        foreach (KeyValuePair<string, JsonNode> entry in values)
        {
            text.Append("  ").Append(JsonValue.Create(entry.Key).ToJsonString(Options)).Append(": ");
            text.Append(entry.Value == null ? "null" : entry.Value.ToJsonString(Options));
            text.Append(++i < values.Count ? ",\n" : "\n");
        }
        text.Append("}\n");
        string directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
        File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
    }
}

// Values to JSON and back, by the type asked for.
internal static class ES2Format
{
    public static JsonNode Encode(object value)
    {
        if (value == null) return null;
        Type type = value.GetType();
        if (value is string) return JsonValue.Create((string)value);
        if (value is bool) return JsonValue.Create((bool)value);
        if (value is char) return JsonValue.Create(value.ToString());
        if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value, CultureInfo.InvariantCulture));
        if (value is float || value is double)
        {
            double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (double.IsNaN(number) || double.IsInfinity(number))
                return JsonValue.Create(number.ToString("R", CultureInfo.InvariantCulture));
            return value is float ? JsonValue.Create((float)value) : JsonValue.Create(number);
        }
        if (value is ulong) return JsonValue.Create((ulong)value);
        if (value is decimal) return JsonValue.Create((decimal)value);
        if (type.IsPrimitive) return JsonValue.Create(Convert.ToInt64(value, CultureInfo.InvariantCulture));
        Array array = value as Array;
        if (array != null && array.Rank > 1)
        {
            JsonArray dims = new JsonArray();
            for (int d = 0; d < array.Rank; d++) dims.Add(JsonValue.Create(array.GetLength(d)));
            JsonArray items = new JsonArray();
            foreach (object item in array) items.Add(Encode(item));
            return new JsonObject { ["dims"] = dims, ["items"] = items };
        }
        IEnumerable list = value as IList;
        if (list != null)
        {
            JsonArray items = new JsonArray();
            foreach (object item in list) items.Add(Encode(item));
            return items;
        }
        JsonObject fields = new JsonObject();
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            fields[field.Name] = Encode(field.GetValue(value));
        return fields;
    }

    public static object Decode(JsonNode node, Type type)
    {
        if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type == typeof(object)) return DecodeUntyped(node);
        if (type == typeof(string))
        {
            string text;
            if (node is JsonValue && ((JsonValue)node).TryGetValue(out text)) return text;
            return node.ToJsonString();
        }
        if (type == typeof(bool)) return node.GetValue<bool>();
        if (type == typeof(char)) return node.GetValue<string>()[0];
        if (type.IsEnum) return Enum.ToObject(type, ReadNumber(node, Enum.GetUnderlyingType(type)));
        if (type.IsPrimitive || type == typeof(decimal))
            return Convert.ChangeType(ReadNumber(node, type), type, CultureInfo.InvariantCulture);
        if (type.IsArray)
        {
            Type element = type.GetElementType();
            if (type.GetArrayRank() == 1)
            {
                JsonArray items = (JsonArray)node;
                Array result = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) result.SetValue(Decode(items[i], element), i);
                return result;
            }
            JsonArray dims = (JsonArray)node["dims"];
            JsonArray flat = (JsonArray)node["items"];
            int[] lengths = new int[dims.Count];
            for (int d = 0; d < lengths.Length; d++) lengths[d] = dims[d].GetValue<int>();
            Array grid = Array.CreateInstance(element, lengths);
            int[] index = new int[lengths.Length];
            for (int i = 0; i < flat.Count; i++)
            {
                grid.SetValue(Decode(flat[i], element), index);
                for (int d = lengths.Length - 1; d >= 0; d--)
                {
                    if (++index[d] < lengths[d]) break;
                    index[d] = 0;
                }
            }
            return grid;
        }
        if (typeof(IList).IsAssignableFrom(type) && node is JsonArray)
        {
            IList list = (IList)Activator.CreateInstance(type);
            foreach (JsonNode item in (JsonArray)node) list.Add(DecodeUntyped(item));
            return list;
        }
        object boxed = Activator.CreateInstance(type);
        JsonObject fields = (JsonObject)node;
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            JsonNode fieldNode;
            if (fields.TryGetPropertyValue(field.Name, out fieldNode)) field.SetValue(boxed, Decode(fieldNode, field.FieldType));
        }
        return boxed;
    }

    // A number written as such, or as a string for NaN and the infinities.
    private static object ReadNumber(JsonNode node, Type type)
    {
        JsonValue value = (JsonValue)node;
        string text;
        if (value.TryGetValue(out text)) return double.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(decimal)) return value.GetValue<decimal>();
        if (type == typeof(ulong)) return value.GetValue<ulong>();
        long integer;
        if (type != typeof(float) && type != typeof(double) && value.TryGetValue(out integer)) return integer;
        return value.GetValue<double>();
    }

    private static object DecodeUntyped(JsonNode node)
    {
        if (node == null) return null;
        JsonValue value = node as JsonValue;
        if (value == null) return node.ToJsonString();
        bool flag;
        if (value.TryGetValue(out flag)) return flag;
        string text;
        if (value.TryGetValue(out text)) return text;
        int integer;
        if (value.TryGetValue(out integer)) return integer;
        return (float)value.GetValue<double>();
    }
}
