/*
 * Exposes fixed identification data as static read-only properties: a constant GUID, a fixed UTC
 * timestamp and a fixed author string, plus the version and full display name read by reflection
 * from the assembly that contains this class.
 */
using System;
using System.Reflection;

namespace ThreadSafeAccess
{
    public static class Informations
    {
        public static System.Guid GUID
        {
            get
            {
                // A new Guid is parsed from the same constant on every get, so each call returns
                // an equal value.
                System.Guid guid = new System.Guid("{88808635-f5b3-46ff-a6de-1338910c20d8}");
                return guid;
            }
        }

        public static System.Version Version
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        public static string Filename
        {
            get
            {
                // GetName().FullName is the display name (simple name, version, culture, public
                // key token), not a path on disk.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().FullName;
            }
        }

        public static System.DateTime ProgrammedOn
        {
            get
            {
                return new DateTime(2008, 12, 17, 10, 50, 00, DateTimeKind.Utc);
            }
        }

        public static string ProgrammedFrom
        {
            get
            {
                return "Doe, Jane";
            }
        }
    }
}
