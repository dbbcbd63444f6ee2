/*
 * Fixed identity data for this library: a constant GUID, a name and a programming timestamp. The
 * version and full display name are read at run time from the assembly containing this class.
 */
using System;
using System.Reflection;

namespace NeedfulThings
{
    public static class Informations
    {
        public static Guid GUID
        {
            get { return new Guid("{ba64d949-4427-4581-8973-3ba69bc372ca}"); }
        }
        /* Needful Things Assembly Version */
        public static Version Version
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version; }
        }
        public static string Filename
        {
            // FullName is the display name with version, culture and public key token, not a file
            // path.
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().FullName.ToString(); }
        }
        public static DateTime ProgrammedOn
        {
            get { return new DateTime(2008, 12, 17, 10, 50, 0, 0, DateTimeKind.Utc); }
        }
        public static string ProgrammedFrom
        {
            get { return "Doe, Jane"; }
        }
    }
}
