/*
 * Loads localized strings from language files in a folder under the data path. It saves the chosen
 * language, as a full file path, in a config file under the user's Personal folder. GetCurrentLang
 * reads that choice; when no config exists, it picks the file named like the system language, else
 * english, through SetCurrentLang. SetCurrentLang writes the config and calls GetLangStrings,
 * which parses the file into langStrings for GetLangString.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Localization : MonoBehaviour
{	
		
		public string langFilesFolder = "localization";
		public string langFileExtension = "langfile";
		public string langConfigName= "langconfig.langconf";
		public string stringSeparator="##";
		
		/// <summary>
		/// Entry i is the i-th entry of the loaded file, counted from zero.
		/// </summary>
		public string[] langStrings = new string[0];
		
		/// <summary>
		/// Holds a full file path, not a bare name; other components compare it to detect a
		/// language change.
		/// </summary>
		public string currentLang=string.Empty;
		
		Array folderInDocs = new Array();
		string pathToLangconfig;
		
		public virtual string[] GetLangs()	
		{
			// Returns null, never an empty array, when the folder or matching files are missing.
			if (!Directory.Exists(Path.Combine(Application.dataPath, langFilesFolder)))
			{
				return null;
			}
			var langs = Directory.GetFiles(Path.Combine(Application.dataPath, langFilesFolder),"*."+langFileExtension);
			if (langs.Length==0)
			{
				return null;
			}
			Array arrayWithLangs = new Array((IEnumerable)langs);
			// Sorting makes index 0 a stable fallback language.
			arrayWithLangs.Sort();
			langs = arrayWithLangs.ToBuiltin(typeof(string)) as string[];
			arrayWithLangs.Clear();
			return langs;
		}
		

	   	public virtual string GetCurrentLang()	
	   	{
	   		// The first entry nz.FileToArray returns for SavePath.k names the folder, under
	   		// Personal, that holds the config.
	   		folderInDocs = nz.FileToArray(Path.Combine(Application.dataPath,"SavePath.k"));
			pathToLangconfig = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),(string)folderInDocs[0]);
			string pathToLangConfigFile = Path.Combine(pathToLangconfig,langConfigName);
			if (File.Exists(pathToLangConfigFile))
			{
				var streamReader = new StreamReader(pathToLangConfigFile);
			 	var langFile = streamReader.ReadLine();
			 	streamReader.Close();
		 		
		 		if (langFile==string.Empty)
		 		{
		 			return null;
		 		}
		 		currentLang = langFile;
		 		return langFile;
			}	
			//create
			var langs = GetLangs();
			var firstRun = true;
			 
			if (langs != null && langs.Length>0)
			{
				
				foreach (string lang in langs)
				{
					// Case-insensitive match of the file name against the system language name, so
					// russian.langfile matches Russian.
					if (Path.GetFileNameWithoutExtension(lang).ToLower() == Application.systemLanguage.ToString().ToLower())
					{
						firstRun = false;
						SetCurrentLang(lang)	;
						break;
					}	
					
				}
				if (firstRun)
				{
					foreach (string lang in langs)
					{
						if (Path.GetFileNameWithoutExtension(lang).ToLower()=="english")
						{
							SetCurrentLang(lang);
							break;
						}
					}
				}
				// Recurses to read back the config just written; if neither system language nor
				// English matched, no config exists yet and null is returned.
				return File.Exists(pathToLangConfigFile) ? GetCurrentLang() : null;		 	
			}
			return null;
	   	}
	   	
	   	/// <summary>
	   	/// Text before the first separator is skipped. After each run of separators one line is
	   	/// read and dropped, and the entry is the following lines joined by newlines up to the next
	   	/// separator or end of file.
	   	/// </summary>
	   	public virtual bool GetLangStrings(string lang)	
		{
			Array arrayOfLangStrings = new Array();
			if (File.Exists(lang)) 
			{
				var line = string.Empty;
				var stringToAdd = string.Empty;
				StreamReader stringReader = new StreamReader(lang);
				
				//get to first sstring
				line = stringReader.ReadLine();
				while ((line != stringSeparator)&&(line!=null))
				{
					line = stringReader.ReadLine();
				}

				while (line == stringSeparator)
				{
					line = stringReader.ReadLine();
				}

				while (line != null)
				{
					line = stringReader.ReadLine();
					stringToAdd = line;
					line = stringReader.ReadLine();
					while ((line != stringSeparator)&&(line!=null))
					{
						stringToAdd += "\n"+line;
						line = stringReader.ReadLine();
					}
					arrayOfLangStrings.Add(stringToAdd);
					
					if (line != null)
					{
						while (line == stringSeparator)
						{
							line = stringReader.ReadLine();
						}
					}
					else
					{
						break;
					}
				}
				langStrings = arrayOfLangStrings.ToBuiltin(typeof(string)) as string[];
				arrayOfLangStrings.Clear();
				stringReader.Close();
				return true;
			}
			// A missing file falls back to the first sorted language, which SetCurrentLang saves
			// and loads before this call loads it again.
			var arrayOfLang = GetLangs();
			if (arrayOfLang != null && arrayOfLang.Length>0)
			{
				lang = arrayOfLang[0];
				SetCurrentLang(lang);
				return GetLangStrings(lang);
			}
			return  false;	
		}
		
		public virtual bool GetLangStrings()	//with configname 
		{		
			var curLang = GetCurrentLang();	
			if (curLang!=null)
			{
				return GetLangStrings(curLang);
			}
			else
			{
				// With no usable saved language, the first one is saved and loaded by
				// SetCurrentLang, though false is still returned.
				var arrayOfLang = GetLangs();
				if(arrayOfLang!=null)
				{
					SetCurrentLang(arrayOfLang[0]);
				}
			}
			return false;		
		}
		
		public virtual void SetCurrentLang(string lang)
		{
	   		folderInDocs = nz.FileToArray(Path.Combine(Application.dataPath,"SavePath.k"));
			pathToLangconfig = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),(string)folderInDocs[0]);

			var fullpath = Path.Combine(pathToLangconfig, langConfigName);
			File.Delete(fullpath);
			
			FileStream fileStream = File.Create(fullpath);
			
			StreamWriter streamWriter = new StreamWriter(fileStream);
		 	//Write 
		 	streamWriter.WriteLine(lang);
		    streamWriter.Close();
		    fileStream.Close();
		 	currentLang = lang;
			// Reloading here lets components that watch currentLang show new text on their next
			// frame.
			GetLangStrings(lang);
		}
		
		
		public virtual string GetLangString(int index)
		{
			// With three loaded strings, index 3 or -1 returns null.
			if ((index<0)||(index>=langStrings.Length))
			{
				return null;
			}
			return langStrings[index];
		}
		
		/// <summary>
		/// Reads the display name from the file's second line up to the first separator; returns
		/// null if the file is missing, ends early, or that line is a separator.
		/// </summary>
		public virtual string GetLangName(string lang)
		{
			if (File.Exists(lang)) 
			{
				var line = string.Empty;
				var LangName = string.Empty;
				StreamReader stringReader = new StreamReader(lang);
				
				//get to first sstring
				stringReader.ReadLine();
				line = stringReader.ReadLine();
				if ((line != stringSeparator)&&(line!=null))
				{
					LangName = line;
					line = stringReader.ReadLine();
					while (line != stringSeparator)
						{
							if (line==null) break;
							LangName += "\n"+line;
							line = stringReader.ReadLine();
						}
				}
				else return null;

				stringReader.Close();
				return LangName;
			}
			return null;
		}
		
}
