// Stand-in for the JSONObject library (not the real package): builds JSON objects and arrays and prints them compactly (strings are written as given, unescaped).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Keeps object fields as parallel key and value lists, so a repeated field name is stored and
/// printed twice. Adding a field turns a null node into an empty object, and turns an array into an
/// object keyed by each element's index as text. Adding an element makes the node an array. Numbers
/// from int print without a fraction.
/// </summary>
public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    private Type _type = Type.NULL;
    private List<JSONObject> _list;
    private List<string> _keys;
    private string _str;
    private double _n;
    private bool _useInt;
    private bool _b;

    public JSONObject()
    {
    }

    public JSONObject(Type t)
    {
        _type = t;
        if (t == Type.ARRAY || t == Type.OBJECT)
        {
            _list = new List<JSONObject>();
        }
        if (t == Type.OBJECT)
        {
            _keys = new List<string>();
        }
    }

    private static JSONObject Number(double value, bool isInt)
    {
        return new JSONObject { _type = Type.NUMBER, _n = value, _useInt = isInt };
    }

    public void Add(string val) => Add(new JSONObject { _type = Type.STRING, _str = val });

    public void Add(JSONObject obj)
    {
        if (obj == null)
        {
            return;
        }
        if (_type != Type.ARRAY)
        {
            _type = Type.ARRAY;
            _list ??= new List<JSONObject>();
        }
        _list.Add(obj);
    }

    public void AddField(string name, string val) => AddField(name, new JSONObject { _type = Type.STRING, _str = val });
    public void AddField(string name, int val) => AddField(name, Number(val, true));
    public void AddField(string name, float val) => AddField(name, Number(double.Parse(val.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), false));
    public void AddField(string name, bool val) => AddField(name, new JSONObject { _type = Type.BOOL, _b = val });

    public void AddField(string name, JSONObject obj)
    {
        if (obj == null)
        {
            return;
        }
        if (_type != Type.OBJECT)
        {
            _keys ??= new List<string>();
            if (_type == Type.ARRAY)
            {
                for (int k = 0; k < _list.Count; k++)
                {
                    _keys.Add(k.ToString());
                }
            }
            else
            {
                _list ??= new List<JSONObject>();
            }
            _type = Type.OBJECT;
        }
        _keys.Add(name);
        _list.Add(obj);
    }

    private void Stringify(StringBuilder sb)
    {
        switch (_type)
        {
            case Type.STRING:
                sb.Append('"').Append(_str).Append('"');
                break;
            case Type.NUMBER:
                if (double.IsInfinity(_n))
                {
                    sb.Append(_n > 0 ? "Infinity" : "-Infinity");
                }
                else if (double.IsNaN(_n))
                {
                    sb.Append("NaN");
                }
                else
                {
                    sb.Append(_useInt ? ((long)_n).ToString(CultureInfo.InvariantCulture) : _n.ToString("R", CultureInfo.InvariantCulture));
                }
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int k = 0; k < _list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    sb.Append('"').Append(_keys[k]).Append("\":");
                    _list[k].Stringify(sb);
                }
                sb.Append('}');
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int k = 0; k < _list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    _list[k].Stringify(sb);
                }
                sb.Append(']');
                break;
            case Type.BOOL:
                sb.Append(_b ? "true" : "false");
                break;
            case Type.NULL:
                sb.Append("null");
                break;
        }
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Stringify(sb);
        return sb.ToString();
    }
}
