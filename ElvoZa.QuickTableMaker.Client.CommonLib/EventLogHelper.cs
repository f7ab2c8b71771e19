/*
 * Writes information, warning and error entries to a Windows event log under a fixed source. An
 * "Eventlog" appSettings switch controls the writing and defaults to on. The static constructor
 * registers the source once, before any member is first used.
 */
using System.Diagnostics;
using System.Configuration;

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    public class EventLogHelper
    {
        //use "CQTMK" as the unique key for eventLog object
        private const string Source = "CQTMK";
        private const string Log = "CQuickTableMaker";
        private const string EventlogKey = "Eventlog";

        static EventLogHelper()
        {
            // If the switch is off at first use, no source is registered.
            if (EventlogFlag && !EventLog.SourceExists(Source))
            {
                //create log based on the unique key
                EventLog.CreateEventSource(Source, Log);
            }
        }

        public static void LogInformation(string info)
        {
            if (EventlogFlag)
            {
                //wirte infomation to the special log         
                EventLog.WriteEntry(Source, info, EventLogEntryType.Information);
            }      
        }

        public static void LogWarning(string warning)
        {
            if (EventlogFlag)
            {
                EventLog.WriteEntry(Source, warning, EventLogEntryType.Warning);
            }
        }

        public static void LogError(string error)
        {
            if (EventlogFlag)
            {
                EventLog.WriteEntry(Source, error, EventLogEntryType.Error);
            }
        }

        public static bool EventlogFlag
        {
            get
            {
                // The setting is read on every call. A missing or unparsable value is set back to
                // true, because TryParse leaves result false when parsing fails.
                bool result = true;
                string flag = ConfigurationManager.AppSettings[EventlogKey];
                if (!bool.TryParse(flag, out result))
                {
                    result = true;
                }

                return result;
            }
        }
    }
}
