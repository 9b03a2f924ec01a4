using System;
using System.Xml.Linq;

namespace BravoVex.MTP_Export
{
    /// <summary>
    /// This are the Globals for the MTP ExportPlugin
    /// </summary>
    public static class MTPGlobals
    {
        /// <summary>
        /// These fields are shared static state; each export reads whatever the previous setup left
        /// here.
        /// </summary>
        public static bool isPrepared = false;

        public static String DeviceName = null;

        public static String FileName = null;

        public static String OpcUa_EP = null;

        public static string ProjectName = null;

        public static string ProjectDescription = null;

        public static string MTPPackageVersion = null;

        /// <summary>
        /// Both GUIDs are created once per process when the class is first used, so every export in
        /// one session reuses the same values.
        /// </summary>
        public static Guid GuidHMI = Guid.NewGuid();

        public static Guid GuidSERVICE = Guid.NewGuid();

        /// <summary>
        /// Toggle, to switch between new, and old Exporter type. 
        /// </summary>
        public static Boolean UseLegacyMTPFormat = false;

        /// <summary>
        /// Starts as the empty namespace, so elements stay unqualified until a namespace is
        /// assigned.
        /// </summary>
        public static XNamespace MTPNamespace = "";
    }
}
