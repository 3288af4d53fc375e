using System;

namespace LanbeFen.MainParamCtrls.Utils.NovelRules
{
    /// <summary>
    /// Declares the numeric range, inclusive, that an entry bound to the property may take.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NumberRuleAttribute : Attribute
    {
        public NumberRuleAttribute(double min, double max)
        {
            this.Min = min;
            this.Max = max;
        }

        public double Min { get; private set; }

        public double Max { get; private set; }
    }
}
