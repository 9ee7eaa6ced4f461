using System;
using System.IO;
using System.Collections;

namespace CyroZa
{
    /// <summary>
    /// Process-wide singleton. The settings file is read or rebuilt once, when the type is first
    /// used. Settings are lines of "KEY:value".
    /// </summary>
    class ManageSettings
    {
        /// <summary>
        /// Only keys in this list are loaded, written or rebuilt. Their order is the line order
        /// used by WriteSettings and RebuildLayoutFileSettings.
        /// </summary>
        private String[] aStringFind = new String[] { "MODE", "V_R_MIC" , "V_R_SMIX", "V_P_MASTER","V_P_MICROPHONE_MAX" , 
            "V_P_MUSIC_MIN" , "V_P_MUSIC_MAX" , "FADE_DURING", "AUTO_VOLUME"};
       

		// Indica che il metodo LoadSettings() e' gia' stato chiamato, per cui
		// non e' necessario un secondo caricamento delle impostazioni
		private Boolean isLoadedSettings = false;

		// Nomi del file contenente le impostazioni utente
		private String mPathFile = "settings.dax";

		// Riferimento allo stesso oggetto ManageSettings()
		static private ManageSettings istance = new ManageSettings();

		// Hashtable contenente le impostazioni
		private Hashtable iHashValue;

        // Stream reader ed writer per la gestione del file
        private StreamReader iFile;
        /// <summary>
        /// Opened anew on each WriteSettings.
        /// </summary>
        private StreamWriter iFileWriter;


		// Proprieta' che restituisce il riferimento all'istanza dell'oggetto
		static public ManageSettings Instance
		{
			get{return istance;} 
		}

        public String[] ParamsFinded
        {
            get {return aStringFind;}
            set { aStringFind = value;}
        }

        public String SettingsFile
        {
            get {return mPathFile;}
            set { mPathFile = value;}
        }

/// <summary>
/// Il costruttore verifica l'esistenza del file. In caso negativo ne crea uno con i 
/// valori predefiniti. Crea una tabella di hash che legge il file e carica i parametri.
/// La chiave e' rappresentata dalla stringa prima dei 2 punti, il valore dalla stringa 
/// dopo i 2 punti
/// </summary>
        private ManageSettings()
        {
            // If the file is missing or can't be opened, it is rebuilt with defaults. The finally
            // block then reopens and loads it, so a failing reopen escapes the constructor.
            try
            {
                iHashValue = new Hashtable();
                //verifica esistenza file
                iFile = new StreamReader(mPathFile);
                iFile.Close();
            }
            catch (FileNotFoundException)
            {
                // The file is recreated with defaults here; the finally block below reopens and
                // loads it.
                RebuildLayoutFileSettings();            
            }
            catch (Exception)
            {
                RebuildLayoutFileSettings();   
            }
            finally
            {
                // When the try succeeded, this opens the file a second time; the first reader was
                // closed, so WriteSettings can write the file later.
                iFile = new StreamReader(mPathFile);
                LoadSettings();
            }
        }

/***************************************************************/
/// <summary>
/// Il metodo carica le chiavi dal file e le inserisce nella tabella di hash.
/// </summary>
        public void LoadSettings()
        {
            try
            {
                if (iFile == null)
                {
                    throw new Exception("Errore nell'apertura del file contenente le impostazioni del programma. Verificare l'esistenza del file");
                }

                String line = null;
                // A line is matched by substring, so one line can match more than one key. For
                // example, "V_P_MUSIC_MAX" does not contain "V_P_MUSIC_MIN", but any key that is a
                // substring of another would match both. A key seen twice makes Hashtable.Add
                // throw, and so does calling LoadSettings again after a load.
                while ((line = iFile.ReadLine()) != null)
                {
                    for (int iCounter = 0; iCounter < aStringFind.Length; iCounter++)
                    {
                        if (line.Contains(aStringFind[iCounter]))
                        {
                            int iPos = line.IndexOf(":");
                            if (iPos < 0)
                            {
                                throw new Exception("Errore nell'identificazione del marker. Err");
                            }
                            
                            // The value is everything after the first ":". For "FADE_DURING:200"
                            // the value is "200", and an empty value is kept as "".
                            String valueKey = line.Substring(iPos + 1, line.Length - (iPos + 1));
                            iHashValue.Add(aStringFind[iCounter], valueKey);
                        }
                    }
                }
                if (iFile != null)
                {
                   // The reader is closed, so a second LoadSettings call reads from a closed
                   // stream.
                   iFile.Close();
                }

                isLoadedSettings = true;
            }
            catch (FileLoadException)
            {
                RebuildLayoutFileSettings();
            }
            catch (Exception e)
            {
                if (iFile != null)
                {
                    iFile.Close();
                }
                throw e;
            }
        }
/// <summary>
/// Scrive sul file i parametri secondo il formato "parametro:valore"
/// </summary>
        public void WriteSettings()
        {
                try
                {
                    if (!isLoadedSettings)
                    {
                        LoadSettings();     
                    }
                    iFileWriter = new StreamWriter(mPathFile);

                    for (int iCounter = 0; iCounter < aStringFind.Length; iCounter++)
                    {
                        String key = aStringFind[iCounter];
                        // A listed key the file lacks was never loaded. It is left out, so every
                        // line that was loaded is written back to the file emptied above.
                        if (!iHashValue.ContainsKey(key))
                        {
                            continue;
                        }
                        String value = key + ":" + iHashValue[key].ToString();
                        iFileWriter.WriteLine(value);
                    }

                    iFileWriter.Close();                   
 
                }
                catch (Exception e)
                {
                    if (iFileWriter != null)
                    {
                        iFileWriter.Close();
                    }
                    throw e;
                }
        
        }

        /// <summary>
        /// Ritorna il valore associato alla chiave passata come parametro
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public String GetSettingValue(String key)
        {
            String rValue = null;

            try
            {
                if (!isLoadedSettings)
                {
                    LoadSettings();
                }

                if (iHashValue.ContainsKey(key))
                {
                    rValue = iHashValue[key].ToString();
                }
                else
                {
                    throw new Exception("Nessun valore associato alla chiave passata come parametro");
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return rValue;
        }

        public void SetSettingsValue(String key, String value)
        { 
            try
            {
                // Only keys already loaded can be set. The change stays in memory until
                // WriteSettings.
                if(!iHashValue.ContainsKey(key))
                {
                    throw new Exception("La chiave passata come parametro non esiste");
                }

                //modifica i valori nella hashTable
                iHashValue[key] = value;
            }
            catch (Exception e)
            {
                throw e;
            }        
        }



/// <summary>
/// Ricreo il file delle impostazioni nel caso di cancellazione o di file danneggiato
/// </summary>
        public void RebuildLayoutFileSettings()
        {
            try
            {
                StreamWriter writer = new StreamWriter(mPathFile);

                for (int iCounter = 0; iCounter < aStringFind.Length; iCounter++)
                {
                    String key = aStringFind[iCounter];
                    String value = key + ":" + GetValueForRebuild(key);
                    writer.WriteLine(value);
                }

                //chiude il file
                writer.Close();
                
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Defaults used when the file is recreated. Any key not named here gets "0".
        /// </summary>
        private String GetValueForRebuild(String key)
        {
            String rValue = "0";
            switch (key)
            {
                case "MODE":
                    rValue = "SOUNDCARD";
                    break;

                case "V_R_MIC" :
                    rValue = "20";
                    break;

                case "V_R_SMIX" :
                    rValue = "10";
                    break;

                case "V_P_MASTER" :
                    rValue = "10";
                    break;

                case "V_P_MICROPHONE_MAX" :
                    rValue = "20";
                    break;

                case "V_P_MUSIC_MIN":
                    rValue = "2";
                    break;

                case "V_P_MUSIC_MAX" :
                    rValue = "6";
                    break;

                case "FADE_DURING" :
                    rValue = "200";
                    break;

                case "AUTO_VOLUME" :
                    rValue = "0"; //NO
                    break;

                default:
                    rValue = "0";
                    break;
            }


            return rValue;
        }




    }
}
