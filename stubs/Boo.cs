// Replacement for Boo.Lang.Runtime.RuntimeServices (the runtime of the scripts' original language),
// which no registry serves here: only Coerce, which converts a value to a type.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
        }
    }
}
