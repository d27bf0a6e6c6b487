// Stand-in for GameDevWare.Serialization (not the real package): the value of the reader's current token.
using System;
using System.Globalization;

namespace GameDevWare.Serialization
{
    public interface IValueInfo
    {
        object Raw { get; }
        Type Type { get; }
        bool AsBoolean { get; }
        int AsInt32 { get; }
        long AsInt64 { get; }
        float AsSingle { get; }
        double AsDouble { get; }
        string AsString { get; }
    }

    internal sealed class ValueInfo : IValueInfo
    {
        public ValueInfo(object raw)
        {
            Raw = raw;
        }

        public object Raw { get; private set; }
        public Type Type { get { return Raw != null ? Raw.GetType() : typeof(object); } }
        public bool AsBoolean { get { return Convert.ToBoolean(Raw, CultureInfo.InvariantCulture); } }
        public int AsInt32 { get { return Convert.ToInt32(Raw, CultureInfo.InvariantCulture); } }
        public long AsInt64 { get { return Convert.ToInt64(Raw, CultureInfo.InvariantCulture); } }
        public float AsSingle { get { return Convert.ToSingle(Raw, CultureInfo.InvariantCulture); } }
        public double AsDouble { get { return Convert.ToDouble(Raw, CultureInfo.InvariantCulture); } }
        public string AsString { get { return Raw is DateTime d ? d.ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(Raw, CultureInfo.InvariantCulture); } }
    }
}
