// Stand-in for Firebase.Analytics.Parameter (Firebase Analytics): a named event parameter.
using System;
using System.Globalization;

namespace Firebase.Analytics
{
    public class Parameter
    {
        private readonly string m_Name;
        private readonly object m_Value;

        public Parameter(string parameterName, string parameterValue)
        {
            m_Name = parameterName;
            m_Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            m_Name = parameterName;
            m_Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            m_Name = parameterName;
            m_Value = parameterValue;
        }

        public override string ToString()
        {
            return m_Name + "=" + Convert.ToString(m_Value, CultureInfo.InvariantCulture);
        }
    }
}
