// Stand-in for the C2Common library: only the members this project calls.
using System;

namespace C2Common
{
    /// <summary>
    /// Argument checks that throw naming the parameter.
    /// </summary>
    public static class Ensure
    {
        public static void ParamNotNull(object param, string strParamName)
        {
            if (param == null)
            {
                throw new ArgumentNullException(strParamName);
            }
        }

        public static void ParamNotNullOrEmpty(string param, string strParamName)
        {
            if (string.IsNullOrEmpty(param))
            {
                throw new ArgumentException("Value must not be null or empty.", strParamName);
            }
        }
    }
}
