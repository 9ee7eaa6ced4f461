using System;
using System.Text;
using System.Threading;

using Microsoft.Win32;                      //for using the registry
using WMEncoderLib;

using System.Windows.Forms;

using System.Net.Sockets;

using NLog;

namespace Parsifal
{
  /// <summary>
  /// Constructing this class replaces NLog's active configuration with the one below, so every
  /// later instance resets logging again.
  /// </summary>
  public class Utility
  {
      private Logger logger = LogManager.GetCurrentClassLogger();

      public Utility()
      {
          // Initialize the logging subsystem
          var fileTarget = new NLog.Targets.FileTarget()
          {
              Layout = "${date} ${level} ${message}",
              FileName = "${basedir}/logs/logfile.txt",
              // ${basedir} means the base directory of current application. 
              KeepFileOpen = false,
              Encoding = System.Text.Encoding.GetEncoding("iso-8859-2"),
              MaxArchiveFiles = 50000
          };

          // Writes go through an async queue. Once 5000 events are pending, new ones are dropped
          // rather than blocking the caller.
          var asyncWrapper = new NLog.Targets.Wrappers.AsyncTargetWrapper()
          {
              WrappedTarget = fileTarget,
              QueueLimit = 5000,
              OverflowAction = NLog.Targets.Wrappers.AsyncTargetWrapperOverflowAction.Discard
          };

          // The target applies to every logger, including the one named "1" in LogEvent. Events
          // below Info are not written.
          NLog.Config.SimpleConfigurator.ConfigureForTargetLogging(asyncWrapper, NLog.LogLevel.Info);

          logger.Info("                                                                                         ");
          logger.Info("----------------------------------------------AVVIO APPLICAZIONE------------------------");
          logger.Info("                                               ok                                          ");
      }
      //For LOG
       public void LogEvent(string data, NLog.LogLevel eLevel)
       {
           Logger logger = LogManager.GetLogger("1");

           logger.Log(eLevel, data);
       }
       public void LogEvent(string data)
       {
           Logger logger = LogManager.GetLogger("1");

           logger.Debug(data);
       }

       public byte[] ConvertStringToByte(string data)
       {
           // GetBytes returns a new array sized to the encoded text, so "abc" gives 3 bytes and
           // "è" gives 2.
           return System.Text.Encoding.UTF8.GetBytes(data);
       }

       /// <summary>
       /// A "/" separates the fields of a protocol frame, so one inside a field goes out as the
       /// look-alike division slash U+2215, which the receiver does not split on. Null goes out
       /// as an empty field.
       /// </summary>
       public string ProtocolField(string aField)
       {
           return (aField ?? "").Replace("/", "\u2215");
       }

       public void WaitFor(int millisecond)
       {
           System.Threading.Thread.Sleep(millisecond);
       }

       #region functionForOpenDialogBox
       // 
       // Method: OpenFileDialogBox()
       // 
       // This method opens a file dialog and returns the selected files,
       // or a single empty name if the dialog is cancelled.
       //

       public string [] OpenFileDialogBox()
       {
           try
           {
               using (OpenFileDialog dlgOpen = new OpenFileDialog())
               {
                   dlgOpen.InitializeLifetimeService();               

                   dlgOpen.Title = "My Open File Dialog Example via C#";
                   dlgOpen.DefaultExt = ".txt";
                   dlgOpen.Filter = "Text File|*.txt|All File|*.*";

                   if (dlgOpen.ShowDialog() == DialogResult.OK)
                   {
                       // This holds a single path, because Multiselect keeps its default of false.
                       return dlgOpen.FileNames;
                   }
                   else
                   {
                       return new string[1] {""};
                   }
               }
           }
           catch (Exception)
           {
               LogEvent("Utility :: Errore nell'apertura del file selezionato ",NLog.LogLevel.Error);
               // The original exception is not attached, so only the log entry records that the
               // failure happened here.
               throw new Exception("Errore nell'apertura del file selezionato...");
           }
       }      
       #endregion
       
       public void SetRegistryLimitForMediaEncoder()
       {
           RegistryKey oRegKey = Registry.ClassesRoot;

           RegistryKey oSubKey = oRegKey.OpenSubKey("Software\\Microsoft\\Windows Media Tools\\Encoder\\MaxClientConnections");
           if (oSubKey != null)
           {
               oSubKey.Close();
           }

           // This writes the key's default unnamed value as the string "15" and creates the key if
           // it is absent. Writing under HKEY_CLASSES_ROOT needs write access to that hive.
           Registry.SetValue("HKEY_CLASSES_ROOT\\Software\\Microsoft\\Windows Media Tools\\Encoder\\MaxClientConnections",
               "", "15", RegistryValueKind.String);
       }
  }
}
