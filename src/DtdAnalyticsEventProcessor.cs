/*
 * Turns any attribute-tagged object into an analytics event by reflection and passes it to a
 * sender. The first call for a type builds a metadata record of its event name and tagged fields,
 * and caches it per type. Every call then reads the field values in the order bools, ints, floats,
 * adds each one as a parameter, and calls Send with the default filter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class DtdAnalyticsEventProcessor : IAnalyticsEventProcessor
{
    private Dictionary<Type, AnalyticsMeta> _dict = new Dictionary<Type, AnalyticsMeta>();

    public void ProcessEvent<T>(IAnalyticsCustomEventsSender sender, T data)
    {
        if (!_dict.ContainsKey(typeof(T)))
        {
            _dict.Add(typeof(T), CreateMeta<T>());
        }

        ProcessEvent(sender, data, _dict[typeof(T)]);
    }

    private AnalyticsMeta CreateMeta<T>()
    {
        var result = new AnalyticsMeta();
        object[] attributes = typeof(T).GetCustomAttributes(typeof(AnalyticsEventNameAttribute), true);
        // T must carry the event-name attribute; with none, indexing the empty array throws.
        result.eventName = (attributes[0] as AnalyticsEventNameAttribute).name;
        
        // Only fields declared on T itself are scanned, public or not; inherited fields are
        // skipped.
        for (var i = typeof(T).GetFields(GetPropertySearchOptions()).GetEnumerator(); i.MoveNext();)
        {
            var prop = (FieldInfo)i.Current;
            object[] propAttributes = prop.GetCustomAttributes(typeof(AnalyticsParameterNameAttribute), true);
            // A field is used only if it has exactly one parameter-name attribute and its type is
            // bool, int or float; fields of other types fall through the switch and are not
            // recorded.
            if (propAttributes.Length == 1)
            {
                var key = propAttributes[0] as AnalyticsParameterNameAttribute;
                switch (Type.GetTypeCode(prop.FieldType))
                {
                    case TypeCode.Boolean:
                        result.boolParams.Add(new AnalyticsParamMeta(){fieldInfo = prop, paramName = key.name});
                        break;
                    case TypeCode.Int32:
                        result.intParams.Add(new AnalyticsParamMeta(){fieldInfo = prop, paramName = key.name});
                        break;
                    case TypeCode.Single:
                        result.floatParams.Add(new AnalyticsParamMeta(){fieldInfo = prop, paramName = key.name});
                        break;
                }
            }
		}

        return result;
    }

    private struct AnalyticsParamMeta
    {
        public FieldInfo fieldInfo;
        public string paramName;
    }

    private class AnalyticsMeta
    {
        public string eventName;
        public List<AnalyticsParamMeta> boolParams = new List<AnalyticsParamMeta>();
        public List<AnalyticsParamMeta> intParams = new List<AnalyticsParamMeta>();
        public List<AnalyticsParamMeta> floatParams = new List<AnalyticsParamMeta>();
    }

    private void ProcessEvent(IAnalyticsCustomEventsSender sender, object data, AnalyticsMeta meta)
    {
        for (var i = 0; i < meta.boolParams.Count; i++)
        {
            // The sender has no bool overload, so true becomes 1 and false becomes 0.
            sender.AddParam(meta.boolParams[i].paramName, (bool) meta.boolParams[i].fieldInfo.GetValue(data) ? 1 : 0);
        }
        for (var i = 0; i < meta.intParams.Count; i++)
        {
            sender.AddParam(meta.intParams[i].paramName, (int)meta.intParams[i].fieldInfo.GetValue(data));
        }
        for (var i = 0; i < meta.floatParams.Count; i++)
        {
            // The boxed value is a Single, so it must be unboxed to float first and only then
            // widened to double.
            sender.AddParam(meta.floatParams[i].paramName, (double)(float)meta.floatParams[i].fieldInfo.GetValue(data));
        }
        sender.Send(meta.eventName);
    }
    
    private BindingFlags GetPropertySearchOptions()
    {
        return BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    }
}
