using System;

namespace NorneDor
{
    /// <summary>
    /// Display text of a config enum member, e.g. [cfgEnumDescription("每天")] on EventTimeCycleType.Day.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class cfgEnumDescriptionAttribute : Attribute
    {
        private string m_Description;

        public cfgEnumDescriptionAttribute(string description)
        {
            m_Description = description;
        }

        public string Description
        {
            get { return m_Description; }
        }
    }
}
