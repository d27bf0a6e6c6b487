// Stand-in for the BackOffice analytics SDK (not the real SDK): one match-3 level attempt.
using System;
using System.Globalization;

namespace BackOfficeSDK
{
    public class LevelAttemptInfo
    {
        public int BundleVersion;
        public int LevelVer;
        public DateTime LevelVerDate;
        public string ABGroup;
        public bool IsTutorial;
        public int TypeId;
        public int LevelId;
        public int Goal1, Goal2, Goal3, Goal4;
        public int TilesRec1, TilesRec2, TilesRec3, TilesRec4;
        public int StepsLim;
        public bool Completed;
        public int AddSteps;
        public int BoostsOnLvl;
        public int BoostsBeforeLvl;
        public int UnusedSteps;
        public int GoldValue;
        public int CoinsSpent;
        public bool NewDepositor;
        public float Gross;
        public bool IsDepositorClient;
        public int Crown;

        public CustomParams toCustomParams()
        {
            var p = new CustomParams();
            foreach (var field in GetType().GetFields())
            {
                var value = field.GetValue(this);
                if (value is bool b) p.AddParam(field.Name, b ? 1L : 0L);
                else if (value is int i) p.AddParam(field.Name, (long)i);
                else if (value is float f) p.AddParam(field.Name, (double)f);
                else if (value is DateTime d) p.AddParam(field.Name, d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                else p.AddParam(field.Name, (string)value);
            }
            return p;
        }
    }
}
