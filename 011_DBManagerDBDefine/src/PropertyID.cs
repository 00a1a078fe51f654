/*
 * Two const string identifiers, whose values are compiled into any code that uses them.
 */
using System;

namespace DBManager.DBDefine
{
    public static class PropertyID
    {
        public const String DB_VERSION = "DBVersion";
        public const String USE_LOGIN = "UseLogin";
    }
}
