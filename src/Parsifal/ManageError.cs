/*
 * Writes a caught exception to the shared Utility log at Error level, joining its message,
 * throwing method, source and stack trace on separate lines.
 */
using System;

namespace Parsifal
{
    public class ManageError
    {
        private Utility iUtility;
        public ManageError(Utility aUtility)
        {
            iUtility = aUtility;
        }
        public void GetErrorAndDevelop(System.Exception err)
        {
            iUtility.LogEvent("Errore gestito da GetErrorAndDevelo : " + err.Message + System.Environment.NewLine + err.TargetSite + System.Environment.NewLine + err.Source + System.Environment.NewLine + err.StackTrace, NLog.LogLevel.Error);
        }
        public void test()
        {
            
        }
    }
}
